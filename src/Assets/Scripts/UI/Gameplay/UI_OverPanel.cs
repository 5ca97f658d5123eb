/*
 * Shows the game-over panel and writes TimeController's survival day count in the current
 * language.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

/// <summary>
/// 游戏结束：显示存活天数
/// </summary>
public class UI_OverPanel : MonoBehaviour
{
    public Text survivalDayTxt;

    public void OnOpenOverPanel()
    {
        gameObject.SetActive(true);
        // The count is read when the panel opens, so the text shows the value at that moment.
        int days = TimeController.Instance.survivalDayCount;
        if (LocalizationManager.instance.IsChinese())
        {
            survivalDayTxt.text = "你存活了" + days + "天";
        }
        else
        {
            survivalDayTxt.text = "You survived " + days + " days";
        }
    }
}
