/*
 * Weapon stats component. GetWeaponData formats attack, interval, distance and bullet as localized
 * text. UseWeapon moves the item into the equipment panel's weapon slot for its type.
 */
using UnityEngine;
using DRADELIX;

/// <summary>
/// 武器：按类型放入装备面板对应的武器格子
/// </summary>
public class Weapon : MonoBehaviour
{
    //前三种顺序与 UI_EquipmentPanel.weaponItems 相同
    public enum Type
    {
        PrimaryWeapon,
        SecondWeapon,
        MeleeWeapon,
        Throw,
        Hand
    }

    [System.Serializable]
    public class Data
    {
        public float Attack;
        public float Interval;
        public float Distance;
        public Type type;
        [Tooltip("使用的子弹")]
        public GameObject Bullet;
    }

    public Data weaponData;

    /// <summary>
    /// The bullet line is added only when a bullet object is set, and it uses that object's
    /// BaseObject name.
    /// </summary>
    public string GetWeaponData()
    {
        string bullet = string.Empty;
        if (LocalizationManager.instance.IsChinese())
        {
            if (weaponData.Bullet != null)
            {
                bullet = "\n子弹：" + weaponData.Bullet.GetComponent<BaseObject>().NameCN;
            }
            return "攻击：" + weaponData.Attack + "\n间隔：" + weaponData.Interval + "\n距离：" + weaponData.Distance + bullet;
        }
        if (weaponData.Bullet != null)
        {
            bullet = "\nBullet:" + weaponData.Bullet.GetComponent<BaseObject>().NameEN;
        }
        return "Attack:" + weaponData.Attack + "\nInterval:" + weaponData.Interval + "\nDistance:" + weaponData.Distance + bullet;
    }

    /// <summary>
    /// 装备到对应武器格子，原来的武器放回背包；投掷物在探索时使用
    /// </summary>
    public void UseWeapon(People people, Item item)
    {
        // Relies on enum order. Throw and Hand come after MeleeWeapon, so they return without
        // equipping or recalculating. World's Grenade is a Throw weapon.
        if (weaponData.type > Type.MeleeWeapon)
        {
            return;
        }
        // For the first three types, the enum value is the slot index; MeleeWeapon, for example,
        // selects slot 2.
        UI_GameCanvas.controller.EquipmentPanel.weaponItems[(int)weaponData.type].Exchange(item);
        people.CalculatePeopleParameters();
    }
}
