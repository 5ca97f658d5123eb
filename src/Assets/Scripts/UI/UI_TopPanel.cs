/*
 * Shows the player's health, satiety, thirst and fatigue as fill bars, along with the day count,
 * clock, weather and extra status, and refreshes them every frame from the game's singleton
 * controllers. Tapping a bar shows its floored value for two seconds. Two public methods switch
 * the top bar colour between exploring and normal.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TopPanel : MonoBehaviour
{

    public Image HPImage;

    public Image satietyImage;
    public Image thirstyImage;
    public Image fatigueImage;


    [Space(10)]
    public Text HPText;
    public Text satietyText;
    public Text thirstyText;
    public Text fatigueText;

    [Space(10)]
    public Text dayTxt;

    [Space(10)]
    public Text timeTxt;
    public Image timeImg;

    [Space(10)]
    public Text weatherTxt;

    [Space(10)]
    public Text additionalStatusTxt;

    [Space(10)]
    public Image topPanelImg;
    public Color initColor;
    public Color exploreColor;


    [Space(10)]
    public Color nightDayColor;
    public Color daytimeDayColor;



    /// <summary>
    /// Skipped until the career controller and player exist. Each bar fill is current value over
    /// maximum, so HP 30 of 100 gives 0.3.
    /// </summary>
    void Update()
    {
        if (CareerController.Instance != null && CareerController.Instance.people != null)
        {
            HPImage.fillAmount = CareerController.Instance.people.HP / CareerController.Instance.people.peopleData.HP;

            satietyImage.fillAmount = CareerController.Instance.people.satiety / CareerController.Instance.people.peopleData.Satiety;

            thirstyImage.fillAmount = CareerController.Instance.people.thirsty / CareerController.Instance.people.peopleData.Thirsty;

            fatigueImage.fillAmount = CareerController.Instance.people.fatigue / CareerController.Instance.people.peopleData.Fatigue;

            additionalStatusTxt.text = CareerController.Instance.people.GetAdditionalStatus();

            timeImg.fillAmount = TimeController.Instance.GetTimeInTheDay();

            timeTxt.text = TimeController.Instance.GetTimePrint();
            dayTxt.text = "Day " + TimeController.Instance.survivalDayCount;
            weatherTxt.text = WeatherController.Instance.GetWeatherPrint();

            // The clock image takes the night colour whenever it isn't daylight.
            if (!TimeController.Instance.IsDaylight())
            {
                timeImg.color = nightDayColor;
            }
            else
            {
                timeImg.color = daytimeDayColor;
            }

          


        }


    }

    public void ResetTopColorExplore()
    {
        topPanelImg.color = exploreColor;
    }
    public void ResetTopColorInit()
    {
        topPanelImg.color = initColor;
    }

    /// <summary>
    /// index 0 to 3 picks HP, satiety, thirst or fatigue. A value is written only while its text is
    /// empty, so repeated taps within the two seconds start no extra timers. Invoke calls the hide
    /// methods by their string names, so renaming them stops the text from clearing.
    /// </summary>
    public void OnShowValueClick(int index)
    {
        switch (index)
        {
            case 0:
                if (HPText.text == string.Empty)
                {
                    HPText.text = Mathf.FloorToInt(CareerController.Instance.people.HP).ToString();
                    Invoke("hideHp", 2f);
                }
              
                break;
            case 1:
                if (satietyText.text == string.Empty)
                {
                    satietyText.text = Mathf.FloorToInt(CareerController.Instance.people.satiety).ToString();
                    Invoke("hideSatiety", 2f);
                }
                break;
            case 2:
                if (thirstyText.text == string.Empty)
                {
                    thirstyText.text = Mathf.FloorToInt(CareerController.Instance.people.thirsty).ToString();
                    Invoke("hideThirsty", 2f);
                }
                break;
            case 3:
                if (fatigueText.text == string.Empty)
                {
                    fatigueText.text = Mathf.FloorToInt(CareerController.Instance.people.fatigue).ToString();
                    Invoke("hideFatigue", 2f);
                }
                break;

        }
    }

    private void hideHp()
    {
        HPText.text = string.Empty;
    }

    private void hideSatiety()
    {
        satietyText.text = string.Empty;
    }

    private void hideThirsty()
    {
        thirstyText.text = string.Empty;
    }

    private void hideFatigue()
    {
        fatigueText.text = string.Empty;
    }

}
