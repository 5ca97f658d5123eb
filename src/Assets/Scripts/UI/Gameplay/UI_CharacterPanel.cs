/*
 * Handles character choice and the start of a game. On Start, an existing saved survival skips the
 * panel and resumes with the saved character index. OnStartNewGame clears all saved data, checks
 * the trimmed name, saves the new game's flags, starts survival and then gives the character its
 * starting resources. OnChangeCharacter keeps selectCharacterIndex and the description texts in
 * step with the toggle group.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_CharacterPanel : MonoBehaviour
{
    public Toggle[] characterToggles;
    [Space(20)]
    public string[] describes;
    [Space(20)]
    public string[] describeCNs;
    [Space(20)]
    public Text characterDescribeTxt;
    public Text characterDescribeCNTxt;
    [Space(20)]
    public Toggle openGameDescriptionToggle;
    public InputField nameIF;
    /// <summary>
    /// Index into characterToggles, describes and describeCNs, and the value passed to
    /// SelectCharacter.
    /// </summary>
    int selectCharacterIndex;
    public Toggle simpleToggle;

    private void Start()
    {
        if (DataManager.Instance.IsHaveSurvivalLife())
        {
            OnCloseCharacterPanel();
            // The saved index must be read before startSurvivalByPeople, which selects the
            // character from it.
            selectCharacterIndex = DataManager.Instance.GetCharacterIndex();
            startSurvivalByPeople();
        }
    }

    public void OnOpenCharacterPanel()
    {
        gameObject.SetActive(true);
    }

    public void OnCloseCharacterPanel()
    {
        gameObject.SetActive(false);
    }

    public void OnStartNewGame()
    {
        // Data is deleted before the name is checked, so a rejected name still leaves the save
        // cleared.
        DataManager.Instance.DeleteAllData();
        Debug.Log("Name:" + formatName());
        string name = formatName();
        if (isNameMeetRequirements(name))
        {
            DataManager.Instance.SaveHaveSurvivalLife();
            DataManager.Instance.SavePlayerName(name);
            DataManager.Instance.SaveCharacterIndex(selectCharacterIndex);
            // Simple mode is saved only when the toggle is on; nothing is written for the normal
            // mode.
            if (simpleToggle.isOn)
            {
                DataManager.Instance.SaveSimpleGame();
            }
            startSurvivalByPeople();
            OnCloseCharacterPanel();
            //开始游戏时，根据玩家选择对象对该物体做初始化，放在2个控制器初始化之后
            CareerController.Instance.people.SetPeopleInitResources();
            if (openGameDescriptionToggle.isOn)
            {
                UI_GameCanvas.controller.TeachingPanel.OnShowTeachingPanel(true);
            }
        }
        else
        {
            Debug.Log("不符合命名规则");
        }
    }

    public void OnChangeCharacter()
    {
        // The first toggle that is on wins. The description arrays must be at least as long as
        // characterToggles. If no toggle is on, the previous index is kept.
        for (int i = 0; i < characterToggles.Length; i++)
        {
            if (characterToggles[i].isOn)
            {
                characterDescribeTxt.text = describes[i];
                characterDescribeCNTxt.text = describeCNs[i];
                selectCharacterIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// 开始生存
    /// </summary>
    private void startSurvivalByPeople()
    {
        //根据玩家选择选择对应角色
        CareerController.Instance.SelectCharacter(selectCharacterIndex);
        //设置人物初始数据
        CareerController.Instance.people.InitPeople();
        //时间开始流动
        TimeController.Instance.StartTheDay();
        // Both panels are closed with isSave false, so this start-up close does not ask the
        // backpack to save.
        UI_GameCanvas.controller.EquipmentPanel.OnCloseEquipmentPanel(false);
        UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(false);
    }

    /// <summary>
    /// 规范格式
    /// </summary>
    /// <returns></returns>
    private string formatName()
    {
        return nameIF.text.Trim();
    }

    /// <summary>
    /// 命名是否符合规则
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private bool isNameMeetRequirements(string name)
    {
        // Length counts UTF-16 characters after trimming, e.g. "  Bob " becomes "Bob" (3) and
        // passes, while a 7-character name or an empty field fails.
        if (name.Length < 1||name.Length>6)
        {
            return false;
        }
        return true;
    }
}
