/*
 * Data component for items that can be broken up into others, holding the minimum count per break,
 * the time it takes and the outputs.
 */
using UnityEngine;

/// <summary>
/// 可分解的物品
/// </summary>
public class BreakUp : MonoBehaviour
{
    [System.Serializable]
    public class Data
    {
        public GameObject ProduceObject;
        public int Count;
    }

    [Tooltip("每次分解最少数量")]
    public float limetBreakCount = 1;
    [Tooltip("每次分解使用的时间")]
    public float breakUseTime;
    public Data[] breakUpData;
}
