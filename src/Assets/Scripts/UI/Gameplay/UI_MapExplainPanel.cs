/*
 * Shows a clicked map's name, description, opening hours and travel time. From there the player
 * either walks to the map or, once within arrivalDistance, runs the operation for the map's type.
 * OnOpenMapExplainPanel stores the map that OnGoClick and OnOperationClick use, so it must run
 * before either of them. Exactly one of Go and Operation is interactable, depending on arrival. An
 * operation opens the panel for the map's type and then closes this one, except where an early
 * return leaves it open.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

/// <summary>
/// 地图说明面板：点击地图打开，前往地图，到达后按地图类型操作
/// </summary>
public class UI_MapExplainPanel : MonoBehaviour
{
    public Text mapNameTxt;
    public Text mapExplainTxt;
    public Text limitTimeTxt;
    public Text arrivalTimeTxt;
    [Space(10)]
    public Button goBtn;
    public Button operationBtn;
    public Text operationTxt;
    public GameObject notOpenTimePrompt;
    [Space(10)]
    public GameObject targetFlagObj;
    [Tooltip("人物与地图的距离小于该值时视为到达")]
    public float arrivalDistance = 0.5f;

    //按 Map.Type 的顺序
    readonly string[] operationNames = { "Explore", "Explore", "Task", "Warehouse", "Trade", "Plant", "Supply", "Get In", "Shop" };
    readonly string[] operationNameCNs = { "探索", "探索", "任务", "仓库", "交易", "种植", "补给", "上车", "商店" };

    Map map;

    public void OnOpenMapExplainPanel(Map clickMap)
    {
        map = clickMap;
        gameObject.SetActive(true);
        People people = CareerController.Instance.people;
        // Straight-line world distance: with arrivalDistance 0.5, a player 0.4 away counts as
        // arrived and gets Operation instead of Go.
        bool isArrived = Vector3.Distance(people.transform.position, map.transform.position) <= arrivalDistance;
        if (LocalizationManager.instance.IsChinese())
        {
            mapNameTxt.text = map.mapData.NameCN;
            mapExplainTxt.text = map.mapData.MapExplainCN;
            operationTxt.text = operationNameCNs[(int)map.mapData.type - 1];
        }
        else
        {
            mapNameTxt.text = map.mapData.Name;
            mapExplainTxt.text = map.mapData.MapExplain;
            operationTxt.text = operationNames[(int)map.mapData.type - 1];
        }
        limitTimeTxt.text = map.GetLimitTimeFormat();
        // The travel time is shown only before arrival; for the Forest at the start it reads
        // 00:12.
        arrivalTimeTxt.text = isArrived ? string.Empty : TimeController.Instance.ToFormatTime(people.MoveArrivalUseTime(map.transform.position));
        goBtn.interactable = !isArrived;
        operationBtn.interactable = isArrived;
    }

    public void OnCloseMapExplainPanel()
    {
        gameObject.SetActive(false);
    }

    public void OnGoClick()
    {
        People people = CareerController.Instance.people;
        people.MoveToMap(map.transform.position);
        // MoveToMap may not start a move, and the target flag appears only when one is under way.
        if (people.isMoveProgress)
        {
            targetFlagObj.SetActive(true);
            targetFlagObj.transform.position = map.transform.position;
        }
        OnCloseMapExplainPanel();
    }

    public void HideTargetFlag()
    {
        targetFlagObj.SetActive(false);
    }

    public void OnOperationClick()
    {
        People people = CareerController.Instance.people;
        switch (map.mapData.type)
        {
            case Map.Type.Normal:
            case Map.Type.Hide:
                // Outside the map's opening time, the prompt shows and this panel stays open. The
                // prompt is hidden after 2 seconds through Invoke by method name, so renaming
                // hideNotOpenTimePrompt stops the prompt from hiding.
                if (!map.IsRightTimeEnter())
                {
                    notOpenTimePrompt.SetActive(true);
                    Invoke("hideNotOpenTimePrompt", 2f);
                    return;
                }
                // When the player cannot operate, nothing happens and the panel stays open.
                if (!people.IsCanOperation())
                {
                    return;
                }
                // The panel closes before the explore panel opens for this map, the exploration
                // starts and then its countdown starts.
                OnCloseMapExplainPanel();
                UI_GameCanvas.controller.ExporePanel.OnOpenExplorePanel(map);
                map.StartExploreMap();
                UI_GameCanvas.controller.ExporePanel.StartExploreDownTime();
                return;
            case Map.Type.CanUse:
                UI_GameCanvas.controller.OnOpenBlackPanel();
                // The deposited resources are shown only when opening the backpack returns false.
                if (!UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel(true))
                {
                    UI_GameCanvas.controller.ToBeFoundPanel.ShowDepositResources(map);
                }
                break;
            case Map.Type.CanUseMove:
                // Without the vehicle's key, a prompt opens and this panel stays open.
                if (!people.IsHaveKey4Vehicle(map))
                {
                    UI_GameCanvas.controller.OnOpenPutKeyVehiclePrompt();
                    return;
                }
                map.GetComponent<Vehicle>().InToVehicl();
                // The canvas is told whether the player now has a vehicle map.
                UI_GameCanvas.controller.ResetVehivleState(people.GetPeopleVehicleMap() != null);
                break;
            case Map.Type.Market:
                UI_GameCanvas.controller.OnOpenBlackPanel();
                UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel(false);
                UI_GameCanvas.controller.ToBeFoundPanel.ShowMarketResources(map);
                break;
            case Map.Type.Task:
                UI_GameCanvas.controller.TaskPanel.OpenTaskPanel(map);
                break;
            case Map.Type.Plant:
                UI_GameCanvas.controller.PlatePanel.OnOpenPlatePanel(map);
                break;
            case Map.Type.Supply:
                UI_GameCanvas.controller.SupplyPanel.OnOpenSupplyPanel(map);
                break;
            case Map.Type.IAP:
                UI_GameCanvas.controller.IAPPanel.OnShowIAPPanel(map);
                break;
        }
        // Every case that breaks ends here, as does a type with no case.
        OnCloseMapExplainPanel();
    }

    void hideNotOpenTimePrompt()
    {
        notOpenTimePrompt.SetActive(false);
    }
}
