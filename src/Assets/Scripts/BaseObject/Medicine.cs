/*
 * Medicine component. It restores HP and fatigue, clears the one AdditionalStatus flag that
 * matches its type, and formats these stats as localized text.
 */
using System;
using UnityEngine;
using DRADELIX;

/// <summary>
/// 药品：恢复健康，类型说明治疗哪种状态
/// </summary>
public class Medicine : MonoBehaviour
{
    public enum Type
    {
        BloodBag,   //血包，探索时使用
        Cold,
        HighFever,
        Hemorrhage,
        Poisoning,
        Inflammation
    }

    [Serializable]
    public class Data
    {
        public float HP;
        public float Fatigue;
        public Type type;
    }

    public Data medicineData;

    /// <summary>
    /// BloodBag maps to no status (0). Other types are parsed by name, so each one needs a
    /// People.AdditionalStatus member with the same name, or Enum.Parse throws ArgumentException.
    /// </summary>
    People.AdditionalStatus getCureStatus()
    {
        if (medicineData.type == Type.BloodBag)
        {
            return 0;
        }
        return (People.AdditionalStatus)Enum.Parse(typeof(People.AdditionalStatus), medicineData.type.ToString());
    }

    public string GetMedicineData()
    {
        // When the formatted status name is empty, the cure line is left out below.
        string cure = People.ToFormatAdditionalStatusName(getCureStatus(), string.Empty);
        if (LocalizationManager.instance.IsChinese())
        {
            return "健康：" + medicineData.HP + "\n疲劳：" + medicineData.Fatigue + (cure == string.Empty ? string.Empty : "\n治疗：" + cure);
        }
        return "HP:" + medicineData.HP + "\nFatigue:" + medicineData.Fatigue + (cure == string.Empty ? string.Empty : "\nCure:" + cure);
    }

    public void UseMedicine(People people)
    {
        people.HP = Mathf.Clamp(people.HP + medicineData.HP, 0, people.peopleData.HP);
        people.fatigue = Mathf.Clamp(people.fatigue + medicineData.Fatigue, 0, people.peopleData.Fatigue);
        // Clears only that status bit. For a blood bag, ~0 keeps every bit, so nothing is cleared.
        people.additionalStatus &= ~getCureStatus();
    }
}
