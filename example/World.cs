/*
 * Builds a small game world in code by adding components to fresh objects. buildItems must run
 * first: it puts every item object into the items dictionary by ID, and fillObjectLists, recipe,
 * found, task, character and buildWorld all look items up there by string ID, so an ID that is not
 * yet registered throws KeyNotFoundException. The helpers item, food, medicine, equipment and
 * weapon layer components onto one object. map, task and character build scene objects, which
 * buildWorld then wires into the controllers it is given. Pair lists such as recipe needs, task
 * rewards and starting resources are read as an ID string followed by an int count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WeekendStory
{
    /// <summary>The small world: items of every kind, recipes, two characters, one map of each type, weather.</summary>
    public partial class Scene
    {
        /// <summary>
        /// Lookup from item ID to its GameObject. A later item with the same ID replaces the
        /// earlier entry, and fillObjectLists walks every value.
        /// </summary>
        readonly Dictionary<string, GameObject> items = new Dictionary<string, GameObject>();

        /// <summary>
        /// Creates the item's object through Node and fills its BaseObject. A stack above 1 marks
        /// it stackable, so stack 10 gives IsStack true and StackCount 10, while the default of 1
        /// gives false. Every item gets a Sort component, which fillObjectLists relies on.
        /// </summary>
        GameObject item(string id, string en, string cn, Sort.Type sort, float value, float weight, float stack = 1, string tag = "Untagged")
        {
            GameObject g = Node(id, prefabs);
            g.tag = tag;
            var b = g.AddComponent<BaseObject>();
            b.ID = id; b.NameEN = en; b.NameCN = cn; b.Value = value; b.Weight = weight; b.IsStack = stack > 1; b.StackCount = stack;
            g.AddComponent<Sort>().type = sort;
            g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = id };
            items[id] = g;
            return g;
        }

        /// <summary>
        /// Adds Food data to an existing item. produce is what is left afterwards, as Water leaves
        /// the empty bottle. Fatigue is not set here, so it keeps its default.
        /// </summary>
        void food(GameObject g, float hp, float satiety, float thirsty, Food.Type type, GameObject produce = null)
        {
            g.AddComponent<Food>().foodData = new Food.Data { HP = hp, Satiety = satiety, Thirsty = thirsty, type = type, ProduceObject = produce };
        }

        void medicine(GameObject g, float hp, Medicine.Type type)
        {
            g.AddComponent<Medicine>().medicineData = new Medicine.Data { HP = hp, type = type };
        }

        /// <summary>
        /// Adds Equipment data. grid, speed and sight default to 0, so Knapsack passes only grid 4,
        /// and NightGlasses passes zeros up to sight 2.
        /// </summary>
        void equipment(GameObject g, Equipment.Type type, float defense, float warm, int grid = 0, float speed = 0, float sight = 0)
        {
            g.AddComponent<Equipment>().equipmentData = new Equipment.Data { type = type, Defense = defense, Warm = warm, AdditionalGrid = grid, AdditionalMoveSpeed = speed, AdditionalSightDistance = sight };
        }

        /// <summary>
        /// Adds Weapon data. bullet stays null for weapons that use none, which leaves the bullet
        /// line out of GetWeaponData.
        /// </summary>
        void weapon(GameObject g, Weapon.Type type, float attack, float interval, float distance, GameObject bullet = null)
        {
            g.AddComponent<Weapon>().weaponData = new Weapon.Data { type = type, Attack = attack, Interval = interval, Distance = distance, Bullet = bullet };
        }

        void buildItems()
        {
            // The bottle, and later the bullet, are created before the items that refer to them,
            // because food and weapon take the object itself rather than an ID.
            var bottle = item("EmptyBottle", "Empty Bottle", "空瓶", Sort.Type.Other, 0.5f, 0.1f, 10);
            food(item("Apple", "Apple", "苹果", Sort.Type.Food, 2, 0.2f, 10), 2, 15, 5, Food.Type.CanEatRaw);
            food(item("RawMeat", "Raw Meat", "生肉", Sort.Type.Food, 3, 0.5f, 10), 0, 25, 0, Food.Type.NeedCook);
            food(item("Soup", "Meat Soup", "肉汤", Sort.Type.Food, 8, 0.5f, 10), 5, 40, 20, Food.Type.CanEatRaw);
            food(item("Water", "Water", "水", Sort.Type.Drink, 2, 0.5f, 5), 0, 0, 40, Food.Type.CanEatRaw, bottle);
            medicine(item("BloodBag", "Blood Bag", "血包", Sort.Type.Medicine, 10, 0.3f, 5), 30, Medicine.Type.BloodBag);
            medicine(item("ColdMedicine", "Cold Medicine", "感冒药", Sort.Type.Medicine, 6, 0.1f, 5), 5, Medicine.Type.Cold);
            equipment(item("Shoes", "Shoes", "鞋子", Sort.Type.Equipment, 8, 0.8f), Equipment.Type.Shoes, 1, 5, 0, 1);
            equipment(item("Jacket", "Jacket", "夹克", Sort.Type.Equipment, 12, 1.5f), Equipment.Type.Clothes, 5, 36);
            equipment(item("Knapsack", "Knapsack", "背包", Sort.Type.Equipment, 15, 1f), Equipment.Type.Knapsack, 0, 0, 4);
            // Stack 1 keeps the glasses unstackable. The extra argument sets the Night tag.
            equipment(item("NightGlasses", "Night Glasses", "夜视镜", Sort.Type.Equipment, 20, 0.3f, 1, "Night"), Equipment.Type.Eye, 0, 0, 0, 0, 2);
            var bullet = item("Bullet", "Bullet", "子弹", Sort.Type.Other, 1, 0.02f, 50);
            weapon(item("Rifle", "Rifle", "步枪", Sort.Type.Weapon, 40, 4), Weapon.Type.PrimaryWeapon, 40, 1, 5, bullet);
            weapon(item("Axe", "Axe", "斧头", Sort.Type.Weapon, 10, 2, 1, "Wood"), Weapon.Type.MeleeWeapon, 15, 1.5f, 0.8f);
            weapon(item("Grenade", "Grenade", "手雷", Sort.Type.Weapon, 15, 0.5f, 5), Weapon.Type.Throw, 60, 0, 3);
            item("Wood", "Wood", "木头", Sort.Type.Naturals, 1, 1, 20);
            item("Scrap", "Scrap", "废料", Sort.Type.Naturals, 1, 0.5f, 20);
            item("Seed", "Seed", "种子", Sort.Type.Naturals, 1, 0.05f, 20);
            item("CarKey", "Car Key", "车钥匙", Sort.Type.Other, 5, 0.05f);
            item("Fuel", "Fuel", "汽油", Sort.Type.Other, 5, 1, 20);
            item("Amulet", "Amulet", "护身符", Sort.Type.Other, 50, 0.1f);
            item("OldMap", "Old Map", "旧地图", Sort.Type.Other, 10, 0.1f);
            // Radio and RepairKit come after Wood and Scrap because their break-up outputs are
            // looked up in items, and a lookup made earlier would throw.
            var breakUp = item("Radio", "Old Radio", "旧收音机", Sort.Type.Tool, 5, 2, 5).AddComponent<BreakUp>();
            breakUp.limetBreakCount = 1;
            breakUp.breakUseTime = 20;
            // Breaking up one radio gives 2 Scrap and 1 Wood.
            breakUp.breakUpData = new[] { new BreakUp.Data { ProduceObject = items["Scrap"], Count = 2 }, new BreakUp.Data { ProduceObject = items["Wood"], Count = 1 } };
            var kit = item("RepairKit", "Repair Kit", "修理工具", Sort.Type.Tool, 20, 1).AddComponent<BreakUp>();    // wears 10% a repair, so it can be had worn
            kit.limetBreakCount = 1;
            kit.breakUseTime = 10;
            // A repair kit breaks into 2 Scrap, one fewer than the 3 Scrap its recipe costs in
            // buildManual.
            kit.breakUpData = new[] { new BreakUp.Data { ProduceObject = items["Scrap"], Count = 2 } };
        }

        /// <summary>
        /// Replaces all eight category lists on the manager with new lists and sorts every
        /// registered item into the list for its Sort type.
        /// </summary>
        void fillObjectLists(BaseObjectManager objects)
        {
            // Each entry assigns a fresh list to the manager and also keeps it here, so adding to
            // the dictionary's list fills the manager's field. All eight Sort.Type values have a
            // key, so the lookup below cannot miss.
            var lists = new Dictionary<Sort.Type, List<GameObject>>
            {
                { Sort.Type.Food, objects.ObjFoodList = new List<GameObject>() },
                { Sort.Type.Drink, objects.ObjDrinkList = new List<GameObject>() },
                { Sort.Type.Equipment, objects.ObjEquipmentList = new List<GameObject>() },
                { Sort.Type.Weapon, objects.ObjWeaponList = new List<GameObject>() },
                { Sort.Type.Medicine, objects.ObjMedicineList = new List<GameObject>() },
                { Sort.Type.Naturals, objects.ObjNaturalsList = new List<GameObject>() },
                { Sort.Type.Tool, objects.ObjToolList = new List<GameObject>() },
                { Sort.Type.Other, objects.ObjOtherList = new List<GameObject>() }
            };
            // item() always adds a Sort, so every registered item has one to read.
            foreach (GameObject g in items.Values) lists[g.GetComponent<Sort>().type].Add(g);
        }

        /// <summary>
        /// Builds a one-recipe array from ID, count pairs. needs.Length / 2 rounds down, so a
        /// trailing unpaired ID is ignored. Counts must be boxed ints, because the (int) unboxing
        /// cast throws on a float such as 1f. For example, Soup with RawMeat 1 and Water 1 gives
        /// two NeedResources and ProduceCount 1.
        /// </summary>
        ProductionManual.Manual[] recipe(string produce, float count, params object[] needs)
        {
            var resources = new ProductionManual.NeedResource[needs.Length / 2];
            for (int i = 0; i < resources.Length; i++)
                resources[i] = new ProductionManual.NeedResource { NeedObjs = items[(string)needs[i * 2]], NeedCount = (int)needs[i * 2 + 1] };
            return new[] { new ProductionManual.Manual { NeedResources = resources, ProduceObject = items[produce], ProduceCount = count } };
        }

        void buildManual(ProductionManual manual)
        {
            // Every ID used here must already be in items, so this needs buildItems to have run.
            manual.manualFoods = recipe("Soup", 1, "RawMeat", 1, "Water", 1);
            manual.manualEquipments = recipe("Shoes", 1, "Wood", 2, "Scrap", 2);
            manual.manualWeapons = recipe("Axe", 1, "Wood", 2, "Scrap", 2);
            manual.manualMedicines = recipe("ColdMedicine", 1, "Apple", 2);
            // Makes 2 Scrap from 1 Wood.
            manual.manualNaturals = recipe("Scrap", 2, "Wood", 1);
            manual.manualTools = recipe("RepairKit", 1, "Scrap", 3);
        }

        void buildWeather(WeatherController weather)
        {
            // Starting day 80 lies between Spring's MinDay 0 and MaxDay 91.
            weather.startDayInYearIndex = 80;
            weather.DayInYear = 365;
            // Each season's MaxDay equals the next season's MinDay, so the four ranges meet
            // without gaps from 0 up to DayInYear 365.
            weather.weatherData = new[]
            {
                new WeatherController.Weather { Name = "Spring", NameCN = "春", Temperature = 15, FloatingDegree = 3, MinDay = 0, MaxDay = 91 },
                new WeatherController.Weather { Name = "Summer", NameCN = "夏", Temperature = 28, FloatingDegree = 3, MinDay = 91, MaxDay = 182 },
                new WeatherController.Weather { Name = "Autumn", NameCN = "秋", Temperature = 16, FloatingDegree = 3, MinDay = 182, MaxDay = 273 },
                new WeatherController.Weather { Name = "Winter", NameCN = "冬", Temperature = 0, FloatingDegree = 3, MinDay = 273, MaxDay = 365 }
            };
            // The keyframes sit on the same day boundaries as the seasons, with values from 6 to
            // 30.
            weather.curve = new AnimationCurve(new Keyframe(0, 8), new Keyframe(91, 18), new Keyframe(182, 30), new Keyframe(273, 16), new Keyframe(365, 6));
        }

        /// <summary>
        /// Builds a resource entry for a map. The ID must be registered, or the lookup throws.
        /// </summary>
        Map.ResourcesToBeFound found(string id, float count, float probability)
        {
            return new Map.ResourcesToBeFound { resourceObj = items[id], count = count, probability = probability };
        }

        /// <summary>
        /// Creates a clickable map button through Btn at the given local position and gives it a
        /// new mapData. Callers set further mapData fields on the returned map after this call.
        /// </summary>
        Map map(string id, string en, string cn, Map.Type type, float x, float y, string explain, string explainCN)
        {
            Button b = Btn(mapContent, id, null);
            var m = b.gameObject.AddComponent<Map>();
            // The button's click goes to the map's own handler.
            b.onClick.AddListener(m.OnMapClick);
            m.transform.localPosition = new Vector3(x, y, 0);
            m.mapData = new Map.Data { MapID = id, Name = en, NameCN = cn, type = type, MapExplain = explain, MapExplainCN = explainCN };
            m.coolingDownTimeTxt = Label(b.transform, "Cooling");
            return m;
        }

        /// <summary>
        /// Creates a task with one target and reads its rewards as ID, count pairs, the same way
        /// recipe reads its needs. Firewood, for example, gets Knapsack 1 and Bullet 10.
        /// </summary>
        Task task(string id, Task.Type type, string en, string cn, string describe, string describeCN, int goodEvil, GameObject target, float targetCount, params object[] rewards)
        {
            var t = Node(id, prefabs).AddComponent<Task>();
            t.taskData = new Task.Data { TaskID = id, type = type, Name = en, NameCN = cn, Describe = describe, DescribeCN = describeCN, GoodEvilValue = goodEvil };
            t.taskData.Targets = new[] { new Task.TaskTarget { TargetObj = target, TargetCount = targetCount } };
            t.taskData.Rewards = new Task.TaskReward[rewards.Length / 2];
            for (int i = 0; i < t.taskData.Rewards.Length; i++)
                t.taskData.Rewards[i] = new Task.TaskReward { RewardObj = items[(string)rewards[i * 2]], RewardCount = (int)rewards[i * 2 + 1] };
            return t;
        }

        /// <summary>
        /// Creates a character through Node with mapContent, giving it People data, an AudioSource
        /// and starting resources read from ID, count pairs. Survivor's 16 arguments become 8
        /// entries.
        /// </summary>
        GameObject character(string name, People.Data data, params object[] start)
        {
            GameObject g = Node(name, mapContent, false);
            g.AddComponent<People>().peopleData = data;
            g.AddComponent<AudioSource>();
            var init = g.AddComponent<InitResource>();
            init.dataInitResources = new InitResource.Data[start.Length / 2];
            for (int i = 0; i < init.dataInitResources.Length; i++)
                init.dataInitResources[i] = new InitResource.Data { resourceObj = items[(string)start[i * 2]], count = (int)start[i * 2 + 1] };
            return g;
        }

        /// <summary>
        /// Wires maps, tasks, farm plots, the vehicle and the characters into the given
        /// controllers. Every items lookup here needs buildItems to have run.
        /// </summary>
        void buildWorld(TaskController tasks, PlateController plates, VehicleController vehicles, CareerController career)
        {
            // The zombie template is created first because the forest's enemy list refers to it.
            var zombie = Node("Zombie", prefabs).AddComponent<Enemy>();
            // When it dies, the zombie drops 5 bullets with probability 0.5.
            zombie.enemyData = new Enemy.Data
            {
                Name = "Zombie", NameCN = "僵尸", HP = 40, Attack = 10, AttackInterval = 2, AttackDistance = 0.6f, MoveSpeed = 0.5f, PeopleAdditionalProbability = 0.1f,
                Drops = new[] { new Enemy.DropResource { DropObj = items["Bullet"], DropCount = 5, Probability = 0.5f } }
            };

            Map home = map("Home", "Home", "家", Map.Type.CanUse, 1, 1, "Your shelter. Store things in the warehouse and extend it.", "你的住所。可以在仓库存放物品并扩建。");
            // Two extension levels: 4 grids for 1 Wood, then 8 grids for 3 Wood and 2 Scrap.
            home.gameObject.AddComponent<ExtendHouse>().extendHouseDatas = new[]
            {
                new ExtendHouse.Data { GridCount = 4, NeedDatas = new[] { new ExtendHouse.NeedData { NeedResources = items["Wood"], NeedCount = 1 } } },
                new ExtendHouse.Data { GridCount = 8, NeedDatas = new[] { new ExtendHouse.NeedData { NeedResources = items["Wood"], NeedCount = 3 }, new ExtendHouse.NeedData { NeedResources = items["Scrap"], NeedCount = 2 } } }
            };

            Map forest = map("Forest", "Forest", "森林", Map.Type.Normal, 4, 1, "Wood, food and danger.", "木头、食物和危险。");
            forest.mapData.LimitStart = 0;
            forest.mapData.LimitEnd = 22;
            forest.mapData.EnemyProbability = 0.1f;
            forest.mapData.ResourcesToBeFounds = new[] { found("Wood", 2, 0.5f), found("Apple", 2, 0.4f), found("RawMeat", 1, 0.3f) };
            forest.mapData.ContainerBeFounds = new[] { new Map.ContainerBeFound { Name = "Box", NameCN = "箱子", probability = 0.8f, resourcesToBeFounds = new[] { found("Bullet", 10, 0.8f), found("BloodBag", 1, 0.5f), found("OldMap", 1, 0.5f) } } };
            forest.mapData.OtherPeopleBeFounds = new[]
            {
                new Map.OtherPeopleBeFound
                {
                    // The stranger always appears. He needs one Apple, which is marked to be
                    // consumed, and carries getGoodEvil 5.
                    Name = "Stranger", NameCN = "陌生人", Describe = "He asks for an apple.", DescribeCN = "他想要一个苹果。", getGoodEvil = 5, probability = 1f,
                    resourcesToBeFounds = new[] { found("Seed", 2, 1f), found("Scrap", 2, 0.5f) },
                    specialObject = new Map.SpecialObject { specialObj = items["Apple"], needCount = 1, isSpecialObjReduce = true }
                }
            };
            // The entry holds the zombie's GameObject, not its Enemy component.
            forest.mapData.EnemysToBeFounds = new[] { new Map.EnemyToBeFound { enmeyObj = zombie.gameObject, probability = 0.5f, foundDistance = 3 } };

            Map market = map("Market", "Market", "市场", Map.Type.Market, 1, 4, "Swap your things for the trader's goods.", "用你的物品交换商人的货物。");
            market.mapData.CoolingTime = 60;
            market.mapData.ResourcesToBeFounds = new[] { found("Bullet", 10, 1f), found("BloodBag", 1, 1f), found("Jacket", 1, 1f) };

            Map camp = map("Camp", "Camp", "营地", Map.Type.Task, -2, 1, "People here need help.", "这里的人需要帮助。");
            camp.mapData.Tasks = new[]
            {
                task("Firewood", Task.Type.Collect, "Firewood", "柴火", "Bring two pieces of wood.", "带来两个木头。", 0, items["Wood"], 2, "Knapsack", 1, "Bullet", 10),
                task("Medic", Task.Type.Collect, "Medic", "医疗", "Bring a blood bag. Only for the good.", "带来一个血包。只给善良的人。", 10, items["BloodBag"], 1, "Amulet", 1)
            };
            // allTasksList is a new list copied from the camp's task array.
            tasks.allTasksList = new List<Task>(camp.mapData.Tasks);

            // The farm map needs no further setup here. Its plots are configured on
            // plates.farmlandDatas.
            map("Farm", "Farm", "农场", Map.Type.Plant, 1, -2, "Plant seeds and harvest.", "播种和收获。");
            // One plot: plant 1 Seed, and harvest 4 Apples once UseTime 60 has passed.
            plates.farmlandDatas = new[]
            {
                new PlateController.Plate { ID = "AppleTree", Name = "Apple Tree", NameCN = "苹果树", UseTime = 60, SpecialConsume = 0,
                    Needs = new[] { new PlateController.NeedResources { NeedObj = items["Seed"], NeedCount = 1 } },
                    Harvest = new PlateController.HarvestResources { HarvestObj = items["Apple"], HarvestCount = 4 } }
            };

            map("Airdrop", "Airdrop", "空投点", Map.Type.Supply, 4, 4, "Supplies are dropped here.", "这里会空投补给。");
            map("Shop", "Shop", "商店", Map.Type.IAP, -2, 4, "Buy supply packs.", "购买补给包。");

            Map car = map("Car", "Car", "汽车", Map.Type.CanUseMove, 1, 2.5f, "An old car. Needs its key and fuel.", "一辆旧车，需要钥匙和汽油。");
            // The car needs the CarKey and burns Fuel, and Survivor starts with both.
            car.mapData.EspecialObject = new Map.SpecialObject { specialObj = items["CarKey"], needCount = 1 };
            car.gameObject.AddComponent<Vehicle>().vehicleData = new Vehicle.Data { Weight = 200, GridCount = 4, MoveSpeed = 20, FuelConsumption = 1, GasObj = items["Fuel"] };
            vehicles.vehicleMaps = new[] { car };

            // The bunker's special object is the OldMap, which the forest box can contain.
            Map bunker = map("Bunker", "Bunker", "地堡", Map.Type.Hide, -2, -2, "A hidden bunker. Only an old map shows the way.", "隐藏的地堡，只有旧地图能指路。");
            bunker.mapData.EspecialObject = new Map.SpecialObject { specialObj = items["OldMap"], needCount = 1 };
            bunker.mapData.EnemyProbability = 0;
            bunker.mapData.ResourcesToBeFounds = new[] { found("NightGlasses", 1, 0.5f), found("Amulet", 1, 0.3f) };

            // The career list offers both characters. Their counts are ints, as character's
            // unboxing requires.
            career.characterObjs = new[]
            {
                character("Survivor", new People.Data { Cooking = 1, Firearms = 2, Lucky = 2, BackpackCount = 8 },
                    "Apple", 3, "Water", 2, "RawMeat", 1, "Rifle", 1, "Bullet", 20, "Wood", 4, "CarKey", 1, "Fuel", 5),
                character("Doctor", new People.Data { Treatment = 2, Make = 5, Break = 5, BackpackCount = 8 },
                    "BloodBag", 2, "ColdMedicine", 1, "Amulet", 1, "Axe", 1, "Seed", 2, "RepairKit", 1, "Radio", 2, "Grenade", 2)
            };
        }
    }
}
