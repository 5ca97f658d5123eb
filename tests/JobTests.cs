/*
 * Plays each job of the game through Game's text commands. Each test checks snippets of the text
 * Look prints, passed to Has, and the state of the game's singletons and of people. Helpers such
 * as NewGame, TravelTo, Operate, Found and Screen come from the Play base class. Several tests
 * build a new Game partway through to check what the save carries over. Tests that change
 * process-wide settings, such as the UI culture or the ad stub's noFill, restore them in a finally
 * block so later tests start from the defaults.
 */
using System.Globalization;
using System.IO;
using DRADELIX;
using UnityEngine;
using WeekendStory;
using Xunit;

/// <summary>One short test a job of JOBS.md, played through the example's scene.</summary>
public class JobTests : Play
{
    [Fact]
    public void J01_NewGame_NeedsAName_StartsDayOneWithTheStartingItems_AndTheTutorialPauses()
    {
        // The first name is refused: Start is still on screen and no survival life is saved.
        Has(Do("type Canvas/CharacterPanel/Name TooLongName", "click Canvas/CharacterPanel/Start"), "[Canvas/CharacterPanel/Start]");
        Assert.False(DataManager.Instance.IsHaveSurvivalLife());
        string screen = Do("type Canvas/CharacterPanel/Name Bob", "toggle Canvas/CharacterPanel/Tutorial", "click Canvas/CharacterPanel/Start", "wait 0.1");
        Assert.DoesNotContain("CharacterPanel", screen);
        Has(screen, "[Canvas/TeachingPanel/Start]", "Top/Day: Day 1");
        // After the tutorial toggle is flipped, the game starts under the teaching panel with
        // timeScale 0, and its Start sets timeScale back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(DataManager.Instance.IsHaveSurvivalLife());
        Do("click Canvas/TeachingPanel/Start");
        Assert.Equal(1f, Time.timeScale);
        // The starting bag has Apple x3 in cell 0 and Fuel x5 in cell 7, which later tests rely
        // on.
        Has(Do("click Canvas/Bag"), "Cell_0: Apple x3", "Cell_7: Fuel x5", "EquipmentPanel/Name: Bob");
    }

    [Fact]
    public void J02_Continue_StartingAgainGoesOnWithTheSavedCharacter()
    {
        // The save and reload run after DecimalComma(). Item writes its save string in the
        // invariant culture but writes and reads count texts in the current one.
        DecimalComma();
        NewGame("Doctor");
        TravelTo("Camp");
        Do("click Canvas/Map/Content/Farm", "click Canvas/MapPanel/Go", "wait 0.1", "click Canvas/StopMove");
        // Cell 3 is used to equip the axe, which must still be worn after the restart.
        Do("click Canvas/Bag", "click Canvas/BackpackPanel/Grid/Cell_3", "click Canvas/BackpackPanel/Use", "click Canvas/EquipmentPanel/Close");
        Vector3 at = people.transform.localPosition;
        float time = TimeController.Instance.timeInDay;
        // A new Game rebuilds the scene from what was saved. The stopped position must match
        // exactly, and the day clock must not go back.
        game = new Game();
        string screen = Do("wait 0.1", "click Canvas/Bag");
        Assert.DoesNotContain("CharacterPanel", screen);
        // Only the start of the position text is pinned here, since the walk was stopped partway;
        // the full value is compared right after.
        Has(screen, "(you) Canvas/Map/Content/Doctor at (-1.", "MeleeWeapon: Axe x1", "Cell_0: Blood Bag x2");
        Assert.Equal(at, people.transform.localPosition);
        Assert.True(TimeController.Instance.timeInDay >= time);
    }

    [Fact]
    public void J03_Days_TheClockRollsTheDayAndSaves_AndATapShowsABarValueForTwoSeconds()
    {
        NewGame();
        Has(Screen, "Top/Day: Day 1", "Top/Weather: Spring");
        // Waiting 721 seconds reaches Day 2, and the new day count is saved under
        // KEY_SURVIVAL_DAY_COUNT.
        Has(Do("wait 721"), "Top/Day: Day 2");
        Assert.Equal(2, PlayerPrefs.GetInt("KEY_SURVIVAL_DAY_COUNT"));
        Has(Do("click Canvas/Top/Satiety"), "Top/Satiety/Value: ");
        // The value shown by a tap on the satiety bar is gone after 2.1 seconds, just over the two
        // seconds.
        Assert.DoesNotContain("Top/Satiety/Value", Do("wait 2.1"));
    }

    [Fact]
    public void J04_Needs_FallWithTime_AndLowStatesShowThePrompt()
    {
        NewGame();
        Do("wait 10");
        Assert.True(people.satiety < 100 && people.thirsty < 100 && people.fatigue > 0);
        people.satiety = 0;
        people.HP = 35;
        // With satiety 0 and HP 35, one second brings the state prompt and the Dizzy status, and
        // HP starts to fall.
        Has(Do("wait 1"), "Canvas/PlayerStatePrompt", "Top/Status: Dizzy");
        Assert.True(people.HP < 35);
        // Defense reads 8 in the low state and 10 once HP, satiety and thirst are back at 100.
        Has(Do("wait 1", "click Canvas/Bag"), "EquipmentPanel/Defense: 8");
        people.HP = people.satiety = people.thirsty = 100;
        Has(Do("wait 1"), "EquipmentPanel/Defense: 10");
    }

    [Fact]
    public void J05_Death_TheAmuletBringsBack_ElseTheGameIsOverAndTheSaveGone()
    {
        NewGame("Doctor");
        people.HP = 0;
        // The first death of the Doctor character opens the resurrection prompt and sets HP to 80.
        // A second death ends the game, closes the bag cells and removes the save.
        Has(Do("wait 0.1"), "Canvas/ResurrectionPrompt");
        Assert.Equal(80f, people.HP);
        people.HP = 0;
        string screen = Do("wait 0.1", "click Canvas/Bag");
        Has(screen, "OverPanel/Days: You survived 1 days", "Cell_0: (closed)");
        Assert.False(DataManager.Instance.IsHaveSurvivalLife());
    }

    [Fact]
    public void J06_Travel_TheMapPanel_GoWalksThere_StopAndLocate()
    {
        NewGame();
        // Before arrival, the Forest panel shows its opening hours and a 00:12 travel time, with
        // Operation off.
        Has(Do("click Canvas/Map/Content/Forest"), "MapPanel/Name: Forest", "MapPanel/OpenHours: 00:00~22:00", "MapPanel/TravelTime: 00:12", "[Canvas/MapPanel/Operation] (off)");
        Has(Do("click Canvas/MapPanel/Go", "click Canvas/Locate", "wait 0.1"), "[Canvas/StopMove]", "[Canvas/StopLocate]");
        // While walking with Locate on, time runs at 15 times speed; StopMove sets it back to 1
        // and leaves the player between x 1 and 3.5.
        Assert.Equal(15f, Time.timeScale);
        Do("click Canvas/StopMove");
        Assert.Equal(1f, Time.timeScale);
        Assert.InRange(people.transform.localPosition.x, 1f, 3.5f);
        TravelTo("Forest");
        // Look prints (off) right after the bracket, so matching ]\n proves that Operation is now
        // pressable.
        Has(Do("click Canvas/Map/Content/Forest"), "[Canvas/MapPanel/Operation]\n");
        Assert.True(people.fatigue > 0);
    }

    [Fact]
    public void J07_Explore_LogAndCountdown_Fight_ThenTheFoundPanel_AndTheMapCools()
    {
        NewGame();
        // Cell 3 holds the rifle, which Use equips, as J09 shows.
        Do("click Canvas/Bag", "click Canvas/BackpackPanel/Grid/Cell_3", "click Canvas/BackpackPanel/Use", "click Canvas/EquipmentPanel/Close");
        TravelTo("Forest");
        Has(Do("click Canvas/Map/Content/Forest", "click Canvas/MapPanel/Operation", "wait 0.5"), "ExplorePanel/MapName: Forest", "Explore start!", "[Canvas/ExplorePanel/Leave] (off)");
        Do("toggle Canvas/ExplorePanel/Primary/Use");
        string screen = Do("wait 20");
        // After 20 seconds the exploration has finished and Leave becomes pressable.
        Has(screen, "Explore finish!", "[Canvas/ExplorePanel/Leave]\n");
        screen = Do("click Canvas/GivePanel/No", "click Canvas/ExplorePanel/Leave");
        // Leaving opens the found panel with the exploring loot. The Forest's map line then shows
        // its Cooling status, which Look prints only for a status other than Normal.
        Has(screen, "FoundPanel/From: Exploring Resources", "(map) [Canvas/Map/Content/Forest] at (4.0, 1.0, 0.0) Cooling");
        // Collecting all of the loot fills backpack cell 8.
        Has(Do("click Canvas/FoundPanel/CollectAll"), "Cell_8: ");
        Do("click Canvas/FoundPanel/Close");
        Assert.Equal(Map.Status.Cooling, game.Find("Canvas/Map/Content/Forest").GetComponent<Map>().status);
    }

    [Fact]
    public void J08_Survivors_GiveRefuseOrPlunder()
    {
        NewGame();
        TravelTo("Forest");
        Operate("Forest");
        // Twenty seconds into the exploration, a stranger asks for an apple.
        Has(Do("wait 20"), "GivePanel/Describe: Stranger:He asks for an apple.");
        Has(Do("click Canvas/GivePanel/Yes", "wait 0.5"), "Give Stranger Applex1 Get good and evil 5");
        // Giving adds 5 to goodEvilVaule and plundering takes 5 off, so the value goes 0, 5, 0.
        Assert.Equal(5, people.goodEvilVaule);
        // The 30-second wait after leaving comes before each new exploration of the Forest.
        Do("click Canvas/ExplorePanel/Leave", "click Canvas/FoundPanel/Close", "wait 30");
        Operate("Forest");
        Has(Do("wait 20", "click Canvas/GivePanel/Plunder", "wait 0.5"), "Plunder Stranger Reduce good and evil 5");
        Assert.Equal(0, people.goodEvilVaule);
        Do("click Canvas/ExplorePanel/Leave", "click Canvas/FoundPanel/Close", "wait 30");
        Operate("Forest");
        // Left unanswered for 31 seconds, the request ends as turned down.
        Has(Do("wait 31"), "You turned him down");
    }

    [Fact]
    public void J09_Backpack_EatEquipSplitDeleteSort_InfoAndWeight()
    {
        NewGame();
        // The starting bag weighs 15.55 of a 50 limit, and the apple cell's selection weight reads
        // 0.60.
        Has(Do("click Canvas/Bag"), "BackpackPanel/Weight: 15.55/50");
        Has(Do("click Canvas/BackpackPanel/Grid/Cell_0"), "SelectWeight: 0.60");
        people.satiety = 50;
        Has(Do("click Canvas/BackpackPanel/Grid/Cell_0", "click Canvas/BackpackPanel/Use"), "Cell_0: Apple x2");
        // Eating one apple takes satiety from 50 to 65, compared with 0 decimal places.
        Assert.Equal(65f, people.satiety, 0);
        Has(Do("hold Canvas/BackpackPanel/Grid/Cell_0"), "ItemInfo/Text: HP:2");
        Has(Do("hold Canvas/BackpackPanel/Grid/Cell_5"), "Weight:4.00");
        // Using the rifle in cell 3 equips it and empties the cell, which the split below fills.
        Has(Do("click Canvas/BackpackPanel/Grid/Cell_3", "click Canvas/BackpackPanel/Use"), "PrimaryWeapon: Rifle x1", "Cell_3: (empty)");
        Do("click Canvas/BackpackPanel/Grid/Cell_4", "click Canvas/BackpackPanel/Split", "click Canvas/SplitPanel/More", "click Canvas/SplitPanel/Split");
        // One press of More moves 2 of the 20 bullets in cell 4 into the empty cell 3.
        Has(Screen, "Cell_4: Bullet x18", "Cell_3: Bullet x2");
        Has(Do("click Canvas/BackpackPanel/Grid/Cell_3", "click Canvas/BackpackPanel/Delete", "click Canvas/BackpackPanel/ConfirmDelete/Yes"), "Cell_3: (empty)");
        // Sort packs the remaining items into cells 0 to 2.
        Has(Do("click Canvas/BackpackPanel/Sort"), "Cell_0: Apple x2", "Cell_1: Raw Meat x1", "Cell_2: Water x2");
    }

    [Fact]
    public void J10_Equipment_WhatIsWornChangesTheCharacter()
    {
        NewGame();
        people.ResetGoodEvil(3);
        // Cells 7 and 6 are deleted before the knapsack and the jacket are put in.
        Do("click Canvas/Bag", "click Canvas/BackpackPanel/Grid/Cell_7", "click Canvas/BackpackPanel/Delete", "click Canvas/BackpackPanel/ConfirmDelete/Yes");
        Do("click Canvas/BackpackPanel/Grid/Cell_6", "click Canvas/BackpackPanel/Delete", "click Canvas/BackpackPanel/ConfirmDelete/Yes");
        canvas.BackpackPanel.PutBackpackItem(null, 1, BaseObjectManager.Instance.GetResourceByName("Knapsack"), 1);
        canvas.BackpackPanel.PutBackpackItem(null, 1, BaseObjectManager.Instance.GetResourceByName("Jacket"), 1);
        Do("click Canvas/BackpackPanel/Grid/Cell_6", "click Canvas/BackpackPanel/Use");
        // Wearing the knapsack raises the backpack's grid count to 12, and the new cell 11 shows
        // empty.
        Assert.Equal(12, people.backpackGridCount);
        string screen = Do("click Canvas/BackpackPanel/Grid/Cell_7", "click Canvas/BackpackPanel/Use", "hold Canvas/EquipmentPanel/Clothes");
        // The jacket adds 5 defense, taking it from 10 to 15, and brings warmth to 36.
        Has(screen, "Clothes: Jacket x1", "EquipmentPanel/Defense: 15", "EquipmentPanel/GoodEvil: 3", "Cell_11: (empty)", "EquipmentPanel/ItemInfo/Text: Defense:5");
        Assert.Equal(36f, people.warm);
        canvas.BackpackPanel.PutBackpackItem(null, 1, BaseObjectManager.Instance.GetResourceByName("NightGlasses"), 1);
        Do("click Canvas/BackpackPanel/Grid/Cell_6", "click Canvas/BackpackPanel/Use");
        // Time of day is set in hours times H1InGameToRealWorldInt: the night glasses give a sight
        // distance of 2 at 22:00 and 0 at noon.
        TimeController.Instance.timeInDay = 22 * TimeController.Instance.H1InGameToRealWorldInt;
        Assert.Equal(2f, canvas.EquipmentPanel.GetSightDistance());
        TimeController.Instance.timeInDay = 12 * TimeController.Instance.H1InGameToRealWorldInt;
        Assert.Equal(0f, canvas.EquipmentPanel.GetSightDistance());
    }

    [Fact]
    public void J11_Crafting_NeedsMakeAndTheResultCell()
    {
        NewGame();
        Do("click Canvas/Bag", "click Canvas/BackpackPanel/Grid/Cell_3", "click Canvas/BackpackPanel/Use", "click Canvas/EquipmentPanel/Close");
        Do("click Canvas/Work", "click Canvas/WorkPanel/TabFood");
        // The recipe text carries rich-text color tags, so the exact markup is matched.
        Has(Do("click Canvas/WorkPanel/Food/Recipe_0"), "WorkPanel/Needs: Need: Raw Meat x 1,Water x 1\n    Produce:<color=#E8C85CFF>Meat Soup x 2</color>");
        // After 4 seconds the raw meat and one water are used, an empty bottle appears and the
        // soup waits in the result cell.
        Has(Do("click Canvas/WorkPanel/Make", "wait 4"), "WorkPanel/Result: Meat Soup x2", "Cell_1: Water x1", "Cell_2: Empty Bottle x1", "Cell_3: (empty)");
        // Closing while the result cell is full is refused with a prompt; dragging the result into
        // the bag first lets the panel close.
        Has(Do("click Canvas/WorkPanel/Close"), "Canvas/WorkPanel/NoClosePrompt");
        Do("drag Canvas/WorkPanel/Result Canvas/BackpackPanel/Grid/Cell_3", "click Canvas/WorkPanel/Close");
        Has(Do("click Canvas/Bag"), "Cell_3: Meat Soup x2");
        // A missing ingredient is shown in the warning color, and Make is off.
        Has(Do("click Canvas/Work", "click Canvas/WorkPanel/TabWeapon", "click Canvas/WorkPanel/Weapon/Recipe_0"), "Need: Wood x 2,<color=#ff7030>Scrap x 2</color>", "[Canvas/WorkPanel/Make] (off)");
    }

    [Fact]
    public void J12_Warehouse_ExtendPutDownMoveAndKeepIt()
    {
        NewGame();
        // Home's operation opens the warehouse, which can be extended.
        Has(Operate("Home"), "FoundPanel/From: Warehouse", "[Canvas/FoundPanel/Extend]");
        Do("click Canvas/FoundPanel/Extend", "click Canvas/ExtendPanel/Extend", "wait 4");
        Has(Screen, "Cell_5: Wood x3");
        // After the extension, warehouse slot 3 is open and empty and slot 4 is still closed.
        Assert.Equal("(empty)", Found(3));
        Assert.Equal("(closed)", Found(4));
        Do("click Canvas/FoundPanel/PutAll");
        Assert.Equal("Apple x3 100%", Found(0));
        Assert.Equal("Rifle x1 100%", Found(3));
        Has(Screen, "Cell_4: Bullet x20");
        // A path with an index past the grid is answered as no such thing, not as an error.
        Assert.Equal("no such thing: Canvas/FoundPanel/Grid/#99", game.Do("drag Canvas/FoundPanel/Grid/#99 Canvas/BackpackPanel/Grid/Cell_0"));
        // The warehouse's apples go back to the empty backpack cell 0.
        Do("drag Canvas/FoundPanel/Grid/#0 Canvas/BackpackPanel/Grid/Cell_0", "click Canvas/FoundPanel/Close");
        Has(Operate("Home"), "BackpackPanel/Grid/Cell_0: Apple x3");
        Assert.Equal("(empty)", Found(0));
        Assert.Equal("Water x2 100%", Found(1));
        // A restart reloads the warehouse from the save.
        game = new Game();
        Operate("Home");
        Assert.Equal("Water x2 100%", Found(1));
    }

    [Fact]
    public void J13_Vehicle_GetInWithTheKey_Store_DriveOnFuel_GetOut()
    {
        NewGame();
        TravelTo("Car");
        // Getting in hides the car's map and shows the Vehicle button.
        Operate("Car");
        Has(Screen, "[Canvas/Vehicle]\n");
        Assert.DoesNotContain("Content/Car", Screen);
        Has(Do("click Canvas/Vehicle"), "FoundPanel/From: Car", "[Canvas/FoundPanel/ExitVehicle]");
        Do("click Canvas/FoundPanel/Close", "click Canvas/Map/Content/Airdrop", "click Canvas/MapPanel/Go", "wait 1");
        // Of the 5 starting fuel, the drive to the airdrop leaves 1.
        Assert.Equal(1f, canvas.BackpackPanel.GetItemsRescoureCount("Fuel"));
        Has(Operate("Airdrop"), "Supply0/Name: Airdrop");
        Do("click Canvas/SupplyPanel/Close");
        Do("click Canvas/Map/Content/Farm", "click Canvas/MapPanel/Go", "wait 1");
        // The next drive runs out of fuel: the no-gas prompt shows and fuel is 0.
        Has(Screen, "Canvas/NoGasPrompt");
        Assert.Equal(0f, canvas.BackpackPanel.GetItemsRescoureCount("Fuel"));
        // Getting out from the vehicle's found panel puts the car back on the map and clears the
        // player's vehicle.
        Do("click Canvas/Vehicle", "click Canvas/FoundPanel/ExitVehicle");
        Has(Screen, "(map) [Canvas/Map/Content/Car]");
        Assert.Null(people.GetPeopleVehicleMap());
    }

    [Fact]
    public void J14_Market_SwapAndExchangeWhenWorthIt_ThenItCools()
    {
        NewGame();
        TravelTo("Market");
        string screen = Operate("Market");
        Has(screen, "FoundPanel/From: Businessman");
        // The market's first slot offers 10 bullets.
        Assert.StartsWith("Bullet x10", Found(0));
        // The rifle from cell 3 goes into the market's slot 5 and the bullets come back into cell
        // 3. The half-second wait lets the offer be judged before Exchange is pressed.
        Do("drag Canvas/BackpackPanel/Grid/Cell_3 Canvas/FoundPanel/Grid/#5", "drag Canvas/FoundPanel/Grid/#0 Canvas/BackpackPanel/Grid/Cell_3", "wait 0.5");
        Has(Screen, "FoundPanel/Exchange/Text: You're generous!");
        Do("click Canvas/FoundPanel/Exchange");
        // After the exchange, the market cools and the bullets stay in cell 3.
        Has(Screen, "(map) [Canvas/Map/Content/Market] at (1.0, 4.0, 0.0) Cooling");
        Assert.StartsWith("Bullet x10", Game.Describe(canvas.BackpackPanel.items[3]));
    }

    [Fact]
    public void J15_Tasks_ReceiveWithTheGate_SubmitForTheReward_ListAndGiveUp()
    {
        NewGame();
        TravelTo("Camp");
        string screen = Operate("Camp");
        // The Camp lists the Firewood task with its target, its award and a good-and-evil reward
        // of 10.
        Has(screen, "TaskItem(Clone)/Name: Firewood", "TaskItem(Clone)/Target: Woodx2", "Award: Knapsackx1,Bulletx10", "(GoodAndEvil 10)");
        // The second task's Receive is off.
        Assert.False(game.Find("Canvas/TaskPanel/Scroll/Grid/#1/Receive").GetComponent<UnityEngine.UI.Button>().interactable);
        Do("click Canvas/TaskPanel/Scroll/Grid/#0/Receive");
        // Receiving shows Submit on the same row; submitting opens the award in the found panel
        // with the knapsack first.
        Assert.True(game.Find("Canvas/TaskPanel/Scroll/Grid/#0/Submit").activeSelf);
        Has(Do("click Canvas/TaskPanel/Scroll/Grid/#0/Submit"), "FoundPanel/From: Task Award", "Cell_5: Wood x2");
        Assert.Equal("Knapsack x1 100%", Found(0));
        Do("click Canvas/FoundPanel/Close", "click Canvas/TaskPanel/Scroll/Grid/#0/Receive", "click Canvas/TaskPanel/Leave", "wait 0.1");
        // A received task shows in the task list from Canvas/Tasks under its key, and giving it up
        // empties tasksDictionay.
        Has(Do("click Canvas/Tasks"), "TaskPanel/Name: Task List", "Grid/Camp_Firewood/Name: Firewood");
        Do("click Canvas/TaskPanel/Scroll/Grid/#0/GiveUp");
        Assert.Empty(TaskController.Instance.tasksDictionay);
    }

    [Fact]
    public void J16_Planting_PlantConsumes_HarvestAfterItsTime()
    {
        NewGame("Doctor");
        TravelTo("Farm");
        // The Doctor's Farm has an idle Apple Tree that needs 1 seed, and Harvest is off.
        Has(Operate("Farm"), "Plate0/Name: Apple Tree", "Plate0/Needs: <color=white>Seedx1</color>", "Plate0/State: Idle", "[Canvas/PlatePanel/Plate0/Harvest] (off)");
        Has(Do("click Canvas/PlatePanel/Plate0/Plant", "wait 1"), "Plate0/State: Growing", "[Canvas/PlatePanel/Plate0/Harvest] (off)");
        // Planting uses one seed and leaves 1.
        Assert.Equal(1f, canvas.BackpackPanel.GetItemsRescoureCount("Seed"));
        // Sixty more seconds make the tree ripe, and the harvest gives 4 apples.
        Has(Do("wait 60"), "Plate0/State: Ripe");
        Has(Do("click Canvas/PlatePanel/Plate0/Harvest"), "FoundPanel/From: Planting Harvest");
        Assert.Equal("Apple x4 100%", Found(0));
        // After the harvest, the plate's start time is positive infinity.
        Assert.True(float.IsPositiveInfinity(DataManager.Instance.GetPlateStartTime("AppleTree")));
    }

    [Fact]
    public void J17_Supply_TakenThroughARewardedAd_ThenWait_AndTheNoAdsPrompt()
    {
        NewGame();
        TravelTo("Airdrop");
        Has(Operate("Airdrop"), "Supply0/Name: Airdrop", "Supply0/State: Available");
        // The ad stub reports Finished, so taking the supply succeeds and shows its contents.
        Has(Do("click Canvas/SupplyPanel/Supply0/Take"), "FoundPanel/From: Ads Supply");
        Assert.Equal("Water x2 100%", Found(0));
        Assert.Equal("Apple x2 100%", Found(1));
        Do("click Canvas/FoundPanel/Close");
        // Right after it is taken, Take is off.
        Has(Operate("Airdrop"), "[Canvas/SupplyPanel/Supply0/Take] (off)");
        // noFill makes the ad stub report not ready and Failed; the finally block restores it for
        // other tests.
        UnityEngine.Advertisements.Advertisement.noFill = true;
        try
        {
            // After 121 seconds the supply can be taken again, and with no ad the NoAdsPrompt
            // shows.
            Do("wait 121");
            Has(Do("click Canvas/SupplyPanel/Supply0/Take"), "Canvas/NoAdsPrompt");
        }
        finally
        {
            UnityEngine.Advertisements.Advertisement.noFill = false;
        }
    }

    [Fact]
    public void J18_Purchase_ShowsProducts_TheStoreAnswersUnpaid()
    {
        NewGame();
        TravelTo("Shop");
        Has(Operate("Shop"), "Product0/Name: Supply Pack", "Product0/Price: $0.99", "Product0/Contents: Bullet x 30,Blood Bag x 2", "Canvas/Version: 1.0.0");
        // The store stub answers Fail on a later frame, so only the fail prompt shows, with no
        // found panel and time still at 1.
        Has(Do("click Canvas/ShopPanel/Product0/Buy"), "Canvas/IAPFailPrompt");
        Assert.DoesNotContain("Canvas/FoundPanel", Screen);
        Assert.Equal(1f, Time.timeScale);
        // On the TapTap platform, the IAP button is not interactable.
        game = new Game(OutputPlatform.PlatformType.TapTap);
        Assert.False(OutputPlatform.controller.IAPBtn.interactable);
    }

    [Fact]
    public void J19_HiddenMap_OnlyWithTheSpecialObject()
    {
        NewGame();
        // Without the special object, the Bunker is shown but off after 2.1 seconds.
        Has(Do("wait 2.1"), "[Canvas/Map/Content/Bunker] (off)");
        Do("click Canvas/Bag", "click Canvas/BackpackPanel/Grid/Cell_7", "click Canvas/BackpackPanel/Delete", "click Canvas/BackpackPanel/ConfirmDelete/Yes");
        // Cell 7 is freed and isSpecialObjReduce is set before the OldMap is put in.
        game.Find("Canvas/Map/Content/Bunker").GetComponent<Map>().mapData.EspecialObject.isSpecialObjReduce = true;
        canvas.BackpackPanel.PutBackpackItem(null, 1, BaseObjectManager.Instance.GetResourceByName("OldMap"), 1);
        // Within 4.1 seconds the Bunker becomes pressable, and the OldMap count stays at 1.
        Has(Do("wait 4.1"), "[Canvas/Map/Content/Bunker] at");
        Assert.Equal(1f, canvas.BackpackPanel.GetItemsRescoureCount("OldMap"));
    }

    [Fact]
    public void J20_Tutorial_FromTheCanvas_AndEveryFifthExplorationPauses()
    {
        NewGame();
        // The Help button opens the teaching panel, which its Close removes.
        Has(Do("click Canvas/Help"), "[Canvas/TeachingPanel/Close]");
        Assert.DoesNotContain("Canvas/TeachingPanel", Do("click Canvas/TeachingPanel/Close"));
        TravelTo("Forest");
        // Four full explorations come first, each with the 30-second wait.
        for (int i = 0; i < 4; i++)
        {
            Operate("Forest");
            Do("wait 20", "click Canvas/GivePanel/No", "click Canvas/ExplorePanel/Leave", "click Canvas/FoundPanel/Close", "wait 30");
        }
        // The fifth exploration opens the click panel and pauses time at 0; clicking the panel
        // sets time back to 1.
        Has(Operate("Forest"), "ClickPanel/Text: Click Continue");
        Assert.Equal(0f, Time.timeScale);
        Do("click Canvas/ClickPanel");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J21_Language_ChineseWhenTheSystemIsChinese()
    {
        // A Chinese UI culture makes IsChinese true; the finally block sets the invariant culture
        // back.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        try
        {
            game = new Game(OutputPlatform.PlatformType.TapTap);
            NewGame();
            // Map names, operation names, the weather, item names and the shop price and contents
            // all switch to Chinese.
            Has(Do("click Canvas/Map/Content/Forest"), "MapPanel/Name: 森林", "MapPanel/Operation/Text: 探索", "Top/Weather: 春");
            Has(Do("click Canvas/Bag"), "Cell_0: 苹果 x3");
            Do("click Canvas/EquipmentPanel/Close");
            TravelTo("Shop");
            Has(Operate("Shop"), "Product0/Name: 补给包", "Product0/Price: ¥6", "Product0/Contents: 子弹x30,血包x2");
        }
        finally
        {
            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        }
    }

    [Fact]
    public void J22_DataTables_TheEditorMenusWriteThemUnderOutput()
    {
        // Each menu command runs a manager's context-menu method by its menu text. The files are
        // read from the Output folder that Game's constructor creates.
        Do("menu Managers/BaseObjectManager BaseObjectManager OutputFoodDataShow", "menu Managers/TaskController TaskController OutputTaskDataShow", "menu Managers/VehicleController VehicleController OutputVehicleDataShow");
        string output = Path.Combine(Application.dataPath, "Output");
        Assert.Contains("苹果", File.ReadAllText(Path.Combine(output, "Food.txt")));
        Assert.Contains("Firewood", File.ReadAllText(Path.Combine(output, "Tasks.txt")));
        Assert.Contains("汽油", File.ReadAllText(Path.Combine(output, "Vehicle.txt")));
    }
}
