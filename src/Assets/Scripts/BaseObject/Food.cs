/*
 * Food and drink component. GetFoodData formats its stats as localized text, and UseFood adds them
 * to the character's current values.
 */
using UnityEngine;
using DRADELIX;

/// <summary>
/// 食物与饮品
/// </summary>
public class Food : MonoBehaviour
{
    public enum Type
    {
        CanEatRaw,  //生食
        NeedCook    //需要烹饪
    }

    [System.Serializable]
    public class Data
    {
        public float HP;
        public float Satiety;
        public float Thirsty;
        public float Fatigue;
        public Type type;
        [Tooltip("食用或制作后剩下的物品，如空瓶")]
        public GameObject ProduceObject;
    }

    public Data foodData;

    /// <summary>
    /// The cooking note is added only for NeedCook food.
    /// </summary>
    public string GetFoodData()
    {
        if (LocalizationManager.instance.IsChinese())
        {
            return "健康：" + foodData.HP + "\n饱食：" + foodData.Satiety + "\n口渴：" + foodData.Thirsty + "\n疲劳：" + foodData.Fatigue
                + (foodData.type == Type.CanEatRaw ? string.Empty : "\n需要烹饪");
        }
        return "HP:" + foodData.HP + "\nSatiety:" + foodData.Satiety + "\nThirsty:" + foodData.Thirsty + "\nFatigue:" + foodData.Fatigue
            + (foodData.type == Type.CanEatRaw ? string.Empty : "\nNeeds cooking");
    }

    /// <summary>
    /// Each stat is added and then clamped between 0 and the character's maximum in peopleData.
    /// With satiety at 90 of 100, an Apple's 15 gives 100, not 105. Fatigue adds 0 for items that
    /// never set it.
    /// </summary>
    public void UseFood(People people)
    {
        people.HP = Mathf.Clamp(people.HP + foodData.HP, 0, people.peopleData.HP);
        people.satiety = Mathf.Clamp(people.satiety + foodData.Satiety, 0, people.peopleData.Satiety);
        people.thirsty = Mathf.Clamp(people.thirsty + foodData.Thirsty, 0, people.peopleData.Thirsty);
        people.fatigue = Mathf.Clamp(people.fatigue + foodData.Fatigue, 0, people.peopleData.Fatigue);
    }
}
