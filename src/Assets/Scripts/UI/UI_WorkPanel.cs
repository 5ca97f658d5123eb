/*
 * Drives a crafting panel in which the player picks a category and a recipe, sets a batch count,
 * and crafts into a single result slot. Start gives each recipe button an index suffix and the
 * product's sprite. OnMakeTypeClick and OnItemClick store manualIndex and selectIndex, which every
 * later call uses to look up the recipe, time, sound and stack limit. getManual applies the
 * character's skills to a recipe. getManualPrint builds the needs text and also decides whether
 * the make button is enabled. IE_make speeds up game time while crafting, then consumes resources
 * and fills the result slot, which blocks closing the panel and further crafting until it is
 * emptied.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DRADELIX;

public class UI_WorkPanel : MonoBehaviour
{
    /// <summary>
    /// needResourcesTxt holds the rich-text needs and product summary from getManualPrint;
    /// makeUseTimeTxt holds the formatted crafting time for the current count.
    /// </summary>
    public Text needResourcesTxt, makeUseTimeTxt;
    public GameObject noCloseResultPrompt;
    /// <summary>
    /// Position of the chosen recipe inside the current category's array, parsed from the clicked
    /// button's name suffix.
    /// </summary>
    int selectIndex;
    /// <summary>
    /// Category index: 0 food, 1 equipment, 2 weapons, 3 medicines, 4 naturals, 5 tools, as in
    /// getManual's switch. makeTypePanels, makeUseTimes and makeSounds are indexed by it, so their
    /// order must match.
    /// </summary>
    int manualIndex;
    public Button makeBtn;

    [Space(10)]
    public Item makeItemResult;

    [Space(10)]
    public GameObject makeStateObj;
    public Image makeDownTimeImg;

    [Space(10)]
    public GameObject[] makeTypePanels;
    public Scrollbar makeScrollbar;

    [Space(10)]
    public float[] makeUseTimes;

    [Space(10)]
    public GameObject[] makeFoodItems;
    [Space(10)]
    public GameObject[] makeEquipmentItems;
    [Space(10)]
    public GameObject[] makeWeaponItems;
    [Space(10)]
    public GameObject[] makeMedicineItems;
    [Space(10)]
    public GameObject[] makeNaturalsItems;
    [Space(10)]
    public GameObject[] makeToolItems;

    [Space(10)]
    public Text makeCountTxt;
    public Button reduceCountBtn;
    public Button addCountBtn;
    /// <summary>
    /// Number of batches to craft, kept between 1 and getMakeAddCount by OnChangeCount.
    /// </summary>
    int makeCount = 1;

    [Space(10)]
    public GameObject itemInfoObj;
    public Text itemInfoCNTxt, itemInfoTxt;

    [Space(10)]
    [Header("Sound")]
    public AudioSource soundAudio;
    public AudioClip[] makeSounds;

    /// <summary>
    /// Cached language flag for getManualPrint; OnItemLongClick queries LocalizationManager
    /// directly instead.
    /// </summary>
    bool isChinese;

    void Start()
    {
        // Empties the result slot, then prepares each category's recipe buttons. Each button array
        // must have at least as many entries as its recipe array.
        isChinese = LocalizationManager.instance.IsChinese();
        makeItemResult.ResetGridItem(true);
        for (int i = 0; i < ProductionManual.Instance.manualFoods.Length; i++)
        {
            // The "_i" suffix is what OnItemClick and OnItemLongClick parse back with
            // Split('_')[1], so the button's base name must not contain an underscore.
            makeFoodItems[i].name = makeFoodItems[i].name + "_" + i;
            // Index 1 takes the second Image that GetComponentsInChildren finds; the search
            // includes the button's own GameObject, so the icon is expected to be the next Image
            // below it.
            makeFoodItems[i].GetComponentsInChildren<Image>()[1].sprite = ProductionManual.Instance.manualFoods[i].ProduceObject.GetComponent<SpriteRenderer>().sprite;
        }
        for (int i = 0; i < ProductionManual.Instance.manualEquipments.Length; i++)
        {
            makeEquipmentItems[i].name = makeEquipmentItems[i].name + "_" + i;
            makeEquipmentItems[i].GetComponentsInChildren<Image>()[1].sprite = ProductionManual.Instance.manualEquipments[i].ProduceObject.GetComponent<SpriteRenderer>().sprite;
        }
        for (int i = 0; i < ProductionManual.Instance.manualWeapons.Length; i++)
        {
            makeWeaponItems[i].name = makeWeaponItems[i].name + "_" + i;
            makeWeaponItems[i].GetComponentsInChildren<Image>()[1].sprite = ProductionManual.Instance.manualWeapons[i].ProduceObject.GetComponent<SpriteRenderer>().sprite;
        }
        for (int i = 0; i < ProductionManual.Instance.manualMedicines.Length; i++)
        {
            makeMedicineItems[i].name = makeMedicineItems[i].name + "_" + i;
            makeMedicineItems[i].GetComponentsInChildren<Image>()[1].sprite = ProductionManual.Instance.manualMedicines[i].ProduceObject.GetComponent<SpriteRenderer>().sprite;
        }
        for (int i = 0; i < ProductionManual.Instance.manualNaturals.Length; i++)
        {
            makeNaturalsItems[i].name = makeNaturalsItems[i].name + "_" + i;
            makeNaturalsItems[i].GetComponentsInChildren<Image>()[1].sprite = ProductionManual.Instance.manualNaturals[i].ProduceObject.GetComponent<SpriteRenderer>().sprite;
        }
        for (int i = 0; i < ProductionManual.Instance.manualTools.Length; i++)
        {
            makeToolItems[i].name = makeToolItems[i].name + "_" + i;
            makeToolItems[i].GetComponentsInChildren<Image>()[1].sprite = ProductionManual.Instance.manualTools[i].ProduceObject.GetComponent<SpriteRenderer>().sprite;
        }
    }

    public void OnOpenWorkPanel()
    {
        gameObject.SetActive(true);
        // Passes false to the backpack panel when opening, then clears the previous selection with
        // restShow.
        UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel(false);

        restShow();
    }

    /// <summary>
    /// Clears the texts, sets the count to 1, scrolls the list to its top value, and disables the
    /// make and count buttons until a recipe is picked.
    /// </summary>
    void restShow()
    {
        needResourcesTxt.text = string.Empty;
        makeUseTimeTxt.text = string.Empty;
        makeCount = 1;
        makeCountTxt.text = makeCount.ToString();
        makeScrollbar.value = 1;
        makeBtn.interactable = false;
        reduceCountBtn.interactable = false;
        addCountBtn.interactable = false;
    }

    public void OnCloseWorkPanel()
    {
        // Closing is refused while crafted items sit uncollected in the result slot. In that case
        // a prompt is shown for 1.5 seconds instead.
        if (makeItemResult.resourceObj == null)
        {
            gameObject.SetActive(false);
            UI_GameCanvas.controller.OnCloseBlackPanel();
            UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(true);
        }
        else
        {
            noCloseResultPrompt.SetActive(true);
            // Invoke finds the method by its string name, so renaming hideResultPrompt would stop
            // the prompt from hiding.
            Invoke("hideResultPrompt", 1.5f);
        }
    }

    void hideResultPrompt()
    {
        noCloseResultPrompt.SetActive(false);
    }

    public void OnMakeTypeClick(int index)
    {
        restShow();

        // Shows only the panel at index. An index outside makeTypePanels hides every panel and
        // leaves manualIndex unchanged.
        for (int i = 0; i < makeTypePanels.Length; i++)
        {
            if (index == i)
            {
                makeTypePanels[i].SetActive(true);
                manualIndex = i;
            }
            else
            {
                makeTypePanels[i].SetActive(false);
            }
        }
    }

    public void OnItemClick(GameObject obj)
    {
        // Recovers the recipe index from the name suffix added in Start, e.g. "Item_3" gives 3.
        selectIndex = int.Parse(obj.name.Split('_')[1]);

        makeCount = 1;
        makeCountTxt.text = makeCount.ToString();
        reduceCountBtn.interactable = false;
        // The count can only be raised when the product stacks; otherwise a recipe is always
        // crafted one batch at a time.
        addCountBtn.interactable = isItemCanStack(manualIndex, selectIndex);

        needResourcesTxt.text = getManualPrint(getManual(manualIndex, selectIndex));
        makeUseTimeTxt.text = TimeController.Instance.ToFormatTime(makeUseTimes[manualIndex] * makeCount);
    }

    /// <summary>
    /// Returns the recipe for a category and index, adjusted by the character's skills. Food and
    /// medicine multiply output by (1 + skill), e.g. ProduceCount 3 with Cooking 2 gives 9.
    /// Equipment, weapons and tools scale each need by (1 − Make/10), rounded and clamped to [1,
    /// original]. For example, NeedCount 4 with Make 3 gives 2.8, which rounds to 3, and Make 10
    /// gives 0, which the clamp raises to 1. Naturals return the stored recipe unchanged, not a
    /// GetNewManual result. An unknown category returns null.
    /// </summary>
    ProductionManual.Manual getManual(int mIndex, int sIndex)
    {
        switch (mIndex)
        {
            case 0:
                ProductionManual.Manual FoodManual = ProductionManual.Instance.GetNewManual(ProductionManual.Instance.manualFoods[sIndex]);
                FoodManual.ProduceCount = FoodManual.ProduceCount * (1 + CareerController.Instance.people.peopleData.Cooking);
                return FoodManual;
            case 1:
                ProductionManual.Manual EquipmentManual = ProductionManual.Instance.GetNewManual(ProductionManual.Instance.manualEquipments[sIndex]);
                for (int i = 0; i < EquipmentManual.NeedResources.Length; i++)
                {
                    EquipmentManual.NeedResources[i].NeedCount = Mathf.Clamp(Mathf.RoundToInt(EquipmentManual.NeedResources[i].NeedCount * (1 - CareerController.Instance.people.peopleData.Make / 10f)), 1, EquipmentManual.NeedResources[i].NeedCount);
                }
                return EquipmentManual;
            case 2:
                ProductionManual.Manual WeaponManual = ProductionManual.Instance.GetNewManual(ProductionManual.Instance.manualWeapons[sIndex]);
                for (int i = 0; i < WeaponManual.NeedResources.Length; i++)
                {
                    WeaponManual.NeedResources[i].NeedCount = Mathf.Clamp(Mathf.RoundToInt(WeaponManual.NeedResources[i].NeedCount * (1 - CareerController.Instance.people.peopleData.Make / 10f)), 1, WeaponManual.NeedResources[i].NeedCount);
                }
                return WeaponManual;

            case 3:
                ProductionManual.Manual MedicineManual = ProductionManual.Instance.GetNewManual(ProductionManual.Instance.manualMedicines[sIndex]);
                MedicineManual.ProduceCount = MedicineManual.ProduceCount * (1 + CareerController.Instance.people.peopleData.Treatment);
                return MedicineManual;
            case 4:
                return ProductionManual.Instance.manualNaturals[sIndex];
            case 5:
                ProductionManual.Manual ToolManual = ProductionManual.Instance.GetNewManual(ProductionManual.Instance.manualTools[sIndex]);
                for (int i = 0; i < ToolManual.NeedResources.Length; i++)
                {
                    ToolManual.NeedResources[i].NeedCount = Mathf.Clamp(Mathf.RoundToInt(ToolManual.NeedResources[i].NeedCount * (1 - CareerController.Instance.people.peopleData.Make / 10f)), 1, ToolManual.NeedResources[i].NeedCount);
                }
                return ToolManual;
            default:
                return null;
        }
    }

    public void OnMakeClick()
    {
        // Crafting starts only when the character's IsCanOperation check passes.
        if (!CareerController.Instance.people.IsCanOperation())
        {
            return;
        }
        Debug.Log("Make " + selectIndex);
        StartCoroutine(IE_make());
    }

    IEnumerator IE_make()
    {
        makeStateObj.SetActive(true);
        soundAudio.clip = makeSounds[manualIndex];
        soundAudio.Play();
        // Game time runs 10 times faster per batch, capped at 100. Because WaitForSeconds uses
        // scaled time, a crafting time of 30 with makeCount 2 is 60 game seconds at scale 20,
        // about 3 real seconds.
        Time.timeScale = Mathf.Clamp(10 * makeCount, 10, 100);
        float downTime = makeUseTimes[manualIndex] * makeCount;
        Debug.Log("Make use time:" + downTime);
        // Counts down in 0.5-second steps and drains the progress image from about 1 toward 0.
        while (downTime > 0)
        {
            downTime -= 0.5f;
            makeDownTimeImg.fillAmount = downTime / (makeUseTimes[manualIndex] * makeCount);
            yield return new WaitForSeconds(0.5f);
        }
        // Normal time is restored before results are applied. Skipping this would leave the whole
        // game fast-forwarded.
        Time.timeScale = 1;
        makeStateObj.SetActive(false);
        soundAudio.Stop();
        // The fatigue amount is a tenth of the crafting time, e.g. 60 game seconds gives 6.
        CareerController.Instance.people.ResetFatigue(makeUseTimes[manualIndex] * makeCount * 0.1f);
        makeManual(getManual(manualIndex, selectIndex));
        // Refreshing the needs text after crafting shows the new backpack counts. Because the
        // result slot is now filled, it also disables the make button.
        needResourcesTxt.text = getManualPrint(getManual(manualIndex, selectIndex));
    }

    /// <summary>
    /// Removes each scaled need times makeCount from the backpack and writes ProduceCount ×
    /// makeCount of the product into the result slot. The count is shown as text.
    /// </summary>
    void makeManual(ProductionManual.Manual manual)
    {
        if (manual.UseSpecialObject != null)
        {
            if (UI_GameCanvas.controller.BackpackPanel.ConsumeResourceByName(manual.UseSpecialObject.GetComponent<BaseObject>().ID, manual.SpecialConsume * makeCount))
            {
                return;
            }
        }

        for (int i = 0; i < manual.NeedResources.Length; i++)
        {
            // Called with true here and with false in getManualPrint, where its result decides
            // whether a need is drawn in orange.
            UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(manual.NeedResources[i].NeedObjs.GetComponent<BaseObject>().ID, manual.NeedResources[i].NeedCount * makeCount, true);
            Food _food = manual.NeedResources[i].NeedObjs.GetComponent<Food>();
            if (_food != null)
            {
                // A food ingredient whose foodData names a ProduceObject puts makeCount of that
                // object into the backpack, one per batch regardless of NeedCount.
                if (_food.foodData.ProduceObject != null)
                    UI_GameCanvas.controller.BackpackPanel.PutBackpackItem(_food.foodData.ProduceObject.GetComponent<SpriteRenderer>().sprite, makeCount, _food.foodData.ProduceObject, 1);
            }
        }
        makeItemResult.ResetGridItem(true, manual.ProduceObject.GetComponent<SpriteRenderer>().sprite, (manual.ProduceCount * makeCount).ToString(), manual.ProduceObject, 1);
    }

    /// <summary>
    /// Builds the needs line and the product line, and sets makeBtn as a side effect. Any missing
    /// need or an occupied result slot disables the button.
    /// </summary>
    string getManualPrint(ProductionManual.Manual manual)
    {
        string s = string.Empty;
        if (isChinese)
        {
            s = "需要：";
        }
        else
        {
            s = "Need: ";
        }
        // The button is enabled first so that any failed check below can switch it off; the last
        // failing check decides.
        makeBtn.interactable = true;

        if (manual.UseSpecialObject != null)
        {
            // The special object is checked for a single unit and listed without a count, unlike
            // the regular needs.
            if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(manual.UseSpecialObject.GetComponent<BaseObject>().ID, 1, false))
            {
                if (isChinese)
                {
                    s += manual.UseSpecialObject.GetComponent<BaseObject>().NameCN + ",";
                }
                else
                {
                    s += manual.UseSpecialObject.GetComponent<BaseObject>().NameEN + ",";
                }
            }
            else
            {
                if (isChinese)
                {
                    s += "<color=#ff7030>" + manual.UseSpecialObject.GetComponent<BaseObject>().NameCN + "</color>,";
                }
                else
                {
                    s += "<color=#ff7030>" + manual.UseSpecialObject.GetComponent<BaseObject>().NameEN + "</color>,";
                }
                makeBtn.interactable = false;
            }
        }

        // Each need is checked for NeedCount × makeCount. For example, a need of 2 with count 3
        // checks for and shows 6.
        for (int i = 0; i < manual.NeedResources.Length; i++)
        {
            BaseObject needObject = manual.NeedResources[i].NeedObjs.GetComponent<BaseObject>();
            if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(needObject.ID, manual.NeedResources[i].NeedCount * makeCount, false))
            {
                if (isChinese)
                {
                    s += needObject.NameCN + "x" + manual.NeedResources[i].NeedCount * makeCount + ",";
                }
                else
                {
                    s += needObject.NameEN + " x " + manual.NeedResources[i].NeedCount * makeCount + ",";
                }
            }
            else
            {
                if (isChinese)
                {
                    s += "<color=#ff7030>" + needObject.NameCN + "x" + manual.NeedResources[i].NeedCount * makeCount + "</color>,";
                }
                else
                {
                    s += "<color=#ff7030>" + needObject.NameEN + " x " + manual.NeedResources[i].NeedCount * makeCount + "</color>,";
                }
                makeBtn.interactable = false;
            }
        }

        // Removes the comma left after the last listed need before the product line is added.
        s = s.TrimEnd(',');

        if (isChinese)
        {
            s += "\n制作：";
        }
        else
        {
            s += "\n" + "Produce:";
        }

        if (isChinese)
        {
            // The product amount uses the recipe's ProduceCount, so for food and medicine it
            // already includes the skill multiplier.
            s += "<color=#E8C85CFF>" + manual.ProduceObject.GetComponent<BaseObject>().NameCN + "x" + manual.ProduceCount * makeCount + "</color>";
        }
        else
        {
            s += "<color=#E8C85CFF>" + manual.ProduceObject.GetComponent<BaseObject>().NameEN + " x " + manual.ProduceCount * makeCount + "</color>";
        }

        if (makeItemResult.resourceObj != null)
        {
            makeBtn.interactable = false;
        }
        return s;
    }

    /// <summary>
    /// Selects the recipe and refreshes the needs text for the current makeCount, then shows the
    /// product's description and stats beside the button if any text results.
    /// </summary>
    public void OnItemLongClick(GameObject obj)
    {
        selectIndex = int.Parse(obj.name.Split('_')[1]);

        ProductionManual.Manual _manual = getManual(manualIndex, selectIndex);

        needResourcesTxt.text = getManualPrint(_manual);

        GameObject target = _manual.ProduceObject;
        if (target != null)
        {
            string description = string.Empty;

            BaseObject _baseObj = target.GetComponent<BaseObject>();
            // Emptiness is checked on Describe even when DescribeCN is the text that gets shown.
            if (_baseObj.Describe != string.Empty)
            {
                if (LocalizationManager.instance.IsChinese())
                {
                    description += _baseObj.DescribeCN + "\n";
                }
                else
                {
                    description += _baseObj.Describe + "\n";
                }
            }

            // Only the first matching component adds stats, in the order Food, Medicine,
            // Equipment, Weapon.
            if (target.GetComponent<Food>() != null)
            {
                description += target.GetComponent<Food>().GetFoodData();
            }
            else if (target.GetComponent<Medicine>() != null)
            {
                description += target.GetComponent<Medicine>().GetMedicineData();
            }
            else if (target.GetComponent<Equipment>() != null)
            {
                description += target.GetComponent<Equipment>().GetEquipmentData();
            }
            else if (target.GetComponent<Weapon>() != null)
            {
                description += target.GetComponent<Weapon>().GetWeaponData();
            }

            if (description != string.Empty)
            {
                itemInfoObj.SetActive(true);
                itemInfoObj.transform.position = getShowInfoPanelPosition(obj, selectIndex);
                // The Chinese and English descriptions go to separate text fields; the other field
                // keeps whatever it held before.
                if (LocalizationManager.instance.IsChinese())
                {
                    itemInfoCNTxt.text = description;
                }
                else
                {
                    itemInfoTxt.text = description;
                }
            }
        }
    }

    public void HideItemInfoPanel()
    {
        itemInfoObj.SetActive(false);
    }

    /// <summary>
    /// Places the panel 1.2 units above the button. It treats the list as rows of six, so indices
    /// 0, 6, 12 shift right by 0.5 and 5, 11 shift left.
    /// </summary>
    Vector3 getShowInfoPanelPosition(GameObject obj, int index)
    {
        Vector3 result = obj.transform.position + new Vector3(0, 1.2f, 0);
        if (index % 6 == 0)
        {
            result += new Vector3(0.5f, 0, 0);
        }
        else if (index % 6 == 5)
        {
            result += new Vector3(-0.5f, 0, 0);
        }
        return result;
    }

    /// <summary>
    /// Adds change (e.g. +1 or −1), clamps the count, then refreshes the count label, needs text
    /// and time. Finally it sets the two count buttons from the count's position in its range.
    /// </summary>
    public void OnChangeCount(int change)
    {
        makeCount += change;
        makeCount = Mathf.Clamp(makeCount, 1, getMakeAddCount(manualIndex, selectIndex));

        makeCountTxt.text = makeCount.ToString();
        needResourcesTxt.text = getManualPrint(getManual(manualIndex, selectIndex));
        makeUseTimeTxt.text = TimeController.Instance.ToFormatTime (makeUseTimes[manualIndex] * makeCount);

        // The checks run in this order, so when the maximum is 1 the count-1 branch wins and the
        // add button follows isItemCanStack.
        if (makeCount == 1)
        {
            reduceCountBtn.interactable = false;
            addCountBtn.interactable = isItemCanStack(manualIndex, selectIndex);
        }
        else if (makeCount == getMakeAddCount(manualIndex, selectIndex))
        {
            reduceCountBtn.interactable = true;
            addCountBtn.interactable = false;
        }
        else
        {
            reduceCountBtn.interactable = true;
            addCountBtn.interactable = isItemCanStack(manualIndex, selectIndex);
        }
    }

    /// <summary>
    /// Reads IsStack from the base recipe's product for the category; an unknown category returns
    /// false.
    /// </summary>
    bool isItemCanStack(int mIndex, int sIndex)
    {
        switch (mIndex)
        {
            case 0:
                return ProductionManual.Instance.manualFoods[sIndex].ProduceObject.GetComponent<BaseObject>().IsStack;
            case 1:
                return ProductionManual.Instance.manualEquipments[sIndex].ProduceObject.GetComponent<BaseObject>().IsStack;
            case 2:
                return ProductionManual.Instance.manualWeapons[sIndex].ProduceObject.GetComponent<BaseObject>().IsStack;
            case 3:
                return ProductionManual.Instance.manualMedicines[sIndex].ProduceObject.GetComponent<BaseObject>().IsStack;
            case 4:
                return ProductionManual.Instance.manualNaturals[sIndex].ProduceObject.GetComponent<BaseObject>().IsStack;
            case 5:
                return ProductionManual.Instance.manualTools[sIndex].ProduceObject.GetComponent<BaseObject>().IsStack;
            default:
                return false;
        }
    }

    /// <summary>
    /// Maximum batch count is the product's StackCount divided by the recipe's ProduceCount,
    /// rounded down; e.g. 20 / 3 gives 6. The base recipe's ProduceCount is used, not the
    /// skill-multiplied one from getManual.
    /// </summary>
    int getMakeAddCount(int mIndex, int sIndex)
    {
        switch (mIndex)
        {
            case 0:
                return Mathf.FloorToInt(ProductionManual.Instance.manualFoods[sIndex].ProduceObject.GetComponent<BaseObject>().StackCount / ProductionManual.Instance.manualFoods[sIndex].ProduceCount);
            case 1:
                return Mathf.FloorToInt(ProductionManual.Instance.manualEquipments[sIndex].ProduceObject.GetComponent<BaseObject>().StackCount / ProductionManual.Instance.manualEquipments[sIndex].ProduceCount);
            case 2:
                return Mathf.FloorToInt(ProductionManual.Instance.manualWeapons[sIndex].ProduceObject.GetComponent<BaseObject>().StackCount / ProductionManual.Instance.manualWeapons[sIndex].ProduceCount);
            case 3:
                return Mathf.FloorToInt(ProductionManual.Instance.manualMedicines[sIndex].ProduceObject.GetComponent<BaseObject>().StackCount / ProductionManual.Instance.manualMedicines[sIndex].ProduceCount);
            case 4:
                return Mathf.FloorToInt(ProductionManual.Instance.manualNaturals[sIndex].ProduceObject.GetComponent<BaseObject>().StackCount / ProductionManual.Instance.manualNaturals[sIndex].ProduceCount);
            case 5:
                return Mathf.FloorToInt(ProductionManual.Instance.manualTools[sIndex].ProduceObject.GetComponent<BaseObject>().StackCount / ProductionManual.Instance.manualTools[sIndex].ProduceCount);
            default:
                return 0;
        }
    }
}
