/*
 * Shows a tutorial panel with its scrollbar reset. In pause mode it stops game time and offers a
 * start button that restores normal time when pressed. Otherwise it offers a close button that
 * only hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TeachingPanel : MonoBehaviour
{
    public GameObject closeBtnObj;

    public GameObject startBtnObj;


    public Scrollbar  panelScrollbar;

    public void OnShowTeachingPanel(bool isPauseGame)
    {
        gameObject.SetActive(true);

        panelScrollbar.value = 1f;

        if (isPauseGame)
        {
            // Time is frozen until OnStartGameClick sets timeScale back to 1. That is why the
            // close button, which would leave time stopped, is hidden in this mode.
            Time.timeScale = 0f;
            closeBtnObj.SetActive(false);
            startBtnObj.SetActive(true);
        }
        else
        {
            closeBtnObj.SetActive(true);
            startBtnObj.SetActive(false);
        }
    }

    public void OnHideTeachingPanel()
    {
        gameObject.SetActive(false);
    }

    public void OnCloseClick()
    {
        OnHideTeachingPanel();
    }

    public void OnStartGameClick()
    {
        Time.timeScale = 1f;
        OnHideTeachingPanel();
    }

}
