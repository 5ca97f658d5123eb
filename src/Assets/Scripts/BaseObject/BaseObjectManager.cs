/*
 * Builds a table from each BaseObject ID to its prefab out of eight inspector-filled category
 * lists, and answers ID lookups from that table at runtime. Awake fills the dictionary and sets
 * the static Instance, so lookups from other objects work only after this Awake has run. The other
 * methods are editor context-menu tools that write tab-separated text tables of prefab data into
 * an Output folder under Application.dataPath, one file per category plus a combined one; they
 * read the lists directly rather than the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class BaseObjectManager : MonoBehaviour
{
    public static BaseObjectManager Instance;
    /// <summary>
    /// Keyed by BaseObject.ID across all categories, so an ID has to be unique over every list, not
    /// just within its own list.
    /// </summary>
    private Dictionary<string, GameObject> baseObjects;//所有资源

    [Header("将所有食物赋值")]
    public List<GameObject> ObjFoodList;//根据资源效果类型分类
    [Header("将所有饮品赋值")]
    public List<GameObject> ObjDrinkList;
    [Header("将所有装备赋值")]
    public List<GameObject> ObjEquipmentList;
    [Header("将所有武器赋值")]
    public List<GameObject> ObjWeaponList;
    [Header("将所有药品赋值")]
    public List<GameObject> ObjMedicineList;
    [Header("将所有资源赋值")]
    public List<GameObject> ObjNaturalsList;
    [Header("将所有工具赋值")]
    public List<GameObject> ObjToolList;
    [Header("将所其它资源赋值")]
    public List<GameObject> ObjOtherList;

    void Awake()
    {
        Instance = this;
        baseObjects = new Dictionary<string, GameObject>();
        // Dictionary.Add throws ArgumentException on a repeated ID, which stops Awake partway and
        // leaves the remaining lists unregistered; every prefab also needs a BaseObject component
        // for its ID to be read.
        for (int i = 0; i < ObjFoodList.Count; i++)
            baseObjects.Add(ObjFoodList[i].GetComponent<BaseObject>().ID, ObjFoodList[i]);
        for (int i = 0; i < ObjDrinkList.Count; i++)
            baseObjects.Add(ObjDrinkList[i].GetComponent<BaseObject>().ID, ObjDrinkList[i]);
        for (int i = 0; i < ObjEquipmentList.Count; i++)
            baseObjects.Add(ObjEquipmentList[i].GetComponent<BaseObject>().ID, ObjEquipmentList[i]);
        for (int i = 0; i < ObjWeaponList.Count; i++)
            baseObjects.Add(ObjWeaponList[i].GetComponent<BaseObject>().ID, ObjWeaponList[i]);
        for (int i = 0; i < ObjMedicineList.Count; i++)
            baseObjects.Add(ObjMedicineList[i].GetComponent<BaseObject>().ID, ObjMedicineList[i]);
        for (int i = 0; i < ObjNaturalsList.Count; i++)
            baseObjects.Add(ObjNaturalsList[i].GetComponent<BaseObject>().ID, ObjNaturalsList[i]);
        for (int i = 0; i < ObjToolList.Count; i++)
            baseObjects.Add(ObjToolList[i].GetComponent<BaseObject>().ID, ObjToolList[i]);
        for (int i = 0; i < ObjOtherList.Count; i++)
            baseObjects.Add(ObjOtherList[i].GetComponent<BaseObject>().ID, ObjOtherList[i]);
    }

    /// <summary>
    /// Uses the dictionary indexer, so an id that was never registered throws KeyNotFoundException
    /// rather than returning null; the key is the BaseObject.ID.
    /// </summary>
    public GameObject GetResourceByName(string id)
    {
        return baseObjects[id];
    }

    [ContextMenu("OutputFoodDataShow")]
    void OutputFoodDataShow()
    {
        Debug.Log("Output Only Show....");
        List<GameObject> list = ObjFoodList;
        // The Output folder must already exist, since File.CreateText throws
        // DirectoryNotFoundException otherwise; the create-and-close step only makes an empty file
        // when none exists, and WriteAllLines then replaces its contents.
        string filePath = Application.dataPath + "/Output/Food.txt";
        StreamWriter sw = null;
        if (!File.Exists(filePath)) sw = File.CreateText(filePath);
        if (sw != null) sw.Close();
        // Row 0 holds the header and list[i] goes to row i+1, so three food prefabs give a
        // four-line file.
        string[] writeStr = new string[list.Count + 1];
        writeStr[0] = "HP\t\tSatiety\t\tThirsty\t\tFatigue\t\t\tType\t\t\t\tNameCN\t\t\t\tNameEN\t\t\t\tID";

        for (int i = 0; i < list.Count; i++)
        {
            // Each prefab in the food list needs both a Food and a BaseObject component.
            Food.Data data = list[i].GetComponent<Food>().foodData;
            BaseObject obj = list[i].GetComponent<BaseObject>();
            // Values are joined by three tab characters in the same order as the header.
            writeStr[i + 1] = data.HP + "\t\t\t" + data.Satiety + "\t\t\t" + data.Thirsty + "\t\t\t" + data.Fatigue
                               + "\t\t\t" + data.type + "\t\t\t" + obj.NameCN + "\t\t\t" + obj.NameEN + "\t\t\t" + obj.ID;
        }

        File.WriteAllLines(filePath, writeStr);
        Debug.Log("Output Finish!");
    }

    [ContextMenu("OutputDrinkDataShow")]
    void OutputDrinkDataShow()
    {
        Debug.Log("Output Only Show....");
        List<GameObject> list = ObjDrinkList;
        string filePath = Application.dataPath + "/Output/Drink.txt";
        StreamWriter sw = null;
        if (!File.Exists(filePath)) sw = File.CreateText(filePath);
        if (sw != null) sw.Close();
        string[] writeStr = new string[list.Count + 1];
        writeStr[0] = "HP\t\tSatiety\t\tThirsty\t\tFatigue\t\t\tType\t\t\t\tNameCN\t\t\t\tNameEN\t\t\t\tID";

        for (int i = 0; i < list.Count; i++)
        {
            // Drink prefabs are read through the Food component and its foodData, so each one must
            // carry Food and its row has the same columns as the food table.
            Food.Data data = list[i].GetComponent<Food>().foodData;
            BaseObject obj = list[i].GetComponent<BaseObject>();
            writeStr[i + 1] = data.HP + "\t\t\t" + data.Satiety + "\t\t\t" + data.Thirsty + "\t\t\t" + data.Fatigue
                               + "\t\t\t" + data.type + "\t\t\t" + obj.NameCN + "\t\t\t" + obj.NameEN + "\t\t\t" + obj.ID;
        }

        File.WriteAllLines(filePath, writeStr);
        Debug.Log("Output Finish!");
    }

    [ContextMenu("OutputEquipmentDataShow")]
    void OutputEquipmentDataShow()
    {
        Debug.Log("Output Only Show....");
        List<GameObject> list = ObjEquipmentList;
        string filePath = Application.dataPath + "/Output/Equipment.txt";
        StreamWriter sw = null;
        if (!File.Exists(filePath)) sw = File.CreateText(filePath);
        if (sw != null) sw.Close();
        string[] writeStr = new string[list.Count + 1];
        writeStr[0] = "Defense\t\tWarm\t\tGrid\t\tMoveSpeed\t\tDistance\t\tType\t\tNameCN\t\tNameEN\t\tID";

        for (int i = 0; i < list.Count; i++)
        {
            Equipment.Data data = list[i].GetComponent<Equipment>().equipmentData;
            BaseObject obj = list[i].GetComponent<BaseObject>();
            // AdditionalGrid, AdditionalMoveSpeed and AdditionalSightDistance fill the Grid,
            // MoveSpeed and Distance columns of the header.
            writeStr[i + 1] = data.Defense + "\t\t\t" + data.Warm + "\t\t\t" + data.AdditionalGrid + "\t\t\t" + data.AdditionalMoveSpeed
                               + "\t\t\t" + data.AdditionalSightDistance + "\t\t\t" + data.type + "\t\t\t" + obj.NameCN + "\t\t\t" + obj.NameEN + "\t\t\t" + obj.ID;
        }

        File.WriteAllLines(filePath, writeStr);
        Debug.Log("Output Finish!");
    }

    [ContextMenu("OutputWeaponDataShow")]
    void OutputWeaponDataShow()
    {
        Debug.Log("Output Only Show....");
        List<GameObject> list = ObjWeaponList;
        string filePath = Application.dataPath + "/Output/Weapon.txt";
        StreamWriter sw = null;
        if (!File.Exists(filePath)) sw = File.CreateText(filePath);
        if (sw != null) sw.Close();
        string[] writeStr = new string[list.Count + 1];
        writeStr[0] = "Attack\t\tInterval\t\tDistance\t\tType\t\tNameCN\t\tNameEN\t\tID";

        for (int i = 0; i < list.Count; i++)
        {
            // Each weapon prefab needs a Weapon component; rows hold attack, interval, distance
            // and type before the names and ID.
            Weapon.Data data = list[i].GetComponent<Weapon>().weaponData;
            BaseObject obj = list[i].GetComponent<BaseObject>();
            writeStr[i + 1] = data.Attack + "\t\t\t" + data.Interval + "\t\t\t" + data.Distance + "\t\t\t" + data.type + "\t\t\t" 
                            + obj.NameCN + "\t\t\t" + obj.NameEN + "\t\t\t" + obj.ID;
        }

        File.WriteAllLines(filePath, writeStr);
        Debug.Log("Output Finish!");
    }

    [ContextMenu("OutputMedicineDataShow")]
    void OutputMedicineDataShow()
    {
        Debug.Log("Output Only Show....");
        List<GameObject> list = ObjMedicineList;
        string filePath = Application.dataPath + "/Output/Medicine.txt";
        StreamWriter sw = null;
        if (!File.Exists(filePath)) sw = File.CreateText(filePath);
        if (sw != null) sw.Close();
        string[] writeStr = new string[list.Count + 1];
        writeStr[0] = "HP\t\tFatigue\t\t\tType\t\t\t\tNameCN\t\t\t\tNameEN\t\t\t\tID";

        for (int i = 0; i < list.Count; i++)
        {
            // Medicine rows carry only HP and Fatigue from medicineData, followed by type, names
            // and ID.
            Medicine.Data data = list[i].GetComponent<Medicine>().medicineData;
            BaseObject obj = list[i].GetComponent<BaseObject>();
            writeStr[i + 1] = data.HP + "\t\t\t" + data.Fatigue + "\t\t\t" + data.type + "\t\t\t" + obj.NameCN + "\t\t\t" + obj.NameEN + "\t\t\t" + obj.ID;
        }

        File.WriteAllLines(filePath, writeStr);
        Debug.Log("Output Finish!");
    }

    [ContextMenu("OutputBaseObjectDataShow")]
    void OutputBaseObjectDataShow()
    {
        Debug.Log("Output Only Show....");
        // Concatenates all eight lists in this fixed order, drinks first and other items last, so
        // the file order differs from the order in which Awake registers them.
        List<GameObject> list = new List<GameObject>();
        list.AddRange(ObjDrinkList);
        list.AddRange(ObjFoodList);
        list.AddRange(ObjMedicineList);
        list.AddRange(ObjWeaponList);
        list.AddRange(ObjEquipmentList);
        list.AddRange(ObjNaturalsList);
        list.AddRange(ObjToolList);
        list.AddRange(ObjOtherList);

        string filePath = Application.dataPath + "/Output/BaseObject.txt";
        StreamWriter sw = null;
        if (!File.Exists(filePath)) sw = File.CreateText(filePath);
        if (sw != null) sw.Close();
        string[] writeStr = new string[list.Count + 1];
        writeStr[0] = "NameCN\t\t\t\t\t\t\t\tValue\t\t\t\t\t\t\t\tNameEN\t\t\t\t\t\t\t\tID";

        for (int i = 0; i < list.Count; i++)
        {
            BaseObject obj = list[i].GetComponent<BaseObject>();
            // Each row starts with the Sort component's type, so every prefab here must also carry
            // Sort. PadRight widens a string to at least the given width with trailing spaces:
            // NameEN Apple (5 characters) gets 45 spaces to reach 50, while longer names stay
            // unchanged.
            writeStr[i + 1] = list[i].GetComponent<Sort>().type +"\t\t\t"+ obj.NameCN.PadRight(25) + "\t\t\t" + obj.Value + "\t\t\t" + obj.NameEN.PadRight(50) + "\t\t\t" + obj.ID.PadRight(50);
        }

        File.WriteAllLines(filePath, writeStr);
        Debug.Log("Output Finish!");
    }
}
