using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using DRADELIX;

public class TaskController : MonoBehaviour
{
    //世界中的任务 地图ID_任务ID
    public static TaskController Instance;
    //可接任务
    public Dictionary<string, Task> tasksDictionay;

    //所有的任务
    private Dictionary<string, Task> allTaskDic;
    //所有任务数据
    public List<Task> allTasksList;

    /// <summary>
    /// Restores received tasks from saved IDs of the form MapID_TaskID. DataManager.Instance must
    /// already exist when this Awake runs.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        tasksDictionay = new Dictionary<string, Task>();

        allTaskDic = new Dictionary<string, Task>();
        for (int i = 0; i < allTasksList.Count; i++)
        {
            // A duplicate TaskID in allTasksList makes Add throw.
            allTaskDic.Add(allTasksList[i].taskData.TaskID, allTasksList[i]);
        }

        string[] ids = DataManager.Instance.GetReceiveTaskIDs();
        for (int i = 0; i < ids.Length; i++)
        {
            // Empty entries in the saved ID list are skipped.
            if (ids[i]!=string.Empty)
            {
                // Takes the second '_' segment as the TaskID, so MapID and TaskID must not contain
                // '_'. A saved TaskID missing from allTaskDic throws KeyNotFoundException.
                string key = ids[i].Split('_')[1];
                tasksDictionay.Add(ids[i], allTaskDic[key]);
            }
        }
    }

    //放弃任务
    public void GiveUpTask(string taskID)
    {
        // Removing an ID that was never received does nothing, but the data is still saved.
        tasksDictionay.Remove(taskID);
        DataManager.Instance.SaveReceiveTaskIDs();
        DataManager.Instance.SaveGameData();
    }
    //接受任务
    public void ReceiveTask(Map map, Task task)
    {
        // Add throws if this map's task is already received, so call CheckTaskReceive first.
        tasksDictionay.Add(getReceiveTaskID(map, task), task);
        DataManager.Instance.SaveReceiveTaskIDs();
        DataManager.Instance.SaveGameData();
    }
    //提交任务
    public void SubmitTask(Map map, Task task)
    {
        switch (task.taskData.type)
        {
            case Task.Type.Collect:
                //获取任务所需要的物品
                for (int i = 0; i < task.taskData.Targets.Length; i++)
                {
                    // The result is ignored here, so whether the items are present must be checked
                    // with IsCanFinishTask before submitting.
                    UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(task.taskData.Targets[i].TargetObj.GetComponent<BaseObject>().ID, task.taskData.Targets[i].TargetCount, true);
                }
                break;
            // Kill tasks never pass IsCanFinishTask, so nothing is taken for them here.
            case Task.Type.Kill:
                break;
        }
        //显示奖励的资源
        UI_GameCanvas.controller.ToBeFoundPanel.ShowTaskAwardResources(map, task);

        //扣除任务所需要的物品
        UI_GameCanvas.controller.OnOpenBlackPanel();
        UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel(false);
        tasksDictionay.Remove(getReceiveTaskID(map, task));
        DataManager.Instance.SaveReceiveTaskIDs();
        DataManager.Instance.SaveGameData();
    }

    public string getReceiveTaskID(Map map, Task task)
    {
        // For example, map "M1" and task "T2" give "M1_T2". The same task on another map is a
        // separate entry.
        return map.mapData.MapID+"_"+task.taskData.TaskID;
    }

    //检查任务是否领取
    public bool CheckTaskReceive(Map map, Task task)
    {
        return tasksDictionay.ContainsKey(getReceiveTaskID(map, task));
    }
    //根据任务类型检查是否可以完成任务
    public bool IsCanFinishTask(Map map, Task task)
    {
        switch (task.taskData.type)
        {
            case Task.Type.Collect:
                //获取任务所需要的物品
                for (int i = 0; i < task.taskData.Targets.Length; i++)
                {
                    if(!UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(task.taskData.Targets[i].TargetObj.GetComponent<BaseObject>().ID, task.taskData.Targets[i].TargetCount, false))
                    {
                        return false;
                    }
                }
                break;
            case Task.Type.Kill:
                return false;
            // Any other task type counts as finishable.
            default://完成时返回true
                break;
        }
        return true;
    }
    #region 输出所有任务
    [ContextMenu("OutputTaskDataShow")]
    private void OutputTaskDataShow()
    {
        Debug.Log("Output Only Show....");
        // The Output folder under Assets must already exist, or file creation fails.
        string path_CSV = Application.dataPath + "/Output/Tasks.txt";
        StreamWriter writer = null;
        if (!File.Exists(path_CSV))
        {
            writer = File.CreateText(path_CSV);
            writer.Close();
        }
        // One extra slot, because row 0 is the header.
        string[] sourceData = new string[allTasksList.Count + 1];

        sourceData[0] = "NameCN\t\t\t\t\t\t\t\tNameEN\t\t\t\t\t\t\t\tID\t\t\t\t\t\t\t\tGoodEvil\t\t\t\t\t\t\t\tDescribe\t\t\t\t\t\t\t\tDescribeCN\t\t\t\t\t\t\t\tTargets\t\t\t\t\t\t\t\tRewards";
        for (int i = 0; i < allTasksList.Count; i++)
        {
            string targetsStr = string.Empty;
            for (int j = 0; j < allTasksList[i].taskData.Targets.Length; j++)
            {
                targetsStr += allTasksList[i].taskData.Targets[j].TargetObj.GetComponent<BaseObject>().NameCN + "x" + allTasksList[i].taskData.Targets[j].TargetCount + ",";
            }
            // Drops the trailing comma. With no targets the field stays empty.
            targetsStr = targetsStr.TrimEnd(',');

            string awardStr = string.Empty;
            for (int j = 0; j < allTasksList[i].taskData.Rewards.Length; j++)
            {
                awardStr += allTasksList[i].taskData.Rewards[j].RewardObj.GetComponent<BaseObject>().NameCN + "x" + allTasksList[i].taskData.Rewards[j].RewardCount + ",";
            }
            awardStr = awardStr.TrimEnd(',');

            // PadRight only pads and never cuts, so values longer than the width push later
            // columns out of line.
            sourceData[i + 1] = allTasksList[i].taskData.NameCN.PadRight(25) + "\t\t" +
                allTasksList[i].taskData.Name.PadRight(25) + "\t\t" +
                allTasksList[i].taskData.TaskID.PadRight(25) + "\t\t" +
                allTasksList[i].taskData.GoodEvilValue.ToString().PadRight(25) + "\t\t" +
                allTasksList[i].taskData.Describe.PadRight(50) + "\t\t" +
                allTasksList[i].taskData.DescribeCN.PadRight(50) + "\t\t" +
                targetsStr.PadRight(25) + "\t\t" +
                awardStr.PadRight(25);

        }

        // Overwrites the whole file on each run.
        File.WriteAllLines(path_CSV, sourceData);
        Debug.Log("Output Finish!");
    }
    #endregion
}
