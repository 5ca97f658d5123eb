/*
 * Component that holds one task definition in taskData, with an ID, kind, text fields, a
 * GoodEvilValue and arrays of target and reward object/count pairs, edited through the Unity
 * Inspector.
 */
using UnityEngine;

public class Task : MonoBehaviour
{
    /// <summary>
    /// The explicit values keep each kind's stored integer stable if members are reordered.
    /// </summary>
    public enum Type
    {
        Collect=0,
        Kill=1
    }

    public Data taskData;

    /// <summary>
    /// Marked Serializable so Unity saves these nested classes and shows them inside Data.
    /// </summary>
    [System.Serializable]
    public class TaskTarget
    {
        public GameObject TargetObj;
        public float TargetCount;
    }

    [System.Serializable]
    public class TaskReward
    {
        public GameObject RewardObj;
        public float RewardCount;
    }


    [System.Serializable]
    public class Data
    {
        public string TaskID;
        public Type type;

        [Space(10)]
        public string Name;
        public string NameCN;
        [Space(10)]
        public string Describe;
        public string DescribeCN;
        public int GoodEvilValue;

        [Space(10)]
        [Header("任务目标")]
        public TaskTarget[] Targets;

        [Space(10)]
        [Header("任务奖励")]
        public TaskReward[] Rewards;
    }
}
