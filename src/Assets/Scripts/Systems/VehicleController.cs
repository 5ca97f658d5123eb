/*
 * Holds the scene's vehicle maps. When play begins it moves each map to a saved position. It
 * returns a vehicle by its map ID, and from the inspector menu it can write a padded table of
 * vehicle stats to a text file. Awake sets the static Instance, so other scripts can reach this
 * controller only after Awake has run. Start reads positions from DataManager, so
 * DataManager.Instance must exist by then.
 */
using UnityEngine;
using System.IO;
using DRADELIX;

/// <summary>
/// 车辆控制器
/// </summary>
public class VehicleController : MonoBehaviour
{
    public static VehicleController Instance;

    public Map[] vehicleMaps;

    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        for (int i = 0; i < vehicleMaps.Length; i++)
        {
            // The current x and y with z set to 0 go in as the fallback position, and the returned
            // vector replaces the whole local position.
            vehicleMaps[i].transform.localPosition = DataManager.Instance.GetVehiclePosition(vehicleMaps[i].mapData.MapID, new Vector3(vehicleMaps[i].transform.localPosition.x, vehicleMaps[i].transform.localPosition.y, 0));
        }
    }
    #region Public
    public Vehicle GetVehicleByID(string ID)
    {
        for (int i = 0; i < vehicleMaps.Length; i++)
        {
            if (vehicleMaps[i].mapData.MapID == ID)
            {
                // The first map whose ID matches is hidden before its Vehicle component is
                // returned; if no ID matches, the result is null.
                vehicleMaps[i].gameObject.SetActive(false);
                return vehicleMaps[i].GetComponent<Vehicle>();
            }
        }
        return null;
    }
    #endregion 
    #region 输出车辆列表
    [ContextMenu("OutputVehicleDataShow")]
    private void OutputVehicleDataShow()
    {
        Debug.Log("Output Only Show....");
        string path_CSV = Application.dataPath + "/Output/Vehicle.txt";
        StreamWriter writer = null;
        // An empty file is created only when none exists, and WriteAllLines below replaces any
        // content either way.
        if (!File.Exists(path_CSV))
        {
            writer = File.CreateText(path_CSV);
            writer.Close();
        }
        // The extra slot holds the header row, so vehicle i is written to row i+1.
        string[] sourceData = new string[vehicleMaps.Length+1];

        sourceData[0] = "NameCN\t\tNameEN\t\tID\t\tWeight\t\tGrid\t\tMoveSpeed\t\tGas\t\tGasNameCN\t\t";
        for (int i = 0; i < vehicleMaps.Length; i++)
        {
            Vehicle vehicle = vehicleMaps[i].GetComponent<Vehicle>();
            // Names and IDs are padded to 20 characters and numbers to 10, each followed by two
            // tabs, so the columns line up roughly.
            sourceData[i+1] = vehicleMaps[i].mapData.NameCN.PadRight(20) + "\t\t" +
                vehicleMaps[i].mapData.Name.PadRight(20) + "\t\t" +
                vehicleMaps[i].mapData.MapID.PadRight(20) + "\t\t" +
                vehicle.vehicleData.Weight.ToString().PadRight(10) + "\t\t" +
                vehicle.vehicleData.GridCount.ToString().PadRight(10) + "\t\t" +
                vehicle.vehicleData.MoveSpeed.ToString().PadRight(10) + "\t\t" +
                vehicle.vehicleData.FuelConsumption.ToString().PadRight(10) + "\t\t" +
                vehicle.vehicleData.GasObj.GetComponent<BaseObject>().NameCN;
        }

        File.WriteAllLines(path_CSV, sourceData);
        Debug.Log("Output Finish!");
    }
    #endregion
}
