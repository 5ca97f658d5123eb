/*
 * Grants the in-app purchase button interactivity except on the TapTap channel, and shows the
 * configured version text, when the object wakes.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class OutputPlatform : MonoBehaviour
{
    public static OutputPlatform controller;

    public PlatformType platform;
    public enum PlatformType
    {
        AppStore,
        GooglePlay,
        TapTap
    }

    public string versionNumber;

    [Space(10f)]
    public Button IAPBtn;
    public Text versionNumberTxt;

    void Awake()
    {
        // The last instance to wake becomes controller.
        controller = this;

        //外部渠道设置
        if (platform == PlatformType.TapTap)
        {
            IAPBtn.interactable = false;
        }
        else
        {
            IAPBtn.interactable = true;
        }

        //版本号
        versionNumberTxt.text = versionNumber;
    }
}
