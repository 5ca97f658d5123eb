/*
 * Lists tasks as UI_TaskItem rows instantiated under a grid. One OpenTaskPanel overload takes a
 * Map and shows the level button with receive/submit rows. The other takes a key-to-task
 * dictionary and shows the close button with give-up rows, and OnTaskOpenClick opens it with
 * TaskController's tasksDictionay. Both size the grid to the row count and scroll back to the top.
 * OnLevelMapClick destroys the rows and hides the panel, and ResetAllTaskState refreshes each
 * row's buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_TaskPanel : MonoBehaviour
{

    public Text mapNameTxt;

    public RectTransform itemsGridTF;

    public GridLayoutGroup itemsGridLayout;

    public GameObject itemPrefab;

    public GameObject levelBtnObj;

    public GameObject closeBtnObj;

    Map exploreMap;


    bool isChinese;


    public ScrollRect taskwScroll;

    public void OnLevelMapClick()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same during the
        // loop and the forward index reaches every child.
        exploreMap = null;
        //删除原数据
        for (int i = 0; i < itemsGridTF.childCount; i++)
        {
            Destroy(itemsGridTF.GetChild(i).gameObject);
        }
        gameObject.SetActive(false);
        UI_GameCanvas.controller.TopPanel.ResetTopColorInit();
    }

    public void OnTaskOpenClick()
    {
        OpenTaskPanel(TaskController.Instance.tasksDictionay);
    }


    public void OpenTaskPanel(Map map)
    {
        gameObject.SetActive(true);

        // (1,1) scrolls the view to the top of the list.
        taskwScroll.normalizedPosition = Vector2.one;

        UI_GameCanvas.controller.TopPanel.ResetTopColorExplore();

        levelBtnObj.SetActive(true);
        closeBtnObj.SetActive(false);
        //赋值数据
        exploreMap = map;
        isChinese = DRADELIX.LocalizationManager.instance.IsChinese();
        //重置父物体高度
        itemsGridLayout.cellSize = new Vector2(itemsGridTF.rect.width, itemsGridLayout.cellSize.y);
        itemsGridTF.sizeDelta = new Vector2(itemsGridTF.sizeDelta.x, itemsGridLayout.cellSize.y * map.mapData.Tasks.Length + itemsGridLayout.spacing.y * (map.mapData.Tasks.Length - 1));

        if (isChinese)
        {
            mapNameTxt.text = map.mapData.NameCN;
        }
        else
        {
            mapNameTxt.text = map.mapData.Name;
        }

        Task[] tasks = map.mapData.Tasks;

        for (int i = 0; i < tasks.Length; i++)
        {
            GameObject go = Instantiate(itemPrefab);
            go.transform.SetParent(itemsGridTF);
            // The scale is reset to 1 after parenting so the row is not shrunk or grown by the
            // parent's transform.
            go.transform.localScale = Vector3.one;

            UI_TaskItem taskItem = go.GetComponent<UI_TaskItem>();
            taskItem.SetTaskItem( map, tasks[i]);
        }
    }

    public void ResetAllTaskState()
    {
        for (int i = 0; i < itemsGridTF.childCount; i++)
        {
            itemsGridTF.GetChild(i).GetComponent<UI_TaskItem>().RestTaskBtn();
        }
    }

    /// <summary>
    /// This is the received-task view. It has no map, and each row is named by its dictionary key.
    /// </summary>
    public void OpenTaskPanel(Dictionary< string, Task> showTasks)
    {
        gameObject.SetActive(true);

        taskwScroll.normalizedPosition = Vector2.one;

        UI_GameCanvas.controller.TopPanel.ResetTopColorExplore();

        levelBtnObj.SetActive(false);
        closeBtnObj.SetActive(true);
        isChinese = DRADELIX.LocalizationManager.instance.IsChinese();

        itemsGridLayout.cellSize = new Vector2(itemsGridTF.rect.width, itemsGridLayout.cellSize.y);
        // Same height formula as the map overload, using the dictionary's entry count.
        itemsGridTF.sizeDelta = new Vector2(itemsGridTF.sizeDelta.x, itemsGridLayout.cellSize.y * showTasks.Count + itemsGridLayout.spacing.y * (showTasks.Count - 1));

        if (isChinese)
        {
            mapNameTxt.text = "任务列表";
        }
        else
        {
            mapNameTxt.text = "Task List";
        };

        foreach(string key in showTasks.Keys)
        {
            GameObject go = Instantiate(itemPrefab);
            go.transform.SetParent(itemsGridTF);
            go.transform.localScale = Vector3.one;

            UI_TaskItem taskItem = go.GetComponent<UI_TaskItem>();
            // The key is passed so the row names itself and can later give up the task by that
            // key.
            taskItem.SetTaskItem4ReceiveTaskList(key,showTasks[key]);
        }

    }

}
