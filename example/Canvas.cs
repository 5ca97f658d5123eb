/*
 * Builds the game canvas in code. buildCanvas creates the UI_GameCanvas and stores it in c. Each
 * build method then adds one panel under it, fills the panel's fields with the labels, images,
 * item cells and buttons it makes, and wires those buttons to handlers. Order matters: c must
 * exist before any panel method runs, and mapContent before the map panel parents its flag under
 * it. The extend panel is built before the found panel that opens it. Texts that depend on
 * language are picked once, at build time, through L from the current UI culture.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace WeekendStory
{
    /// <summary>The canvas: every panel with the fields its code reads, each button wired to its handler.</summary>
    public partial class Scene
    {
        /// <summary>
        /// The map scroll view's content transform. buildCanvas sets it before buildMapPanel reads
        /// it, and the map panel's target flag is parented under it so the flag scrolls with the
        /// map.
        /// </summary>
        Transform mapContent;

        /// <summary>A text fixed in the scene, in the system's language.</summary>
        static T L<T>(T en, T cn)
        {
            // Picks by the current UI culture's two-letter code. Under "zh" it returns the second
            // argument, and under any other culture the first; so L("Game Over", …) gives "Game
            // Over" for an English or French culture.
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? cn : en;
        }

        /// <summary>Of a pair of texts that the game fills in both languages, the other language's is held inactive, as in a one-language build.</summary>
        static void OneLanguage(Text en, Text cn)
        {
            // Calling L with the pair reversed returns the text of the language not in use. Under
            // "zh" that is en, so the English label is hidden; under any other culture the Chinese
            // one is hidden.
            L(cn, en).gameObject.SetActive(false);
        }

        /// <summary>
        /// Called from the Scene constructor after the managers exist and before the steps that
        /// read the canvas, such as the version label and iapBuyBtn.
        /// </summary>
        void buildCanvas()
        {
            // c is assigned first because every build method below reads or writes panel fields
            // through it.
            c = Add<UI_GameCanvas>(root.transform, "Canvas");
            Transform t = c.transform;
            c.runSound = Clip("Run");
            c.vechileSound = Clip("Vehicle");

            c.mapMove = Add<ScrollRect>(t, "Map");
            // Node always creates a RectTransform, so the content's transform can be cast to
            // RectTransform for mapRectTF.
            mapContent = Node("Content", c.mapMove.transform).transform;
            c.mapRectTF = (RectTransform)mapContent;

            buildTop(t);
            // StopLocate and StopMove are created inactive, so at start only Locate, Vehicle, Bag,
            // Work, Tasks and Help are shown.
            c.locationBtnObj = Btn(t, "Locate", c.OnLocationClick).gameObject;
            c.stopLocationBtnObj = Btn(t, "StopLocate", c.OnStopLocationClick, false).gameObject;
            c.vehivleBtn = Btn(t, "Vehicle", c.OnOpenVehicleClick);
            c.stopMoveBtnObj = Btn(t, "StopMove", c.OnStopPeopleMove, false).gameObject;
            // These go through lambdas so the panel is read from c at click time. A method group
            // such as c.EquipmentPanel.OnOpenEquipmentPanel would read the field now, before the
            // panel methods further down have set it.
            Btn(t, "Bag", () => c.EquipmentPanel.OnOpenEquipmentPanel());
            // One click first shows the black overlay and then opens the work panel, in that
            // order.
            Btn(t, "Work", () => { c.OnOpenBlackPanel(); c.WorkPanel.OnOpenWorkPanel(); });
            Btn(t, "Tasks", () => c.TaskPanel.OnTaskOpenClick());
            Btn(t, "Help", () => c.TeachingPanel.OnShowTeachingPanel(false));

            // Three overlay nodes start hidden; the canvas gets their GameObjects to show and
            // hide.
            c.blackPanel = Node("Black", t, false);
            c.blackCtrlPanel = Node("BlackCtrl", t, false);
            c.blackGameCtrlPanel = Node("BlackGameCtrl", t, false);

            buildCharacterPanel(t);
            buildEquipmentPanel(t);
            buildBackpackPanel(t);
            buildMapPanel(t);
            buildExplorePanel(t);
            // The extend panel is not put in a canvas field here; it is returned so
            // buildFoundPanel can wire its Extend button to it.
            var extend = buildExtendPanel(t);
            buildFoundPanel(t, extend);
            buildBreakUpPanel(t);
            buildTaskPanel(t);
            buildWorkPanel(t);
            buildPlatePanel(t);
            buildSupplyPanel(t);
            buildShopPanel(t);

            // Less and More pass -1 and +1 to the same OnChangeSplitCount handler.
            var split = c.SplitPanel = Panel<UI_SplitPanel>(t, "SplitPanel");
            split.splitCountTxt = Label(split.transform, "Count");
            split.reduceCountBtn = Btn(split.transform, "Less", () => split.OnChangeSplitCount(-1));
            split.addCountBtn = Btn(split.transform, "More", () => split.OnChangeSplitCount(1));
            Btn(split.transform, "Split", split.OnConfirmSplitClick);
            Btn(split.transform, "Close", split.OnCloseSplitPanel);

            var give = c.GivePanel = Panel<UI_GivePanel>(t, "GivePanel");
            give.describeTxt = Label(give.transform, "Describe");
            give.downTimeImg = Picture(give.transform, "DownTime");
            Btn(give.transform, "Yes", give.OnYesClick);
            Btn(give.transform, "No", give.OnNoClick);
            Btn(give.transform, "Plunder", give.OnPlunderClick);

            var teach = c.TeachingPanel = Panel<UI_TeachingPanel>(t, "TeachingPanel");
            // The help text is chosen once through L, so it stays in the language the culture had
            // when the scene was built.
            Label(teach.transform, "Text", L("Explore places for food and water, craft, trade, and survive as many days as you can.", "探索地点寻找食物和水，制作，交易，尽可能多地生存下去。"));
            teach.panelScrollbar = Add<Scrollbar>(teach.transform, "Scrollbar");
            teach.closeBtnObj = Btn(teach.transform, "Close", teach.OnCloseClick).gameObject;
            teach.startBtnObj = Btn(teach.transform, "Start", teach.OnStartGameClick).gameObject;

            var over = c.OverPanel = Panel<UI_OverPanel>(t, "OverPanel");
            Label(over.transform, "Title", L("Game Over", "游戏结束"));
            over.survivalDayTxt = Label(over.transform, "Days");

            var click = c.ClickPanel = Panel<UI_ClickContinue>(t, "ClickPanel");
            // The Button goes on the panel object itself, so a click anywhere on the panel calls
            // OnClosePausePanel.
            click.gameObject.AddComponent<Button>().onClick.AddListener(click.OnClosePausePanel);
            click.showTxt = Label(click.transform, "Text");

            // Each Prompt is a hidden node holding a fixed text; the canvas keeps only the node
            // and toggles it.
            c.noCtrlPrompt = Prompt(t, "NoCtrlPrompt", L("Can't do that now", "现在不能进行该操作"));
            c.playerStatePrompt = Prompt(t, "PlayerStatePrompt", L("You are in a bad state!", "你的状态很差！"));
            c.noAdsStatePrompt = Prompt(t, "NoAdsPrompt", L("No ad available", "暂无广告"));
            c.useResurrectionPrompt = Prompt(t, "ResurrectionPrompt", L("You were brought back to life", "你复活了"));
            c.noGasPrompt = Prompt(t, "NoGasPrompt", L("Out of fuel", "没有汽油了"));
            // Built by hand rather than through Prompt because its text is set at run time, so its
            // label has to be kept in brokenPromptTxt.
            c.brokenPrompt = Node("BrokenPrompt", t, false);
            c.brokenPromptTxt = Label(c.brokenPrompt.transform, "Text");
            c.IAPFailPrompt = Prompt(t, "IAPFailPrompt", L("Purchase failed", "购买失败"));
            c.putKeyVehiclePrompt = Prompt(t, "PutKeyVehiclePrompt", L("You need the key", "需要车钥匙"));
        }

        /// <summary>
        /// Builds the status bar; unlike most panels it is created active.
        /// </summary>
        void buildTop(Transform t)
        {
            var top = c.TopPanel = Panel<UI_TopPanel>(t, "Top", true);
            Transform p = top.transform;
            // The Image sits on the panel object itself and is handed over as topPanelImg along
            // with the four colours below.
            top.topPanelImg = top.gameObject.AddComponent<Image>();
            top.initColor = new Color(0.2f, 0.2f, 0.2f);
            top.exploreColor = new Color(0.5f, 0.25f, 0.1f);
            top.nightDayColor = new Color(0.1f, 0.1f, 0.4f);
            top.daytimeDayColor = new Color(1f, 0.9f, 0.5f);
            Image[] bars = new Image[4];
            Text[] values = new Text[4];
            string[] names = { "HP", "Satiety", "Thirsty", "Fatigue" };
            for (int i = 0; i < 4; i++)
            {
                // index copies i on each pass. A for loop has one shared i that the lambdas would
                // capture, so without the copy every bar would call OnShowValueClick(4).
                int index = i;
                Button bar = Btn(p, names[i], () => top.OnShowValueClick(index));
                // Each stat is a button whose own Image is its bar; its value text is a child
                // named Value.
                bars[i] = bar.gameObject.AddComponent<Image>();
                values[i] = Label(bar.transform, "Value");
            }
            // The arrays are unpacked in the order of names: index 0 is HP, 1 Satiety, 2 Thirsty
            // and 3 Fatigue. That is the same index a click on the bar reports.
            top.HPImage = bars[0]; top.satietyImage = bars[1]; top.thirstyImage = bars[2]; top.fatigueImage = bars[3];
            top.HPText = values[0]; top.satietyText = values[1]; top.thirstyText = values[2]; top.fatigueText = values[3];
            top.dayTxt = Label(p, "Day");
            top.timeTxt = Label(p, "Time");
            top.timeImg = Picture(p, "Clock");
            top.weatherTxt = Label(p, "Weather");
            top.additionalStatusTxt = Label(p, "Status");
        }

        void buildCharacterPanel(Transform t)
        {
            var cp = c.CharacterPanel = Panel<UI_CharacterPanel>(t, "CharacterPanel", true);
            Transform p = cp.transform;
            // Both toggles join one ToggleGroup, so turning one on turns the other off; Survivor
            // starts on.
            var group = Add<ToggleGroup>(p, "Characters");
            cp.characterToggles = new[] { Check(group.transform, "Survivor", true), Check(group.transform, "Doctor", false) };
            foreach (Toggle toggle in cp.characterToggles)
            {
                toggle.group = group;
                // The listener ignores the new value and calls OnChangeCharacter on every change
                // of either toggle.
                toggle.onValueChanged.AddListener(on => cp.OnChangeCharacter());
            }
            // describes and describeCNs line up with characterToggles by index. The labels start
            // with entry 0 to match Survivor being on.
            cp.describes = new[] { "A tough survivor who cooks well and shoots straight.", "A doctor who knows medicine and machines." };
            cp.describeCNs = new[] { "坚强的幸存者，擅长烹饪和射击。", "懂医术和机械的医生。" };
            cp.characterDescribeTxt = Label(p, "Describe", cp.describes[0]);
            cp.characterDescribeCNTxt = Label(p, "DescribeCN", cp.describeCNs[0]);
            // Both description labels are built, and only the one in the culture's language stays
            // active.
            OneLanguage(cp.characterDescribeTxt, cp.characterDescribeCNTxt);
            cp.nameIF = Add<InputField>(p, "Name");
            cp.simpleToggle = Check(p, "Simple", false);
            cp.openGameDescriptionToggle = Check(p, "Tutorial", false);
            Btn(p, "Start", cp.OnStartNewGame);
        }

        void buildEquipmentPanel(Transform t)
        {
            var ep = c.EquipmentPanel = Panel<UI_EquipmentPanel>(t, "EquipmentPanel", true);
            Transform p = ep.transform;
            ep.nameTxt = Label(p, "Name");
            // Shared by every slot as its long-press action. It reads the slot's Item and shows
            // info only when resourceObj is set, so holding an empty slot does nothing.
            Action<GameObject> info = g => { if (g.GetComponent<Item>().resourceObj != null) ep.ShowItemInfo(g.GetComponent<Item>()); };
            // Equipment slots are not drag-drop and have no click action, only the long press.
            ep.HatItem = Cell(p, "Hat", false, null, info);
            ep.ClothesItem = Cell(p, "Clothes", false, null, info);
            ep.TrousersItem = Cell(p, "Trousers", false, null, info);
            ep.ShoesItem = Cell(p, "Shoes", false, null, info);
            ep.BodyArmorItem = Cell(p, "BodyArmor", false, null, info);
            ep.KnapsackItem = Cell(p, "Knapsack", false, null, info);
            ep.EyeItem = Cell(p, "Eye", false, null, info);
            ep.PrimaryWeapon = Cell(p, "PrimaryWeapon", false, null, info);
            ep.SecondWeapon = Cell(p, "SecondWeapon", false, null, info);
            ep.MeleeWeapon = Cell(p, "MeleeWeapon", false, null, info);
            ep.attackTxt = Label(p, "Attack");
            ep.defenseTxt = Label(p, "Defense");
            ep.moveSpeedTxt = Label(p, "Speed");
            ep.goodEvilTxt = Label(p, "GoodEvil");
            ep.itemInfoObj = Info(p, ep.HideItemInfoPanel, out ep.itemInfoTxt, out Text unused);
            Btn(p, "Close", () => ep.OnCloseEquipmentPanel(true));
        }

        void buildBackpackPanel(Transform t)
        {
            var bp = c.BackpackPanel = Panel<UI_BackpackPanel>(t, "BackpackPanel", true);
            Transform p = bp.transform;
            bp.weightTxt = Label(p, "Weight");
            // Twelve drag-drop cells under Grid. A tap goes to OnItemClick and a long press to
            // OnItemLongClick, each given the cell's GameObject.
            bp.items = Cells(Node("Grid", p).transform, 12, true, bp.OnItemClick, bp.OnItemLongClick);
            bp.selectFlagObj = Node("Selected", p, false);
            bp.selectItemResourceDescribe = Label(p, "SelectName");
            bp.selectItemWeightTxt = Label(p, "SelectWeight");
            bp.useBtn = Btn(p, "Use", bp.OnUseClick);
            // The Use button carries labels in both languages; OneLanguage then hides the one not
            // in use.
            bp.useButtonTxt = Label(bp.useBtn.transform, "Text");
            bp.useButtonCNTxt = Label(bp.useBtn.transform, "TextCN");
            OneLanguage(bp.useButtonTxt, bp.useButtonCNTxt);
            bp.splitBtn = Btn(p, "Split", bp.OnSplitClick);
            bp.breakUpBtn = Btn(p, "BreakUp", bp.OnBreakUpClick);
            bp.repairBtn = Btn(p, "Repair", bp.OnRepairClick);
            Btn(p, "Delete", bp.OnDeleteClick);
            Btn(p, "Sort", bp.OnOneKeySortingClick);
            // The repairing state starts hidden and holds the progress image and a Stop button.
            bp.repairState = Node("Repairing", p, false);
            bp.repairDownTimeImg = Picture(bp.repairState.transform, "Progress");
            Btn(bp.repairState.transform, "Stop", bp.OnStopRepairClick);
            bp.itemInfoObj = Info(p, bp.HideItemInfoPanel, out bp.itemInfoTxt, out bp.itemInfoCNTxt);
            bp.confirmDeleteObj = Node("ConfirmDelete", p, false);
            // The delete confirmation shows the chosen item in its own non-drag cell.
            bp.confirmDeleteItem = Cell(bp.confirmDeleteObj.transform, "Item", false);
            Btn(bp.confirmDeleteObj.transform, "Yes", bp.OnConfirmDeleteClick);
            Btn(bp.confirmDeleteObj.transform, "No", bp.OnCloseConfirmDeletePanelClick);
            bp.soundAudio = bp.gameObject.AddComponent<AudioSource>();
            // Six clips, which Clips names Sound0 to Sound5.
            bp.sounds = Clips(6);
            // These lookups need items filled already; the constructor calls buildItems before
            // buildCanvas.
            bp.repairObj = items["RepairKit"];
            bp.resurrectionObj = items["Amulet"];
        }

        void buildMapPanel(Transform t)
        {
            // Like every panel built through Panel without a third argument, the map panel starts
            // hidden.
            var mp = c.MapExplainPanel = Panel<UI_MapExplainPanel>(t, "MapPanel");
            Transform p = mp.transform;
            mp.mapNameTxt = Label(p, "Name");
            mp.mapExplainTxt = Label(p, "Explain");
            mp.limitTimeTxt = Label(p, "OpenHours");
            mp.arrivalTimeTxt = Label(p, "TravelTime");
            mp.goBtn = Btn(p, "Go", mp.OnGoClick);
            mp.operationBtn = Btn(p, "Operation", mp.OnOperationClick);
            // The operation button's caption is its child Text, so the panel can rename the
            // button.
            mp.operationTxt = Label(mp.operationBtn.transform, "Text");
            mp.notOpenTimePrompt = Prompt(p, "NotOpenTime", L("Not open at this hour", "现在不开放"));
            Btn(p, "Close", mp.OnCloseMapExplainPanel);
            // The flag hangs under the map content, not the panel, so it moves with the scrolled
            // map. This needs mapContent, which buildCanvas sets before calling here.
            mp.targetFlagObj = Node("TargetFlag", mapContent, false);
        }

        /// <summary>
        /// Builds one weapon slot for the explore panel. bullets decides whether a bullet count
        /// label is added, so the melee slot's weaponBulletCountTxt is left unset.
        /// </summary>
        UI_ExploreWeapon weaponShow(Transform parent, string name, bool bullets)
        {
            var w = Add<UI_ExploreWeapon>(parent, name);
            // The listener ignores the toggle's value and calls OnUseChangeClick.
            w.weaponToggle = Check(w.transform, "Use", false, on => w.OnUseChangeClick());
            w.weaponShowImg = Picture(w.transform, "Icon");
            w.weaponCompleteImg = Picture(w.transform, "Complete");
            if (bullets) w.weaponBulletCountTxt = Label(w.transform, "Bullets");
            return w;
        }

        void buildExplorePanel(Transform t)
        {
            var xp = c.ExporePanel = Panel<UI_ExplorePanel>(t, "ExplorePanel");
            Transform p = xp.transform;
            xp.exploreMapNameTxt = Label(p, "MapName");
            xp.exploreDownTimeTxt = Label(p, "DownTime");
            xp.leaveExploreBtn = Btn(p, "Leave", xp.OnCloseExplorePanel);
            xp.escapeBtn = Btn(p, "Escape", xp.OnEscapeStopExplore);
            xp.reduceHPObj = Prompt(p, "ReduceHP", "-HP");
            xp.primaryWeapon = weaponShow(p, "Primary", true);
            xp.secondWeapon = weaponShow(p, "Second", true);
            xp.meleeWeapon = weaponShow(p, "Melee", false);
            // The panel's three toggles are the same Toggle objects the weapon slots hold, so both
            // refer to one state.
            xp.isPrimaryWeaponToggle = xp.primaryWeapon.weaponToggle;
            xp.isSecondWeaponToggle = xp.secondWeapon.weaponToggle;
            xp.isMeleeWeaponToggle = xp.meleeWeapon.weaponToggle;
            // Medicine and Throw are buttons whose icon and count are children of the button
            // itself.
            Button medicine = Btn(p, "Medicine", xp.OnUseMedicineClick);
            xp.medicineShowImage = Picture(medicine.transform, "Icon");
            xp.medicineCountTxt = Label(medicine.transform, "Count");
            Button throwing = Btn(p, "Throw", xp.OnUseThrowWeaponClick);
            xp.throwShowImage = Picture(throwing.transform, "Icon");
            xp.throwCountTxt = Label(throwing.transform, "Count");
            xp.mapDistanceTF = Node("Distance", p).transform;
            xp.exploreEventLogTxt = Label(p, "Log");
            xp.exploreEventLogCNTxt = Label(p, "LogCN");
            // One LogData per LogType value, in the order Enum.GetValues gives (ascending by
            // value). The colour shifts with the index: index 0 gives (1, 1, 0.5) and index 2
            // gives (1, 0.84, 0.6).
            Array types = Enum.GetValues(typeof(UI_ExplorePanel.LogType));
            xp.logDatas = new UI_ExplorePanel.LogData[types.Length];
            for (int i = 0; i < types.Length; i++)
                xp.logDatas[i] = new UI_ExplorePanel.LogData { type = (UI_ExplorePanel.LogType)types.GetValue(i), LogColor = new Color(1f, 1f - i * 0.08f, 0.5f + i * 0.05f) };
            xp.soundAudio = xp.gameObject.AddComponent<AudioSource>();
        }

        UI_ExtendPanel buildExtendPanel(Transform t)
        {
            var ex = Panel<UI_ExtendPanel>(t, "ExtendPanel");
            Transform p = ex.transform;
            ex.gridCountTxt = Label(p, "GridCount");
            // Three non-drag cells for the resources an extension needs.
            ex.needItems = Cells(Node("Needs", p).transform, 3, false);
            ex.noResourceToExtendObj = Prompt(p, "NoResource", L("Not enough resources", "资源不足"));
            // The extending state starts hidden with its progress image.
            ex.extendHouseStateObj = Node("Extending", p, false);
            ex.extendHouseDownTimeImg = Picture(ex.extendHouseStateObj.transform, "Progress");
            Btn(p, "Extend", ex.OnExtendClick);
            Btn(p, "Close", ex.OnCloseClick);
            ex.soundAudio = ex.gameObject.AddComponent<AudioSource>();
            return ex;
        }

        void buildFoundPanel(Transform t, UI_ExtendPanel extend)
        {
            var fp = c.ToBeFoundPanel = Panel<UI_ToBeFoundPanel>(t, "FoundPanel");
            Transform p = fp.transform;
            fp.foundFromNameTxt = Label(p, "From");
            fp.closeBtnObj = Btn(p, "Close", fp.OnCloseClick).gameObject;
            Btn(p, "CollectAll", fp.OnCollectAll2Backpack);
            fp.putToWarhouseBtnObj = Btn(p, "PutAll", fp.OnPutDownAll2Warehouse).gameObject;
            fp.oneKeySortingObj = Btn(p, "Sort", fp.OnOneKeySortingClick).gameObject;
            // Extend opens the extend panel passed in, which buildCanvas built just before this
            // one.
            fp.extendHouseBtnObj = Btn(p, "Extend", extend.OnOpenExtendPanel).gameObject;
            fp.exitVehicleBtnObj = Btn(p, "ExitVehicle", fp.OnExitVehicleClick).gameObject;
            fp.exchangeBtn = Btn(p, "Exchange", fp.OnExchangeClick);
            // The exchange button is kept both as the Button and as its GameObject.
            fp.exchangeBtnObj = fp.exchangeBtn.gameObject;
            fp.exchangeTxt = Label(fp.exchangeBtn.transform, "Text");
            GameObject grid = Node("Grid", p);
            fp.itemsScrollPanelTF = (RectTransform)grid.transform;
            // The grid lays cells out 100 by 100 with 10 units between them in both directions.
            fp.itemGridLayout = grid.AddComponent<GridLayoutGroup>();
            fp.itemGridLayout.cellSize = new Vector2(100, 100);
            fp.itemGridLayout.spacing = new Vector2(10, 10);
            fp.exploreScrollbar = Add<Scrollbar>(p, "Scrollbar");
            // Twelve drag-drop cells with no tap action, only a long press to OnItemLongClick.
            fp.items = Cells(grid.transform, 12, true, null, fp.OnItemLongClick);
            fp.itemInfoObj = Info(p, fp.HideItemInfoPanel, out fp.itemInfoTxt, out fp.itemInfoCNTxt);
        }

        void buildBreakUpPanel(Transform t)
        {
            var bk = c.BreakUpPanel = Panel<UI_BreakUpPanel>(t, "BreakUpPanel");
            Transform p = bk.transform;
            // Three stages share the panel: the control node starts visible, and the Breaking
            // progress node and the Result node start hidden.
            bk.breakUpCtrlPanel = Node("Control", p);
            Transform ctrl = bk.breakUpCtrlPanel.transform;
            bk.breakItemShow = Cell(ctrl, "Item", false);
            bk.breakNameTxt = Label(ctrl, "Name");
            bk.limitCountTxt = Label(ctrl, "Least");
            bk.breakCountTxt = Label(ctrl, "Count");
            bk.breakUseTimeTxt = Label(ctrl, "UseTime");
            // Less and More pass -1 and +1 to OnChangeBreakCount.
            bk.reduceCountBtn = Btn(ctrl, "Less", () => bk.OnChangeBreakCount(-1));
            bk.addCountBtn = Btn(ctrl, "More", () => bk.OnChangeBreakCount(1));
            bk.breakBtn = Btn(ctrl, "Break", bk.OnBreakUpClick);
            Btn(ctrl, "Close", bk.OnCloseBreakPanelClick);
            bk.breakUpStateObj = Node("Breaking", p, false);
            bk.breakUpDownTimeImg = Picture(bk.breakUpStateObj.transform, "Progress");
            Btn(bk.breakUpStateObj.transform, "Stop", bk.OnStopBreakUpClick);
            bk.breakResultPanel = Node("Result", p, false);
            Transform result = bk.breakResultPanel.transform;
            // Three drag-drop result cells sit directly in the result node.
            bk.breakResoultItems = Cells(result, 3, true);
            bk.breakAHalfObj = Prompt(result, "Half", L("Worn out: only half was recovered", "物品破损：只得到一半"));
            Btn(result, "CollectAll", bk.OnCollectAll2Backpack);
            Btn(result, "Close", bk.OnCloseBreakResultClick);
            bk.soundAudio = bk.gameObject.AddComponent<AudioSource>();
        }

        void buildTaskPanel(Transform t)
        {
            var tp = c.TaskPanel = Panel<UI_TaskPanel>(t, "TaskPanel");
            Transform p = tp.transform;
            tp.mapNameTxt = Label(p, "Name");
            tp.taskwScroll = Add<ScrollRect>(p, "Scroll");
            GameObject grid = Node("Grid", tp.taskwScroll.transform);
            tp.itemsGridTF = (RectTransform)grid.transform;
            // The grid is 600 wide and each cell 600 by 150 with 10 vertical spacing, so task
            // items stack in a single column.
            tp.itemsGridTF.sizeDelta = new Vector2(600, 0);
            tp.itemsGridLayout = grid.AddComponent<GridLayoutGroup>();
            tp.itemsGridLayout.cellSize = new Vector2(600, 150);
            tp.itemsGridLayout.spacing = new Vector2(0, 10);
            // Leave and Close both call OnLevelMapClick; the panel keeps their GameObjects.
            tp.levelBtnObj = Btn(p, "Leave", tp.OnLevelMapClick).gameObject;
            tp.closeBtnObj = Btn(p, "Close", tp.OnLevelMapClick).gameObject;

            // The task item is built under prefabs, which is inactive and outside root, and given
            // to the panel as itemPrefab. Its Receive, Submit and GiveUp buttons get no listener
            // here.
            var ti = Add<UI_TaskItem>(prefabs, "TaskItem");
            Transform q = ti.transform;
            ti.taskNameTxt = Label(q, "Name");
            ti.taskDescribeTxt = Label(q, "Describe");
            ti.targetObjEN = Label(q, "TargetLabel", "Target:").gameObject;
            ti.targetObjCN = Label(q, "TargetLabelCN", "目标：").gameObject;
            ti.taskTargetTxt = Label(q, "Target");
            ti.taskAwardTxt = Label(q, "Award");
            ti.receiveTaskBtnObj = Btn(q, "Receive", null).gameObject;
            ti.submitTaskBtnObj = Btn(q, "Submit", null).gameObject;
            ti.taskSubmitTxt = Label(ti.submitTaskBtnObj.transform, "Text");
            ti.giveUpTaskBtnObj = Btn(q, "GiveUp", null).gameObject;
            tp.itemPrefab = ti.gameObject;
        }

        GameObject recipe(Transform parent, UI_WorkPanel wp)
        {
            // Btn gets no action because both the click and the long-press lambdas need g, which
            // exists only once the button is made. Each passes g itself to the work panel.
            Button b = Btn(parent, "Recipe", null);
            GameObject g = b.gameObject;
            g.AddComponent<Image>();
            Picture(g.transform, "Icon");
            b.onClick.AddListener(() => wp.OnItemClick(g));
            Hold(g, () => wp.OnItemLongClick(g));
            return g;
        }

        void buildWorkPanel(Transform t)
        {
            var wp = c.WorkPanel = Panel<UI_WorkPanel>(t, "WorkPanel");
            Transform p = wp.transform;
            // kinds sets one index for everything below: tab i calls OnMakeTypeClick(i),
            // makeTypePanels[i] is that kind's panel, and makeUseTimes and makeSounds follow the
            // same order.
            string[] kinds = { "Food", "Equipment", "Weapon", "Medicine", "Naturals", "Tool" };
            wp.makeTypePanels = new GameObject[kinds.Length];
            for (int i = 0; i < kinds.Length; i++)
            {
                int index = i;
                Btn(p, "Tab" + kinds[i], () => wp.OnMakeTypeClick(index));
                // Only the first panel, Food, starts active.
                wp.makeTypePanels[i] = Node(kinds[i], p, i == 0);
            }
            // Each kind's panel gets one recipe button.
            wp.makeFoodItems = new[] { recipe(wp.makeTypePanels[0].transform, wp) };
            wp.makeEquipmentItems = new[] { recipe(wp.makeTypePanels[1].transform, wp) };
            wp.makeWeaponItems = new[] { recipe(wp.makeTypePanels[2].transform, wp) };
            wp.makeMedicineItems = new[] { recipe(wp.makeTypePanels[3].transform, wp) };
            wp.makeNaturalsItems = new[] { recipe(wp.makeTypePanels[4].transform, wp) };
            wp.makeToolItems = new[] { recipe(wp.makeTypePanels[5].transform, wp) };
            wp.makeScrollbar = Add<Scrollbar>(p, "Scrollbar");
            // Use times by kind index: Food 30, Equipment 60, Weapon 60, Medicine 30, Naturals 30,
            // Tool 60.
            wp.makeUseTimes = new float[] { 30, 60, 60, 30, 30, 60 };
            wp.needResourcesTxt = Label(p, "Needs");
            wp.makeUseTimeTxt = Label(p, "UseTime");
            wp.makeCountTxt = Label(p, "Count");
            wp.reduceCountBtn = Btn(p, "Less", () => wp.OnChangeCount(-1));
            wp.addCountBtn = Btn(p, "More", () => wp.OnChangeCount(1));
            wp.makeBtn = Btn(p, "Make", wp.OnMakeClick);
            // The result cell is drag-drop.
            wp.makeItemResult = Cell(p, "Result", true);
            wp.makeStateObj = Node("Making", p, false);
            wp.makeDownTimeImg = Picture(wp.makeStateObj.transform, "Progress");
            wp.noCloseResultPrompt = Prompt(p, "NoClosePrompt", L("Take what you made first", "请先取走制作的物品"));
            wp.itemInfoObj = Info(p, wp.HideItemInfoPanel, out wp.itemInfoTxt, out wp.itemInfoCNTxt);
            Btn(p, "Close", wp.OnCloseWorkPanel);
            wp.soundAudio = wp.gameObject.AddComponent<AudioSource>();
            wp.makeSounds = Clips(kinds.Length);
        }

        void buildPlatePanel(Transform t)
        {
            var pp = c.PlatePanel = Panel<UI_PlatePanel>(t, "PlatePanel");
            // Two rows, Plate0 and Plate1. index copies i so each row's Plant and Harvest buttons
            // pass their own row number.
            pp.plateShows = new UI_PlatePanel.PlateShow[2];
            for (int i = 0; i < pp.plateShows.Length; i++)
            {
                int index = i;
                GameObject row = Node("Plate" + i, pp.transform);
                pp.plateShows[i] = new UI_PlatePanel.PlateShow
                {
                    PlateObj = row,
                    NameTxt = Label(row.transform, "Name"),
                    NeedsTxt = Label(row.transform, "Needs"),
                    StateTxt = Label(row.transform, "State"),
                    PlantBtn = Btn(row.transform, "Plant", () => pp.OnPlantClick(index)),
                    HarvestBtn = Btn(row.transform, "Harvest", () => pp.OnHarvestClick(index))
                };
            }
            Btn(pp.transform, "Close", pp.OnClosePlatePanel);
        }

        void buildSupplyPanel(Transform t)
        {
            var sp = c.SupplyPanel = Panel<UI_SupplyPanel>(t, "SupplyPanel");
            GameObject row = Node("Supply0", sp.transform);
            // One supply; its Take button passes 0, its position in supplies. WaitTime is 120 and
            // the award is 2 Water and 2 Apple.
            sp.supplies = new[]
            {
                new UI_SupplyPanel.Supply
                {
                    ID = "Airdrop", Name = "Airdrop", NameCN = "空投", WaitTime = 120,
                    supplyAward = new[] { award("Water", 2), award("Apple", 2) },
                    NameTxt = Label(row.transform, "Name"),
                    StateTxt = Label(row.transform, "State"),
                    TakeBtn = Btn(row.transform, "Take", () => sp.OnTakeClick(0))
                }
            };
            Btn(sp.transform, "Close", sp.OnCloseSupplyPanel);
        }

        /// <summary>
        /// Looks the item up in items by id and pairs it with the count.
        /// </summary>
        UI_SupplyPanel.SupplyAward award(string id, float count)
        {
            return new UI_SupplyPanel.SupplyAward { supplyObj = items[id], supplyCount = count };
        }

        void buildShopPanel(Transform t)
        {
            var ip = c.IAPPanel = Panel<UI_IAPPanel>(t, "ShopPanel");
            GameObject row = Node("Product0", ip.transform);
            // One product with display prices in both languages and its contents, 30 Bullet and 2
            // BloodBag.
            ip.IAPDatas = new[]
            {
                new UI_IAPPanel.IAPItem
                {
                    ProductID = "supply_pack", Name = "Supply Pack", NameCN = "补给包", Value = "$0.99", ValueCN = "¥6",
                    ProductResources = new[]
                    {
                        new UI_IAPPanel.ProductResource { ProductObj = items["Bullet"], ProductCount = 30 },
                        new UI_IAPPanel.ProductResource { ProductObj = items["BloodBag"], ProductCount = 2 }
                    },
                    NameTxt = Label(row.transform, "Name"),
                    ValueTxt = Label(row.transform, "Price"),
                    ProductDescribeTxt = Label(row.transform, "Contents")
                }
            };
            // The Buy button is kept in iapBuyBtn, which the constructor hands to OutputPlatform
            // as IAPBtn after buildCanvas returns.
            iapBuyBtn = Btn(row.transform, "Buy", () => ip.OnIAPClick(0));
            Btn(ip.transform, "Close", ip.OnCloseIAPPanel);
        }
    }
}
