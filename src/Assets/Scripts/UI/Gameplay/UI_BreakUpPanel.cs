/*
 * Runs the break-down (decompose) flow for one stacked item. The player picks a number of batches,
 * a coroutine runs the timed break at sped-up game time, and the panel then shows the produced
 * items and lets the player move them into the backpack. OnShowBreakPanel sets the shared state
 * (breakItem, breakUp, haveCount, breakCountIndex, addIndexMax). OnChangeBreakCount and the
 * IE_break coroutine both read that state, so the panel must be shown before either runs.
 * OnStopBreakUpClick ends the coroutine early, and in that case no results are produced, no
 * fatigue is charged and the stack keeps its count.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;
using System.Collections;

/// <summary>
/// UI_BreakUpPanel
/// </summary>
public class UI_BreakUpPanel : MonoBehaviour
{
    [Header("分解操作面板")]
    public GameObject breakUpCtrlPanel;
    public Item breakItemShow;
    public Text breakNameTxt;
    public Text limitCountTxt;
    public Text breakCountTxt;
    public Text breakUseTimeTxt;
    public Button reduceCountBtn;
    public Button addCountBtn;
    public Button breakBtn;
    public AudioSource soundAudio;
    [Space(10)]
    [Header("分解屏蔽面板")]
    public GameObject breakUpStateObj;
    [Space(10)]
    [Header("分解结果面板")]
    public GameObject breakResultPanel;
    public Item[] breakResoultItems;
    public Image breakUpDownTimeImg;
    public GameObject breakAHalfObj;
    /// <summary>
    /// Source grid slot and its object's BreakUp data; the coroutine reads both after the click.
    /// </summary>
    Item breakItem;
    BaseObject breakObj;
    BreakUp breakUp;
    /// <summary>
    /// Chosen number of batches; each batch consumes limetBreakCount units.
    /// </summary>
    int breakCountIndex;
    float haveCount;
    Coroutine breakCoroutine;
    int addIndexMax;

    public void OnShowBreakPanel(Item item)
    {
        UI_GameCanvas.controller.OnOpenBlackCtrlPanel();
        gameObject.SetActive(true);
        breakUpCtrlPanel.SetActive(true);
        breakResultPanel.SetActive(false);
        breakObj = item.resourceObj.GetComponent<BaseObject>();
        breakUp = breakObj.GetComponent<BreakUp>();
        breakItem = item;
        breakCountIndex = 1;
        // The held amount is parsed back from the slot's displayed count text, so that text must
        // be a plain number or float.Parse throws.
        haveCount = float.Parse(item.countTxt.text);
        // Both values are floored before integer division, e.g. 25 held with a minimum of 10 gives
        // 2 batches; holding fewer than the minimum gives 0.
        addIndexMax = Mathf.FloorToInt(haveCount) / Mathf.FloorToInt(breakUp.limetBreakCount);
        breakItemShow.ResetGridItem(item);
        if (LocalizationManager.instance.IsChinese())
        {
            breakNameTxt.text = breakObj.NameCN;
            limitCountTxt.text = "每次分解最少数量：" + breakUp.limetBreakCount.ToString();
        }
        else
        {
            breakNameTxt.text = breakObj.NameEN;
            limitCountTxt.text = "Least each decomposition:" + breakUp.limetBreakCount.ToString();
        }
        // A zero change only re-clamps the index and refreshes buttons and texts for the new item.
        OnChangeBreakCount(0);
    }

    public void OnCloseBreakPanelClick()
    {
        UI_GameCanvas.controller.OnCloseBlackCtrlPanel();
        gameObject.SetActive(false);
    }

    public void OnChangeBreakCount(int change)
    {
        breakCountIndex += change;
        // With addIndexMax at 0, Mathf.Clamp checks the lower bound first and then the upper
        // bound, so the index ends at 0 and the break button below is disabled.
        breakCountIndex = Mathf.Clamp(breakCountIndex, 1, addIndexMax);
        if (breakCountIndex <= 1)
        {
            reduceCountBtn.interactable = false;
        }
        else
        {
            reduceCountBtn.interactable = true;
        }
        if (breakCountIndex == addIndexMax)
        {
            addCountBtn.interactable = false;
        }
        else
        {
            addCountBtn.interactable = true;
        }
        // Shown amount and time scale linearly, e.g. minimum 10 and 2 batches show 20 units and
        // twice breakUseTime.
        breakCountTxt.text = (breakUp.limetBreakCount * breakCountIndex).ToString();
        breakUseTimeTxt.text = TimeController.Instance.ToFormatTime(breakUp.breakUseTime * breakCountIndex);
        if (addIndexMax < 1)
        {
            breakBtn.interactable = false;
        }
        else
        {
            breakBtn.interactable = true;
        }
    }

    public void OnBreakUpClick()
    {
        // If the character cannot act, the click is ignored and the control panel stays open.
        if (!CareerController.Instance.people.IsCanOperation())
        {
            return;
        }
        breakUpCtrlPanel.SetActive(false);
        breakCoroutine = StartCoroutine(IE_break());
        UI_GameCanvas.controller.OnCloseBlackCtrlPanel();
    }

    IEnumerator IE_break()
    {
        soundAudio.Play();
        // WaitForSeconds uses scaled time, so at scale 8 each 0.5 s step takes about 1/16 s of
        // real time, e.g. 4 s per batch × 2 batches is 16 steps, about 1 s real.
        Time.timeScale = 8f;
        breakUpStateObj.SetActive(true);
        float downTime = breakUp.breakUseTime * breakCountIndex;
        while (downTime > 0)
        {
            downTime -= 0.5f;
            // The fill falls from (total − 0.5)/total toward 0 and may dip below 0 on the last
            // step when total is not a multiple of 0.5.
            breakUpDownTimeImg.fillAmount = downTime / (breakUp.breakUseTime * breakCountIndex);
            yield return new WaitForSeconds(0.5f);
        }
        Time.timeScale = 1f;
        soundAudio.Stop();
        breakUpStateObj.SetActive(false);
        breakResultPanel.SetActive(true);
        for (int i = 0; i < breakResoultItems.Length; i++)
        {
            if (i < breakUp.breakUpData.Length)
            {
                breakResoultItems[i].gameObject.SetActive(true);
                int count = breakUp.breakUpData[i].Count * breakCountIndex;
                // A source slot whose completeness fill is below 0.2 halves each output, floored
                // and never below 1; breakAHalfObj shows that this happened.
                if (breakItem.completeImg.fillAmount < 0.2f)
                {
                    count = Mathf.FloorToInt(count*0.5f);
                    if (count<1)
                    {
                        count = 1;
                    }
                    breakAHalfObj.SetActive(true);
                }
                else
                {
                    breakAHalfObj.SetActive(false);
                }

                // The Break stat adds 10% per point, e.g. 5 units with Break 2 gives round(6.0) =
                // 6.
                count = Mathf.RoundToInt(count*(1+(CareerController.Instance.people.peopleData.Break/10f)));

                breakResoultItems[i].ResetGridItem(true, breakUp.breakUpData[i].ProduceObject.GetComponent<SpriteRenderer>().sprite, count.ToString(), breakUp.breakUpData[i].ProduceObject, 1f);
            }
            else
            {
                breakResoultItems[i].gameObject.SetActive(false);
            }
        }
        // Fatigue is charged at a tenth of the total break time.
        CareerController.Instance.people.ResetFatigue((breakUp.breakUseTime * breakCountIndex)*0.1f);
        // The stack drops by the units consumed, e.g. 25 held, minimum 10 and 2 batches leave 5.
        breakItem.ResetGridItem(breakItem, haveCount - (breakUp.limetBreakCount * breakCountIndex));
        UI_GameCanvas.controller.BackpackPanel.CheckSelectIndexItemCount();
        UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();
    }

    public void OnStopBreakUpClick()
    {
        // Restores normal time scale and sound because the coroutine's own cleanup will not run
        // after it is stopped.
        StopCoroutine(breakCoroutine);
        Time.timeScale = 1f;
        soundAudio.Stop();
        breakUpStateObj.SetActive(false);
        breakResultPanel.SetActive(false);
        gameObject.SetActive(false);
    }

    public void OnCloseBreakResultClick()
    {
        breakResultPanel.SetActive(false);
        gameObject.SetActive(false);
    }

    public void OnCollectAll2Backpack()
    {
        for (int i = 0; i < breakResoultItems.Length; i++)
        {
            if (breakResoultItems[i].resourceObj!=null)
            {
                // PutBackpackItem returns the amount that did not fit. A remainder above 0 stays
                // in the result slot, and otherwise the slot is cleared.
                float haveCount= UI_GameCanvas.controller.BackpackPanel.PutBackpackItem(breakResoultItems[i].showImg.sprite, float.Parse(breakResoultItems[i].countTxt.text), breakResoultItems[i].resourceObj, breakResoultItems[i].completeImg.fillAmount);
                if (haveCount>0)
                {
                    breakResoultItems[i].ResetGridItem(breakResoultItems[i],haveCount);
                }
                else
                {
                    breakResoultItems[i].ResetGridItem(true);
                }
            }
        }
        UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();
    }
}
