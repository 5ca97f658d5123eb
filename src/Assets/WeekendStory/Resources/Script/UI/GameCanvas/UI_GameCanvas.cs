/*
 * Acts as the scene-wide hub: Awake stores this instance in the static controller field, and other
 * scripts reach every panel through it, so controller is only usable once Awake has run. It also
 * toggles the black overlay panels, shows short-lived prompts, saves and restores the map scroll
 * position and keeps the map centred on a moving player. It handles the vehicle and stop-move
 * buttons as well. Awake turns off Unity's default debug logger, which suppresses Debug.Log output
 * from every script.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DRADELIX;

public class UI_GameCanvas : MonoBehaviour {

    /// <summary>
    /// Null until Awake runs. A second instance would replace the first.
    /// </summary>
    public static UI_GameCanvas controller;

    public UI_ExplorePanel ExporePanel;  
    public UI_BackpackPanel BackpackPanel;   
    public UI_EquipmentPanel EquipmentPanel;
    public UI_TopPanel TopPanel;
    public UI_MapExplainPanel MapExplainPanel;
    public UI_OverPanel OverPanel;
    public UI_CharacterPanel CharacterPanel;
    public UI_ToBeFoundPanel ToBeFoundPanel;
    public UI_BreakUpPanel BreakUpPanel;
    public UI_TaskPanel TaskPanel;
    public UI_WorkPanel WorkPanel;
    public UI_PlatePanel PlatePanel;
    public UI_ClickContinue ClickPanel;
    public UI_SplitPanel SplitPanel;
    public UI_SupplyPanel SupplyPanel;
    public UI_IAPPanel IAPPanel;
    public UI_TeachingPanel TeachingPanel;
    public UI_GivePanel GivePanel;

    [Space(20)]
    public GameObject blackPanel;
    public GameObject blackCtrlPanel;
    public GameObject blackGameCtrlPanel;

    [Space(20)]
    public GameObject noCtrlPrompt;
    public GameObject playerStatePrompt;
    public GameObject noAdsStatePrompt;
    public GameObject useResurrectionPrompt;
    public GameObject noGasPrompt;
    public GameObject brokenPrompt;
    public GameObject IAPFailPrompt;
    public Text brokenPromptTxt;
    public GameObject putKeyVehiclePrompt;

    [Space(20)]
    public ScrollRect mapMove;
    public RectTransform mapRectTF;

    [Space(20)]
    Coroutine locationCoroutine;
    public GameObject locationBtnObj;
    public GameObject stopLocationBtnObj;
    public Button vehivleBtn;

    public GameObject stopMoveBtnObj;

    [Space(20)]
    public AudioClip runSound;
    public AudioClip vechileSound;

    void Awake()
    {
        controller = this;
        Debug.logger.logEnabled = false;
    }

    void Start()
    {
        NativePlugin.ShowBannerAd();
        AudioController.Instance.SetMusicState(false);
    }

    public void OnOpenBlackPanel()
    {
        blackPanel.SetActive(true);
    }
    public void OnCloseBlackPanel()
    {
        blackPanel.SetActive(false);
    }
    public void OnOpenBlackCtrlPanel()
    {
        blackCtrlPanel.SetActive(true);
    }
    public void OnCloseBlackCtrlPanel()
    {
        blackCtrlPanel.SetActive(false);
    }
    public void OnOpenBlackGameCtrlPanel()
    {
        blackGameCtrlPanel.SetActive(true);
    }
    public void OnCloseBlackGameCtrlPanel()
    {
        blackGameCtrlPanel.SetActive(false);
    }

    /// <summary>
    /// 无法操控反馈
    /// </summary>
    public void OnOpenNoCtrlPrompt()
    {
        // Each prompt opens only if it is hidden and then hides after 2 seconds. The delay is
        // multiplied by Time.timeScale because Invoke counts scaled time, so at a timeScale of 10
        // the 20 scaled seconds still last about 2 real seconds.
        if (!noCtrlPrompt.activeSelf)
        {
            noCtrlPrompt.SetActive(true);
            // Invoke looks the method up by name, so renaming HideNoCtrlPrompt breaks the timed
            // hide.
            Invoke("HideNoCtrlPrompt", 2.0f*Time.timeScale);
        }
    }
    public void HideNoCtrlPrompt()
    {
        Debug.Log("关闭---不可以进行复杂操作");
        // Cancelling here means a manual early hide leaves no pending Invoke that could cut short
        // the next showing of the prompt.
        CancelInvoke("HideNoCtrlPrompt");
        noCtrlPrompt.SetActive(false);
    }

    public void OnShowPlayerStatePrompt()
    {
        playerStatePrompt.SetActive(true);
    }
    public void OnClosePlayerStatePrompt()
    {
        playerStatePrompt.SetActive(false);
    }

    public void OnOpenNoAdsPrompt()
    {
        if(!noAdsStatePrompt.activeSelf)
        {
            noAdsStatePrompt.SetActive(true);
            Invoke("HideNoAdsPrompt", 2.0f * Time.timeScale);
        }
    }
    public void HideNoAdsPrompt()
    {
        CancelInvoke("HideNoAdsPrompt");
        noAdsStatePrompt.SetActive(false);
    }

    public void OnOpenUseResurrectionPrompt()
    {
        if(!useResurrectionPrompt.activeSelf)
        {
            useResurrectionPrompt.SetActive(true);
            Invoke("HideUseResurrectionPrompt", 2.0f * Time.timeScale);
        }
    }
    public void HideUseResurrectionPrompt()
    {
        CancelInvoke("HideUseResurrectionPrompt");
        useResurrectionPrompt.SetActive(false);
    }

    public void OnOpenNoGasPrompt()
    {
        if (!noGasPrompt.activeSelf)
        {
            noGasPrompt.SetActive(true);
            // This delay is not scaled, so when timeScale is raised the prompt stays up for a
            // shorter real time.
            Invoke("HideNoGasPrompt", 2.0f);
        }
    }
    public void HideNoGasPrompt()
    {
        CancelInvoke("HideNoGasPrompt");
        noGasPrompt.SetActive(false);
    }


    public void OnOpenBrokenPrompt(string showPrompt)
    {
        if (!brokenPrompt.activeSelf)
        {
            brokenPrompt.SetActive(true);
            brokenPromptTxt.text = showPrompt;
            Invoke("HideBrokenPrompt", 2.0f * Time.timeScale);
        }
    }
    public void HideBrokenPrompt()
    {
        CancelInvoke("HideBrokenPrompt");
        brokenPrompt.SetActive(false);
    }


    public void OnOpenFailIAPPrompt()
    {
        if (!IAPFailPrompt.activeSelf)
        {
            IAPFailPrompt.SetActive(true);
            Invoke("HideFailIAPPrompt", 2.0f);
        }
    }
    public void HideFailIAPPrompt()
    {
        CancelInvoke("HideFailIAPPrompt");
        IAPFailPrompt.SetActive(false);
    }


    public void OnOpenPutKeyVehiclePrompt()
    {
        if (!putKeyVehiclePrompt.activeSelf)
        {
            putKeyVehiclePrompt.SetActive(true);
            Invoke("HidePutKeyVehiclePrompt", 2.0f);
        }
    }
    public void HidePutKeyVehiclePrompt()
    {
        CancelInvoke("HidePutKeyVehiclePrompt");
        putKeyVehiclePrompt.SetActive(false);
    }

    /// <summary>
    /// 地图方向移动
    /// </summary>
    public Vector3 GetMapMove()
    {
        // The scroll position is normalized to 0..1 on each axis; z is always 0.
        return new Vector3(mapMove.horizontalNormalizedPosition, mapMove.verticalNormalizedPosition,0);
    }
    public void SetMapMove(Vector3 p)
    {
        mapMove.horizontalNormalizedPosition = p.x;
        mapMove.verticalNormalizedPosition = p.y;
    }

    public void OnLocationClick()
    {
        // Moving the content to the negation of the player's local position puts the player's
        // point at the origin of the content's parent.
        mapRectTF.localPosition = new Vector3(-CareerController.Instance.people.transform.localPosition.x, -CareerController.Instance.people.transform.localPosition.y, 0);

        locationCoroutine = StartCoroutine(IE_location());
    }

    IEnumerator IE_location()
    {
        // The ScrollRect is disabled while following so user drags and inertia don't overwrite the
        // position set every half second. It is re-enabled once the player stops moving.
        mapMove.enabled = false;
        locationBtnObj.SetActive(false);
        stopLocationBtnObj.SetActive(true);
        while (CareerController.Instance.people.isMoveProgress)
        {
            mapRectTF.localPosition = new Vector3(-CareerController.Instance.people.transform.localPosition.x, -CareerController.Instance.people.transform.localPosition.y, 0);
            yield return new WaitForSeconds(0.5f);
        }
        locationBtnObj.SetActive(true);
        stopLocationBtnObj.SetActive(false);
        mapMove.enabled = true;
    }

    public void OnStopLocationClick()
    {
        // Stops following early through the saved handle and restores the same button and scroll
        // state that IE_location restores when it ends.
        StopCoroutine(locationCoroutine);
        locationBtnObj.SetActive(true);
        stopLocationBtnObj.SetActive(false);
        mapMove.enabled = true;
    }

    /// <summary>
    /// 载具控制
    /// </summary>
    public void OnOpenVehicleClick()
    {
        Map m = CareerController.Instance.people.GetPeopleVehicleMap();
        // Unity's implicit bool check means nothing happens when the player has no vehicle map.
        // The deposited resources are shown only when OnOpenBackpackPanel(true) returns false.
        if(m)
        {
            controller.OnOpenBlackPanel();
            if (!controller.BackpackPanel.OnOpenBackpackPanel(true))
            {
                controller.ToBeFoundPanel.ShowDepositResources(m);
            }
        }
    }
    public void ResetVehivleState(bool isCanUse)
    {
        vehivleBtn.interactable = isCanUse;
    }

    public void OnStopPeopleMove()
    {
        CareerController.Instance.people.StopMoveToMap();
    }
    public void ShowStopMoveBtn()
    {
        stopMoveBtnObj.SetActive(true);
    }
    public void HideStopMoveBtn()
    {
        stopMoveBtnObj.SetActive(false);
    }
    
}
