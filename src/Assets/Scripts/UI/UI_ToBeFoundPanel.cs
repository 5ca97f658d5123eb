/*
 * Shows a grid of item slots for what a map yields (exploration finds, task, planting, ad-supply
 * and purchase rewards, a warehouse or vehicle store, surplus items, or a trader's offer) and
 * moves items between it and the backpack. Each Show method sets exploreMap, then
 * initFoundGridPanel resets the panel, writes the title and, by map type, shows buttons and opens
 * as many slots as the store holds, before the method fills slots. In OnCloseClick the map's type
 * decides whether closeToBeFoundPanel saves the slots as warehouse data before it clears them all
 * and drops exploreMap. Market maps instead start a coroutine that keeps comparing the grid's
 * value with the trader's opening value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DRADELIX;
public class UI_ToBeFoundPanel : MonoBehaviour
{

    public Text foundFromNameTxt;

    public GameObject closeBtnObj;
    public GameObject putToWarhouseBtnObj;
    public GameObject extendHouseBtnObj;
    public GameObject exitVehicleBtnObj;
    public GameObject exchangeBtnObj;
    public GameObject oneKeySortingObj;

    [Space(10)]
    [Header("市场")]
    public Text exchangeTxt;
    public Button exchangeBtn;

    [Space(10)]
    [Header("格子面板")]
    public RectTransform itemsScrollPanelTF;
    public GridLayoutGroup itemGridLayout;
    public Scrollbar exploreScrollbar;

    /// <summary>
    /// The slot grid every method reads and writes. A slot counts as empty when its resourceObj is
    /// null, and its count lives only as text in countTxt, which is parsed back with float.Parse
    /// wherever arithmetic is needed.
    /// </summary>
    public Item[] items;


    [Space(10)]
    [Header("Item Info Panel")]
    public GameObject itemInfoObj;
    public Text itemInfoTxt;
    public Text itemInfoCNTxt;

    /// <summary>
    /// Map whose contents are shown. Each Show method except ShowRedundantResources sets it, and
    /// closeToBeFoundPanel sets it to null, so null means the panel is open without a map.
    /// </summary>
    [HideInInspector]
    public Map exploreMap;

    /// <summary>
    /// Value of the trader's goods, taken right after ShowMarketResources fills the grid; the
    /// exchange is allowed while the grid's value stays at or above it.
    /// </summary>
    private float initMarketValue;
    /// <summary>
    /// Read once in ShowMarketResources; the exchange coroutine picks its message language from it
    /// once, when it starts.
    /// </summary>
    private bool isChinese;
    private Coroutine checkExchage;

    /// <summary>
    /// Only CanUse always saves the slots on close. CanUseMove saves only when the player holds the
    /// vehicle's key; otherwise it shows the key prompt and leaves the panel open. The other types
    /// close without saving.
    /// </summary>
    public void OnCloseClick()
    {


        // With no map, as after ShowRedundantResources, there is no map ID to save under, so the
        // panel just closes.
        if (exploreMap==null)
        {
            UI_GameCanvas.controller.OnCloseBlackPanel();
            UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(true);
            closeToBeFoundPanel(false);
            return;
        }

        switch (exploreMap.mapData.type)
        {
            case Map.Type.Task:
            case Map.Type.Plant:
            case Map.Type.Supply:
            case Map.Type.IAP:
                UI_GameCanvas.controller.OnCloseBlackPanel();
                UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(true);
                closeToBeFoundPanel(false);
                break;

            case Map.Type.CanUse:
                UI_GameCanvas.controller.OnCloseBlackPanel();
                UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(true);
                closeToBeFoundPanel(true);
                break;

            case Map.Type.CanUseMove:
                if (CareerController.Instance.people.IsHaveKey4Vehicle(exploreMap))
                {
                    UI_GameCanvas.controller.OnCloseBlackPanel();
                    UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(true);
                    closeToBeFoundPanel(true);
                }
                else
                {
                    UI_GameCanvas.controller.OnOpenPutKeyVehiclePrompt();
                }
     
                break;

            // Trader panels hide the close button in initFoundGridPanel and are left through
            // OnExchangeClick, so nothing happens here.
            case Map.Type.Market:
                break;

            case Map.Type.Normal:
            case Map.Type.Hide:
                UI_GameCanvas.controller.OnCloseBlackPanel();
                // For explored maps the backpack close is passed the map's exploreResult instead
                // of true.
                UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(exploreMap.exploreResult);
                closeToBeFoundPanel(false);
                break;
        }
       
    }

    /// <summary>
    /// Fills slots in order from the map's triggered finds and skips zero counts. Stackable
    /// resources are split into full stacks plus one partial stack, others take one slot per unit,
    /// and anything past the last slot is dropped.
    /// </summary>
    public void ShowExploreResources(Map map)
    {
        exploreMap=map;
        initFoundGridPanel();

        var foundCount = 0;
        var tempList = exploreMap.triggerFindresources;
        for (int i = 0; i < tempList.Count; i++)
        {
            if (tempList[i].count>0)
            {
                var resource = tempList[i];
                var resourceStack = resource.resourceObj.GetComponent<BaseObject>();

                if (resourceStack.IsStack)
                {
                    // The number of stacks is the whole-stack quotient plus one when there is a
                    // remainder: 25 units with a stack size of 10 give 2 + 1 = 3 stacks.
                    var getOutputCount = Mathf.CeilToInt(resource.count) / Mathf.CeilToInt(resourceStack.StackCount) + (Mathf.CeilToInt(resource.count) % Mathf.CeilToInt(resourceStack.StackCount)==0?0:1);
                    for (int j = 0; j < getOutputCount; j++)
                    {
                        if (foundCount<items.Length)
                        {
                            // Only the last stack can be partial: 25 % 10 leaves 5, so the stacks
                            // read 10, 10, 5. With 20 units the remainder is 0, so the last stack
                            // is set back to a full 10.
                            if (j == getOutputCount - 1)
                            {
                                var count = resource.count % resourceStack.StackCount ;
                                if (count == 0)
                                {
                                    count = resourceStack.StackCount;
                                }

                                items[foundCount].ResetGridItem(true, resource.resourceObj.GetComponent<SpriteRenderer>().sprite, count.ToString(), resource.resourceObj, 1f);
                            }
                            else
                            {
                                items[foundCount].ResetGridItem(true, resource.resourceObj.GetComponent<SpriteRenderer>().sprite, resourceStack.StackCount.ToString(), resource.resourceObj, 1f);

                            }
                            foundCount++;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < resource.count; j++)
                    {
                        if (foundCount < items.Length)
                        {

                            // The upper bound of the completeness is itself drawn from 0.8 to 1,
                            // so the value falls between 0.4 and that bound.
                            items[foundCount].ResetGridItem(true, resource.resourceObj.GetComponent<SpriteRenderer>().sprite, "1", resource.resourceObj, Random.Range(0.4f, Random.Range(0.8f, 1f)));
                            foundCount++;
                        }
                    }
                }
            }
    
        }

    }

    /// <summary>
    /// Reloads the saved warehouse slots for this map ID into slots with the same indices, after
    /// initFoundGridPanel has opened the store's capacity. The saved array must not be longer than
    /// items.
    /// </summary>
    public void ShowDepositResources(Map map)
    {
        exploreMap = map;
        initFoundGridPanel();
        UI_GameCanvas.controller.OnOpenBlackPanel();

        var itemData = DataManager.Instance.GetWarehouseItemData(exploreMap.mapData.MapID);
        for (int i = 0; i < itemData.Length; i++)
        {
            items[i].ResetGridItem(itemData[i]);

        }

    }

    /// <summary>
    /// Adds count units of obj in slot order. Stackable resources top up unfilled stacks of the
    /// same ID and fill empty slots up to the stack size, carrying the rest forward: with a stack
    /// size of 10, 25 units into an empty grid become 10, 10, 5. Non-stackable resources take the
    /// first empty slot per unit. Units left when the slots run out are dropped.
    /// </summary>
    private void putAwardResources(GameObject obj, float count)
    {
        if (obj.GetComponent<BaseObject>().IsStack)
        {
          
            for (int i = 0; i < items.Length; i++)
            {
                // Slots are visited by index, so an empty slot ahead of a partial stack of the
                // same resource is filled before that stack is topped up.
                if (items[i].resourceObj !=null)
                {
                    if (items[i].resourceObj.GetComponent<BaseObject>().ID == obj.GetComponent<BaseObject>().ID
                     && float.Parse(items[i].countTxt.text) < items[i].resourceObj.GetComponent<BaseObject>().StackCount)
                    {
                        var stackCount = items[i].resourceObj.GetComponent<BaseObject>().StackCount;
                        var currentCount = float.Parse(items[i].countTxt.text);
                        if (currentCount + count <= stackCount)
                        {
                            items[i].ResetGridItem(items[i],currentCount + count);
                            break;
                        }
                        else
                        {
                            // The stack can't take it all, so it is filled to the stack size and
                            // the rest is carried on: 7 in a stack of 10 plus 5 more leaves 5 - 3
                            // = 2 to place.
                            items[i].ResetGridItem(items[i], stackCount);
                            count -= (stackCount - currentCount);
                        }

                    }
                }
                else
                {
                    if (count <= obj.GetComponent<BaseObject>().StackCount)
                    {
                        Debug.Log(i);
                        items[i].ResetGridItem(true, obj.GetComponent<SpriteRenderer>().sprite, count.ToString(),obj,1f);
                        Debug.Log(obj.name);
                        break;
                    }
                    else 
                    {
                        items[i].ResetGridItem(true, obj.GetComponent<SpriteRenderer>().sprite, obj.GetComponent<BaseObject>().StackCount.ToString(), obj, 1f);
                        count -= obj.GetComponent<BaseObject>().StackCount;
                    }
                }

            }



        }
        else
        {
            var currentCount = 0;

            // Each unit takes its own slot with count 1; the inner loop stops at the first empty
            // slot, and a unit that finds none is not placed.
            for (int i = 0; i < count; i++)
            {

                for (int j = 0; j < items.Length; j++)
                {
                    if (items[j].resourceObj==null)
                    {
                        items[j].ResetGridItem(true, obj.GetComponent<SpriteRenderer>().sprite, "1", obj, 1f);
                        currentCount++;
                        break;
                      
                    }
                }



            }

            if (currentCount == count)
            {
                return;
            }

        }
    }

    /// <summary>
    /// 展示任务奖励
    /// </summary>
    /// <param name="map"></param>
    public void ShowTaskAwardResources(Map map,Task task)
    {
        exploreMap = map;
        initFoundGridPanel();

        // 跑每一个奖励品
        for (int i = 0; i < task.taskData.Rewards.Length; i++)
        {
           // Rewards go in one after another through putAwardResources, so several rewards of the
           // same resource share stacks.
           putAwardResources(task.taskData.Rewards[i].RewardObj, task.taskData.Rewards[i].RewardCount);



        }

    }

    /// <summary>
    /// 展示种植板的奖励
    /// </summary>
    /// <param name="map"></param>
    /// <param name="plate"></param>
    public void ShowPlateAwardResources(Map map, PlateController.Plate plate)
    {

        exploreMap = map;
        initFoundGridPanel();

        putAwardResources(plate.Harvest.HarvestObj, plate.Harvest.HarvestCount);

    }

    /// <summary>
    /// 展示补给奖励
    /// </summary>
    /// <param name="map"></param>
    /// <param name="supply"></param>
    public void ShowSupplyAwardResources(Map map, UI_SupplyPanel.Supply supply)
    {
        exploreMap = map;
        initFoundGridPanel();

        // 跑每一个奖励品
        for (int i = 0; i < supply.supplyAward.Length; i++)
        {
            putAwardResources(supply.supplyAward[i].supplyObj, supply.supplyAward[i].supplyCount);
        }
    }

    /// <summary>
    /// Follows the same flow as the other reward views, with one putAwardResources call per
    /// purchased product.
    /// </summary>
    public void ShowIAPProductResources(Map map, UI_IAPPanel.ProductResource[] products)
    {
        exploreMap = map;
        initFoundGridPanel();

        // 跑每一个奖励品
        for (int i = 0; i < products.Length; i++)
        {
            putAwardResources(products[i].ProductObj, products[i].ProductCount);
        }
    }

    /// <summary>
    /// 展示多余的物品
    /// </summary>
    /// <param name="redundantItems"></param>
    public void ShowRedundantResources(List<Item> redundantItems)
    {
        // Only resetFoundPanel runs, not initFoundGridPanel, because no map is involved. The title
        // is set here instead, and exploreMap keeps whatever value it had.
        resetFoundPanel();
        if (LocalizationManager.instance.IsChinese())
        {
            foundFromNameTxt.text = "多余的物品";
        }
        else
        {
            foundFromNameTxt.text = "Superfluous items";
        }


        for (int i = 0; i < redundantItems.Count; i++)
        {
            // Each surplus item goes into the slot with the same index, then its source slot is
            // reset with false. The list must fit in items.
            items[i].ResetGridItem(redundantItems[i]);
            redundantItems[i].ResetGridItem(false);   
        }

    }

    /// <summary>
    /// 货品资源
    /// </summary>
    /// <param name="map"></param>
    public void ShowMarketResources(Map map)
    {
        exploreMap = map;
        initFoundGridPanel();
        isChinese = LocalizationManager.instance.IsChinese();

        for (int i = 0; i < map.mapData.ResourcesToBeFounds.Length; i++)
        {
            // Each candidate resource appears on its own probability roll. A drawn item goes into
            // the first empty slot at a random completeness from 0.3 to 1, which scales its value.
            if (Random.Range(0f, 1f) <= map.mapData.ResourcesToBeFounds[i].probability)
            {
                var resource = map.mapData.ResourcesToBeFounds[i];

                var emptyIndex = getTheNullGridItemIndex(items.Length);
                if (emptyIndex != -1)
                {
                    var complete = Random.Range(0.3f,1f);
                    items[emptyIndex].ResetGridItem(true, resource.resourceObj.GetComponent<SpriteRenderer>().sprite, resource.count.ToString(), resource.resourceObj,complete);


                }

            }

        }

        // The opening value is taken only after the grid is filled, so the trade passes only while
        // the grid stays worth at least this much.
        initMarketValue = getAllItemsValue();
        checkExchage = StartCoroutine(IE_checkExchageResult());


    }

    /// <summary>
    /// When the grid is worth at least the opening value, this puts the trader map on cooldown and
    /// closes without saving; otherwise it only logs.
    /// </summary>
    public void OnExchangeClick()
    {
        if (getAllItemsValue() >= initMarketValue)
        {
            exploreMap.StartCoolingMap();
            UI_GameCanvas.controller.OnCloseBlackPanel();
            UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(true);
            closeToBeFoundPanel(false);
        }
        else
        {
            Debug.Log("交易不成立");
        }
       
    }

    /// <summary>
    /// Sums Value × count × completeness over filled slots: 3 units of value 5 at fill 0.5 add 7.5.
    /// </summary>
    private float getAllItemsValue()
    {
        var value = 0f;

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj!=null)
            {
   
                value += items[i].resourceObj.GetComponent<BaseObject>().Value * float.Parse(items[i].countTxt.text)* items[i].completeImg.fillAmount;
            }
        }

        Debug.Log("Market Value:" + value);

        return value;

    }

    /// <summary>
    /// Loops until stopped and re-rates the grid every 0.3 s. With an opening value of 100, a value
    /// of 130 or more reads as generous, 100 to under 130 allows the trade, and below 100 disables
    /// the button. The language branch is chosen once, at start.
    /// </summary>
    IEnumerator IE_checkExchageResult()
    {
        if (isChinese)
        {
            while (true)
            {
                yield return new WaitForSeconds(0.3f);

                var allValue = getAllItemsValue();
                if (allValue >= initMarketValue*1.3f)
                {
                    exchangeTxt.text = "你很慷慨";
                    exchangeBtn.interactable = true;

                }
                else if (allValue >= initMarketValue)
                {
                    exchangeTxt.text = "可以交换";
                    exchangeBtn.interactable = true;
                }
                else
                {
                    exchangeBtn.interactable = false;
                    exchangeTxt.text = "不可以交换";
                }

            }
        }
        else
        {
            while (true)
            {
                yield return new WaitForSeconds(0.3f);


                var allValue = getAllItemsValue();
                if (allValue >= initMarketValue * 1.3f)
                {
                    exchangeBtn.interactable = true;
                    exchangeTxt.text = "You're generous!";

                }
                else if (allValue >= initMarketValue)
                {
                    exchangeBtn.interactable = true;
                    exchangeTxt.text = "Can exchange";
                }
                else
                {
                    exchangeBtn.interactable = false;
                    exchangeTxt.text = "Can not exchange";
                }

            }

        }
       
    }

    /// <summary>
    /// Opens slots from start up to, but not including, end with ResetGridItem(true); end must not
    /// exceed items.Length.
    /// </summary>
    public void ExtendGrid(int start, int end)
    {
        for (int i = start; i < end; i++)
        {
            items[i].ResetGridItem(true);
        }
    }

    /// <summary>
    /// PutBackpackItem returns the amount that didn't fit. That amount stays in the slot, and a
    /// slot with nothing left is emptied. Backpack usage is recalculated once, after the loop.
    /// </summary>
    public void OnCollectAll2Backpack()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj!=null)
            {
                var remain = UI_GameCanvas.controller.BackpackPanel.PutBackpackItem(items[i].showImg.sprite, float.Parse(items[i].countTxt.text), items[i].resourceObj,items[i].completeImg.fillAmount);
                if (remain > 0)
                {
                    items[i].ResetGridItem(items[i], remain);
                }
                else
                {
                    items[i].ResetGridItem(true);
                }
            }
        }
        UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();
    }

    /// <summary>
    /// Works in the opposite direction of OnCollectAll2Backpack. Unlocked backpack slots are poured
    /// into this store through PutWarehouseItem, locked ones are skipped, and leftovers stay in
    /// their backpack slot.
    /// </summary>
    public void OnPutDownAll2Warehouse()
    {
        var allBackpackItems = UI_GameCanvas.controller.BackpackPanel.items;
        for (int i = 0; i < allBackpackItems.Length; i++)
        {
            if (allBackpackItems[i].resourceObj!=null && !allBackpackItems[i].IsLock())
            {
                var remain = PutWarehouseItem(allBackpackItems[i].showImg.sprite, float.Parse(allBackpackItems[i].countTxt.text), allBackpackItems[i].resourceObj, allBackpackItems[i].completeImg.fillAmount);
                if (remain > 0)
                {
                    allBackpackItems[i].ResetGridItem(allBackpackItems[i],remain);
                }
                else
                {
                    allBackpackItems[i].ResetGridItem(true);
                }
            }
        }
        UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();
    }

    /// <summary>
    /// 转移所有剩余背包物品到物资/载具中
    /// </summary>
    public float PutWarehouseItem(Sprite sp, float count, GameObject obj, float complete)
    {
        // Returns how much of count could not be placed, or 0 when all of it fits. Stackable items
        // first top up every same-ID stack in slot order. The remainder goes as one entry into the
        // first empty slot within the store's capacity.
        if (obj.GetComponent<BaseObject>().IsStack)
        {
            for (int i = 0; i < items.Length; i++)
            {
                // Full stacks also match here, but they take nothing: with 10 of 10, count drops
                // by 10 - 10 = 0.
                if (items[i].resourceObj && items[i].resourceObj.GetComponent<BaseObject>().ID == obj.GetComponent<BaseObject>().ID)
                {
                    var currentCount = float.Parse(items[i].countTxt.text);
                    var stackCount = items[i].resourceObj.GetComponent<BaseObject>().StackCount;
                    if (currentCount + count <= stackCount)
                    {
                        items[i].ResetGridItem(items[i], currentCount + count);
                        return 0f;
                       
                    }
                    else
                    {

                        items[i].ResetGridItem(items[i], stackCount);
                        count -= (stackCount - currentCount);
                    }

                }
            }

        }

        // Capacity comes from the house's grid count or the vehicle's grid size. A map with
        // neither gives 0, so no empty slot is found and the whole remainder is returned.
        int gridCount = 0; 
        if (exploreMap.GetComponent<ExtendHouse>()!=null)
        {
            gridCount = exploreMap.GetComponent<ExtendHouse>().GetGridCount(exploreMap.mapData.MapID);
        }
        else if(exploreMap.GetComponent<Vehicle>() != null)
        {
            gridCount = exploreMap.GetComponent<Vehicle>().vehicleData.GridCount;
        }
           
        var emptyIndex = getTheNullGridItemIndex(gridCount);

        if (emptyIndex != -1)
        {
            items[emptyIndex].ResetGridItem(true, sp, count.ToString(), obj, complete);
            return 0f;
        }

        return count;
    }

    /// <summary>
    /// Returns the index of the first slot with no resource among the first checkCount slots, or -1
    /// when there is none. checkCount must not exceed items.Length.
    /// </summary>
    private int getTheNullGridItemIndex(int checkCount)
    {

        for (int i = 0; i < checkCount; i++)
        {
            if (items[i].resourceObj == null)
            {
                return i;
            }
        }
        return -1;

    }

    /// <summary>
    /// 初始化打开界面
    /// </summary>
    private void initFoundGridPanel()
    {
     

        // Must run after exploreMap is set, because setFoundName and the switch read its type.
        // Types not in the switch keep the slot states left by the previous close.
        resetFoundPanel();


        setFoundName();


        switch (exploreMap.mapData.type)
        {
            case Map.Type.CanUse:
                extendHouseBtnObj.SetActive(true);

                putToWarhouseBtnObj.SetActive(true);

                oneKeySortingObj.SetActive(true);

                //需要加载家的格子
                var gridCount = exploreMap.GetComponent<ExtendHouse>().GetGridCount(exploreMap.mapData.MapID);

                // Slots below the house's capacity are reset with true and the rest with false, so
                // only owned slots take items.
                for (int i = 0; i < items.Length; i++)
                {
                    if (i< gridCount)
                    {
                        items[i].ResetGridItem(true);
                    }
                    else
                    {
                        items[i].ResetGridItem(false);
                    }

                }
                break;
            case Map.Type.CanUseMove:
                putToWarhouseBtnObj.SetActive(true);
                oneKeySortingObj.SetActive(true);

                var people = CareerController.Instance.people;
                // The exit button shows only when the player is currently inside this same
                // vehicle, compared by map ID.
                if (people.GetPeopleVehicleMap() && exploreMap.mapData.MapID == people.GetPeopleVehicleMap().mapData.MapID)
                {
                    exitVehicleBtnObj.SetActive(true);
                }


                var vehicle = exploreMap.GetComponent<Vehicle>();
                var vehicleGridCount = vehicle.vehicleData.GridCount;

                for (int i = 0; i < items.Length; i++)
                {
                    if (i < vehicleGridCount)
                    {
                        items[i].ResetGridItem(true);
                    }
                    else
                    {
                        items[i].ResetGridItem(false);
                    }

                }



                break;

            case Map.Type.Market:

                exchangeBtnObj.SetActive(true);
                closeBtnObj.SetActive(false);

                // The trader grid is three rows tall instead of the four set in resetFoundPanel: a
                // 100-unit cell with 10 spacing gives 3·100 + 2·10 = 320.
                itemsScrollPanelTF.sizeDelta = new Vector2(itemsScrollPanelTF.sizeDelta.x, itemGridLayout.cellSize.y * 3 + itemGridLayout.spacing.y * 2);
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].ResetGridItem(true);
                }

                break;
        }



    }

    /// <summary>
    /// Shows the panel, sets the scrollbar to 1, restores the four-row height and hides every
    /// button except close. Slot contents are left as they are.
    /// </summary>
    private void resetFoundPanel()
    {
        gameObject.SetActive(true);
        exploreScrollbar.value = 1f;
        itemsScrollPanelTF.sizeDelta = new Vector2(itemsScrollPanelTF.sizeDelta.x, itemGridLayout.cellSize.y * 4 + itemGridLayout.spacing.y * 3);

        closeBtnObj.SetActive(true);

        exchangeBtnObj.SetActive(false);
        exitVehicleBtnObj.SetActive(false);
        extendHouseBtnObj.SetActive(false);
        putToWarhouseBtnObj.SetActive(false);
        oneKeySortingObj.SetActive(false);

        // Each call appends another suffix, so after two calls a name reads like name_3_3.
        // OnItemLongClick reads only the part after the first underscore, which is still the
        // index.
        for (int i = 0; i < items.Length; i++)
        {
            // 设置名字，用于检测分辨
            items[i].name += "_" + i;
        }
    }

    /// <summary>
    /// Sets the title for the map type in the current language; vehicles show their own name. A
    /// type not listed keeps the previous title.
    /// </summary>
    private void setFoundName()
    {
        if (LocalizationManager.instance.IsChinese())
        {
            switch (exploreMap.mapData.type)
            {
                case Map.Type.Task:
                    foundFromNameTxt.text = "任务奖励";
                    break;
                case Map.Type.Plant:
                    foundFromNameTxt.text = "种植收获";
                    break;
                case Map.Type.CanUse:
                    foundFromNameTxt.text = "仓库";
                    break;
                case Map.Type.CanUseMove:
                    foundFromNameTxt.text = exploreMap.mapData.NameCN;
                    break;
                case Map.Type.Market:
                    foundFromNameTxt.text = "商人";
                    break;
                case Map.Type.Normal:
                case Map.Type.Hide:
                    foundFromNameTxt.text = "探索资源";
                    break;

                case Map.Type.Supply:
                    foundFromNameTxt.text = "广告补给";
                    break;
                case Map.Type.IAP:
                    foundFromNameTxt.text = "内购补给";
                    break;

            }
        }
        else
        {
            switch (exploreMap.mapData.type)
            {
                case Map.Type.Task:
                    foundFromNameTxt.text = "Task Award";
                    break;
                case Map.Type.Plant:
                    foundFromNameTxt.text = "Planting Harvest";
                    break;
                case Map.Type.CanUse:
                    foundFromNameTxt.text = "Warehouse";
                    break;
                case Map.Type.CanUseMove:
                    foundFromNameTxt.text = exploreMap.mapData.Name;
                    break;
                case Map.Type.Market:
                    foundFromNameTxt.text = "Businessman";
                    break;
                case Map.Type.Normal:
                case Map.Type.Hide:
                    foundFromNameTxt.text = "Exploring Resources";
                    break;

                case Map.Type.Supply:
                    foundFromNameTxt.text = "Ads Supply";
                    break;
                case Map.Type.IAP:
                    foundFromNameTxt.text = "Purchase Supply";
                    break;
            }
        }
    }


    /// <summary>
    /// The save must happen before the slots are reset because it reads them. exploreMap is cleared
    /// last, after the save has used its ID.
    /// </summary>
    private void closeToBeFoundPanel(bool isSave)
    {
        gameObject.SetActive(false);
        if (isSave)
        {
            DataManager.Instance.SaveWarehouseData(exploreMap.mapData.MapID, items);
        }

        for (int i = 0; i < items.Length; i++)
        {
            items[i].ResetGridItem(false);
        }
        exploreMap = null;

    }


    /// <summary>
    /// Exits the vehicle only when the key check passes and the player can act. ExitVehicle runs
    /// before OnCloseClick, and then the canvas vehicle state is reset.
    /// </summary>
    public void OnExitVehicleClick()
    {
        if (CareerController.Instance.people.IsHaveKey4Vehicle(null)) 
        {
            if (CareerController.Instance.people.IsCanOperation())
            {
                CareerController.Instance.people.ExitVehicle();
                OnCloseClick();
                UI_GameCanvas.controller.ResetVehivleState(false);
            }

        }
        else
        {
            UI_GameCanvas.controller.OnOpenPutKeyVehiclePrompt();
        }
    }

    /// <summary>
    /// Sums Weight × count over filled slots, so 3 units of weight 2 add 6. It returns 0 while a
    /// map other than a vehicle is open; with no map open it sums the grid as it stands.
    /// </summary>
    public float GetAllItemsUseWeight()
    {
        if (exploreMap != null && exploreMap.mapData.type != Map.Type.CanUseMove)
        {
            return 0f;
        }

        var weight = 0f;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj)
            {
                weight += items[i].resourceObj.GetComponent<BaseObject>().Weight * float.Parse(items[i].countTxt.text);
            }
        }
        return weight;
    }

    /// <summary>
    /// Builds the info text from the description in the current language plus the data of the first
    /// of Food, Medicine, Equipment or Weapon found on the resource. The panel is shown only when
    /// that text is not empty.
    /// </summary>
    public void OnItemLongClick(GameObject obj)
    {
        var resourceObj = obj.GetComponent<Item>().resourceObj;
        if (resourceObj !=null)
        {
            var info = string.Empty;
            var baseObj = resourceObj.GetComponent<BaseObject>();

            if (baseObj.Describe !=string.Empty)
            {
                if (LocalizationManager.instance.IsChinese())
                {
                    info += baseObj.DescribeCN + "\n";
                }
                else
                {
                    info += baseObj.Describe + "\n";
                }
                

            }


            if (resourceObj.GetComponent<Food>() != null)
            {
                info += resourceObj.GetComponent<Food>().GetFoodData();
            }
            else if (resourceObj.GetComponent<Medicine>() != null)
            {
                info += resourceObj.GetComponent<Medicine>().GetMedicineData();
            }
            else if (resourceObj.GetComponent<Equipment>() != null)
            {
                info += resourceObj.GetComponent<Equipment>().GetEquipmentData();
            }
            else if (resourceObj.GetComponent<Weapon>() != null)
            {
                info += resourceObj.GetComponent<Weapon>().GetWeaponData();
            }

            if (info!=string.Empty)
            {
                // The slot index is parsed from the name suffix that resetFoundPanel appends.
                itemInfoObj.transform.position = getShowInfoPanelPosition(int.Parse(obj.name.Split('_')[1]));
                if (LocalizationManager.instance.IsChinese())
                {
                    itemInfoCNTxt.text = info;
                }
                else
                {
                    itemInfoTxt.text = info;
                }
                 
                itemInfoObj.SetActive(true);
            }


        }

    }

    public void HideItemInfoPanel()
    {
        itemInfoObj.SetActive(false);
    }

    /// <summary>
    /// Places the info panel 1.2 world units above the slot.
    /// </summary>
    private Vector3 getShowInfoPanelPosition(int index)
    {
        var posInterval = new Vector3(0f, 1.2f, 0f);
        return items[index].transform.position+posInterval;
    }


    /// <summary>
    /// Holds a snapshot of one slot's contents while the slots are emptied during sorting.
    /// </summary>
    public class TempItemData
    {
        public GameObject resourceObj;
        public Sprite showSprite;
        public string count;
        public float complete;

    }

    /// <summary>
    /// Copies unlocked filled slots into lists grouped by Sort.Type and empties them. Each list is
    /// then put back through PutWarehouseItem, so items of one type land in neighbouring slots and
    /// stackables merge. Locked slots stay where they are.
    /// </summary>
    public void OnOneKeySortingClick()
    {

       var sortData=new Dictionary<Sort.Type, List<TempItemData>>();

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj!=null && !items[i].IsLock())
            {
                var data = new TempItemData();
                data.resourceObj = items[i].resourceObj;
                data.showSprite = items[i].showImg.sprite;
                data.count = items[i].countTxt.text;
                data.complete = items[i].completeImg.fillAmount;
                var key = items[i].resourceObj.GetComponent<Sort>().type;

                if (sortData.ContainsKey(key))
                {
                    sortData[key].Add(data);
                    
                }
                else
                {
                    var newList = new List<TempItemData>();
                    sortData.Add(key, newList);
                    newList.Add(data);
                }

                items[i].ResetGridItem(true);
            }
        }

        var putCount = 0;
        
        // Group order follows the dictionary's enumeration.
        foreach (List<TempItemData> dataList in sortData.Values)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                PutWarehouseItem(dataList[i].showSprite, float.Parse(dataList[i].count), dataList[i].resourceObj, dataList[i].complete);
                putCount++;

            }
        }


    }
}
