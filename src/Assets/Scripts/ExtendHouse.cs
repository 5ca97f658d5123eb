/*
 * Holds per-level extension requirements, checks the backpack for each level's resources (passing
 * isReduce through), and maps a map's warehouse level to its grid count.
 */
using UnityEngine;
using DRADELIX;

public class ExtendHouse : MonoBehaviour {
	[System.Serializable]
	public class NeedData
	{
		public GameObject NeedResources;
		public float NeedCount;
	}
	[System.Serializable]
	public class Data
	{
		public NeedData[] NeedDatas;

		public int GridCount;
	}
	public Data[] extendHouseDatas;

    /// <summary>
    /// Stops at the first requirement the backpack lacks; level must be a valid index into
    /// extendHouseDatas.
    /// </summary>
    public bool CheckCanExtendHouse(int level, bool isReduce)
    {
        Data data = extendHouseDatas[level];
        for (int j = 0; j < data.NeedDatas.Length; j++)
        {
            if(!UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(data.NeedDatas[j].NeedResources.GetComponent<BaseObject>().ID, data.NeedDatas[j].NeedCount, isReduce))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 根据地图ID判断是否是仓库  取格子数
    /// </summary>
    public int GetGridCount(string mapID)
    {
        int level=DataManager.Instance.GetWarehouseLevel(mapID);
        // Negative levels give zero grids; otherwise the level indexes extendHouseDatas directly,
        // so level 0 reads the first entry.
        if (level<0)
        {
            return 0;
        }
        return extendHouseDatas[level].GridCount;
    }
}
