/*
 * Shows a panel of in-app purchase items, fills in each item's localized name, price and reward
 * list, starts a purchase through the native plugin and handles the result. OnShowIAPPanel stores
 * the map and fills the texts. OnIAPClick blocks game controls and shows a wait message.
 * IAP_CallBack receives either an item index as text or "Fail", shows rewards against the stored
 * map on success, and on both outcomes closes the blocking overlay and the wait message.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_IAPPanel : MonoBehaviour
{
    [System.Serializable]
    public class ProductResource
    {
        public GameObject ProductObj;
        public float ProductCount;
    }


    [System.Serializable]
    public class IAPItem
    {
        public string ProductID;
        public ProductResource[] ProductResources;
        // EN
        public string Value;
        public string Name;
        // CN
        public string ValueCN;
        public string NameCN;
        public Text NameTxt;
        public Text ValueTxt;
        public Text ProductDescribeTxt;
    }

    public IAPItem[] IAPDatas;
    /// <summary>
    /// Set by OnShowIAPPanel and passed to the rewards panel in IAP_CallBack, so the panel must
    /// have been shown before a purchase result arrives.
    /// </summary>
    private Map explortMap;
    public void OnIAPClick(int index)
    {
        NativePlugin.IAPBuy(IAPDatas[index].ProductID);
        UI_GameCanvas.controller.OnOpenBlackGameCtrlPanel();
        UI_GameCanvas.controller.ClickPanel.OnOpenPausePanel("One moment please", "请稍等");
    }

    public void IAP_CallBack(string productIndex)
    {
        // Any text other than "Fail" is parsed as an index into IAPDatas; for example "2" shows
        // the rewards of the third item. int.Parse throws on non-numeric text.
        if(productIndex != "Fail")
        {
            int index = int.Parse(productIndex);
            UI_GameCanvas.controller.ToBeFoundPanel.ShowIAPProductResources(explortMap, IAPDatas[index].ProductResources);
            UI_GameCanvas.controller.OnOpenBlackPanel();
            UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel(false);
        }
        else
        {
            UI_GameCanvas.controller.OnOpenFailIAPPrompt();
        }
        // Runs on success and failure alike, undoing the overlay and wait message opened in
        // OnIAPClick.
        UI_GameCanvas.controller.OnCloseBlackGameCtrlPanel();
        UI_GameCanvas.controller.ClickPanel.OnClosePausePanel();
    }

    public void OnShowIAPPanel(Map map)
    {
        explortMap = map;
        gameObject.SetActive(true);
        UI_GameCanvas.controller.TopPanel.ResetTopColorExplore();
        for(int i = 0; i < IAPDatas.Length; i++)
        {
            if(LocalizationManager.instance.IsChinese())
            {
                IAPDatas[i].NameTxt.text = IAPDatas[i].NameCN;
                // Chinese text on TapTap shows ValueCN prices; other platforms keep Value.
                if(OutputPlatform.controller.platform == OutputPlatform.PlatformType.TapTap)
                {
                    IAPDatas[i].ValueTxt.text = IAPDatas[i].ValueCN;
                }
                else
                {
                    IAPDatas[i].ValueTxt.text = IAPDatas[i].Value;
                }
                string productDescribe = string.Empty;
                for (int j = 0; j < IAPDatas[i].ProductResources.Length; j++)
                {
                    // Adds "NameCNxCount," for each resource; ProductObj must carry a BaseObject
                    // component. The trailing comma is trimmed below, and an empty resource list
                    // leaves empty text.
                    productDescribe += IAPDatas[i].ProductResources[j].ProductObj.GetComponent<BaseObject>().NameCN + "x" + IAPDatas[i].ProductResources[j].ProductCount + ",";
                }
                IAPDatas[i].ProductDescribeTxt.text = productDescribe.TrimEnd(',');
            }else
            {
                IAPDatas[i].NameTxt.text = IAPDatas[i].Name;
                IAPDatas[i].ValueTxt.text = IAPDatas[i].Value;
                string productDescribe = string.Empty;
                for (int j = 0; j < IAPDatas[i].ProductResources.Length; j++)
                {
                    // English uses spaced " x ", giving for example "A x 10,B x 3" after trimming.
                    productDescribe += IAPDatas[i].ProductResources[j].ProductObj.GetComponent<BaseObject>().NameEN + " x "+ IAPDatas[i].ProductResources[j].ProductCount + ",";
                }
                IAPDatas[i].ProductDescribeTxt.text = productDescribe.TrimEnd(',');
            }
        }
    }

    public void OnCloseIAPPanel()
    {
        // Restores the top bar colors that OnShowIAPPanel changed with ResetTopColorExplore.
        UI_GameCanvas.controller.TopPanel.ResetTopColorInit();
        gameObject.SetActive(false);
        
    }
}
