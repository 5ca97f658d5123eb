/*
 * Equipment stats component. GetEquipmentData formats the stats as localized text. UseEquipment
 * puts the item into the equipment-panel slot chosen by its type, then has the character recompute
 * its stats.
 */
using UnityEngine;
using DRADELIX;

/// <summary>
/// 装备：按类型放入装备面板对应的格子
/// </summary>
public class Equipment : MonoBehaviour
{
    //顺序与 UI_EquipmentPanel.equipmentItems 相同
    public enum Type
    {
        Hat,
        Clothes,
        Trousers,
        Shoes,
        BodyArmor,
        Knapsack,
        Eye
    }

    [System.Serializable]
    public class Data
    {
        public float Defense;
        public float Warm;
        public int AdditionalGrid;
        public float AdditionalMoveSpeed;
        public float AdditionalSightDistance;
        public Type type;
    }

    public Data equipmentData;

    /// <summary>
    /// Builds one line per stat in the current language. Every stat is shown, even when it is zero.
    /// </summary>
    public string GetEquipmentData()
    {
        if (LocalizationManager.instance.IsChinese())
        {
            return "防御：" + equipmentData.Defense + "\n保暖：" + equipmentData.Warm + "\n格子：" + equipmentData.AdditionalGrid
                + "\n速度：" + equipmentData.AdditionalMoveSpeed + "\n视野：" + equipmentData.AdditionalSightDistance;
        }
        return "Defense:" + equipmentData.Defense + "\nWarm:" + equipmentData.Warm + "\nGrid:" + equipmentData.AdditionalGrid
            + "\nSpeed:" + equipmentData.AdditionalMoveSpeed + "\nSight:" + equipmentData.AdditionalSightDistance;
    }

    /// <summary>
    /// 装备到对应格子，原来的装备放回背包
    /// </summary>
    public void UseEquipment(People people, Item item)
    {
        // Casting the type to int picks the slot, so Shoes, the fourth value, selects slot 3.
        UI_GameCanvas.controller.EquipmentPanel.equipmentItems[(int)equipmentData.type].Exchange(item);
        // Runs after the exchange so that the recalculated parameters see the new slot contents.
        people.CalculatePeopleParameters();
    }
}
