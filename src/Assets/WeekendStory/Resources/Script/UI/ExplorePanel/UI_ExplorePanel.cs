/*
 * Drives the exploration screen shown while the player explores a map. OnOpenExplorePanel caches
 * the map, reads the first blood-bag medicine and throwable from the backpack and the three
 * equipped weapons, and starts a loop that redraws the event log every half second.
 * StartExploreDownTime starts the countdown separately, and FinishExplore stops it before enabling
 * the leave button. Game code feeds the log through AddTiggerEvent, and its colored entries
 * accumulate in triggerEventLogs until OnCloseExplorePanel clears them, stops every coroutine and
 * hands the map to ToBeFoundPanel. The medicine and throw buttons each consume one unit and move
 * on to the next matching backpack item once a stack runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using DRADELIX;

public class UI_ExplorePanel : MonoBehaviour
{
    public Text exploreEventLogTxt;
    public Text exploreEventLogCNTxt;
    [Space(10)]
    public Text exploreMapNameTxt;
    public Button leaveExploreBtn;
    public Button escapeBtn;
    public Text exploreDownTimeTxt;
    [Space(10)]
    public GameObject reduceHPObj;

    [Space(10)]
    [Header("探索时武器选择")]
    public Toggle isPrimaryWeaponToggle;
    public Toggle isSecondWeaponToggle;
    public Toggle isMeleeWeaponToggle;
    public UI_ExploreWeapon primaryWeapon;
    public UI_ExploreWeapon secondWeapon;
    public UI_ExploreWeapon meleeWeapon;
    [Space(10)]
    [Header("药品")]
    public Image medicineShowImage;
    public Text medicineCountTxt;
    Item medicineItem;
    [Space(10)]
    [Header("投掷物")]
    public Image throwShowImage;
    public Text throwCountTxt;
    Item throwItem;

    [Space(10)]
    public Transform mapDistanceTF;

    [Space(10)]
    [Header("Log Color")]
    public LogData[] logDatas;
    [System.Serializable]
    public class LogData
    {
        public LogType type;
        public Color LogColor;
        /// <summary>
        /// Awake fills this from LogColor as an RRGGBBAA hex string, overwriting any value set in
        /// the Inspector.
        /// </summary>
        public string ColorStr;
    }
    public enum LogType
    {
        Default, StartEnd, NoThink, FindResource, FindEnemy, Attack, BeAttack, Died, EnemyDied,
        ContainerFound
    }
    
    [HideInInspector]
    public List<string> triggerEventLogs = new List<string>();

    Map exploreMap;
    /// <summary>
    /// Read once in Awake. It decides which text field the log is written to and which language
    /// each new entry is stored in.
    /// </summary>
    bool isChinese;
    Coroutine exploreDownTimeCoroutine;

    void Awake()
    {
        isChinese = LocalizationManager.instance.IsChinese();

        // The hex strings are computed once here, so each log entry only concatenates a cached
        // string.
        for (int i = 0; i < logDatas.Length; ++i)
        {
            logDatas[i].ColorStr = ColorToHex(logDatas[i].LogColor);
        }
    }

    [Space(10)]
    [Header("Sound")]
    public AudioSource soundAudio;
    public void OnOpenExplorePanel(Map eMap)
    {
        exploreMap = eMap;

        soundAudio.Play();
        gameObject.SetActive(true);
        // Leaving stays disabled until FinishExplore. Escape is offered only on maps whose
        // DangerousLevel is above zero.
        leaveExploreBtn.interactable = false;
        if (eMap.mapData.DangerousLevel > 0)
        {
            escapeBtn.interactable = true;
        }
        else
        {
            escapeBtn.interactable = false;
        }

        //药品
        medicineItem = UI_GameCanvas.controller.BackpackPanel.GetBloodBagMedicine();
        // The count label copies the backpack item's own count text rather than recomputing it.
        // With no blood bag, the icon is hidden and the label is emptied.
        if(medicineItem != null)
        {
            medicineShowImage.enabled = true;
            medicineShowImage.sprite = medicineItem.showImg.sprite;
            medicineCountTxt.text = medicineItem.countTxt.text;
        }
        else
        {
            medicineShowImage.enabled = false;
            medicineCountTxt.text = string.Empty;
        }

        //投掷物
        throwItem = UI_GameCanvas.controller.BackpackPanel.GetThrowWeapon();
        if (throwItem != null)
        {
            throwShowImage.enabled = true;
            throwShowImage.sprite = throwItem.showImg.sprite;
            throwCountTxt.text = throwItem.countTxt.text;
        }
        else
        {
            throwShowImage.enabled = false;
            throwCountTxt.text = string.Empty;
        }

        //武器
        primaryWeapon.SetWeaponShow(UI_GameCanvas.controller.EquipmentPanel.PrimaryWeapon);
        secondWeapon.SetWeaponShow(UI_GameCanvas.controller.EquipmentPanel.SecondWeapon);
        meleeWeapon.SetWeaponShow(UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon);

        UI_GameCanvas.controller.TopPanel.ResetTopColorExplore();
        // Only the log refresh starts here. The countdown waits for StartExploreDownTime, and
        // FinishExplore needs that call to have run so it has a coroutine handle to stop.
        StartCoroutine(IE_resetExplorePanelInfo());
        showInsertAd();
    }
    /// <summary>
    /// Counts panel openings for the lifetime of this component; nothing here resets it.
    /// </summary>
    int exploreCount = 0;
    void showInsertAd()
    {
        exploreCount++;
        // Every fifth opening (counts 5, 10, 15 and so on) shows an interstitial ad and opens the
        // pause panel with null arguments.
        if(exploreCount % 5 == 0)
        {
            NativePlugin.ShowInsertAd();
            UI_GameCanvas.controller.ClickPanel.OnOpenPausePanel(null,null);
        }
    }
    public void OnCloseExplorePanel()
    {
        // Stops the log refresh, the countdown and any other coroutine on this component before
        // the log is wiped.
        StopAllCoroutines();
        triggerEventLogs.Clear();
        exploreEventLogCNTxt.text = string.Empty;
        exploreEventLogTxt.text = string.Empty;

        UI_GameCanvas.controller.ToBeFoundPanel.ShowExploreResources(exploreMap);
        UI_GameCanvas.controller.OnOpenBlackPanel();
        UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel(false);
        UI_GameCanvas.controller.TopPanel.ResetTopColorInit();
        gameObject.SetActive(false);
    }

    public void FinishExplore()
    {
        soundAudio.Stop();
        leaveExploreBtn.interactable = true;
        escapeBtn.interactable = false;
        // StopCoroutine needs the handle saved by StartExploreDownTime. The label is then forced
        // to 00:00 even if time remained.
        StopCoroutine(exploreDownTimeCoroutine);
        exploreDownTimeTxt.text = "00:00";
    }

    public void OnEscapeStopExplore()
    {
        exploreMap.ImmediatelyStopExplore();
    }

    IEnumerator IE_resetExplorePanelInfo()
    {
        if (isChinese)
        {
            exploreMapNameTxt.text = exploreMap.mapData.NameCN;
        }
        else
        {
            exploreMapNameTxt.text = exploreMap.mapData.Name;
        }
        // Runs until StopAllCoroutines in OnCloseExplorePanel or until the panel's GameObject is
        // deactivated. The whole log text is rebuilt on every pass.
        while (true)
        {
            if (isChinese)
            {
                exploreEventLogCNTxt.text = getExploreMapEventLog();
            }
            else
            {
                exploreEventLogTxt.text = getExploreMapEventLog();
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    public void StartExploreDownTime()
    {
        exploreDownTimeCoroutine =  StartCoroutine(IE_resetExploreDownTime());
    }
    IEnumerator IE_resetExploreDownTime()
    {
        exploreDownTimeTxt.text = "00:00";
        // The time is decremented before it is shown. An ExploreSpentTime of 2 displays 1.5, 1,
        // 0.5 and 0 in half-second steps of scaled time, and the loop exits after showing 0.
        float time = exploreMap.mapData.ExploreSpentTime;
        while (time > 0)
        {
            time -= 0.5f;
            exploreDownTimeTxt.text = TimeController.Instance.ToFormatTime(time);
            yield return new WaitForSeconds(0.5f);
        }
    }
    string getExploreMapEventLog()
    {
        // Each entry is prepended, so the newest appears first: logs A, B, C produce "C\nB\nA\n"
        // with a trailing newline. An empty list yields an empty string.
        string showLogs = string.Empty;
        for (int i = 0; i < triggerEventLogs.Count; i++)
        {
            showLogs = (triggerEventLogs[i] + "\n") + showLogs;
        }
        return showLogs;
    }
    
    public void ShowReduceHP()
    {
        if(!reduceHPObj.activeSelf)
        {
            reduceHPObj.SetActive(true);
        }
        // Each call schedules its own hide, so with repeated hits the indicator disappears 0.4
        // seconds after the earliest pending call. Invoke finds hideReduceHP by name, so renaming
        // that method breaks the hide.
        Invoke("hideReduceHP", 0.4f);
    }
    void hideReduceHP()
    {
        reduceHPObj.SetActive(false);
    }

    public void AddTiggerEvent(LogType type,string logCN,string logEN)
    {
        if (isChinese)
        {
            // The entry wraps the top panel's current clock text and the message in a color tag
            // taken from logDatas. Only the language chosen in Awake is stored.
            string triggerLog = "<color=#" + getLogColor(type) + ">" + UI_GameCanvas.controller.TopPanel.timeTxt.text + " " + logCN + "</color>";
            triggerEventLogs.Add(triggerLog);
        }
        else
        {
            string triggerLog = "<color=#" + getLogColor(type) + ">" + UI_GameCanvas.controller.TopPanel.timeTxt.text + " " + logEN + "</color>";
            triggerEventLogs.Add(triggerLog);
        }
    }

    string getLogColor(LogType type)
    {
        return logDatas[(int)type].ColorStr;
    }

    /// <summary>
    /// Scales each channel from 0..1 to 0..255 and prints it as two uppercase hex digits in RGBA
    /// order. For example, Color(1, 0.5, 0, 1) gives 255, 128, 0, 255, so the result is "FF8000FF".
    /// </summary>
    public static string ColorToHex(Color color)
    {
        int r = Mathf.RoundToInt(color.r * 255.0f);
        int g = Mathf.RoundToInt(color.g * 255.0f);
        int b = Mathf.RoundToInt(color.b * 255.0f);
        int a = Mathf.RoundToInt(color.a * 255.0f);
        return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
    }

    public void OnUseMedicineClick()
    {
        if(medicineItem != null)
        {
            medicineItem.resourceObj.GetComponent<Medicine>().UseMedicine(CareerController.Instance.people);
            // ReduceCount returns the stack's remaining count. At zero the slot switches to the
            // next blood bag in the backpack; otherwise the label shows the remaining number.
            float showCount = UI_GameCanvas.controller.BackpackPanel.ReduceCount(medicineItem, 1);
            if(showCount == 0)
            {
                medicineItem = UI_GameCanvas.controller.BackpackPanel.GetBloodBagMedicine();
                if (medicineItem != null)
                {
                    medicineShowImage.enabled = true;
                    medicineShowImage.sprite = medicineItem.showImg.sprite;
                    medicineCountTxt.text = medicineItem.countTxt.text;
                }
                else
                {
                    medicineShowImage.enabled = false;
                    medicineCountTxt.text = string.Empty;
                    medicineItem = null;
                }
            }
            else
            {
                medicineCountTxt.text = showCount.ToString();
            }
        }
    }
    public void OnUseThrowWeaponClick()
    {
        if (throwItem != null)
        {
            Weapon w = throwItem.resourceObj.GetComponent<Weapon>();
            // The throwable's Distance and Attack are passed as the range and the damage, together
            // with Weapon.Type.Throw.
            exploreMap.DamageToRange(w.weaponData.Distance, w.weaponData.Attack, Weapon.Type.Throw);

            float showCount = UI_GameCanvas.controller.BackpackPanel.ReduceCount(throwItem, 1);
            if (showCount == 0)
            {
                throwItem = UI_GameCanvas.controller.BackpackPanel.GetThrowWeapon();
                if (throwItem != null)
                {
                    throwShowImage.enabled = true;
                    throwShowImage.sprite = throwItem.showImg.sprite;
                    throwCountTxt.text = throwItem.countTxt.text;
                }
                else
                {
                    throwShowImage.enabled = false;
                    throwCountTxt.text = string.Empty;
                    throwItem = null;
                }
            }
            else
            {
                throwCountTxt.text = showCount.ToString();
            }
        }
    }
}
