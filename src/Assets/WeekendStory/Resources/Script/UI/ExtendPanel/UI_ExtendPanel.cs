/*
 * Runs the warehouse expansion dialog for the map currently held by ToBeFoundPanel.
 * OnOpenExtendPanel reads the saved warehouse level and shows the next level's grid count and
 * required resources. It closes itself instead when the map has no ExtendHouse or no further level
 * exists. OnExtendClick checks that the player can act and has the resources. IE_extendHouse then
 * runs an accelerated 30-second wait, resets fatigue, saves the new level and grows the grid from
 * the old capacity to the new one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_ExtendPanel : MonoBehaviour
{
    public Item[] needItems;
    public Text gridCountTxt;
    public GameObject noResourceToExtendObj;
    public GameObject extendHouseStateObj;
    public Image extendHouseDownTimeImg;

    ExtendHouse extendHouse;
    ExtendHouse.Data levelExtendData;
    int currentHouseLevel;
    int nextHouseLevel;

    Map map;

    public AudioSource soundAudio;

    public void OnExtendClick()
    {
        if (!CareerController.Instance.people.IsCanOperation())
        { return; }

        if (extendHouse.CheckCanExtendHouse(nextHouseLevel, false))
        {
            StartCoroutine(IE_extendHouse());
        }
        else
        {
            Debug.Log("No Resources!");
            noResourceToExtendObj.SetActive(true);
            Invoke("hideNoResource", 2.0f);
        }
    }

    IEnumerator IE_extendHouse()
    {
        soundAudio.Play();
        // Raising the global timeScale to 10 makes the 30 scaled seconds of WaitForSeconds pass in
        // about 3 real seconds. The countdown runs in 60 half-second steps, and timeScale returns
        // to 1 at the end.
        Time.timeScale = 10f;
        extendHouseStateObj.SetActive(true);
        float downTime = 30.0f;
        while (downTime > 0)
        {
            downTime -= 0.5f;
            extendHouseDownTimeImg.fillAmount = downTime / 30.0f;
            yield return new WaitForSeconds(0.5f);
        }
        Time.timeScale = 1f;
        soundAudio.Stop();
        CareerController.Instance.people.ResetFatigue(5f);
        // Before the wait, CheckCanExtendHouse was only called with false. This call with true
        // comes once the wait ends, before the new level is saved.
        extendHouse.CheckCanExtendHouse(nextHouseLevel, true);
        DataManager.Instance.SaveWarehouseLevel(map.mapData.MapID, nextHouseLevel);

        // A negative saved level means no expansion yet, so the grid grows from 0. For example, a
        // saved level of 0 grows the grid from datas[0].GridCount to datas[1].GridCount.
        if (currentHouseLevel < 0)
        {
            UI_GameCanvas.controller.ToBeFoundPanel.ExtendGrid(0, levelExtendData.GridCount);
        }
        else
        {
            UI_GameCanvas.controller.ToBeFoundPanel.ExtendGrid(extendHouse.extendHouseDatas[currentHouseLevel].GridCount, levelExtendData.GridCount);
        }
        extendHouseStateObj.SetActive(false);
        gameObject.SetActive(false);
        UI_GameCanvas.controller.OnCloseBlackCtrlPanel();
    }
    void hideNoResource()
    {
        noResourceToExtendObj.SetActive(false);
    }
    public void OnCloseClick()
    {
        UI_GameCanvas.controller.OnCloseBlackCtrlPanel();
        gameObject.SetActive(false);
    }

    public void OnOpenExtendPanel()
    {
        map = UI_GameCanvas.controller.ToBeFoundPanel.exploreMap;
        extendHouse = map.gameObject.GetComponent<ExtendHouse>();
        currentHouseLevel = DataManager.Instance.GetWarehouseLevel(map.mapData.MapID);
        nextHouseLevel = currentHouseLevel + 1;

        // nextHouseLevel must be a valid index into extendHouseDatas; at the last level the dialog
        // closes instead.
        if (extendHouse != null && nextHouseLevel < extendHouse.extendHouseDatas.Length)
        {
            UI_GameCanvas.controller.OnOpenBlackCtrlPanel();
            gameObject.SetActive(true);
            levelExtendData = extendHouse.extendHouseDatas[nextHouseLevel];
            if (DRADELIX.LocalizationManager.instance.IsChinese())
            {
                gridCountTxt.text = "扩建容量到" + levelExtendData.GridCount;
            }
            else
            {
                gridCountTxt.text = "Expansion capacity to " + levelExtendData.GridCount;
            }
            // Shows one slot per required resource and hides the leftover slots. Requirements
            // beyond needItems.Length are not listed.
            for (int i = 0; i < needItems.Length; i++)
            {
                if (i < levelExtendData.NeedDatas.Length)
                {
                    needItems[i].gameObject.SetActive(true);
                    ExtendHouse.NeedData data = levelExtendData.NeedDatas[i];
                    needItems[i].ResetGridItem(true, data.NeedResources.GetComponent<SpriteRenderer>().sprite, data.NeedCount.ToString(), data.NeedResources, 1);
                }
                else
                {
                    needItems[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            UI_GameCanvas.controller.OnCloseBlackCtrlPanel();
            gameObject.SetActive(false);
        }
    }
}
