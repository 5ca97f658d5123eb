// Stand-in for the game's native store and ads plugin (NativePlugin). There is no store and no ad here:
// a purchase is answered unpaid ("Fail"), on a later frame, as a native store calls back; nothing makes it pay.
using UnityEngine;

public static class NativePlugin
{
    public static void IAPBuy(string productID)
    {
        Debug.Log("IAPBuy " + productID + ": no store here");
        Engine.Post(() => UI_GameCanvas.controller.IAPPanel.IAP_CallBack("Fail"));
    }

    public static void ShowBannerAd()
    {
    }

    public static void ShowInsertAd()
    {
    }
}
