/*
 * A vehicle that hides itself once the person accepts entry and reappears one unit above the
 * person on exit. It also sums the weight of warehouse items stored under the MapID of the Map
 * component on the same object.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour
{
    public Data vehicleData;

    [System.Serializable]
    public class Data
    {
        public float Weight;
        public int GridCount;
        public float MoveSpeed;
        public float FuelConsumption;

        public GameObject GasObj;
    }

    public void InToVehicl()
    {
        if (CareerController.Instance.people.EnterVehicle(this))
        {
            this.gameObject.SetActive(false);
        }
    }

    public void OutFromVehicl()
    {
        this.gameObject.SetActive(true);
        this.transform.position = CareerController.Instance.people.transform.position + new Vector3(0, 1, 0);
    }

    public float GetSaveAllItemsWeight()
    {
        var warehouseItems = DataManager.Instance.GetWarehouseItemData(this.GetComponent<Map>().mapData.MapID);
        var weight = 0f;
        for (int i = 0; i < warehouseItems.Length; i++)
        {
            // Empty entries are skipped. In the others, the first comma field resolves the
            // resource and the second is parsed as its count, so a unit weight of 2 with a count
            // of 3 adds 6.
            if (warehouseItems[i] != string.Empty)
            {
                var obj = BaseObjectManager.Instance.GetResourceByName(warehouseItems[i].Split(',')[0]);
                weight += obj.GetComponent<BaseObject>().Weight * (float.Parse(warehouseItems[i].Split(',')[1]));
            }
        }

        return weight;
    }
}
