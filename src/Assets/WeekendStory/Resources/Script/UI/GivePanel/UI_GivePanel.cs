using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_GivePanel : MonoBehaviour
{

    public Image downTimeImg;
    public Text describeTxt;

    Map exporeMap;
    Map.OtherPeopleBeFound exporefound;
    public void ShowGivePanel(Map.OtherPeopleBeFound found,Map map)
    {
        exporeMap = map;
        exporefound = found;
        gameObject.SetActive(true);
        if(LocalizationManager.instance.IsChinese())
        {
            describeTxt.text = found.NameCN + "：" + found.DescribeCN;
        }
        else
        {
            describeTxt.text = found.Name + ":" + found.Describe;
        }
        StartCoroutine(IE_downTime());
    }

    IEnumerator IE_downTime()
    {
        float time = 10f;
        while (time > 0)
        {
            time -= 0.05f;
            downTimeImg.fillAmount = time / 10f;
            yield return new WaitForSeconds(0.05f);
        }
        OnNoClick();

    }

    public void OnYesClick()
    {
        gameObject.SetActive(false);
        exporeMap.GiveOtherPeople(exporefound);
    }
    public void OnNoClick()
    {
        gameObject.SetActive(false);
        exporeMap.GiveOtherPeople(null);
    }
    public void OnPlunderClick()
    {
        gameObject.SetActive(false);
        exporeMap.PlunderOtherPeople(exporefound);
    }

}
