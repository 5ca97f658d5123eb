using System;
using UnityEngine;
using DRADELIX;

/// <summary>
/// 营地
/// </summary>
public class Camp : MonoBehaviour
{
    /// <summary>
    /// Serializable so Unity can show and save this data in the inspector as a field of the
    /// component.
    /// </summary>
    [Serializable]
    public class Data
    {
        public string CampID;
        public string Name;
        public string NameCN;
        public string Describe;
        public string DescribeCN;
        public Task[] Tasks;
        public Map[] ControlMaps;
    }
    public Camp.Data campData;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
