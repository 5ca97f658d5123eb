/*
 * Items and counts a character starts with, filled in by World's character().
 */
using UnityEngine;

/// <summary>
/// 人物开始时的物品
/// </summary>
public class InitResource : MonoBehaviour
{
    [System.Serializable]
    public class Data
    {
        public GameObject resourceObj;
        public float count;
    }

    public Data[] dataInitResources;
}
