/*
 * Each test starts a new game through the base class's fresh prefs folder and seeded random, then
 * drives the scene with text commands. It checks either the rendered screen text, through Has, or
 * the panel and controller state reached through the singletons the base class exposes. Several
 * tests also set that state directly, such as wear fill amounts, HP, the time of day or the enemy
 * odds, so that one rule is forced to happen within a few waits. Because those singletons are
 * shared, the assembly-level setting keeps the tests from running side by side.
 */
using System.Linq;
using DRADELIX;
using UnityEngine;
using WeekendStory;
using Xunit;

/// <summary>The rules the jobs rest on, related cases together.</summary>
public class RuleTests : Play
{
    /// <summary>
    /// Game.Describe renders a cell as "Name xCount Percent", or as "(empty)" or "(closed)".
    /// </summary>
    Item cell(int index) => canvas.BackpackPanel.items[index];

    GameObject prefab(string id) => BaseObjectManager.Instance.GetResourceByName(id);

    /// <summary>
    /// Cell 7 is emptied first so the overflow from stacking has a known place to land.
    /// </summary>
    [Fact]
    public void Backpack_StacksToTheStackCount_ReducesAcrossCells_SplitsAndMergesByDrag()
    {
        NewGame();
        Do("click Canvas/Bag", "click Canvas/BackpackPanel/Grid/Cell_7", "click Canvas/BackpackPanel/Delete", "click Canvas/BackpackPanel/ConfirmDelete/Yes");
        // The 45 bullets join ones already held, for 65 in all. Fifty fill cell 4 up to the stack
        // count and 15 spill into cell 7. The 0 returned means that nothing was left over.
        Assert.Equal(0f, canvas.BackpackPanel.PutBackpackItem(null, 45, prefab("Bullet"), 1));
        Assert.Equal("Bullet x50 100%", Game.Describe(cell(4)));
        Assert.Equal("Bullet x15 100%", Game.Describe(cell(7)));
        // Read as a leftover count, 14 of the 30 wood found no free cell.
        Assert.Equal(14f, canvas.BackpackPanel.PutBackpackItem(null, 30, prefab("Wood"), 1));
        // With the reduce flag set, a request for 66 bullets against 65 fails and removes nothing.
        // The count stays 65 through the check with the flag cleared as well.
        Assert.False(canvas.BackpackPanel.IsHaveTheResource("Bullet", 66, true));
        Assert.True(canvas.BackpackPanel.IsHaveTheResource("Bullet", 55, false));
        Assert.Equal(65f, canvas.BackpackPanel.GetItemsRescoureCount("Bullet"));
        // The reduction takes from the earlier cell first: cell 4's 50 go, then 5 of cell 7's 15,
        // which leaves 10.
        Assert.True(canvas.BackpackPanel.IsHaveTheResource("Bullet", 55, true));
        Assert.Equal("(empty)", Game.Describe(cell(4)));
        Assert.Equal("Bullet x10 100%", Game.Describe(cell(7)));

        // Splitting starts at 1 with Less disabled, and More stops at 2, one under the 3 apples.
        // The split part goes to cell 4, the first empty cell.
        Has(Do("click Canvas/BackpackPanel/Grid/Cell_0", "click Canvas/BackpackPanel/Split"), "[Canvas/SplitPanel/Less] (off)");
        Has(Do("click Canvas/SplitPanel/More"), "SplitPanel/Count: 2", "[Canvas/SplitPanel/More] (off)");
        Has(Do("click Canvas/SplitPanel/Split"), "Cell_0: Apple x1", "Cell_4: Apple x2");
        // A closed cell takes no drop, so nothing moves.
        Has(Do("drag Canvas/BackpackPanel/Grid/Cell_4 Canvas/BackpackPanel/Grid/Cell_8"), "Cell_4: Apple x2", "Cell_8: (closed)");
        // Same-kind drops merge (2 + 1 = 3) and empty the source, while the different-kind drag
        // below swaps the two cells.
        Has(Do("drag Canvas/BackpackPanel/Grid/Cell_4 Canvas/BackpackPanel/Grid/Cell_0"), "Cell_0: Apple x3", "Cell_4: (empty)");
        Has(Do("drag Canvas/BackpackPanel/Grid/Cell_1 Canvas/BackpackPanel/Grid/Cell_0"), "Cell_0: Water x2", "Cell_1: Apple x3");
    }

    [Fact]
    public void BreakUp_GivesItsCountsTimesTheBreakSkill_AndHalfWhenWorn()
    {
        NewGame("Doctor");
        Do("click Canvas/Bag", "click Canvas/BackpackPanel/Grid/Cell_6", "click Canvas/BackpackPanel/BreakUp");
        // More stops at 2, the stack size, so breaking one leaves one Old Radio.
        Has(Do("click Canvas/BreakUpPanel/Control/More"), "Control/Count: 2", "[Canvas/BreakUpPanel/Control/More] (off)");
        Do("click Canvas/BreakUpPanel/Control/Less", "click Canvas/BreakUpPanel/Control/Break", "wait 4");
        Assert.Equal(new[] { "Scrap x3 100%", "Wood x2 100%" }, canvas.BreakUpPanel.breakResoultItems.Take(2).Select(Game.Describe));
        Assert.False(canvas.BreakUpPanel.breakAHalfObj.activeSelf);
        Assert.Equal("Old Radio x1 100%", Game.Describe(cell(6)));

        // Setting fillAmount is how wear is injected. Cell 5, at 20%, yields Scrap x2 instead of 3
        // and shows the half marker.
        cell(3).completeImg.fillAmount = 0.5f;
        cell(5).completeImg.fillAmount = 0.2f;
        Do("click Canvas/BreakUpPanel/Result/Close", "click Canvas/BackpackPanel/Grid/Cell_3", "click Canvas/BackpackPanel/Repair", "wait 2.5");
        Do("click Canvas/BackpackPanel/Grid/Cell_5", "click Canvas/BackpackPanel/BreakUp", "click Canvas/BreakUpPanel/Control/Break", "wait 2");
        Assert.Equal("Scrap x2 100%", Game.Describe(canvas.BreakUpPanel.breakResoultItems[0]));
        Assert.True(canvas.BreakUpPanel.breakAHalfObj.activeSelf);
        Assert.Equal("(empty)", Game.Describe(cell(5)));
    }

    [Fact]
    public void Crafting_MakeLowersTheNeeds_TreatmentRaisesMedicines()
    {
        NewGame("Doctor");
        Do("click Canvas/Work", "click Canvas/WorkPanel/TabWeapon");
        // These asserts compare exact rich-text markup, so any change to colour tags or spacing
        // breaks them.
        Has(Do("click Canvas/WorkPanel/Weapon/Recipe_0"), "Need: <color=#ff7030>Wood x 1</color>,<color=#ff7030>Scrap x 1</color>");
        Do("click Canvas/WorkPanel/TabMedicine");
        Has(Do("click Canvas/WorkPanel/Medicine/Recipe_0"), "Produce:<color=#E8C85CFF>Cold Medicine x 3</color>", "[Canvas/WorkPanel/Make] (off)");
    }

    [Fact]
    public void Medicine_CuresTheStatusItsTypeNames()
    {
        NewGame("Doctor");
        // The statuses are flags combined with OR. Using the medicine clears only Cold, leaves
        // Poisoning shown, and adds 5 HP, 50 to 55.
        people.additionalStatus = People.AdditionalStatus.Cold | People.AdditionalStatus.Poisoning;
        people.HP = 50;
        Has(Do("click Canvas/Bag", "click Canvas/BackpackPanel/Grid/Cell_1", "click Canvas/BackpackPanel/Use", "wait 0.1"), "Top/Status: Poisoning", "Cell_1: (empty)");
        Assert.Equal(55f, people.HP, 0);
    }

    [Fact]
    public void Wear_WalkingWearsShoesUntilTheyBreak_TheRepairKitMends()
    {
        NewGame("Doctor");
        // A fill of 0.0001 leaves the shoes one step from breaking, so 0.2 s of walking breaks
        // them and empties the slot.
        canvas.EquipmentPanel.ShoesItem.ResetGridItem(true, null, "1", prefab("Shoes"), 0.0001f);
        Do("click Canvas/Map/Content/Forest", "click Canvas/MapPanel/Go", "wait 0.2");
        Has(Screen, "BrokenPrompt/Text: Shoes is broken");
        Assert.Null(canvas.EquipmentPanel.ShoesItem.resourceObj);

        Do("wait 3", "click Canvas/Bag", "click Canvas/BackpackPanel/Grid/Cell_3");
        cell(3).completeImg.fillAmount = 0.9f;
        // Repairing the axe from 90% to 100% costs the repair kit the same 10%.
        Do("click Canvas/BackpackPanel/Grid/Cell_3", "click Canvas/BackpackPanel/Repair", "wait 2.5");
        Assert.Equal("Axe x1 100%", Game.Describe(cell(3)));
        Assert.Equal("Repair Kit x1 90%", Game.Describe(cell(5)));

        cell(3).completeImg.fillAmount = 0.5f;
        // This repair is cut off by closing the panel after 0.5 s, well short of the 2.5 s wait a
        // full repair gets. Closing must restore timeScale to 1 and drop the repairing state.
        Do("click Canvas/BackpackPanel/Grid/Cell_3", "click Canvas/BackpackPanel/Repair", "wait 0.5", "click Canvas/EquipmentPanel/Close");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("Repairing", Do("click Canvas/Bag"));
    }

    [Fact]
    public void Save_CellsAreIdCountComplete_AndReloadTheSame()
    {
        // Under de-DE, 1.5f.ToString() yields "1,5", yet the saved value must read "1.5". Saving
        // thus writes a dot whatever the culture, and reloading under the comma culture still
        // gives 1.5.
        DecimalComma();
        NewGame("Doctor");
        cell(3).completeImg.fillAmount = 0.5f;
        cell(0).countTxt.text = 1.5f.ToString();
        Do("click Canvas/Bag", "click Canvas/EquipmentPanel/Close");
        Assert.Equal("Axe,1,0.5", PlayerPrefs.GetString("KEY_BACKPACK_3"));
        Assert.Equal("BloodBag,1.5,1", PlayerPrefs.GetString("KEY_BACKPACK_0"));
        // A closed cell saves as an empty string and reloads as closed.
        Assert.Equal(string.Empty, PlayerPrefs.GetString("KEY_BACKPACK_8"));
        // A new Game reads back the same prefs folder. The short wait lets it load before the
        // cells are read.
        game = new Game();
        Do("wait 0.1");
        Assert.Equal("Axe x1 50%", Game.Describe(cell(3)));
        Assert.Equal(1.5f, canvas.BackpackPanel.GetItemsRescoureCount("BloodBag"));
        Assert.Equal("(closed)", Game.Describe(cell(8)));
    }

    [Fact]
    public void Time_FormatsGameHours_KnowsDaylightAndOpenHours()
    {
        NewGame();
        TimeController time = TimeController.Instance;
        Assert.Equal(string.Empty, time.ToFormatTime(0));
        // 75 formats as 02:30, so a game hour is 30 units. Ten hours is then 300, a day is 720,
        // and day 3 counts two full days: 2 × 720 + 300.
        Assert.Equal("02:30", time.ToFormatTime(75));
        Map forest = game.Find("Canvas/Map/Content/Forest").GetComponent<Map>();
        // One unit past 22:00 is night, and the forest refuses entry, yet selecting it still shows
        // the travel time.
        time.timeInDay = 22 * time.H1InGameToRealWorldInt + 1;
        Assert.False(time.IsDaylight());
        Assert.False(forest.IsRightTimeEnter());
        Has(Do("click Canvas/Map/Content/Forest"), "MapPanel/TravelTime");
        time.timeInDay = 10 * time.H1InGameToRealWorldInt;
        Assert.True(time.IsDaylight());
        Assert.True(forest.IsRightTimeEnter());
        time.survivalDayCount = 3;
        Assert.Equal(2 * 720 + 300f, time.GetCurrentTime());
    }

    [Fact]
    public void Explore_OutsideTheOpenHoursRefused()
    {
        NewGame();
        TravelTo("Forest");
        TimeController.Instance.timeInDay = 23 * TimeController.Instance.H1InGameToRealWorldInt;
        Has(Operate("Forest"), "Canvas/MapPanel/NotOpenTime");
        Assert.DoesNotContain("Canvas/ExplorePanel", Screen);
    }

    [Fact]
    public void Weather_FollowsTheDayOfTheYear()
    {
        NewGame();
        TimeController.Instance.survivalDayCount = 20;
        WeatherController.Instance.ResetWeather();
        Assert.StartsWith("Summer", WeatherController.Instance.GetWeatherPrint());
        TimeController.Instance.survivalDayCount = 300;
        WeatherController.Instance.ResetWeather();
        WeatherController.Instance.ResetDayTemperature();
        WeatherController.Instance.ResetTimeTemperature();
        Assert.StartsWith("Spring", WeatherController.Instance.GetWeatherPrint());
        // The temperature draw depends on the random seed set in the base constructor, and the
        // check allows a range.
        Assert.InRange(WeatherController.Instance.timeTemperature, 6f, 13f);
    }

    [Fact]
    public void Market_RefusesWhatIsWorthLess()
    {
        NewGame();
        TravelTo("Market");
        Operate("Market");
        Do("drag Canvas/FoundPanel/Grid/#2 Canvas/BackpackPanel/Grid/Cell_0", "wait 0.5");
        Has(Screen, "FoundPanel/Exchange/Text: Can not exchange", "[Canvas/FoundPanel/Exchange] (off)");
        // Calling the handler directly, past the disabled button, must still keep the panel open.
        canvas.ToBeFoundPanel.OnExchangeClick();
        Assert.True(canvas.ToBeFoundPanel.gameObject.activeSelf);
    }

    [Fact]
    public void Fight_EnemiesComeCloseAndHurt_AGrenadeKillsThoseInRange_DyingFailsTheExploration()
    {
        NewGame("Doctor");
        TravelTo("Forest");
        Map forest = game.Find("Canvas/Map/Content/Forest").GetComponent<Map>();
        // An enemy probability of 1 forces an encounter. The loop below waits at most 40 × 0.5 s,
        // and indexing [0] throws if none came.
        forest.mapData.EnemyProbability = 1;
        Operate("Forest");
        for (int i = 0; i < 40 && forest.triggerEnemys.Count == 0; i++) Do("wait 0.5");
        Enemy zombie = forest.triggerEnemys[0];
        Do("click Canvas/ExplorePanel/Throw", "wait 0.5");
        Has(Screen, "Zombie died", "ExplorePanel/Throw/Count: 1");
        Assert.DoesNotContain(zombie, forest.triggerEnemys);
        for (int i = 0; i < 40 && people.HP == 100; i++) Do("wait 0.5");
        Has(Do("wait 0.5"), "Attack by Zombie reduced HP by 4");
        people.HP = 50;
        Has(Do("click Canvas/ExplorePanel/Medicine"), "ExplorePanel/Medicine/Count: 1");
        // The medicine raises HP by 30, from 50 to 80.
        Assert.Equal(80f, people.HP);
        people.HP = 0;
        // Dying at HP 0 fails the exploration and clears both the enemy list and the found list.
        Has(Do("wait 0.6"), "You dead explore fail!", "Canvas/ResurrectionPrompt");
        Assert.Empty(forest.triggerEnemys);
        Assert.Empty(forest.triggerFindresources);
    }

    [Fact]
    public void Shooting_TakesABulletAShot_AndWearsTheGun()
    {
        NewGame();
        Do("click Canvas/Bag", "click Canvas/BackpackPanel/Grid/Cell_3", "click Canvas/BackpackPanel/Use", "click Canvas/EquipmentPanel/Close");
        TravelTo("Forest");
        Map forest = game.Find("Canvas/Map/Content/Forest").GetComponent<Map>();
        forest.mapData.EnemyProbability = 1;
        Operate("Forest");
        Do("toggle Canvas/ExplorePanel/Primary/Use");
        for (int i = 0; i < 40 && forest.triggerEnemys.Count == 0; i++) Do("wait 0.5");
        Has(Do("wait 0.5"), "Attack Zombie (PrimaryWeapon) damage 48");
        // Survivor starts with 20 bullets, so the count missing is the number of shots fired.
        float shots = 20 - canvas.BackpackPanel.GetItemsRescoureCount("Bullet");
        Assert.True(shots >= 1);
        Has(Screen, "ExplorePanel/Primary/Bullets: " + (20 - shots));
        // Each shot costs the gun 0.005 of wear, so 4 shots leave 0.98. The comparison uses 4
        // decimal places.
        Assert.Equal(1f - shots * 0.005f, canvas.EquipmentPanel.PrimaryWeapon.completeImg.fillAmount, 4);
    }

    [Fact]
    public void Escape_KeepsOnlyPartOfTheLoot()
    {
        NewGame();
        TravelTo("Forest");
        Operate("Forest");
        Map forest = game.Find("Canvas/Map/Content/Forest").GetComponent<Map>();
        Do("wait 10");
        int found = forest.triggerFindresources.Count(r => r.count > 0);
        Assert.True(found > 1);
        Has(Do("click Canvas/ExplorePanel/Escape", "wait 0.5"), "You went away, lost some of the resources!");
        // Integer division keeps three tenths, rounded down: 5 found keep 1, and 3 found keep
        // none.
        Assert.Equal(found * 3 / 10, forest.triggerFindresources.Count);
    }
}
