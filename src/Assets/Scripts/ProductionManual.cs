/*
 * Stores inspector-configured crafting manuals grouped by category on a singleton component, and
 * produces independent copies of a manual so that changes made to a copy's needs do not reach the
 * configured one.
 */
using UnityEngine;
using DRADELIX;

public class ProductionManual : SingletonMonoBehaviour<ProductionManual>
{
    [Space(10f)]
    public Manual[] manualFoods;
    [Space(10f)]
    public Manual[] manualEquipments;
    [Space(10f)]
    public Manual[] manualWeapons;
    [Space(10f)]
    public Manual[] manualMedicines;
    [Space(10f)]
    public Manual[] manualNaturals;
    [Space(10f)]
    public Manual[] manualTools;

    [System.Serializable]
    public class NeedResource
    {
        public GameObject NeedObjs;
        public float NeedCount;
    }

    [System.Serializable]
    public class Manual
    {
        public NeedResource[] NeedResources;
        [Space(5f)]
        public GameObject ProduceObject;
        public float ProduceCount = 1f;
        [Space(5f)]
        public GameObject UseSpecialObject;//使用特殊物品的名字,
        public float SpecialConsume = 2f;//该物品消耗2
    }

    /// <summary>
    /// 根据已知的手册,员制未知的手册数据
    /// 不然ScriptualObject中所有static 数据改变
    /// </summary>
    public Manual GetNewManual(Manual manual)
    {
        // A null NeedResources array on the source manual makes this throw before anything is
        // returned.
        Manual newManual = new Manual();

        // A new array of new NeedResource objects is built so that editing a copy's NeedCount or
        // array leaves the source untouched; the GameObject references themselves are shared, not
        // copied.
        NeedResource[] newNeedResources = new NeedResource[manual.NeedResources.Length];
        for (int i = 0; i < manual.NeedResources.Length; i++)
        {
            NeedResource newNeedResource = new NeedResource();
            newNeedResource.NeedObjs = manual.NeedResources[i].NeedObjs;
            newNeedResource.NeedCount = manual.NeedResources[i].NeedCount;
            newNeedResources[i] = newNeedResource;
        }

        newManual.NeedResources = newNeedResources;
        newManual.ProduceObject = manual.ProduceObject;
        newManual.ProduceCount = manual.ProduceCount;
        newManual.UseSpecialObject = manual.UseSpecialObject;
        newManual.SpecialConsume = manual.SpecialConsume;
        return newManual;
    }
}
