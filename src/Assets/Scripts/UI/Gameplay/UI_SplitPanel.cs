/*
 * Lets the player split a stack of items. Opening the panel stores the stack size and starts the
 * count at 1. The minus and plus buttons step the count through OnChangeSplitCount, and confirming
 * hands the backpack panel the remainder and the count.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拆分背包中的一堆物品
/// </summary>
public class UI_SplitPanel : MonoBehaviour
{
    public Text splitCountTxt;
    public Button reduceCountBtn;
    public Button addCountBtn;

    float allCount;
    int splitCount;

    public void OnShowSplitPanel(float count)
    {
        allCount = count;
        splitCount = 1;
        UI_GameCanvas.controller.OnOpenBlackCtrlPanel();
        gameObject.SetActive(true);
        OnChangeSplitCount(0);
    }

    public void OnChangeSplitCount(int change)
    {
        // For a stack of 5, maxCount is 4, so the count runs from 1 to 4 and at least 1 item stays
        // in the old stack.
        int maxCount = Mathf.FloorToInt(allCount) - 1;
        splitCount = Mathf.Clamp(splitCount + change, 1, maxCount);
        splitCountTxt.text = splitCount.ToString();
        reduceCountBtn.interactable = splitCount > 1;
        addCountBtn.interactable = splitCount < maxCount;
    }

    public void OnConfirmSplitClick()
    {
        UI_GameCanvas.controller.BackpackPanel.SplitItemCount(allCount - splitCount, splitCount);
        OnCloseSplitPanel();
    }

    public void OnCloseSplitPanel()
    {
        UI_GameCanvas.controller.OnCloseBlackCtrlPanel();
        gameObject.SetActive(false);
    }
}
