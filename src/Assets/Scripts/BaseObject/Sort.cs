/*
 * Category tag on every item. fillObjectLists sorts items into the manager's lists by this value.
 */
using UnityEngine;

/// <summary>
/// 一键整理的分类，与 BaseObjectManager 的列表一一对应
/// </summary>
public class Sort : MonoBehaviour
{
    public enum Type
    {
        Food,
        Drink,
        Equipment,
        Weapon,
        Medicine,
        Naturals,
        Tool,
        Other
    }

    public Type type;
}
