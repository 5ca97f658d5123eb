/*
 * Plain data component that every item carries: identity, names, descriptions, value, weight and
 * stacking. World's item() fills these fields for each item it builds.
 */
using UnityEngine;

/// <summary>
/// 所有物品的基础数据
/// </summary>
public class BaseObject : MonoBehaviour
{
    public string ID;
    public string NameCN;
    public string NameEN;
    [Space(10)]
    public string Describe = string.Empty;
    public string DescribeCN = string.Empty;
    [Space(10)]
    public float Value;
    [HideInInspector]
    public float tempValue;
    public float Weight;
    [Space(10)]
    public bool IsStack;
    public float StackCount = 1;
}
