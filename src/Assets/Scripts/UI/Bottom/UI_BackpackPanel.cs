/*
 * Runs the backpack grid UI, where each Item in items is one grid slot and its count is kept as
 * text in countTxt and parsed back with float.Parse whenever it is needed. Selecting, using,
 * splitting, repairing, deleting, breaking up, adding, consuming and sorting all read and rewrite
 * these grids by array index. That index is appended to each grid's GameObject name in Awake and
 * parsed back from the name on click. Most changes end in ResetBackpackUseData, which recomputes
 * the carried weight and then calls resetBackpackStateBySeleted to refresh the selected grid's
 * buttons. Only the first people.backpackGridCount grids accept new items, and repair runs as a
 * coroutine that raises Time.timeScale until it finishes or is stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_BackpackPanel : MonoBehaviour
{
    [System.Serializable] public class ResourceObject
    {
        public GameObject resource;
        public string name;
        public float count;
    }

    [Header("Backpack Info")]
    public Text weightTxt;
    /// <summary>
    /// Total carried weight: the backpack grids, the equipped items and the vehicle.
    /// ResetBackpackUseData refreshes it and compares it with people.weight.
    /// </summary>
    [HideInInspector] public float allWeight;
    [Space(10)]
    [Header("Backpack Items")]
    public Item[] items;

    [Space(10)]
    [Header("Selected")]
    public GameObject selectFlagObj;
    public Text selectItemWeightTxt;
    public Text selectItemResourceDescribe;

    [Space(10)]
    [Header("Buttons")]
    public Button splitBtn;
    public Button breakUpBtn;
    public Button useBtn, repairBtn;
    public Text useButtonTxt, useButtonCNTxt;

    [Space(10)]
    [Header("Repair")]
    public GameObject repairObj;
    public GameObject repairState;
    public Image repairDownTimeImg;
    /// <summary>
    /// Handle of the running repair countdown, kept so OnStopRepairClick can stop it early.
    /// </summary>
    Coroutine repairCoroutine;

    [Space(10)]
    [Header("Item Info Panel")]
    public GameObject itemInfoObj;
    public Text itemInfoTxt, itemInfoCNTxt;

    [Space(10)]
    [Header("Confirm Delete")]
    public GameObject confirmDeleteObj;
    /// <summary>
    /// Preview grid inside the delete dialog. It shows a copy of the selected grid while the dialog
    /// is open and is reset when the dialog closes.
    /// </summary>
    public Item confirmDeleteItem;

    /// <summary>
    /// -1 means nothing is selected. isSelectItem and resetBackpackStateBySeleted check for it
    /// before indexing items. ResetNewBackpack leaves it unchanged.
    /// </summary>
    int selectIndex = -1;

    [Space(10)]
    [Header("Sound")]
    public AudioSource soundAudio;
    /// <summary>
    /// Clips by index as used below: 0 split, 2 eating or medicine, 3 equipping, 4 delete, 5 the
    /// looping repair sound.
    /// </summary>
    public AudioClip[] sounds;

    [Space(10)]
    [Header("Resurrection")]
    public GameObject resurrectionObj;

    void Awake()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // The index suffix is how clicks find their grid. For example, a grid named "Item" at
            // position 3 becomes "Item_3", and OnItemClick reads the segment after the first
            // underscore, "3", back as the index.
            items[i].name += "_" + i;
        }

        for (int i = 0; i < items.Length; i++)
        {
            // Restores each grid from saved backpack data stored under the same index.
            items[i].ResetGridItem(DataManager.Instance.GetBackpackItemData(i));
        }
    }

    //打开背包
    public bool OnOpenBackpackPanel(bool isCheckRedundants)
    {
        gameObject.SetActive(true);

        if (isCheckRedundants)
        {
            List<Item> redundants = new List<Item>();
            for (int i = 0; i < items.Length; i++)
            {
                // A locked grid that still holds a resource is collected so the player can deal
                // with it rather than keep it out of reach.
                if (items[i].IsLock() && items[i].resourceObj != null)
                {
                    Debug.Log("锁住的物品 " + items[i].name);
                    redundants.Add(items[i]);
                }
            }
            if (redundants.Count > 0)
            {
                UI_GameCanvas.controller.ToBeFoundPanel.ShowRedundantResources(redundants);
                // Returns true only when those resources were handed to ToBeFoundPanel. It returns
                // false when the check is skipped or finds nothing.
                return true;
            }
        }

        return false;
    }

    public void OnCloseBackpackPanel(bool isSaveData)
    {
        Debug.Log("Close Backpack is Save Data:"+isSaveData);
        // Deactivating this GameObject stops its coroutines, so the repair countdown would never
        // reach its own Time.timeScale reset. Stopping repair first puts the time scale back to 1.
        if (repairState.activeSelf)
        {
            OnStopRepairClick();
        }
        if (isSaveData)
        {
            DataManager.Instance.SaveGameData();
        }
        gameObject.SetActive(false);
        UI_GameCanvas.controller.BreakUpPanel.OnCloseBreakResultClick();
    }

    public void ResetBackpackUseData()
    {
        People people = CareerController.Instance.people;
        // Example: backpack 6.5, equipment 3 and vehicle 2 give 11.5. With a capacity of 10 the
        // text becomes the orange "11.50" followed by "/10".
        allWeight = getBackpackUseWeight() + UI_GameCanvas.controller.EquipmentPanel.GetEquipmentUseWeight() + people.GetVehicleWeight();

        if (allWeight > people.weight)
        {
            weightTxt.text = "<color=#ff7030>"+allWeight.ToString("0.00") + "</color>/" + people.weight;
        }
        else
        {
            weightTxt.text = allWeight.ToString("0.00") + "/" + people.weight;
        }

        // Every weight refresh also refreshes the selected grid's buttons and labels.
        resetBackpackStateBySeleted();
    }

    public void ResetNewBackpack(bool isKeepOld = true)
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Grids below the usable count stay open and the rest are locked. The usable grids
            // either re-apply their own current contents or are emptied, depending on isKeepOld.
            if (i < CareerController.Instance.people.backpackGridCount)
            {
                if (isKeepOld)
                {
                    items[i].ResetGridItem(items[i]);
                }
                else
                {
                    items[i].ResetGridItem(true);
                }
            }
            else
            {
                items[i].ResetGridItemLock();
                Debug.Log("锁住：" + items[i].name);
            }
        }
        // Clears the selection visuals and disables every action button. selectIndex is kept, so
        // the ResetBackpackUseData call below re-evaluates that old index unless it is -1.
        selectItemWeightTxt.text = "0.00";
        selectFlagObj.SetActive(false);
        selectItemResourceDescribe.text = string.Empty;
        useBtn.interactable = false;
        splitBtn.interactable = false;
        breakUpBtn.interactable = false;
        repairBtn.interactable = false;

        ResetBackpackUseData();
    }

    //点击物品
    public void OnItemClick(GameObject obj)
    {
        // The index comes from the name suffix added in Awake, not from the position of the
        // clicked object.
        int index = int.Parse(obj.name.Split('_')[1]);
        selectIndex = index;
        resetBackpackStateBySeleted();
    }

    public void OnItemLongClick(GameObject obj)
    {
        GameObject resourceObj = obj.GetComponent<Item>().resourceObj;
        if (resourceObj != null)
        {
            string des = string.Empty;
            BaseObject baseObject = resourceObj.GetComponent<BaseObject>();
            // The localized description comes first when the English one is non-empty.
            // Type-specific stats are then appended, and Trim('\n') below removes the stray
            // leading or trailing newlines before the weight line is added.
            if (baseObject.Describe != string.Empty)
            {
                if (LocalizationManager.instance.IsChinese())
                {
                    des += baseObject.DescribeCN + "\n";
                }
                else
                {
                    des += baseObject.Describe + "\n";
                }    
            }
            
            if (resourceObj.GetComponent<Food>() != null)
            {
                des += resourceObj.GetComponent<Food>().GetFoodData();
            }
            else if (resourceObj.GetComponent<Medicine>() != null)
            {
                des += resourceObj.GetComponent<Medicine>().GetMedicineData();
            }
            else if (resourceObj.GetComponent<Equipment>() != null)
            {
                des += resourceObj.GetComponent<Equipment>().GetEquipmentData();

                // Equipment and weapons also ask EquipmentPanel to show info. HideItemInfoPanel
                // hides both panels together.
                UI_GameCanvas.controller.EquipmentPanel.ShowItemInfo(obj.GetComponent<Item>());
            }
            else if (resourceObj.GetComponent<Weapon>() != null)
            {
                des += resourceObj.GetComponent<Weapon>().GetWeaponData();

                UI_GameCanvas.controller.EquipmentPanel.ShowItemInfo(obj.GetComponent<Item>());
            }

            // The panel is placed over the pressed grid, and the weight shown is unit weight times
            // that grid's count.
            itemInfoObj.transform.position = getShowInfoPanelPosition(int.Parse(obj.name.Split('_')[1]));
            if (LocalizationManager.instance.IsChinese())
            {
                itemInfoCNTxt.text = des.Trim('\n') + "\n重量：" + getWeightByIndex(int.Parse(obj.name.Split('_')[1])).ToString("0.00");
            }
            else
            {
                itemInfoTxt.text = des.Trim('\n')+"\nWeight:"+getWeightByIndex(int.Parse(obj.name.Split('_')[1])).ToString("0.00");
            }

            itemInfoObj.SetActive(true);
        }
    }

    public void HideItemInfoPanel()
    {
        itemInfoObj.SetActive(false);
        UI_GameCanvas.controller.EquipmentPanel.HideItemInfoPanel();
    }

    Vector3 getShowInfoPanelPosition(int index)
    {
        // The panel sits 1.2 units above the grid. Grids in the first column of a six-wide row are
        // nudged right and grids in the last column are nudged left, for example index 6 goes
        // right and index 11 goes left.
        Vector3 pos = items[index].transform.position + new Vector3(0, 1.2f, 0);
        if (index % 6 == 0)
        {
            pos += new Vector3(0.5f, 0, 0);
        }
        if (index % 6 == 5)
        {
            pos += new Vector3(-0.5f, 0, 0);
        }

        return pos;
    }

    public void OnUseClick()
    {
        People people = CareerController.Instance.people;

        if (!isSelectItem())
        {
            return;
        }

        if (items[selectIndex].resourceObj.GetComponent<Food>())
        {
            if (items[selectIndex].resourceObj.GetComponent<Food>().foodData.type == Food.Type.CanEatRaw)//生食
            {
                // One unit is deducted before the food effect is applied. If the text count is
                // below 1, nothing is eaten and no sound plays.
                if (reduceCount(selectIndex, 1))
                {
                    items[selectIndex].resourceObj.GetComponent<Food>().UseFood(people);
                    // Empties the grid if that was the last unit.
                    checkItemCount(selectIndex);

                    soundAudio.loop = false;
                    soundAudio.clip = sounds[2];
                    soundAudio.Play();
                }
            }
            else
            {
                // Food that is not raw-edible is left untouched here.
                Debug.Log("Don't Raw eat!");
            }
        }
        else if (items[selectIndex].resourceObj.GetComponent<Medicine>())
        {
            if (reduceCount(selectIndex, 1))
            {
                items[selectIndex].resourceObj.GetComponent<Medicine>().UseMedicine(people);
                checkItemCount(selectIndex);

                soundAudio.loop = false;
                soundAudio.clip = sounds[2];
                soundAudio.Play();
            }
        }
        else if (items[selectIndex].resourceObj.GetComponent<Equipment>())
        {
            // Equipment and weapons are not counted down here. The grid is handed to UseEquipment
            // or UseWeapon together with the player.
            items[selectIndex].resourceObj.GetComponent<Equipment>().UseEquipment(people, items[selectIndex]);

            soundAudio.loop = false;
            soundAudio.clip = sounds[3];
            soundAudio.Play();
        }
        else if (items[selectIndex].resourceObj.GetComponent<Weapon>())
        {
            items[selectIndex].resourceObj.GetComponent<Weapon>().UseWeapon(people, items[selectIndex]);

            soundAudio.loop = false;
            soundAudio.clip = sounds[3];
            soundAudio.Play();
        }

        // Runs after every branch, including the ones that changed nothing, so the weight and
        // buttons always reflect the result.
        ResetBackpackUseData();
    }

    public void OnSplitClick()
    {
        if (!isSelectItem())
        {
            return;
        }

        // Splitting needs a free usable grid and a stackable item. SplitPanel receives the current
        // count, and SplitItemCount re-checks the same conditions before applying anything.
        int newIndex = getTheNullGridItemIndex();
        if (newIndex != -1 && items[selectIndex].resourceObj.GetComponent<BaseObject>().IsStack)
        {
            UI_GameCanvas.controller.SplitPanel.OnShowSplitPanel(float.Parse(items[selectIndex].countTxt.text));
        }
    }

    public void SplitItemCount(float oldCount, float newCount)
    {
        int newIndex = getTheNullGridItemIndex();
        if (newIndex != -1 && items[selectIndex].resourceObj.GetComponent<BaseObject>().IsStack)
        {
            soundAudio.loop = false;
            soundAudio.clip = sounds[0];
            soundAudio.Play();

            // The selected grid is rewritten with its reduced count first. The copy then goes into
            // the first empty usable grid, found again here, which cannot be the selected grid
            // because that one is occupied.
            items[selectIndex].ResetGridItem(items[selectIndex], oldCount);
            items[getTheNullGridItemIndex()].ResetGridItem(items[selectIndex], newCount);

            ResetBackpackUseData();
        }
    }

	public void OnRepairClick()
    {
        if (!isSelectItem())
        {
            return;
        }

        // Repair, like break-up, is refused while the player cannot act.
        if (!CareerController.Instance.people.IsCanOperation())
        {
            return;
        }
        
        // Only checks that at least one repair resource is present, without consuming it. The
        // material is spent with loss when the countdown ends.
        if (IsHaveTheResource(repairObj.GetComponent<BaseObject>().ID,1, false))
        {
            repairCoroutine = StartCoroutine(IE_downTimeRepair());
        }
    }
    IEnumerator IE_downTimeRepair()
    {
        soundAudio.loop = true;
        soundAudio.clip = sounds[5];
        soundAudio.Play();

        // Ten units counted down in 0.5 steps gives 20 waits of 0.5 scaled seconds. With timeScale
        // at 5 each wait takes about 0.1 real seconds, so about 2 seconds in total, while the fill
        // drains 0.95, 0.90, down to 0.
        float time = 10;

        repairState.SetActive(true);
        Time.timeScale = 5;
        while (time > 0)
        {
            time -= 0.5f;
            repairDownTimeImg.fillAmount = time / 10;
            yield return new WaitForSeconds(0.5f);
        }
        Time.timeScale = 1;
        repairState.SetActive(false);

        soundAudio.Stop();
        // selectIndex is read when the countdown ends, and the completeness fill rises by 0.2.
        // Image clamps fillAmount to the range 0 to 1.
        items[selectIndex].completeImg.fillAmount += 0.2f;
        // Applies a loss of 10 to the first grid holding the repair resource, which is cleared if
        // its count falls below the empty threshold.
        ConsumeResourceByName(repairObj.GetComponent<BaseObject>().ID, 10);
        resetBackpackStateBySeleted();
    }
    public void OnStopRepairClick()
    {
        // Stopping the coroutine skips its own cleanup, so the time scale, the repair indicator
        // and the looping sound are reset here.
        StopCoroutine(repairCoroutine);
        Time.timeScale = 1;
        repairState.SetActive(false);
        soundAudio.Stop();
    }

    public void OnDeleteClick()
    {
        if (!isSelectItem())
        {
            return;
        }

        //弹出确认删除提示窗口
        onOpenConfirmDeletePanel();
    }
    void onOpenConfirmDeletePanel()
    {
        // The dark overlay opens together with the dialog and is closed again in
        // OnCloseConfirmDeletePanelClick.
        UI_GameCanvas.controller.OnOpenBlackCtrlPanel();
        confirmDeleteObj.SetActive(true);
        confirmDeleteItem.ResetGridItem(items[selectIndex]);
    }
    public void OnCloseConfirmDeletePanelClick()
    {
        UI_GameCanvas.controller.OnCloseBlackCtrlPanel();
        confirmDeleteObj.SetActive(false);
        confirmDeleteItem.ResetGridItem(false);
    }
    public void OnConfirmDeleteClick()
    {
        soundAudio.loop = false;
        soundAudio.clip = sounds[4];
        soundAudio.Play();

        // Empties the grid at the current selectIndex. The selection index itself is not reset.
        items[selectIndex].ResetGridItem(true);
        ResetBackpackUseData();

        OnCloseConfirmDeletePanelClick();
    }

    public void OnBreakUpClick()
    {
        if (!isSelectItem())
        {
            return;
        }

        if (!CareerController.Instance.people.IsCanOperation())
        {
            return;
        }

        UI_GameCanvas.controller.BreakUpPanel.OnShowBreakPanel(items[selectIndex]);
    }

    /// <summary>
    /// 放背包物品
    /// 可堆叠，可叠加不满的最先进行叠加
    /// 不可堆叠，可叠加不满的最后叠加
    /// </summary>
    /// <param name="sp">存储的图标</param>
    /// <param name="count">存储的数量</param>
    /// <param name="obj">物体</param>
    /// <returns>超出背包的数量</returns>
    public float PutBackpackItem(Sprite sp, float count, GameObject obj, float complete)
    {
        float result = count;
        BaseObject baseObj = obj.GetComponent<BaseObject>();

        #region 可以堆叠，先叠加背包中的
        // Stackable items first top up existing grids with the same ID, in grid order. That loop
        // covers every grid, including locked ones.
        if (baseObj.IsStack)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].resourceObj && items[i].resourceObj.GetComponent<BaseObject>().ID == obj.GetComponent<BaseObject>().ID)
                {
                    float oldCount = float.Parse(items[i].countTxt.text);
                    float stackCount = items[i].resourceObj.GetComponent<BaseObject>().StackCount;
                    // Example with StackCount 10: a grid holding 7 that receives 5 does not fit
                    // 12. The grid is set to 10 and 2 remain to be placed further on.
                    if (oldCount + result <= stackCount)
                    {
                        items[i].ResetGridItem(items[i], oldCount + result);
                        ResetBackpackUseData();
                        return 0;
                    }
                    else
                    {
                        items[i].ResetGridItem(items[i], stackCount);
                        result -= (stackCount - oldCount);
                    }
                }
            }
        }
        #endregion

        // Whatever remains goes into a single empty usable grid as one amount, carrying the given
        // sprite and completeness.
        int newIndex = getTheNullGridItemIndex();
        if (newIndex != -1)
        {
            items[newIndex].ResetGridItem(true, sp, result.ToString(), obj, complete);
            ResetBackpackUseData();
            return 0;
        }
        ResetBackpackUseData();
        // A non-zero return is the amount that found no room, and the caller keeps responsibility
        // for it.
        return result;
    }

    /// <summary>
    /// 判断是否拥有某个资源 - 用于建筑判断
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsHaveTheResource(string id, float count, bool isReduce)
    {
        // Compares the total count across all grids, so several partial stacks can satisfy one
        // request.
        Dictionary<string, float> haveResources = getHaveResources();
        if (haveResources.ContainsKey(id))
        {
            if (haveResources[id] >= count)
            {
                //是否消除
                if (isReduce)
                {
                    // Removal walks the grids in order. Grids smaller than the remaining need are
                    // emptied, and the first grid that covers the rest is reduced. For example,
                    // needing 5 from grids of 3 and 4 empties the first and leaves 2 in the
                    // second.
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (items[i].resourceObj != null && id == items[i].resourceObj.GetComponent<BaseObject>().ID)
                        {
                            float curCount = float.Parse(items[i].countTxt.text);
                            if (curCount >= count)
                            {
                                items[i].ResetGridItem(items[i], curCount-count);
                                checkItemCount(i);
                                break;
                            }
                            else
                            {
                                items[i].ResetGridItem(true);
                                count -= curCount;
                            }
                        }
                    }
                    ResetBackpackUseData();
                }

                // Returns true whenever enough is held, whether or not anything was removed.
                // Weight is refreshed only when something was removed.
                return true;
            }
        }
        
        return false;
    }
    Dictionary<string,float> getHaveResources()
    {
        // Sums the parsed text counts of all occupied grids by resource ID, locked grids included.
        Dictionary<string, float> dictionary = new Dictionary<string, float>();
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj != null)
            {
                string resourceID = items[i].resourceObj.GetComponent<BaseObject>().ID;
                float count = float.Parse(items[i].countTxt.text);

                if (dictionary.ContainsKey(resourceID))
                {
                    dictionary[resourceID] += count;
                }
                else
                {
                    dictionary.Add(resourceID, count);
                }
            }
        }
        return dictionary;
    }

    /// <summary>
    /// 有损耗的消除资源 - 用于维修
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool ConsumeResourceByName(string id, float lossPercent)
    {
        // Only the first grid with this ID takes the completeness loss.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj != null && id == items[i].resourceObj.GetComponent<BaseObject>().ID)
            {
                items[i].ReduceItemComplete(lossPercent);

                // Returns true when that grid was emptied, and also returns true when no grid
                // holds the ID.
                return checkItemCount(i);
            }
        }
        return true;
    }

    public void RemoveAllResources()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj != null)
            {
                // Weight and button state are not refreshed here.
                items[i].ResetGridItem(false);
            }
        }
        Debug.Log("Remove All Backpack Resources");
    }

    /// <summary>
    /// The total comes from getHaveResources, so it is summed across all grids and is 0 when the ID
    /// is absent.
    /// </summary>
    public float GetItemsRescoureCount(string id)
    {
        Dictionary<string, float> haveResources = getHaveResources();
        if (haveResources.ContainsKey(id))
        {
            return haveResources[id];
        }
        else
        {
            return 0;
        }
    }

    bool isSelectItem()
    {
        if (selectIndex == -1)
            return false;

        // A selection counts only while the selection marker is visible and the grid still holds
        // something.
        return selectFlagObj.activeSelf && items[selectIndex].resourceObj != null;
    }

    float getWeightByIndex(int index)
    {
        if (items[index].resourceObj == null)
        {
            return 0;
        }

        // Unit weight times count, for example 0.5 times 3 gives 1.5. An empty grid weighs 0.
        return items[index].resourceObj.GetComponent<BaseObject>().Weight * float.Parse(items[index].countTxt.text);
    }

    float getBackpackUseWeight()
    {
        float useWeight = 0;

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj)
            {
                // Same unit-weight-times-count rule as getWeightByIndex, summed over every
                // occupied grid.
                useWeight += items[i].resourceObj.GetComponent<BaseObject>().Weight * float.Parse(items[i].countTxt.text);
            }
        }

        return useWeight;
    }

    int getBackpackUseGridCount()
    {
        int useGridCount = 0;

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj) 
            {
                useGridCount++;
            }
        }

        return useGridCount;
    }

    public float ReduceCount(Item item, float count)
    {
        // The index comes from the name suffix. A request larger than the count changes nothing,
        // while an exact or partial reduction is followed by the empty check.
        int index = int.Parse(item.name.Split('_')[1]);
        reduceCount(index, count);
        checkItemCount(index);

        // An empty text is treated as 0 instead of being parsed.
        if (item.countTxt.text == string.Empty)
        {
            return 0;
        }
        return float.Parse(item.countTxt.text);
    }

    /// <summary>
    /// 重置数量
    /// </summary>
    /// <param name="index"></param>
    /// <param name="count"></param>
    bool reduceCount(int index, float count)
    {
        // Changes only the count text, with no formatting. If the grid holds less than the
        // request, it returns false and leaves the grid unchanged.
        float oldCount = float.Parse(items[index].countTxt.text);
        if (oldCount >= count)
        {
            oldCount -= count;
            items[index].countTxt.text = oldCount.ToString();
            return true;
        }
        return false;
    }

    public void CheckSelectIndexItemCount()
    {
        // Lets other panels run the empty check on the selected grid after they change its count.
        checkItemCount(selectIndex);
    }

    /// <summary>
    /// 检查物品数量决定是否清除物品
    /// </summary>
    /// <param name="index"></param>
    bool checkItemCount(int index)
    {
        if (items[index].resourceObj != null)
        {
            float count = float.Parse(items[index].countTxt.text);
            // Counts below 0.001 are treated as empty, so float leftovers from repeated
            // subtraction still clear the grid. It returns true only when the grid was cleared.
            if (count < 0.001f)
            {
                items[index].ResetGridItem(true);
                return true;
            }
        }

        return false;
    }

    public bool IsHaveNullItem()
    {
        return getTheNullGridItemIndex() != -1;
    }

    /// <summary>
    /// 得到为空的最近的格子索引
    /// </summary>
    /// <returns></returns>
    int getTheNullGridItemIndex()
    {
        // Scans only the usable grids, lowest index first, so locked grids never receive new
        // items.
        for (int i = 0; i < CareerController.Instance.people.backpackGridCount; i++)
        {
            if (items[i].resourceObj == null)
            {
                return i;
            }
        }
        return -1;
    }

    void resetBackpackStateBySeleted()
    {
        // With no selection the buttons keep whatever state they had.
        if (selectIndex == -1) return;

        selectItemWeightTxt.text = getWeightByIndex(selectIndex).ToString("0.00");

        if (items[selectIndex].resourceObj)
        {
            selectFlagObj.SetActive(true);
            selectFlagObj.transform.position = items[selectIndex].transform.position;

            // 使用按钮
            if ((items[selectIndex].resourceObj.GetComponent<Food>() != null && items[selectIndex].resourceObj.GetComponent<Food>().foodData.type == Food.Type.CanEatRaw) || 
                items[selectIndex].resourceObj.GetComponent<Medicine>() != null)
            {
                // Only raw-edible food and medicine get the Use label.
                useBtn.interactable = true;
                useButtonTxt.text = "Use";
                useButtonCNTxt.text = "使用";
            }
            else if (items[selectIndex].resourceObj.GetComponent<Equipment>() != null ||
                     items[selectIndex].resourceObj.GetComponent<Weapon>() != null)
            {
                // Equipment and weapons share the button under the equip label. Any other item
                // leaves it disabled.
                useBtn.interactable = true;
                useButtonTxt.text = "Equi";
                useButtonCNTxt.text = "装备";
            }
            else
            {
                useBtn.interactable = false;
            }
        }
        else
        {
            useBtn.interactable = false;
            selectFlagObj.SetActive(false);
        }


        // 分离按钮
        if (items[selectIndex].resourceObj && items[selectIndex].resourceObj.GetComponent<BaseObject>().IsStack && IsHaveNullItem() && Mathf.FloorToInt(float.Parse(items[selectIndex].countTxt.text)) > 1)
        {
            // Splitting needs a stackable item, a free usable grid and a whole-number part above
            // 1. For example, 2.3 floors to 2 and is allowed, while 1.5 floors to 1 and is not.
            splitBtn.interactable = true;
        }
        else
        {
            splitBtn.interactable = false;
        }

        // 分解按钮
        if (items[selectIndex].resourceObj && items[selectIndex].resourceObj.GetComponent<BreakUp>() != null)
        {
            // Break-up is offered only for resources that carry a BreakUp component.
            breakUpBtn.interactable = true;
        }
        else
        {
            breakUpBtn.interactable = false;
        }

        // 修复按钮
        if (items[selectIndex].resourceObj && IsHaveTheResource(repairObj.GetComponent<BaseObject>().ID, 1, false) &&
            (items[selectIndex].resourceObj.GetComponent<Equipment>() || items[selectIndex].resourceObj.GetComponent<Weapon>()) &&
            items[selectIndex].completeImg.fillAmount < 1)
        {
            // Repair needs at least one repair resource, an equipment or weapon item, and
            // completeness below full.
            repairBtn.interactable = true;
        }
        else
        {
            repairBtn.interactable = false;
        }

        //选择描述
        if (isSelectItem())
        {
            // Shows the localized item name only when isSelectItem passes, and otherwise clears
            // the text.
            BaseObject baseObject = items[selectIndex].resourceObj.GetComponent<BaseObject>();
            if (LocalizationManager.instance.IsChinese())
            {
                selectItemResourceDescribe.text = baseObject.NameCN;
            }
            else
            {
                selectItemResourceDescribe.text = baseObject.NameEN;
            }
        }
        else
        {
            selectItemResourceDescribe.text = string.Empty;
        }
    }

    public Item GetBloodBagMedicine()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Returns the first blood-bag medicine grid in grid order, or null.
            if (items[i].resourceObj != null && items[i].resourceObj.GetComponent<Medicine>() != null && items[i].resourceObj.GetComponent<Medicine>().medicineData.type == Medicine.Type.BloodBag)
            {
                return items[i];
            }
        }
        return null;
    }

	public Item GetThrowWeapon()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Returns the first throw-type weapon grid in grid order, or null.
            if (items[i].resourceObj != null && items[i].resourceObj.GetComponent<Weapon>() != null && items[i].resourceObj.GetComponent<Weapon>().weaponData.type == Weapon.Type.Throw)
            {
                return items[i];
            }
        }
        return null;
    }

    public void SetAllItemValue2TempValue()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj != null)
            {
                BaseObject baseObject = items[i].resourceObj.GetComponent<BaseObject>();
                // Value scaled by completeness. For example, Value 100 at fill 0.6 gives a
                // tempValue of 60.
                baseObject.tempValue = baseObject.Value * items[i].completeImg.fillAmount;
                Debug.Log("Name:"+baseObject.NameCN + ", Value:" + baseObject.Value+", TempValue"+baseObject.tempValue);
            }
        }
    }

    public bool IsHaveResurrectionObject()
    {
        // A single call both checks for one resurrection item and consumes it.
        return IsHaveTheResource(resurrectionObj.GetComponent<BaseObject>().ID, 1, true);
    }

    /// <summary>
    /// Snapshot of one grid's contents, held while the grids are emptied for sorting.
    /// </summary>
    public class TempItemData
    {
        public GameObject resourceObj;
        public Sprite showSprite;
        public string count;
        public float complete;
    }
    public void OnOneKeySortingClick()
    {
        Dictionary<Sort.Type, List<TempItemData>> dic = new Dictionary<Sort.Type, List<TempItemData>>();
        for (int i = 0; i < items.Length; i++)
        {
            // Locked grids are left in place, and only usable occupied grids are gathered.
            if (items[i].resourceObj != null && !items[i].IsLock())
            {
                TempItemData tempItem = new TempItemData();
                tempItem.resourceObj = items[i].resourceObj;
                tempItem.showSprite = items[i].showImg.sprite;
                tempItem.count = items[i].countTxt.text;
                tempItem.complete = items[i].completeImg.fillAmount;
                Sort.Type type = items[i].resourceObj.GetComponent<Sort>().type;
				
                if (dic.ContainsKey(type))
                {
                    dic[type].Add(tempItem);
                }
                else
                {
                    List<TempItemData> list = new List<TempItemData>();
                    dic.Add(type, list);
                    list.Add(tempItem);
                }
                // Each grid is emptied right after its snapshot is taken, so the re-insertion
                // below starts from free grids.
                items[i].ResetGridItem(true);
            }
        }

        // The groups are re-added one after another through PutBackpackItem. Items of one
        // Sort.Type end up next to each other, and stackable items of the same ID merge into as
        // few grids as their StackCount allows.
        foreach (var item in dic.Values)
        {
            for (int i = 0; i < item.Count; i++)
            {
                PutBackpackItem(item[i].showSprite, float.Parse(item[i].count), item[i].resourceObj, item[i].complete);
            }
        }
    }
}
