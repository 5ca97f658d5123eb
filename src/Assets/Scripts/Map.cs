/*
 * Runs one timed exploration of a map location and tracks what it turns up, with status moving
 * from Normal to Explore to Cooling and back to Normal. StartExploreMap resets the per-run tallies
 * and starts a coroutine that ticks every half second. On each tick it either spawns an enemy or
 * rolls for a resource; the first non-enemy tick also rolls once for a container. Results gather
 * in triggerFindresources and triggerEnemys. The run ends in exploreFinish, reached by time
 * running out, ExploreFail or ImmediatelyStopExplore, which clears the enemies, trims or drops
 * resources and starts the cooldown. A survivor encounter is rolled after a normal finish and may
 * continue through GiveOtherPeople or PlunderOtherPeople.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class Map : MonoBehaviour
{
    [System.Serializable]
    public class TriggerEventLog
    {
        public string triggerTime = string.Empty;
        public string triggerEvent = string.Empty;
    }

    /// <summary>
    /// Numbering starts at 1, so the zero value has no name; the status field is given Normal
    /// explicitly for that reason.
    /// </summary>
    public enum Status
    {
        Normal = 1,
        Explore,
        Cooling
    }
    /// <summary>
    /// Of these values, only Hide changes behaviour in this class: it starts the backpack-polling
    /// coroutine in Start.
    /// </summary>
    public enum Type
    {
        Normal = 1,
        Hide,
        Task,
        CanUse,
        Market,
        Plant,
        Supply,
        CanUseMove,
        IAP,
    }

    [Space(15)]
    public Text coolingDownTimeTxt;

    [Space(15)]
    public Data mapData;
    /// <summary>
    /// Per-run tally rebuilt by StartExploreMap, one zero-count entry per configured resource in
    /// the same order, so index i lines up with mapData.ResourcesToBeFounds[i] for exploreEvent.
    /// AddResourceToFound may append further entries after those.
    /// </summary>
    public List<ResourcesToBeFound> triggerFindresources;
    /// <summary>
    /// Enemies spawned during the current run. exploreFinish destroys and clears them, and
    /// DamageToRange reads their distances.
    /// </summary>
    public List<Enemy> triggerEnemys;
    /// <summary>
    /// Handle to the running exploration coroutine, kept so ExploreFail and ImmediatelyStopExplore
    /// can stop it early. Both expect StartExploreMap to have set it.
    /// </summary>
    private Coroutine IEExploreMap;

    private bool isChinese;

    /// <summary>
    /// Set by exploreFinish: true for a normal finish and for running away, false only for
    /// ExploreFail.
    /// </summary>
    [HideInInspector]
    public bool exploreResult;

    /// <summary>
    /// An item the player must hold for something to take effect. needCount and isSpecialObjReduce
    /// are passed as the count and third argument to BackpackPanel.IsHaveTheResource, and when
    /// isSpecialObjReduce is true the log reports the item as consumed. A null specialObj means no
    /// requirement.
    /// </summary>
    [System.Serializable]
    public class SpecialObject
    {
        public GameObject specialObj;
        public int needCount;
        public bool isSpecialObjReduce;
    }

    /// <summary>
    /// In config, count is the amount added per successful find and probability is the chance for
    /// each roll. In triggerFindresources, count is the running total and probability is left at
    /// its default.
    /// </summary>
    [System.Serializable]
    public class ResourcesToBeFound
    {
        public GameObject resourceObj;
        public float count;
        public float probability;
        public SpecialObject specialObject;
    }

    /// <summary>
    /// A container is rolled at most once per run. When it opens, each of its resourcesToBeFounds
    /// entries rolls on its own.
    /// </summary>
    [System.Serializable]
    public class ContainerBeFound
    {
        public string Name;
        public string NameCN;
        public ResourcesToBeFound[] resourcesToBeFounds;
        public float probability;
        public SpecialObject specialObject;
    }

    [System.Serializable]
    public class OtherPeopleBeFound
    {
        public string Name;
        public string NameCN;
        public string Describe;
        public string DescribeCN;
        /// <summary>
        /// Added to the person's good/evil value by GiveOtherPeople and subtracted by
        /// PlunderOtherPeople.
        /// </summary>
        public int getGoodEvil;
        public ResourcesToBeFound[] resourcesToBeFounds;
        public float probability;
        public SpecialObject specialObject;
    }

    [System.Serializable]
    public class EnemyToBeFound
    {
        public GameObject enmeyObj;
        public float probability;
        /// <summary>
        /// Added to the person's additionalSightDistance and passed to Enemy.InitEnemy as the
        /// starting distance.
        /// </summary>
        public float foundDistance;
        public SpecialObject specialObject;
    }

    [System.Serializable]
    public class Data
    {
        [Tooltip("地图名称")]
        public string Name;
        public string NameCN;

        [Space(10)]
        [Header("仓库")]
        [Tooltip("地图唯一标识")]
        public string MapID;

        /// <summary>
        /// Whole hours that GetLimitTimeFormat shows as HH:00. The time check itself is done by
        /// TimeController.IsRightime.
        /// </summary>
        [Space(10)]
        [Header("限制时间")]
        public int LimitStart;
        public int LimitEnd=24;

        [Space(10)]
        [Tooltip("地图类型")]
        public Map.Type type = Map.Type.Normal;

        [Space(10)]
        [Tooltip("地图说明")]
        public string MapExplain;
        public string MapExplainCN;

        [Space(10)]
        [Tooltip("地图需要的特殊物品")]
        public SpecialObject EspecialObject;

        [Space(10)]
        [Header("探索")]
        [Tooltip("探索地图需要的时间")]
        public float ExploreSpentTime=20;
        [Tooltip("地图冷却需要的时间")]
        public float CoolingTime=30;

        [Space(10)]
        [Tooltip("敌人事件出现几率，和资源事件互斥")]
        public float EnemyProbability=0.5f;
        [Tooltip("危险等级")]
        public int DangerousLevel=1;

        [Space(15)]
        [Header("可以找到的资源")]
        public ResourcesToBeFound[] ResourcesToBeFounds;

        [Space(15)]
        [Header("可以找到的容器")]
        public ContainerBeFound[] ContainerBeFounds;

        [Space(15)]
        [Header("可以找到的幸存者")]
        public OtherPeopleBeFound[] OtherPeopleBeFounds;

        [Space(15)]
        [Header("可以遇到的敌人")]
        public EnemyToBeFound[] EnemysToBeFounds;

        [Space(15)]
        [Header("可以接取的任务")]
        public Task[] Tasks;
    }

    /// <summary>
    /// Scales mapData.ExploreSpentTime in place: by 0.8 in easy mode and by 0.9 otherwise. Because
    /// the field itself is multiplied, each further Start call would shorten it again.
    /// </summary>
    void Start()
    {
        isChinese = LocalizationManager.instance.IsChinese();
        if (DataManager.Instance.IsSimpleGame)
        {
            mapData.ExploreSpentTime *= 0.8f;
        }
        else
        {
            mapData.ExploreSpentTime *= 0.9f;
        }

        if (mapData.type == Type.Hide)
        {
            StartCoroutine(IE_hideMap());
        }

    }

    private Button hideMapBtn;
    /// <summary>
    /// Polls the backpack every 2 seconds for as long as the component runs, making the map button
    /// interactable only while needCount of EspecialObject is held. The third argument is false
    /// here, unlike the consuming checks elsewhere. Hide maps need EspecialObject.specialObj and a
    /// Button on this object.
    /// </summary>
    IEnumerator IE_hideMap()
    {
        hideMapBtn = GetComponent<Button>();
        while (true)
        {
            if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(mapData.EspecialObject.specialObj.GetComponent<BaseObject>().ID,mapData.EspecialObject.needCount, false))
            {
                hideMapBtn.interactable = true;
            }
            else
            {
                hideMapBtn.interactable = false;
            }
            yield return new WaitForSeconds(2.0f);
        }
    }


    [HideInInspector]
    public Status status = Status.Normal;

    /// <summary>
    /// Only a map in Normal status opens the explain panel. Clicks during exploration are ignored,
    /// and during cooldown they only write a debug log.
    /// </summary>
    public void OnMapClick()
    {
        switch (status)
        {
            case Status.Normal:
                UI_GameCanvas.controller.MapExplainPanel.OnOpenMapExplainPanel(this);
                break;
            case Status.Explore:
                break;
            case Status.Cooling:
                Debug.Log("提示地图正在冷却中");
                break;
        }
    }

    /// <summary>
    /// Ensures the container roll happens at most once per run, on the first resource tick, whether
    /// or not a container is found.
    /// </summary>
    private bool isFoundContainerMap = false;
    /// <summary>
    /// The tallies are rebuilt before EnterMap and before the coroutine starts, so every event
    /// indexes a fresh list. New ResourcesToBeFound objects are created so that adding to counts
    /// never changes the entries in mapData.
    /// </summary>
    public void StartExploreMap()
    {
        isFoundContainerMap = false;
        exploreResult = false;
        status = Status.Explore;

        triggerFindresources = new List<ResourcesToBeFound>();
        for (int i = 0; i < mapData.ResourcesToBeFounds.Length; i++)
        {
            ResourcesToBeFound re = new ResourcesToBeFound();
            re.resourceObj = mapData.ResourcesToBeFounds[i].resourceObj;
            re.count = 0;
            triggerFindresources.Add(re);
        }
        triggerEnemys = new List<Enemy>();

        CareerController.Instance.people.EnterMap(this);
        IEExploreMap = StartCoroutine(IE_ExploreMap());

    }
    IEnumerator IE_ExploreMap()
    {
        UI_GameCanvas.controller.ExporePanel.
            AddTiggerEvent(UI_ExplorePanel.LogType.StartEnd,"开始探索地图！","Explore start!");

        // Worked example: a base of 0.5 becomes 0.4 in easy mode, and 0.52 if it is also night
        // (0.4 × 1.3).
        var probability = mapData.EnemyProbability;

        if (DataManager.Instance.IsSimpleGame)
        {
            probability *= 0.8f;
            Debug.Log("Game is Simple");
        }

        if (!TimeController.Instance.IsDaylight())
        {
            probability *= 1.3f;
        }

        Debug.Log("敌人事件几率："+probability);

        var time = mapData.ExploreSpentTime;
        // Time is checked before it is decremented, so a zero or negative ExploreSpentTime ends
        // with no ticks at all.
        while (true)
        {
            if (time <= 0)
            {
                break;
            }
            time -= 0.5f;
            yield return new WaitForSeconds(0.5f);

            Debug.Log("Explore...");

            
            // The roll is drawn from 0 up to a random cap between 0.9 and 1.0, which makes enemies
            // a little more likely than probability alone. With p = 0.5 and a cap of 0.95, the
            // chance is about 0.526. Any p at or above the cap always produces an enemy.
            if (Random.Range(0f, Random.Range(0.9f, 1.0f)) <= probability)
            {
                // ResetFatigue is given 0.05 on enemy ticks and 0.02 on resource ticks.
                CareerController.Instance.people.ResetFatigue(0.05f);
                enemyEvent();
            }
            else
            {
                CareerController.Instance.people.ResetFatigue(0.02f);
                exploreEvent();

                if (!isFoundContainerMap)
                {
                    isFoundContainerMap = true;
                    exploreContainerEvent();
                }
            }
        }
       

        Debug.Log("Explore Finish!");
        // exploreFinish runs before the survivor roll. Status is therefore already Cooling and the
        // enemies are gone, but anything a survivor hands over still goes into
        // triggerFindresources, because a normal finish keeps the whole list.
        exploreFinish(true);
        UI_GameCanvas.controller.ExporePanel.
            AddTiggerEvent(UI_ExplorePanel.LogType.StartEnd,"地图探索完成","Explore finish!");

        exploreOtherPeopleEvent();
    }

   


    /// <summary>
    /// Counts as a failed run: the coroutine stops, exploreResult becomes false and every found
    /// resource is dropped.
    /// </summary>
    public void ExploreFail()
    {
        Debug.Log("Explore Fail!");
        StopCoroutine(IEExploreMap);
        exploreFinish(false);
        UI_GameCanvas.controller.ExporePanel.
            AddTiggerEvent(UI_ExplorePanel.LogType.StartEnd, "你死了，探索失败","You dead explore fail!");
    }
    /// <summary>
    /// Shared by all three ways a run ends. It leaves the map, destroys tracked enemies (the null
    /// check also skips enemies Unity has already destroyed), starts the cooldown and then settles
    /// the resource list before telling the explore panel it is done.
    /// </summary>
    private void exploreFinish(bool result,bool isGetAllFoundResouces = true)
    {
        exploreResult = result;

        CareerController.Instance.people.LeaveMap();

        for (int i = 0; i < triggerEnemys.Count; i++)
        {
            if (triggerEnemys[i]!=null)
            {
                Destroy(triggerEnemys[i].gameObject);
            }
        }
        triggerEnemys.Clear();

        StartCoroutine(IE_CoolingMap());

        if (exploreResult)
        {
            // Partial keep when running away: the entries with a non-zero count are collected, and
            // floor(count × Escape / 10) of them are picked at random without repeats. For
            // example, 5 found items with Escape 3 keep 1, and Escape 10 keeps all 5.
            if (!isGetAllFoundResouces)
            {
                var foundItems = new List<ResourcesToBeFound>();
                for (int i = 0; i < triggerFindresources.Count; i++)
                {
                    if (triggerFindresources[i].count != 0)
                    {
                        foundItems.Add(triggerFindresources[i]);
                    }
                }
                var keepCount = Mathf.FloorToInt(foundItems.Count*CareerController.Instance.people.peopleData.Escape/10);

                var resultList = new List<ResourcesToBeFound>();
                for (int i = 0; i < keepCount; i++)
                {
                    var index = Random.Range(0,foundItems.Count);
                    resultList.Add(foundItems[index]);
                    foundItems.RemoveAt(index);
                }

                triggerFindresources.Clear();
                triggerFindresources = resultList;
            }
        }
        else
        {
            // A failed run keeps nothing.
            triggerFindresources.Clear();
        }

        UI_GameCanvas.controller.ExporePanel.FinishExplore();
    }

    /// <summary>
    /// Running away still counts as success, so cooldown and results work as usual, but
    /// isGetAllFoundResouces false keeps only an Escape-based random share of the found items.
    /// </summary>
    public void ImmediatelyStopExplore()
    {
        Debug.Log("Run Away,Explore Fail!");
        StopCoroutine(IEExploreMap);
        exploreFinish(true,false);
        UI_GameCanvas.controller.ExporePanel.
            AddTiggerEvent(UI_ExplorePanel.LogType.StartEnd, "你仓皇的逃跑了，遗失了部分资源！", "You went away, lost some of the resources!");
    }


    /// <summary>
    /// Enemy entries are tried in order, and the first whose roll passes is handled before the loop
    /// breaks, so earlier entries take priority and later ones only get a chance when earlier rolls
    /// fail. If that enemy needs a missing item, only a "but need" line is logged; isFindObj stays
    /// false, so "nothing found" is logged as well.
    /// </summary>
    void enemyEvent()
    {
        bool isFindObj = false;
        for (int i = 0; i < mapData.EnemysToBeFounds.Length; i++)
        {
            if (Random.Range(0f, 1f) < mapData.EnemysToBeFounds[i].probability)
            {
                var enemy = mapData.EnemysToBeFounds[i];

                if (enemy.specialObject.specialObj != null)
                {
                    var specialId = enemy.specialObject.specialObj.GetComponent<BaseObject>().ID;
                    var specialName = enemy.specialObject.specialObj.GetComponent<BaseObject>().NameEN;
                    var specialNameCN = enemy.specialObject.specialObj.GetComponent<BaseObject>().NameCN;
                    var needCount = enemy.specialObject.needCount;
                    var isReduce = enemy.specialObject.isSpecialObjReduce;

                    if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(specialId, needCount, isReduce))
                    {
                        // The new enemy goes under the explore panel's distance transform. Its
                        // scale is set back to one after reparenting, and it is tracked so that
                        // exploreFinish can destroy it.
                        var go = Instantiate(enemy.enmeyObj);
                        go.transform.SetParent(UI_GameCanvas.controller.ExporePanel.mapDistanceTF);
                        go.transform.localScale = Vector3.one;
                        var goScr = go.GetComponent<Enemy>();
                        goScr.InitEnemy(enemy.foundDistance+CareerController.Instance.people.additionalSightDistance, this,CareerController.Instance.people);
                        triggerEnemys.Add(goScr);

                        if (isReduce)
                        {
                            UI_GameCanvas.controller.ExporePanel.
                                AddTiggerEvent(UI_ExplorePanel.LogType.FindEnemy, "发现：" + enemy.enmeyObj.GetComponent<Enemy>().enemyData.NameCN
                                    + " 并且消耗 " +specialNameCN + "x"+needCount,
                                    "Find:" + enemy.enmeyObj.GetComponent<Enemy>().enemyData.Name+" and consume " 
                                    + specialName +"x" +needCount);
                        }
                        else
                        {
                            UI_GameCanvas.controller.ExporePanel.
                                AddTiggerEvent(UI_ExplorePanel.LogType.FindEnemy, "发现：" + enemy.enmeyObj.GetComponent<Enemy>().enemyData.NameCN, 
                                    "Find:" + enemy.enmeyObj.GetComponent<Enemy>().enemyData.Name);
                        }
                        isFindObj = true;
                    }
                    else
                    {
                        UI_GameCanvas.controller.ExporePanel.
                            AddTiggerEvent(UI_ExplorePanel.LogType.FindEnemy, "发现：" + enemy.enmeyObj.GetComponent<Enemy>().enemyData.NameCN +
                                " 但是需要 " +specialNameCN + "x"+needCount, 
                                "Find:" + enemy.enmeyObj.GetComponent<Enemy>().enemyData.Name + 
                                " but need "+specialName +"x" +needCount);
                    }
                }
                else
                {
                    var go = Instantiate(enemy.enmeyObj);
                    go.transform.SetParent(UI_GameCanvas.controller.ExporePanel.mapDistanceTF);
                    go.transform.localScale = Vector3.one;
                    var goScr = go.GetComponent<Enemy>();
                    goScr.InitEnemy(enemy.foundDistance + CareerController.Instance.people.additionalSightDistance, this, CareerController.Instance.people);
                    triggerEnemys.Add(goScr);

                    UI_GameCanvas.controller.ExporePanel.
                        AddTiggerEvent(UI_ExplorePanel.LogType.FindEnemy, "发现：" + enemy.enmeyObj.GetComponent<Enemy>().enemyData.NameCN,
                            "Find:" + enemy.enmeyObj.GetComponent<Enemy>().enemyData.Name);
                    isFindObj = true;
                }
                break;
            }
        }
        if (isFindObj==false)
        {
            UI_GameCanvas.controller.ExporePanel.
                AddTiggerEvent(UI_ExplorePanel.LogType.NoThink, "什么也没有发现！", "Nothink find!");
        }
    }

    /// <summary>
    /// Each configured resource in turn builds its chance and rolls, and the first success is
    /// handled before the loop breaks. Weapon bonuses add 0.3 first, then the Hospital Treatment
    /// factor and the Lucky factor multiply the result. Example: a base of 0.2 plus the Wood bonus
    /// gives 0.5, and Lucky 2 raises it to 0.6.
    /// </summary>
    void exploreEvent()
    {
        bool isFindObj = false;

        for (int i = 0; i < mapData.ResourcesToBeFounds.Length; i++)
        {
            var probabilitys = mapData.ResourcesToBeFounds[i].probability;

            // A bonus applies when the melee weapon's tag matches the entry's resource ID: Wood,
            // Fish (only on the Rivers map) or MurkyWater. Each match takes one use from the
            // weapon before the roll, even when the roll then fails.
            if (UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.resourceObj != null)
            {
                if (UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.resourceObj.tag == "Wood" &&
                    mapData.ResourcesToBeFounds[i].resourceObj.GetComponent<BaseObject>().ID == "Wood")
                {
                    probabilitys += 0.3f;
                    UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.ReduceItemComplete(1);
                    UI_GameCanvas.controller.ExporePanel.meleeWeapon.UseWeapon(1);
                    Debug.Log("Add Tag Wood Probability");
                }
                else if (mapData.MapID=="Rivers" &&
                    UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.resourceObj.tag == "Fish" &&
                    mapData.ResourcesToBeFounds[i].resourceObj.GetComponent<BaseObject>().ID == "Fish")
                {
                    probabilitys += 0.3f;
                    UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.ReduceItemComplete(1);
                    UI_GameCanvas.controller.ExporePanel.meleeWeapon.UseWeapon(1);
                    Debug.Log("Rivers Add Fish Probability");
                }
                else if (UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.resourceObj.tag == "MurkyWater" &&
                    mapData.ResourcesToBeFounds[i].resourceObj.GetComponent<BaseObject>().ID == "Murky Water Bottle")
                {
                    probabilitys += 0.3f;
                    UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.ReduceItemComplete(1);
                    UI_GameCanvas.controller.ExporePanel.meleeWeapon.UseWeapon(1);
                    Debug.Log("Add Tag MurkyWater Probability");
                }
            }

            // On the Hospital map, entries carrying a Medicine component are multiplied by 1 +
            // Treatment/10. For example, Treatment 5 gives ×1.5.
            if (mapData.MapID == "Hospital"
                && mapData.ResourcesToBeFounds[i].resourceObj.GetComponent<Medicine>()!=null
                && CareerController.Instance.people.peopleData.Treatment>0)
            {
                probabilitys *= 1+(CareerController.Instance.people.peopleData.Treatment/10f);
                Debug.Log("Add Hospital Medicine : "+probabilitys);
            }

            probabilitys *= 1 + (CareerController.Instance.people.peopleData.Lucky / 10f);
            if (Random.Range(0f, 1f) < probabilitys)
            {
                var resource = mapData.ResourcesToBeFounds[i];

                

                if (resource.specialObject.specialObj != null)
                {
                    var specialId = resource.specialObject.specialObj.GetComponent<BaseObject>().ID;
                    var specialName = resource.specialObject.specialObj.GetComponent<BaseObject>().NameEN;
                    var specialNameCN = resource.specialObject.specialObj.GetComponent<BaseObject>().NameCN;
                    var needCount = resource.specialObject.needCount;
                    var isReduce = resource.specialObject.isSpecialObjReduce;

                    if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(specialId,needCount, isReduce))
                    {
                        // The same index i is used here because triggerFindresources was built in
                        // config order.
                        triggerFindresources[i].count += resource.count;
                        if (isReduce)
                        {
                            UI_GameCanvas.controller.ExporePanel.
                                AddTiggerEvent(UI_ExplorePanel.LogType.FindResource,
                                    "发现：" + resource.resourceObj.GetComponent<BaseObject>().NameCN + "x" +
                                        resource.count + " 并且消耗 " +specialNameCN + "x"+needCount,
                                        "Find:" + resource.resourceObj.GetComponent<BaseObject>().NameEN + "x" +
                                        resource.count + " and consume "+specialName +"x"+needCount);
                        }
                        else
                        {
                            UI_GameCanvas.controller.ExporePanel.
                                AddTiggerEvent(UI_ExplorePanel.LogType.FindResource, 
                                    "发现：" + resource.resourceObj.GetComponent<BaseObject>().NameCN + "x" + resource.count,
                                    "Find:" + resource.resourceObj.GetComponent<BaseObject>().NameEN + "x" + resource.count);
                        }

                        isFindObj = true;
                    }
                    else
                    {
                        UI_GameCanvas.controller.ExporePanel.
                            AddTiggerEvent(UI_ExplorePanel.LogType.FindResource, 
                                "发现：" + resource.resourceObj.GetComponent<BaseObject>().NameCN + " 但是需要 "+specialNameCN + "x"+needCount,
                                "Find:" + resource.resourceObj.GetComponent<BaseObject>().NameEN +" but need "+specialName +"x"+needCount);
                    }
                }
                else
                {
                    triggerFindresources[i].count += resource.count;
                    UI_GameCanvas.controller.ExporePanel.
                        AddTiggerEvent(UI_ExplorePanel.LogType.FindResource, 
                            "发现：" + resource.resourceObj.GetComponent<BaseObject>().NameCN + "x" + resource.count,
                            "Find:" + resource.resourceObj.GetComponent<BaseObject>().NameEN + "x" + resource.count);
                    isFindObj = true;
                }
                break;
            }
        }
        // This also fires when a resource was rolled but its required item was missing.
        if (isFindObj==false)
        {
            UI_GameCanvas.controller.ExporePanel.
                AddTiggerEvent(UI_ExplorePanel.LogType.NoThink,"什么也没有发现！", "Nothink find!");
            
        }
    }

    /// <summary>
    /// Runs once per run. The first container that passes its luck-scaled roll is handled and the
    /// loop stops, whether or not that container can be opened. Opening rolls its contents through
    /// openContainerFound.
    /// </summary>
    void exploreContainerEvent()
    {
        for (int i = 0; i < mapData.ContainerBeFounds.Length; i++)
        {
            float probability = mapData.ContainerBeFounds[i].probability;
            probability *= 1 + (CareerController.Instance.people.peopleData.Lucky / 10f);
            if (Random.Range(0f, 1f) < probability)
            {
                var founds = mapData.ContainerBeFounds[i];

                if (founds.specialObject.specialObj != null)
                {
                    var specialId = founds.specialObject.specialObj.GetComponent<BaseObject>().ID;
                    var specialName = founds.specialObject.specialObj.GetComponent<BaseObject>().NameEN;
                    var specialNameCN = founds.specialObject.specialObj.GetComponent<BaseObject>().NameCN;
                    var needCount = founds.specialObject.needCount;
                    var isReduce = founds.specialObject.isSpecialObjReduce;

                    if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(specialId,needCount, isReduce))
                    {
                        if (isReduce)
                        {
                            UI_GameCanvas.controller.ExporePanel.
                                AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound, 
                                    "找到：" + founds.NameCN + " 并且消耗了 "+specialNameCN + "x"+needCount+" 才打开",
                                    "Find:" + founds.Name + " and consume " + specialName +"x" + needCount+" to open");
                        }
                        else
                        {
                            UI_GameCanvas.controller.ExporePanel.
                                AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound, 
                                    "找到：" + founds.NameCN + " 并且使用了 "+specialNameCN + " 才打开",
                                    "Find:" + founds.Name + " and use "+specialName +" to open");
                        }
                        openContainerFound(founds.resourcesToBeFounds);
                    }
                    else
                    {
                        UI_GameCanvas.controller.ExporePanel.
                            AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound, 
                                "找到：" + founds.NameCN + " 但是需要 "+specialNameCN + " 才能打开",
                                "Find:" + founds.Name + " but need "+specialName+ " to open");
                    }
                  
                }
                else
                {
                    UI_GameCanvas.controller.ExporePanel.
                        AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound, 
                            "找到：" + founds.NameCN + " 并打开",
                            "Find:" + founds.Name + " and open");
                    openContainerFound(founds.resourcesToBeFounds);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Rolled once after a normal finish, with the first survivor to pass its roll handled. When
    /// the required item is to be consumed, the outcome is left to GivePanel, which calls back
    /// GiveOtherPeople or PlunderOtherPeople. Otherwise the survivor's resources are rolled at
    /// once.
    /// </summary>
    void exploreOtherPeopleEvent()
    {
        for (int i = 0; i < mapData.OtherPeopleBeFounds.Length; i++)
        {
            var probability = mapData.OtherPeopleBeFounds[i].probability;
            probability *= 1 + (CareerController.Instance.people.peopleData.Lucky / 10f);
            if (Random.Range(0f, 1f) < probability)
            {
                var found = mapData.OtherPeopleBeFounds[i];

                if (found.specialObject.specialObj != null)
                {
                    var specialId = found.specialObject.specialObj.GetComponent<BaseObject>().ID;
                    var specialName = found.specialObject.specialObj.GetComponent<BaseObject>().NameEN;
                    var specialNameCN = found.specialObject.specialObj.GetComponent<BaseObject>().NameCN;
                    var needCount = found.specialObject.needCount;
                    var isReduce = found.specialObject.isSpecialObjReduce;

                    if (isReduce)
                    {
                        UI_GameCanvas.controller.ExporePanel.
                            AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound,
                                "遇见：" + found.NameCN + " 需要 " + specialNameCN + "x" + needCount, 
                                "Meet:" + found.Name + " and need " + specialName + "x" + needCount);

                        UI_GameCanvas.controller.GivePanel.ShowGivePanel(found,this);
                    }
                    else
                    {
                        UI_GameCanvas.controller.ExporePanel.
                            AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound,
                                "遇见：" + found.NameCN + " 查看 " + specialNameCN, 
                                "Meet:" + found.Name + " and check " +specialName);

                        openContainerFound(found.resourcesToBeFounds);
                    }
                   
                }
                else
                {
                    UI_GameCanvas.controller.ExporePanel.
                        AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound, 
                            "遇见：" + found.NameCN,"Meet:"+found.Name);
                    openContainerFound(found.resourcesToBeFounds);
                }
                break;
            }
        }
    }

    /// <summary>
    /// A null argument means the player declined. Otherwise the required item is checked and
    /// consumed (the third argument is true), good/evil rises by getGoodEvil and the survivor's
    /// resources are rolled. The caller is expected to pass a survivor whose
    /// specialObject.specialObj is set, as on the GivePanel path.
    /// </summary>
    public void GiveOtherPeople(OtherPeopleBeFound found)
    {
        if (found!=null)
        {
            var specialId = found.specialObject.specialObj.GetComponent<BaseObject>().ID;
            var specialName = found.specialObject.specialObj.GetComponent<BaseObject>().NameEN;
            var specialNameCN = found.specialObject.specialObj.GetComponent<BaseObject>().NameCN;
            var needCount = found.specialObject.needCount;

            if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(specialId, needCount, true))
            {
                UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound,
                        "给予 " + found.NameCN + " " + specialNameCN + "x" + needCount + " 获得善恶值" + found.getGoodEvil,
                        "Give " + found.Name+" "+specialName + "x" + needCount + " Get good and evil " + found.getGoodEvil);

                CareerController.Instance.people.ResetGoodEvil(found.getGoodEvil);
                openContainerFound(found.resourcesToBeFounds);
            }
            else
            {
                UI_GameCanvas.controller.ExporePanel.
                    AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound,
                        "没有他需要的 " + specialNameCN + "x" + needCount,"Not have he need "+specialName+"x"+needCount);
            }
        }
        else
        {
            UI_GameCanvas.controller.ExporePanel.
                AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound,
                    "你拒绝了他","You turned him down");
        }
    }

    /// <summary>
    /// Good/evil drops by getGoodEvil whatever happens next. The survivor's resources are then
    /// rolled only on a 50% chance.
    /// </summary>
    public void PlunderOtherPeople(OtherPeopleBeFound found)
    {
        UI_GameCanvas.controller.ExporePanel.
            AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound,
                "劫掠 " + found.NameCN + " 减少善恶值" + found.getGoodEvil,
                "Plunder "+found.Name +" Reduce good and evil "+found.getGoodEvil);

        CareerController.Instance.people.ResetGoodEvil(-found.getGoodEvil);

        if (Random.Range(0f, 1f) < 0.5f)
        {
            openContainerFound(found.resourcesToBeFounds);
        }
        else
        {
            UI_GameCanvas.controller.ExporePanel.
                AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound,
                    "劫掠失败，他逃脱了","He escaped by the failure of the looting");
        }
    }

    /// <summary>
    /// Merges into the first existing entry whose resourceObj has the same GameObject name, and
    /// appends a new entry only when none matches. Two different prefabs that share a name
    /// therefore add into one entry.
    /// </summary>
    public void AddResourceToFound(GameObject addFoundObj,float addCount)
    {
        for (int i = 0; i < triggerFindresources.Count; i++)
        {
            if (triggerFindresources[i].resourceObj.name==addFoundObj.name)
            {
                triggerFindresources[i].count += addCount;
                return;
            }
        }

        ResourcesToBeFound addFind = new ResourcesToBeFound();
        addFind.resourceObj = addFoundObj;
        addFind.count = addCount;
        triggerFindresources.Add(addFind);
    }

    /// <summary>
    /// Unlike the event methods, every entry rolls on its own with no break, so one container can
    /// yield several resources or none.
    /// </summary>
    void openContainerFound(ResourcesToBeFound[] founds)
    {
        bool isOpen = false;
        for (int i = 0; i < founds.Length; i++)
        {
            if (Random.Range(0f, 1f) < founds[i].probability)
            {
                var thisFound = founds[i];

                AddResourceToFound(thisFound.resourceObj, thisFound.count);

                UI_GameCanvas.controller.ExporePanel.
                    AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound, 
                        "找到：" + thisFound.resourceObj.GetComponent<BaseObject>().NameCN + "x" + thisFound.count,
                        "Get:" + thisFound.resourceObj.GetComponent<BaseObject>().NameEN + "x" + thisFound.count);
                isOpen = true;
            }
        }
        if (!isOpen)
        {
            UI_GameCanvas.controller.ExporePanel.
                AddTiggerEvent(UI_ExplorePanel.LogType.ContainerFound, 
                    "可惜什么也没有获得！","Unfortunately, nothing was get!");
        }
    }


    /// <summary>
    /// Counts down in 0.5-second steps and updates the label after each wait, so it shows the
    /// remaining time. With CoolingTime 30 it runs 60 ticks, and the first label shows 29.5. Status
    /// returns to Normal only when the loop ends. coolingDownTimeTxt must be assigned.
    /// </summary>
    IEnumerator IE_CoolingMap()
    {
        status = Status.Cooling;

        float time = mapData.CoolingTime;
        while (true)
        {
            if (time <= 0)
            {
                break;
            }
            time -= 0.5f;
            yield return new WaitForSeconds(0.5f);

            coolingDownTimeTxt.text = TimeController.Instance.ToFormatTime(time);
        }

        status = Status.Normal;
        Debug.Log("Cooling Finish");
    }

    /// <summary>
    /// D2 pads each hour to two digits: LimitStart 8 and LimitEnd 24 give "08:00~24:00".
    /// </summary>
    public string GetLimitTimeFormat()
    {
        return string.Format("{0:D2}:00~{1:D2}:00", mapData.LimitStart, mapData.LimitEnd);
    }

    public bool IsRightTimeEnter()
    {
        return TimeController.Instance.IsRightime(this);
    }

    /// <summary>
    /// Starts a cooldown outside the exploration flow. exploreFinish starts its own cooldown
    /// directly.
    /// </summary>
    public void StartCoolingMap()
    {
        StartCoroutine(IE_CoolingMap());
    }

    /// <summary>
    /// Hits every tracked enemy whose distanceToPlayer is at or below range (the bound is
    /// inclusive) with the given weapon type and damage.
    /// </summary>
    public void DamageToRange(float range,float damage,Weapon.Type type)
    {
        for (int i = 0; i < triggerEnemys.Count; i++)
        {
            if (triggerEnemys[i].distanceToPlayer<=range)
            {
                triggerEnemys[i].BeAttacked(type, damage);
            }
        }
    }
}
