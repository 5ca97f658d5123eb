/*
 * Shows a localized prompt panel and pauses the game by zeroing Time.timeScale; closing restores
 * the saved scale and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_ClickContinue : MonoBehaviour
{
    public Text showTxt;
    float lastTimeScale;

    public void OnOpenPausePanel(string showEn=null,string showCn=null)
    {
        gameObject.SetActive(true);
        // Only showEn is tested, so a Chinese locale shows showCn whenever showEn is given.
        if (showEn!=null)
        {
            if (LocalizationManager.instance.IsChinese())
            {
                showTxt.text = showCn;
            }
            else
            {
                showTxt.text = showEn;
            }
        }
        else
        {
            if (LocalizationManager.instance.IsChinese())
            {
                showTxt.text = "点击继续";
            }
            else
            {
                showTxt.text = "Click Continue";
            }
        }
        // Open and close must alternate: a second open before closing would save 0 here.
        lastTimeScale = Time.timeScale;
        Time.timeScale = 0f;
    }

    public void OnClosePausePanel()
    {
        Time.timeScale = lastTimeScale;
        gameObject.SetActive(false);
    }
}
