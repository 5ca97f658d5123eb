/*
 * Holds the character's seven equipment slots and three weapon slots and works out stats from what
 * is worn. Awake gathers the slots into two lists in a fixed order and fills each slot from saved
 * data by its index. The query methods sum values over occupied slots: weight covers both lists,
 * attack covers only weapons, and defense, warmth, speed, extra grid and sight cover only the
 * equipment list. The wear methods reduce slot completeness through Item.ReduceItemComplete.
 * ShowItemInfo builds an info text for a clicked item and places the info panel above the matching
 * slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_EquipmentPanel : MonoBehaviour
{
    public Text nameTxt;
    [Space(10)]
    [Header("Equipment")]
    public Item HatItem;
    public Item ClothesItem;
    public Item TrousersItem;
    public Item ShoesItem;
    public Item BodyArmorItem;
    public Item KnapsackItem;
    public Item EyeItem;
    [Space(10)]
    [Header("Weapon")]
    public Item PrimaryWeapon;
    public Item SecondWeapon;
    public Item MeleeWeapon;
    [Space(10)]
    [Header("Data Info")]
    public Text attackTxt;
    public Text defenseTxt;
    public Text moveSpeedTxt;
    public Text goodEvilTxt;
    [Space(10)]
    [Header("Item Info Panel")]
    public GameObject itemInfoObj;
    public Text itemInfoTxt;
    [Space(10)]
    public List<Item> equipmentItems;
    public List<Item> weaponItems;

    private void Awake()
    {
        // Insertion order must match the saved data layout, because slot i is filled from
        // GetEquipmentItemData(i); reordering these lines would load items into the wrong slots.
        equipmentItems = new List<Item>();
        equipmentItems.Add(HatItem);
        equipmentItems.Add(ClothesItem);
        equipmentItems.Add(TrousersItem);
        equipmentItems.Add(ShoesItem);
        equipmentItems.Add(BodyArmorItem);
        equipmentItems.Add(KnapsackItem);
        equipmentItems.Add(EyeItem);

        weaponItems = new List<Item>();
        weaponItems.Add(PrimaryWeapon);
        weaponItems.Add(SecondWeapon);
        weaponItems.Add(MeleeWeapon);

        for (int i = 0; i < equipmentItems.Count; i++)
        {
            // Each slot is first reset with the flag true and only then filled from the saved
            // entry at the same index.
            equipmentItems[i].ResetGridItem(true);
            equipmentItems[i].ResetGridItem(DataManager.Instance.GetEquipmentItemData(i));
        }
        for (int i = 0; i < weaponItems.Count; i++)
        {
            weaponItems[i].ResetGridItem(true);
            weaponItems[i].ResetGridItem(DataManager.Instance.GetWeaponItemData(i));
        }
    }

    public void OnOpenEquipmentPanel()
    {
        // The equipment view is activated only when OnOpenBackpackPanel(true) returns false, and
        // then it refreshes the name and good/evil value each time.
        if (!UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel(true))
        {
            gameObject.SetActive(true);
            nameTxt.text = DataManager.Instance.GetPlayerName();
            goodEvilTxt.text = CareerController.Instance.people.goodEvilVaule.ToString();
        }
    }

    //通过标志，表示关闭的同时是否保存数据
    public void OnCloseEquipmentPanel(bool isSave)
    {
        gameObject.SetActive(false);
        UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(isSave);
    }

    //获取穿戴设备的总重量
    public float GetEquipmentUseWeight()
    {
        //Equipment
        float weight = 0f;
        // A UnityEngine.Object converts to false when unassigned or destroyed, so empty slots add
        // nothing. Every filled slot must carry a BaseObject.
        if (HatItem.resourceObj)
        {
            weight += HatItem.resourceObj.GetComponent<BaseObject>().Weight;
        }
        if (ClothesItem.resourceObj)
        {
            weight += ClothesItem.resourceObj.GetComponent<BaseObject>().Weight;
        }
        if (TrousersItem.resourceObj)
        {
            weight += TrousersItem.resourceObj.GetComponent<BaseObject>().Weight;
        }
        if (ShoesItem.resourceObj)
        {
            weight += ShoesItem.resourceObj.GetComponent<BaseObject>().Weight;
        }
        if (BodyArmorItem.resourceObj)
        {
            weight += BodyArmorItem.resourceObj.GetComponent<BaseObject>().Weight;
        }
        if (KnapsackItem.resourceObj)
        {
            weight += KnapsackItem.resourceObj.GetComponent<BaseObject>().Weight;
        }
        if (EyeItem.resourceObj)
        {
            weight += EyeItem.resourceObj.GetComponent<BaseObject>().Weight;
        }
        //Weapon
        if (PrimaryWeapon.resourceObj)
        {
            weight += PrimaryWeapon.resourceObj.GetComponent<BaseObject>().Weight;
        }
        if (SecondWeapon.resourceObj)
        {
            weight += SecondWeapon.resourceObj.GetComponent<BaseObject>().Weight;
        }
        if (MeleeWeapon.resourceObj)
        {
            weight += MeleeWeapon.resourceObj.GetComponent<BaseObject>().Weight;
        }
        return weight;
    }

    public void ResetPeopleDataInEquipment(People p)
    {
        attackTxt.text = p.attack.ToString();
        defenseTxt.text = p.defense.ToString();
        moveSpeedTxt.text = p.moveSpeed.ToString();
    }

    public float GetEquipmentsDefense()
    {
        float defense = 0f;
        for (int i = 0; i < equipmentItems.Count; i++)
        {
            if (equipmentItems[i].resourceObj)
            {
                // Only the equipment list is summed, so weapons never add defense. Every item in
                // an equipment slot must carry an Equipment component or GetComponent returns null
                // and the access throws.
                defense += equipmentItems[i].resourceObj.GetComponent<Equipment>().equipmentData.Defense;
            }
        }
        return defense;
    }

    public float GetEquipmentsWarm()
    {
        float warm = 0f;
        for (int i = 0; i < equipmentItems.Count; i++)
        {
            if (equipmentItems[i].resourceObj)
            {
                warm += equipmentItems[i].resourceObj.GetComponent<Equipment>().equipmentData.Warm;
            }
        }
        return warm;
    }

    public float GetEquipmentsMoveSpeed()
    {
        float speed = 0f;
        for (int i = 0; i < equipmentItems.Count; i++)
        {
            if (equipmentItems[i].resourceObj)
            {
                speed += equipmentItems[i].resourceObj.GetComponent<Equipment>().equipmentData.AdditionalMoveSpeed;
            }
        }
        return speed;
    }

    /// <summary>
    /// Extra backpack grid cells granted by all worn equipment, summed as integers.
    /// </summary>
    public int GetEquipmentsBackpackGridCount()
    {
        int count = 0;
        for (int i = 0; i < equipmentItems.Count; i++)
        {
            if (equipmentItems[i].resourceObj)
            {
                count += equipmentItems[i].resourceObj.GetComponent<Equipment>().equipmentData.AdditionalGrid;
            }
        }
        return count;
    }

    public float GetSightDistance()
    {
        float distance = 0f;
        for (int i = 0; i < equipmentItems.Count; i++)
        {
            if (equipmentItems[i].resourceObj)
            {
                // Items tagged "Night" add sight only when it is not daylight, and all other items
                // add sight only in daylight, e.g. a Night-tagged eye item adds 0 at noon.
                if (!TimeController.Instance.IsDaylight() && equipmentItems[i].resourceObj.tag == "Night")
                {
                    distance += equipmentItems[i].resourceObj.GetComponent<Equipment>().equipmentData.AdditionalSightDistance;
                }
                else if(TimeController.Instance.IsDaylight() && equipmentItems[i].resourceObj.tag != "Night")
                {
                    distance += equipmentItems[i].resourceObj.GetComponent<Equipment>().equipmentData.AdditionalSightDistance;
                }

            }
        }
        return distance;
    }

    public float GetWeaponsAttack()
    {
        float attack = 0f;
        for (int i = 0; i < weaponItems.Count; i++)
        {
            if (weaponItems[i].resourceObj)
            {
                attack += weaponItems[i].resourceObj.GetComponent<Weapon>().weaponData.Attack;
            }
        }
        return attack;
    }

    //装备损耗
    public void ResetEquipmentLoss(float loss)
    {
        Debug.Log("Loss:" + loss);
        // The loss cascades: each worn slot takes its share of what is still left. For example,
        // 100 gives body armor 35, then clothes 13 of 65, hat 7.8, trousers 6.63, shoes 3.757 and
        // knapsack about 1.69, leaving about 32.12. An empty slot is skipped, so its share stays
        // in the pool for the next slot. The eye slot takes no wear.
        float tempLoss = loss;
        if (BodyArmorItem.resourceObj)
        {
            Debug.Log("BodyArmor:" + tempLoss * 0.35f);
            BodyArmorItem.ReduceItemComplete(tempLoss * 0.35f);
            tempLoss -= tempLoss * 0.35f;
        }
        if (ClothesItem.resourceObj)
        {
            Debug.Log("Clothes:" + tempLoss * 0.2f);
            ClothesItem.ReduceItemComplete(tempLoss * 0.2f);
            tempLoss -= tempLoss * 0.2f;
        }
        if (HatItem.resourceObj)
        {
            Debug.Log("Hat:" + tempLoss * 0.15f);
            HatItem.ReduceItemComplete(tempLoss * 0.15f);
            tempLoss -= tempLoss * 0.15f;
        }
        if (TrousersItem.resourceObj)
        {
            Debug.Log("Trousers:" + tempLoss * 0.15f);
            TrousersItem.ReduceItemComplete(tempLoss * 0.15f);
            tempLoss -= tempLoss * 0.15f;
        }
        if (ShoesItem.resourceObj)
        {
            Debug.Log("Shoes:" + tempLoss * 0.1f);
            ShoesItem.ReduceItemComplete(tempLoss * 0.1f);
            tempLoss -= tempLoss * 0.1f;
        }
        if (KnapsackItem.resourceObj)
        {
            Debug.Log("Knapsack:" + tempLoss * 0.05f);
            KnapsackItem.ReduceItemComplete(tempLoss * 0.05f);
            tempLoss -= tempLoss * 0.05f;
        }
        // The remainder is only logged; it is not applied anywhere.
        Debug.Log("-----tempLoss:" + tempLoss);
    }

    public void ResetShoesLoss(float loss)
    {
        // Applies the full loss to the shoes slot alone, with no occupancy check here.
        ShoesItem.ReduceItemComplete(loss);
    }

    public float ResetWeaponLoss(Weapon.Type type)
    {
        // Each weapon type has a fixed wear per use (primary 0.5, second and melee 1), and the
        // same amount is returned to the caller. An unlisted type wears nothing and returns 0.
        switch (type)
        {
            case Weapon.Type.PrimaryWeapon:
                PrimaryWeapon.ReduceItemComplete(0.5f);
                return 0.5f;
            case Weapon.Type.SecondWeapon:
                SecondWeapon.ReduceItemComplete(1f);
                return 1f;
            case Weapon.Type.MeleeWeapon:
                MeleeWeapon.ReduceItemComplete(1f);
                return 1f;
            default:
                return 0f;

        }
    }

    public void RemoveAllResources()
    {
        // Only occupied slots are reset, with the flag false; empty slots are left as they are.
        for (int i = 0; i < equipmentItems.Count; i++)
        {
            if (equipmentItems[i].resourceObj != null)
            {
                equipmentItems[i].ResetGridItem(false);
            }
        }
        for (int i = 0; i < weaponItems.Count; i++)
        {
            if (weaponItems[i].resourceObj != null)
            {
                weaponItems[i].ResetGridItem(false);
            }
        }
        Debug.Log("Remove All Equipment Resources");
    }

    public void ShowItemInfo(Item clickItem)
    {
        string resultTxt = string.Empty;
        // Equipment is checked before Weapon, and clickItem.resourceObj must be assigned. The
        // panel opens only when the lookup produced some text.
        if (clickItem.resourceObj.GetComponent<Equipment>())
        {
            resultTxt = getEquipmentData(clickItem.resourceObj.GetComponent<Equipment>().equipmentData.type);
        }
        else if (clickItem.resourceObj.GetComponent<Weapon>())
        {
            resultTxt = getWeaponData(clickItem.resourceObj.GetComponent<Weapon>().weaponData.type);
        }
        if (resultTxt != string.Empty)
        {
            itemInfoObj.SetActive(true);
            itemInfoTxt.text = resultTxt;
        }
    }

    private string getEquipmentData(Equipment.Type type)
    {
        Item obtainItem = null;
        // The clicked item's type picks the slot, so the text and the panel position come from the
        // slot of that type, not necessarily from clickItem itself. An empty slot or an unlisted
        // type yields an empty string.
        switch (type)
        {
            case Equipment.Type.Hat:
                if (HatItem.resourceObj != null)
                {
                    obtainItem = HatItem;
                }
                break;
            case Equipment.Type.Clothes:
                if (ClothesItem.resourceObj != null)
                {
                    obtainItem = ClothesItem;
                }
                break;
            case Equipment.Type.Trousers:
                if (TrousersItem.resourceObj != null)
                {
                    obtainItem = TrousersItem;
                }
                break;
            case Equipment.Type.Shoes:
                if (ShoesItem.resourceObj != null)
                {
                    obtainItem = ShoesItem;
                }
                break;
            case Equipment.Type.BodyArmor:
                if (BodyArmorItem.resourceObj != null)
                {
                    obtainItem = BodyArmorItem;
                }
                break;
            case Equipment.Type.Knapsack:
                if (KnapsackItem.resourceObj != null)
                {
                    obtainItem = KnapsackItem;
                }
                break;
            case Equipment.Type.Eye:
                if (EyeItem.resourceObj != null)
                {
                    obtainItem = EyeItem;
                }
                break;

        }
        string describe = string.Empty;
        if (obtainItem != null)
        {
            BaseObject baseObj = obtainItem.resourceObj.GetComponent<BaseObject>();
            // The English Describe field decides whether any description line is added, even when
            // the Chinese text is the one shown; if it is empty, only the equipment data follows.
            if (baseObj.Describe!=string.Empty)
            {
                if (LocalizationManager.instance.IsChinese())
                {
                    describe += (baseObj.DescribeCN+"\n");
                }
                else
                {
                    describe += (baseObj.Describe + "\n");
                }
            }
            // The panel is placed 0.8 world units above the slot.
            itemInfoObj.transform.position = obtainItem.transform.position+new Vector3(0f,0.8f,0f);
            return describe+obtainItem.resourceObj.GetComponent<Equipment>().GetEquipmentData();
        }
        return describe;
    }

    private string getWeaponData(Weapon.Type type)
    {
        Item obtainItem = null;
        // Same lookup as getEquipmentData, mapping weapon type to its slot and appending
        // GetWeaponData.
        switch (type)
        {
            case Weapon.Type.PrimaryWeapon:
                if (PrimaryWeapon.resourceObj != null)
                {
                    obtainItem = PrimaryWeapon;
                }
                break;
            case Weapon.Type.SecondWeapon:
                if (SecondWeapon.resourceObj != null)
                {
                    obtainItem = SecondWeapon;
                }
                break;
            case Weapon.Type.MeleeWeapon:
                if (MeleeWeapon.resourceObj != null)
                {
                    obtainItem = MeleeWeapon;
                }
                break;
        }
        string describe = string.Empty;
        if (obtainItem != null)
        {
            BaseObject baseObj = obtainItem.resourceObj.GetComponent<BaseObject>();
            if (baseObj.Describe != string.Empty)
            {
                if (LocalizationManager.instance.IsChinese())
                {
                    describe += (baseObj.DescribeCN + "\n");
                }
                else
                {
                    describe += (baseObj.Describe + "\n");
                }
            }
            itemInfoObj.transform.position = obtainItem.transform.position + new Vector3(0f, 0.8f, 0f);
            return describe + obtainItem.resourceObj.GetComponent<Weapon>().GetWeaponData();
        }
        return describe;
    }

    public void HideItemInfoPanel()
    {
        itemInfoObj.SetActive(false);
    }

}
