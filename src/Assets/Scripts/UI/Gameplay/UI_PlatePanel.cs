/*
 * Farm panel. Opening it stores the map and starts a coroutine that refreshes every plot display
 * every 0.5 seconds. Planting spends resources and records the current time as the plot's start.
 * Harvesting resets the start to +Infinity and hands off to the found-resources panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

/// <summary>
/// 种植面板：种植消耗物品，经过 UseTime 后收获
/// 开始时间保存在 DataManager，+Infinity 表示未种植
/// </summary>
public class UI_PlatePanel : MonoBehaviour
{
    [System.Serializable]
    public class PlateShow
    {
        public GameObject PlateObj;
        public Text NameTxt;
        public Text NeedsTxt;
        public Text StateTxt;
        public Button PlantBtn;
        public Button HarvestBtn;
    }

    public PlateShow[] plateShows;

    Map plateMap;

    public void OnOpenPlatePanel(Map map)
    {
        plateMap = map;
        gameObject.SetActive(true);
        UI_GameCanvas.controller.TopPanel.ResetTopColorExplore();
        StartCoroutine(IE_resetPlates());
    }

    public void OnClosePlatePanel()
    {
        UI_GameCanvas.controller.TopPanel.ResetTopColorInit();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Loops until the object is deactivated on close, because deactivating a GameObject stops its
    /// coroutines.
    /// </summary>
    IEnumerator IE_resetPlates()
    {
        while (true)
        {
            resetPlates();
            yield return new WaitForSeconds(0.5f);
        }
    }

    void resetPlates()
    {
        bool isChinese = LocalizationManager.instance.IsChinese();
        PlateController.Plate[] plates = PlateController.Instance.farmlandDatas;
        for (int i = 0; i < plateShows.Length; i++)
        {
            // Slots beyond the number of plots are hidden and skipped.
            plateShows[i].PlateObj.SetActive(i < plates.Length);
            if (i >= plates.Length)
            {
                continue;
            }
            PlateController.Plate plate = plates[i];
            // A stored +Infinity makes growTime negative infinity, which marks the plot as idle.
            // Example: planted at 100, now 130, UseTime 60 gives growTime 30, shown as growing
            // with 30 left; from 160 on it is ripe.
            float growTime = TimeController.Instance.GetCurrentTime() - DataManager.Instance.GetPlateStartTime(plate.ID);
            bool isPlanted = !float.IsNegativeInfinity(growTime);
            plateShows[i].NameTxt.text = isChinese ? plate.NameCN : plate.Name;
            plateShows[i].NeedsTxt.text = PlateController.Instance.GetPlateNeedsFormat(plate);
            // Planting needs an idle plot and enough resources. Harvesting needs a planted plot
            // whose grow time has reached UseTime.
            plateShows[i].PlantBtn.interactable = !isPlanted && PlateController.Instance.IsCanPlate(plate);
            plateShows[i].HarvestBtn.interactable = isPlanted && growTime >= plate.UseTime;
            if (!isPlanted)
            {
                plateShows[i].StateTxt.text = isChinese ? "空闲" : "Idle";
            }
            else if (growTime < plate.UseTime)
            {
                plateShows[i].StateTxt.text = (isChinese ? "生长中 " : "Growing ") + TimeController.Instance.ToFormatTime(plate.UseTime - growTime);
            }
            else
            {
                plateShows[i].StateTxt.text = isChinese ? "可收获" : "Ripe";
            }
        }
    }

    public void OnPlantClick(int index)
    {
        PlateController.Plate plate = PlateController.Instance.farmlandDatas[index];
        // Checks again on click, because the buttons only refresh every 0.5 seconds.
        if (!CareerController.Instance.people.IsCanOperation() || !PlateController.Instance.IsCanPlate(plate))
        {
            return;
        }
        // The start time is saved only when the resources were actually taken.
        if (PlateController.Instance.RedueceResource(plate))
        {
            DataManager.Instance.SavePlateStartTime(plate.ID, TimeController.Instance.GetCurrentTime());
        }
        // Refreshes at once instead of waiting for the next tick.
        resetPlates();
    }

    public void OnHarvestClick(int index)
    {
        PlateController.Plate plate = PlateController.Instance.farmlandDatas[index];
        // An idle plot's start of +Infinity gives negative infinity here, so the method returns
        // early.
        if (TimeController.Instance.GetCurrentTime() - DataManager.Instance.GetPlateStartTime(plate.ID) < plate.UseTime)
        {
            return;
        }
        // Marks the plot idle before showing the harvest, so it can be planted again.
        DataManager.Instance.SavePlateStartTime(plate.ID, float.PositiveInfinity);
        OnClosePlatePanel();
        UI_GameCanvas.controller.OnOpenBlackPanel();
        UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel(false);
        UI_GameCanvas.controller.ToBeFoundPanel.ShowPlateAwardResources(plateMap, plate);
    }
}
