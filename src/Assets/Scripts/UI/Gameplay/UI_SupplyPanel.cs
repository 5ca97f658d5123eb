/*
 * Runs the ad supply panel. Each Supply entry pairs its configured ID, names, wait time and awards
 * with its own name text, state text and take button. Opening stores the map and starts a
 * coroutine that, every half second, works out each supply's remaining wait from the start time
 * DataManager holds and refreshes those widgets. Taking a supply shows a rewarded ad and saves the
 * current time as that supply's start. It then closes this panel and opens the backpack and the
 * award panel with the stored map.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

/// <summary>
/// 广告补给：看完激励广告领取补给，之后需要等待
/// 领取时间保存在 DataManager，+Infinity 表示从未领取
/// </summary>
public class UI_SupplyPanel : MonoBehaviour
{
    [System.Serializable]
    public class SupplyAward
    {
        public GameObject supplyObj;
        public float supplyCount;
    }

    [System.Serializable]
    public class Supply
    {
        public string ID;
        public string Name;
        public string NameCN;
        [Tooltip("领取后等待的时间")]
        public float WaitTime;
        public SupplyAward[] supplyAward;
        public Text NameTxt;
        public Text StateTxt;
        public Button TakeBtn;
    }

    public Supply[] supplies;

    Map supplyMap;

    public void OnOpenSupplyPanel(Map map)
    {
        supplyMap = map;
        gameObject.SetActive(true);
        UI_GameCanvas.controller.TopPanel.ResetTopColorExplore();
        // The loop never ends by itself; it stops when closing deactivates the panel's object,
        // since Unity stops a deactivated object's coroutines.
        StartCoroutine(IE_resetSupplies());
    }

    public void OnCloseSupplyPanel()
    {
        UI_GameCanvas.controller.TopPanel.ResetTopColorInit();
        gameObject.SetActive(false);
    }

    IEnumerator IE_resetSupplies()
    {
        bool isChinese = LocalizationManager.instance.IsChinese();
        while (true)
        {
            for (int i = 0; i < supplies.Length; i++)
            {
                float waitTime = getWaitTime(supplies[i]);
                supplies[i].NameTxt.text = isChinese ? supplies[i].NameCN : supplies[i].Name;
                supplies[i].TakeBtn.interactable = waitTime <= 0;
                if (waitTime > 0)
                {
                    supplies[i].StateTxt.text = TimeController.Instance.ToFormatTime(waitTime);
                }
                else
                {
                    supplies[i].StateTxt.text = isChinese ? "可领取" : "Available";
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    float getWaitTime(Supply supply)
    {
        float startTime = DataManager.Instance.GetSupplyStartTime(supply.ID);
        if (float.IsPositiveInfinity(startTime))
        {
            return 0f;
        }
        // Example: taken at time 100 with a WaitTime of 60, at time 130 this gives 30 seconds
        // left; zero or below means ready.
        return startTime + supply.WaitTime - TimeController.Instance.GetCurrentTime();
    }

    public void OnTakeClick(int index)
    {
        Supply supply = supplies[index];
        // Does nothing while the supply is still waiting, whatever state the button is in.
        if (getWaitTime(supply) > 0)
        {
            return;
        }
        // The start time is saved only when ShowRewardeAd returns true; otherwise the no-ads
        // prompt opens and nothing is recorded.
        if (!AdsManager.Instances.ShowRewardeAd())
        {
            UI_GameCanvas.controller.OnOpenNoAdsPrompt();
            return;
        }
        DataManager.Instance.SaveSupplyStartTime(supply.ID, TimeController.Instance.GetCurrentTime());
        OnCloseSupplyPanel();
        UI_GameCanvas.controller.OnOpenBlackPanel();
        UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel(false);
        UI_GameCanvas.controller.ToBeFoundPanel.ShowSupplyAwardResources(supplyMap, supply);
    }
}
