/*
 * Fills one task row with localized name, description, target and reward text, and sets up its
 * buttons from TaskController state. Given a map, the row shows receive or submit buttons through
 * resetTakeBts. Given no map, it is a row in the received-task list and shows only a give-up
 * button. That path names the GameObject after the dictionary key, and both OnGiveUpTaskClick and
 * the reward location suffix read that name. The map and task are kept so RestTaskBtn can rebuild
 * the buttons later, which UI_TaskPanel.ResetAllTaskState does after a submit.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TaskItem : MonoBehaviour
{
    public Text taskNameTxt;

    public Text taskDescribeTxt;

    public Text taskTargetTxt;

    public Text taskAwardTxt;

    public GameObject receiveTaskBtnObj;

    public GameObject submitTaskBtnObj;

    public GameObject giveUpTaskBtnObj;

    public Text taskSubmitTxt;

    public GameObject targetObjEN;

    public GameObject targetObjCN;

    Map explortMap;

    Task currentTask;

    public void SetTaskItem4ReceiveTaskList(string key, Task task)
    {
        // The name must be set before SetTaskItem runs, because the reward suffix checks below
        // read this.name and OnGiveUpTaskClick sends it to GiveUpTask as the key.
        this.name = key;
        SetTaskItem(null, task);
    }

    public void SetTaskItem(Map map, Task task)
    {
        // Stored so RestTaskBtn can rebuild the buttons later without the caller passing the task
        // again.
        currentTask = task;
        //赋值
        if(map != null)
        {
            // Kept so the receive and submit handlers and RestTaskBtn pass this same map to
            // TaskController.
            explortMap = map;
            resetTakeBts(map, task);
            giveUpTaskBtnObj.SetActive(false);
        }
        else
        {
            // Received-list mode shows only give-up. Clearing the listeners first keeps a reused
            // row from also firing for an earlier task.
            receiveTaskBtnObj.SetActive(false);
            submitTaskBtnObj.SetActive(false);
            giveUpTaskBtnObj.SetActive(true);
            giveUpTaskBtnObj.GetComponent<Button>().onClick.RemoveAllListeners();  
            giveUpTaskBtnObj.GetComponent<Button>().onClick.AddListener(() => OnGiveUpTaskClick(task));
        }

        if (DRADELIX.LocalizationManager.instance.IsChinese())
        {
            targetObjEN.SetActive(false);
            targetObjCN.SetActive(true);
        }
        else
        {
            targetObjEN.SetActive(true);
            targetObjCN.SetActive(false);
        }

        if (DRADELIX.LocalizationManager.instance.IsChinese())
        {
            taskNameTxt.text = task.taskData.NameCN;
            taskDescribeTxt.text = task.taskData.DescribeCN;

            string taskTargetStrs = string.Empty;
            // Only Collect and Kill build a target list, and any other type leaves it empty.
            // Collect targets need a BaseObject component and Kill targets an Enemy component, or
            // GetComponent returns null.
            switch (task.taskData.type)
            {
                case Task.Type.Collect:
                    for (int i = 0; i < task.taskData.Targets.Length; i++)
                    {
                        // Each target adds "namexcount,". For targets A×3 and B×2 the string is
                        // "Ax3,Bx2,", and the TrimEnd below turns it into "Ax3,Bx2".
                        taskTargetStrs +=
                            task.taskData.Targets[i].TargetObj.GetComponent<BaseObject>().NameCN + "x" + task.taskData.Targets[i].TargetCount + ",";
                    }
                    break;
                case Task.Type.Kill:
                    for (int i = 0; i < task.taskData.Targets.Length; i++)
                    {
                        taskTargetStrs +=
                            task.taskData.Targets[i].TargetObj.GetComponent<Enemy>().enemyData.NameCN + "x" + task.taskData.Targets[i].TargetCount + ",";
                    }
                    break;
            }
            // Only a positive required value is shown, so zero or a negative value adds nothing.
            if (task.taskData.GoodEvilValue > 0)
            {
                taskTargetStrs += "(" + "善恶值" + task.taskData.GoodEvilValue + ")";
            }
            taskTargetTxt.text = taskTargetStrs.TrimEnd(',');


            string taskAwardStrs = string.Empty;
            for (int j = 0; j < task.taskData.Rewards.Length; j++)
            {
                taskAwardStrs +=
                 task.taskData.Rewards[j].RewardObj.GetComponent<BaseObject>().NameCN + "x" + task.taskData.Rewards[j].RewardCount + ",";
            }
            //箱子坐标显示
            if (this.name.Contains("UnitedArmyOutpostB12"))
            {
                taskAwardStrs += "(联合军前哨站B12)";
            }
            else if (this.name.Contains("UnitedArmy") )
            {
                taskAwardStrs += "(联合军军营)";
            }
            else if (this.name.Contains("United Army Material Station"))
            {
                taskAwardStrs += "(联合军补给站)";
            }
            else if (this.name.Contains("Laboratory"))
            {
                taskAwardStrs += "(实验室)";
            }
            taskAwardTxt.text = taskAwardStrs.TrimEnd(',');
        }
        else
        {
            // The English branch builds the same strings from Name, Describe, NameEN and
            // enemyData.Name.
            taskNameTxt.text = task.taskData.Name;
            taskDescribeTxt.text = task.taskData.Describe;

            string taskTargetStrs = string.Empty;
            switch (task.taskData.type)
            {
                case Task.Type.Collect:
                    for (int i = 0; i < task.taskData.Targets.Length; i++)
                    {
                        taskTargetStrs +=
                            task.taskData.Targets[i].TargetObj.GetComponent<BaseObject>().NameEN + "x" + task.taskData.Targets[i].TargetCount + ",";
                    }
                    break;
                case Task.Type.Kill:
                    for (int i = 0; i < task.taskData.Targets.Length; i++)
                    {
                        taskTargetStrs +=
                            task.taskData.Targets[i].TargetObj.GetComponent<Enemy>().enemyData.Name + "x" + task.taskData.Targets[i].TargetCount + ",";
                    }
                    break;
            }
            if (task.taskData.GoodEvilValue > 0)
            {
                taskTargetStrs += "(" + "GoodAndEvil " + task.taskData.GoodEvilValue + ")";
            }
                taskTargetTxt.text = taskTargetStrs.TrimEnd(',');


            string taskAwardStrs = string.Empty;
            for (int j = 0; j < task.taskData.Rewards.Length; j++)
            {
                taskAwardStrs += 
                    task.taskData.Rewards[j].RewardObj.GetComponent<BaseObject>().NameEN + "x" + task.taskData.Rewards[j].RewardCount + ",";
            }
            //箱子坐标显示
            if (this.name.Contains("UnitedArmyOutpostB12"))
            {
                taskAwardStrs += "(United Army Outpost B12)";
            }
            else if (this.name.Contains("UnitedArmy"))
            {
                taskAwardStrs += "(United Army)";
            }
            else if (this.name.Contains("United Army Material Station"))
            {
                taskAwardStrs += "(United Army Material Station)";
            }
            else if (this.name.Contains("Laboratory"))
            {
                taskAwardStrs += "(Laboratory)";
            }
            taskAwardTxt.text = taskAwardStrs.TrimEnd(',');

        }



    }

    /// <summary>
    /// The task is removed by this row's object name, not by the task argument, which is used only
    /// for the log.
    /// </summary>
    public void OnGiveUpTaskClick(Task task)
    {
        Debug.Log("放弃：" + task.taskData.NameCN);
        TaskController.Instance.GiveUpTask(this.name);
        giveUpTaskBtnObj.SetActive(false);
    }

    public void OnReceiveTaskClick(Task task)
    {
        Debug.Log("领取：" + task.taskData.NameCN);
        // After receiving, resetTakeBts asks the controller again, so the row switches from the
        // receive button to the submit button.
        TaskController.Instance.ReceiveTask(explortMap,task);
        resetTakeBts(explortMap,task);
    }

    public void OnSubmitTaskClick(Task task)
    {
        Debug.Log("提交：" + task.taskData.NameCN);
        TaskController.Instance.SubmitTask(explortMap, task);
        // The panel refreshes every row, not just this one, after a submit.
        UI_GameCanvas.controller.TaskPanel.ResetAllTaskState();
        Debug.Log("Submit Task Success!");
    }

    /// <summary>
    /// Rebuilds the buttons from the map and task stored by SetTaskItem. It is called for each row
    /// by UI_TaskPanel.ResetAllTaskState.
    /// </summary>
    public void RestTaskBtn()
    {
        resetTakeBts(explortMap, currentTask);
    }


    /// <summary>
    /// For a received task the submit button shows, but it is clickable and gets a new listener
    /// only when IsCanFinishTask is true. For an unreceived task the receive button shows, and it
    /// is enabled only when the task's GoodEvilValue is at most the player's goodEvilVaule. For
    /// example, a requirement of 10 against a player value of 8 disables it.
    /// </summary>
    void resetTakeBts(Map map, Task task)
    {
        if (TaskController.Instance.CheckTaskReceive(map, task))
        {
            receiveTaskBtnObj.SetActive(false);
            submitTaskBtnObj.SetActive(true);
            if (TaskController.Instance.IsCanFinishTask(map, task))
            {
                submitTaskBtnObj.GetComponent<Button>().interactable = true;
                submitTaskBtnObj.GetComponent<Button>().onClick.RemoveAllListeners();
                submitTaskBtnObj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnSubmitTaskClick(task);
                    Debug.Log("任务已领取，已完成");
                });
            }
            else
            {
                // The listeners are not cleared here. The button is just made non-interactable, so
                // it cannot fire.
                submitTaskBtnObj.GetComponent<Button>().interactable = false;
                Debug.Log("任务已领取，未完成");
            }
        }
        else
        {
            submitTaskBtnObj.SetActive(false);
            receiveTaskBtnObj.SetActive(true);
            receiveTaskBtnObj.GetComponent<Button>().onClick.RemoveAllListeners();
            receiveTaskBtnObj.GetComponent<Button>().onClick.AddListener(() => OnReceiveTaskClick(task));
            Debug.Log("未领取任务");
            if (task.taskData.GoodEvilValue <= CareerController.Instance.people.goodEvilVaule)
            {
                receiveTaskBtnObj.GetComponent<Button>().interactable = true;
            }
            else
            {
                receiveTaskBtnObj.GetComponent<Button>().interactable = false;
            }
        }
    }
}
