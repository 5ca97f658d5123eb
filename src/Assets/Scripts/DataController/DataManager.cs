/*
 * Stores and restores game state through PlayerPrefs under fixed string keys, as a singleton
 * component. SaveGameData reads live values from TimeController, CareerController,
 * VehicleController and UI_GameCanvas and writes them in one pass, while each Get method reads a
 * single value back and falls back to a default when nothing was saved. Positions are kept as
 * vector text and parsed by toVector; warehouse contents and received task IDs are joined into
 * single delimited strings; per-slot and per-ID values use a key prefix plus an index or ID.
 * Warehouses, task IDs, plate and supply times, character index and player name have their own
 * save methods and are not written by SaveGameData.
 */
using UnityEngine;
using DRADELIX;
using System.Globalization;

public class DataManager : SingletonMonoBehaviour<DataManager>
{
    public bool IsSimpleGame;

    void Start()
    {
        // The default of -1 makes a missing key read as false; only a stored 1 makes it true.
        IsSimpleGame = PlayerPrefs.GetInt("KEY_SIMPLE", -1) == 1;
    }

    /// <summary>
    /// 初级游戏
    /// </summary>
    public void SaveSimpleGame()
    {
        IsSimpleGame = true;
        PlayerPrefs.SetInt("KEY_SIMPLE", 1);
    }

    const string key_PlayerName = "KEY_PLAYER_NAME";
    /// <summary>
    /// 获取玩家姓名
    /// </summary>
    /// <returns></returns>
    public string GetPlayerName()
    {
        return PlayerPrefs.GetString(key_PlayerName, string.Empty);
    }
    /// <summary>
    /// 保存玩家姓名
    /// </summary>
    /// <param name="name"></param>
    public void SavePlayerName(string name)
    {
        PlayerPrefs.SetString(key_PlayerName, name);
    }

    const string key_HaveSurvivalLife = "KEY_HAVE_SURVIVAL_LIFE";
    /// <summary>
    /// 是否有生存生活
    /// </summary>
    public bool IsHaveSurvivalLife()
    {
        return PlayerPrefs.GetInt(key_HaveSurvivalLife, -1) == 1;
    }
    /// <summary>
    /// 保存游戏
    /// </summary>
    public void SaveHaveSurvivalLife()
    {
        PlayerPrefs.SetInt(key_HaveSurvivalLife, 1);
    }

    const string key_CharacterIndex = "KEY_CHARACTER_INDEX";
    public int GetCharacterIndex()
    {
        // A fresh game reads character index 0.
        return PlayerPrefs.GetInt(key_CharacterIndex, 0);
    }
    public void SaveCharacterIndex(int index)
    {
        PlayerPrefs.SetInt(key_CharacterIndex, index);
    }

    const string key_SurvivalDayCount = "KEY_SURVIVAL_DAY_COUNT";
    public int GetSurvivalDayCount()
    {
        // A new game starts on day 1; this key is written only by SaveGameData.
        return PlayerPrefs.GetInt(key_SurvivalDayCount, 1);
    }

    const string key_TimeInDay = "KEY_TIME_IN_DAY";
    public float GetTimeInDay()
    {
        return PlayerPrefs.GetFloat(key_TimeInDay, 0f);
    }

    const string key_PlayerPosition = "KEY_PLAYER_POSITION";
    public Vector3 GetPlayerPosition()
    {
        // The default uses the same parenthesised text form that Vector3.ToString produces, so it
        // goes through the same parsing as a saved value.
        string str = PlayerPrefs.GetString(key_PlayerPosition, "(0.86,0.83,0)");//PC:新手村
        return toVector(str);
    }

    const string key_MapPosition = "KEY_MAP_POSITION";
    public Vector3 GetMapPosition()
    {
        string str = PlayerPrefs.GetString(key_MapPosition, "(0.5,0.5,0)");
        return toVector(str);
    }

    Vector3 toVector(string p)
    {
        // Strips the outer parentheses and splits on commas, e.g. "(0.86,0.83,0)" gives "0.86",
        // "0.83" and "0", which yields (0.86, 0.83, 0). The stored z is ignored and z is always 0.
        // InvariantCulture makes '.' the decimal separator whatever the device locale. At least
        // two numeric parts are required.
        string[] parts = p.Trim('(', ')').Split(',');
        return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), 0f);
    }

    const string key_HP = "KEY_HP";
    public float GetHP()
    {
        // The default argument is evaluated before the lookup, so CareerController.Instance.people
        // must exist even when a saved HP is present. When nothing was saved, the character's base
        // peopleData value is used.
        return PlayerPrefs.GetFloat(key_HP, CareerController.Instance.people.peopleData.HP);
    }

    const string key_Satiety = "KEY_SATIETY";
    public float GetSatiety()
    {
        return PlayerPrefs.GetFloat(key_Satiety, CareerController.Instance.people.peopleData.Satiety);
    }

    const string key_Thirsty = "KEY_THIRSTY";
    public float GetThirsty()
    {
        return PlayerPrefs.GetFloat(key_Thirsty, CareerController.Instance.people.peopleData.Thirsty);
    }

    const string key_Fatigue = "KEY_FATIGUE";
    public float GetFatigue()
    {
        // Unlike HP, satiety and thirst, fatigue starts at 0 rather than at a character default.
        return PlayerPrefs.GetFloat(key_Fatigue, 0f);
    }

    const string key_AdditionalStatus = "KEY_ADDITIONAL_STATUS";
    public People.AdditionalStatus GetAdditionalStateus()
    {
        // The enum is stored as its int value, so an unsaved status becomes the member whose value
        // is 0.
        return (People.AdditionalStatus)PlayerPrefs.GetInt(key_AdditionalStatus, 0);
    }

    const string key_GoodEvil = "KEY_GOODEVIL";
    public int GetGoodEvil()
    {
        return PlayerPrefs.GetInt(key_GoodEvil, 0);
    }

    const string key_Equipment = "KEY_EQUIPMENT_";
    public string GetEquipmentItemData(int index)
    {
        // The key is the prefix plus the slot index, e.g. slot 2 reads "KEY_EQUIPMENT_2". The
        // result is empty when that slot was never saved.
        return PlayerPrefs.GetString(key_Equipment + index.ToString(), string.Empty);
    }

    const string key_Weapon = "KEY_WEAPON_";
    public string GetWeaponItemData(int index)
    {
        return PlayerPrefs.GetString(key_Weapon + index.ToString(), string.Empty);
    }

    const string key_Backpack = "KEY_BACKPACK_";
    public string GetBackpackItemData(int index)
    {
        return PlayerPrefs.GetString(key_Backpack + index.ToString(), string.Empty);
    }

    const string key_Warehouse = "KEY_WAREHOUSE_";
    public string[] GetWarehouseItemData(string warehouseID)
    {
        string tempString = PlayerPrefs.GetString(key_Warehouse + warehouseID, string.Empty);
        // With nothing saved, splitting the empty string returns a one-element array holding ""
        // rather than an empty array.
        return tempString.Split('_');
    }

    public void SaveWarehouseData(string warehouseID, Item[] items)
    {
        Debug.Log("Save Warehouse Data:" + warehouseID);
        // Each item's formatted data is followed by '_', then trailing underscores are trimmed,
        // e.g. "A" and "B" give "A_B_" and then "A_B". TrimEnd removes every trailing '_', not
        // just the last separator.
        string data = string.Empty;
        for (int i = 0; i < items.Length; i++)
        {
            data += items[i].GetItemFormatData()+"_";
        }
        data = data.TrimEnd('_');

        PlayerPrefs.SetString(key_Warehouse + warehouseID, data);
    }

    public int GetWarehouseLevel(string warehouseID)
    {
        // The level key appends "_LEVEL_" to the warehouse key, e.g. ID "W1" gives
        // "KEY_WAREHOUSE_W1_LEVEL_". It returns -1 when no level was saved.
        return PlayerPrefs.GetInt(key_Warehouse + warehouseID + "_LEVEL_", -1);
    }
    public void SaveWarehouseLevel(string warehouseID,int level)
    {
        PlayerPrefs.SetInt(key_Warehouse + warehouseID + "_LEVEL_", level);
    }

    /// <summary>
    /// 已领取的任务ID
    /// </summary>
    const string key_TaskReceive = "KEY_TASK_RECEIVE";
    public string[] GetReceiveTaskIDs()
    {
        string data = PlayerPrefs.GetString(key_TaskReceive, string.Empty);
        // An unsaved list splits into one empty string, not an empty array.
        return data.Split(',');
    }
    public void SaveReceiveTaskIDs()
    {
        string data = string.Empty;

        // Every key currently in TaskController's dictionary is written, comma-separated,
        // replacing the whole stored list.
        foreach (var item in TaskController.Instance.tasksDictionay.Keys)
        {
            data += item + ",";
        }
        data = data.TrimEnd(',');

        PlayerPrefs.SetString(key_TaskReceive, data);
    }

    /// <summary>
    /// 作物画板开始时间
    /// </summary>
    const string key_PlateStartTime = "KEY_PLATE_START_TIME_";
    public float GetPlateStartTime(string plateID)
    {
        // PositiveInfinity marks a plate that was never started, so it cannot be mistaken for any
        // real start time.
        return PlayerPrefs.GetFloat(key_PlateStartTime + plateID, float.PositiveInfinity);
    }
    public void SavePlateStartTime(string plateID, float startTime)
    {
        PlayerPrefs.SetFloat(key_PlateStartTime + plateID, startTime);
    }

    /// <summary>
    /// 个人补给开始时间
    /// </summary>
    const string key_SupplyStartTime = "KEY_SUPPLY_";
    public float GetSupplyStartTime(string supplyID)
    {
        // PositiveInfinity marks a supply that was never started.
        return PlayerPrefs.GetFloat(key_SupplyStartTime + supplyID, float.PositiveInfinity);
    }
    public void SaveSupplyStartTime(string supplyID, float startTime)
    {
        PlayerPrefs.SetFloat(key_SupplyStartTime + supplyID, startTime);
    }

    /// <summary>
    /// 使用中的交通工具
    /// </summary>
    const string key_VehicleUse = "KEY_VEHICLE_USE";
    public Vehicle GetUseVehicle()
    {
        string id = PlayerPrefs.GetString(key_VehicleUse, string.Empty);
        // With nothing saved, the empty string is passed as the ID.
        return VehicleController.Instance.GetVehicleByID(id);
    }
    public void SaveUseVehicle(string mapID)
    {
        PlayerPrefs.SetString(key_VehicleUse, mapID);
        // Choosing a vehicle also writes the full game state.
        SaveGameData();
    }

    /// <summary>
    /// 交通工具 Vehicle position in loacl map
    /// </summary>
    const string key_VehiclePosition = "KEY_VEHICLE_POSITION_";
    public Vector3 GetVehiclePosition(string mapID,Vector3 def)
    {
        // The default vector is turned into text so that it takes the same parse path as a stored
        // value. As a result, its z is dropped as well.
        return toVector(PlayerPrefs.GetString(key_VehiclePosition + mapID, def.ToString()));
    }

    public void DeleteAllData()
    {
        Debug.Log("***** Delete Data *****");
        // This clears every PlayerPrefs key, including ones not defined in this class.
        PlayerPrefs.DeleteAll();
    }

    public void SaveGameData()
    {
        Debug.Log("***** Save Data *****");
        //DayCount
        PlayerPrefs.SetInt(key_SurvivalDayCount, TimeController.Instance.survivalDayCount);
        //当前的时间
        PlayerPrefs.SetFloat(key_TimeInDay, TimeController.Instance.timeInDay);
        //主地图 Local Map Position
        PlayerPrefs.SetString(key_MapPosition, UI_GameCanvas.controller.GetMapMove().ToString("R"));
        //人物位置
        PlayerPrefs.SetString(key_PlayerPosition, CareerController.Instance.people.transform.localPosition.ToString("R"));
        //交通工具位置
        for (int i = 0; i < VehicleController.Instance.vehicleMaps.Length; i++)
        {
            // There is one key per vehicle map, named by that map's MapID.
            PlayerPrefs.SetString(key_VehiclePosition + VehicleController.Instance.vehicleMaps[i].mapData.MapID, VehicleController.Instance.vehicleMaps[i].transform.localPosition.ToString("R"));
        }

        //HP
        PlayerPrefs.SetFloat(key_HP, CareerController.Instance.people.HP);
        //Satiety
        PlayerPrefs.SetFloat(key_Satiety, CareerController.Instance.people.satiety);
        //Thirsty
        PlayerPrefs.SetFloat(key_Thirsty, CareerController.Instance.people.thirsty);
        //Fatigue
        PlayerPrefs.SetFloat(key_Fatigue, CareerController.Instance.people.fatigue);
        //additionalStatus
        PlayerPrefs.SetInt(key_AdditionalStatus, (int)CareerController.Instance.people.additionalStatus);
        //GoodEvil
        PlayerPrefs.SetInt(key_GoodEvil, CareerController.Instance.people.goodEvilVaule);

        //Equipment
        for (int i = 0; i < UI_GameCanvas.controller.EquipmentPanel.equipmentItems.Count; i++)
        {
            // Slots are keyed by their list position and read back through GetEquipmentItemData
            // with the same index. Stored slots beyond the current count keep their old values.
            Item item = UI_GameCanvas.controller.EquipmentPanel.equipmentItems[i];
            PlayerPrefs.SetString(key_Equipment + i.ToString(), item.GetItemFormatData());
        }
        //Weapon
        for (int i = 0; i < UI_GameCanvas.controller.EquipmentPanel.weaponItems.Count; i++)
        {
            Item item = UI_GameCanvas.controller.EquipmentPanel.weaponItems[i];
            PlayerPrefs.SetString(key_Weapon + i.ToString(), item.GetItemFormatData());
        }
        //Backpack
        for (int i = 0; i < UI_GameCanvas.controller.BackpackPanel.items.Length; i++)
        {
            Item item = UI_GameCanvas.controller.BackpackPanel.items[i];
            // Backpack slots are written by array index, matching GetBackpackItemData(index).
            PlayerPrefs.SetString(key_Backpack + i.ToString(), item.GetItemFormatData());
        }
    }
}
