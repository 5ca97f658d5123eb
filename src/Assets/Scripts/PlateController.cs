/*
 * Holds inspector-configured planting recipes and checks them against the player's backpack,
 * reached through UI_GameCanvas.controller.BackpackPanel. Each Plate lists an optional special
 * item, the resources it needs and what it yields; IsCanPlate tests every requirement,
 * RedueceResource works on the backpack contents, and GetPlateNeedsFormat builds a comma-separated
 * requirement line in Chinese or English. The static Instance is set in Awake, so it can be used
 * only once this object has awakened.
 */
using UnityEngine;
using DRADELIX;

public class PlateController : MonoBehaviour 
{
    public static PlateController Instance;

    public Plate[] farmlandDatas;

    /// <summary>
    /// One required input: a prefab whose BaseObject ID is used for the backpack lookup, and the
    /// amount needed.
    /// </summary>
    [System.Serializable]
    public class NeedResources
    {
        public GameObject NeedObj;
        public float NeedCount;
    }

    [System.Serializable]
    public class HarvestResources
    {
        public GameObject HarvestObj;
        public float HarvestCount;
    }

    [System.Serializable]
    public class Plate
    {
        public string ID;
        public string Name;
        public string NameCN;
        [Space(10f)]
        public float UseTime;
        [Space(10f)]
        public GameObject UseSpecialObject;//使用特殊物品的名字,
        public float SpecialConsume = 2f;//该物品消耗2
        [Space(15f)]
        public NeedResources[] Needs;
        [Space(15f)]
        public HarvestResources Harvest;
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 是否可种植
    /// </summary>
    /// <returns></returns>
    public bool IsCanPlate(Plate plate)
    {
        // The special item is tested for an amount of 1 here, independent of SpecialConsume.
        if (plate.UseSpecialObject != null)
        {
            if (!UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(plate.UseSpecialObject.GetComponent<BaseObject>().ID, 1f, false))
                return false;
        }
        // Returns false at the first requirement the backpack cannot cover; an empty Needs array
        // passes.
        for (int i = 0; i < plate.Needs.Length; i++)
        {
            if (!UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(plate.Needs[i].NeedObj.GetComponent<BaseObject>().ID, plate.Needs[i].NeedCount, false))
                return false;
        }
        return true;
    }
    /// <summary>
    /// 消耗玩家背包的物品
    /// </summary>
    public bool RedueceResource(Plate plate)
    {
        if (plate.UseSpecialObject != null && UI_GameCanvas.controller.BackpackPanel.ConsumeResourceByName(plate.UseSpecialObject.GetComponent<BaseObject>().ID, plate.SpecialConsume))
        {
            return false;
        }
        // Each need is passed to IsHaveTheResource with true as the third argument, whereas
        // IsCanPlate and GetPlateNeedsFormat pass false.
        for (int i = 0; i < plate.Needs.Length; i++)
        {
            UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(plate.Needs[i].NeedObj.GetComponent<BaseObject>().ID, plate.Needs[i].NeedCount, true);
        }
        return true;
    }
    /// <summary>
    /// 所需物品的格式文本
    /// </summary>
    /// <param name="plate"></param>
    /// <returns></returns>
    public string GetPlateNeedsFormat(Plate plate)
    {
        string tempStr = string.Empty;

        // Both branches build the same text and differ only in using NameCN or NameEN.
        if (LocalizationManager.instance.IsChinese())
        {
            if (plate.UseSpecialObject != null)
            {
                if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(plate.UseSpecialObject.GetComponent<BaseObject>().ID, 1f, false))
                {
                    // Items the backpack can cover are wrapped in a white rich-text color tag;
                    // missing ones stay untagged.
                    tempStr += "<color=white>" + plate.UseSpecialObject.GetComponent<BaseObject>().NameCN + "</color>,";
                }
                else
                {
                    tempStr += plate.UseSpecialObject.GetComponent<BaseObject>().NameCN + ",";
                }
            }

            for (int i = 0; i < plate.Needs.Length; i++)
            {
                if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(plate.Needs[i].NeedObj.GetComponent<BaseObject>().ID, plate.Needs[i].NeedCount, false))
                {
                    tempStr += "<color=white>" + plate.Needs[i].NeedObj.GetComponent<BaseObject>().NameCN + "x" + plate.Needs[i].NeedCount + "</color>,";
                }
                else
                {
                    tempStr += plate.Needs[i].NeedObj.GetComponent<BaseObject>().NameCN + "x" + plate.Needs[i].NeedCount + ",";
                }
            }
        }
        else
        {
            if (plate.UseSpecialObject != null)
            {
                if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(plate.UseSpecialObject.GetComponent<BaseObject>().ID, 1f, false))
                {
                    tempStr += "<color=white>" + plate.UseSpecialObject.GetComponent<BaseObject>().NameEN + "</color>,";
                }
                else
                {
                    tempStr += plate.UseSpecialObject.GetComponent<BaseObject>().NameEN + ",";
                }
            }

            for (int i = 0; i < plate.Needs.Length; i++)
            {
                if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(plate.Needs[i].NeedObj.GetComponent<BaseObject>().ID, plate.Needs[i].NeedCount, false))
                {
                    // Example: NameEN Seed with NeedCount 3 and enough in the backpack gives
                    // <color=white>Seedx3</color>, and a NeedCount of 2.5 prints as Seedx2.5.
                    tempStr += "<color=white>" + plate.Needs[i].NeedObj.GetComponent<BaseObject>().NameEN + "x" + plate.Needs[i].NeedCount + "</color>,";
                }
                else
                {
                    tempStr += plate.Needs[i].NeedObj.GetComponent<BaseObject>().NameEN + "x" + plate.Needs[i].NeedCount + ",";
                }
            }
        }


        // Removes the comma left after the last entry, so Seed,<color=white>Waterx2</color>,
        // becomes Seed,<color=white>Waterx2</color>.
        tempStr = tempStr.TrimEnd(',');
        return tempStr;
    }
}
