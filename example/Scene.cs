/*
 * Builds the Unity side of the game in code. Scene's constructor makes an inactive root and a
 * hidden prefab holder, adds the managers, builds the canvas, and then sets the values that need
 * both. It fills null serializable fields before turning the root on. The helpers make named
 * RectTransform nodes carrying texts, images, buttons, toggles, item cells and info boxes, so the
 * canvas code reads as a tree. Hold attaches LongPress to carry long-press listeners. Serialized
 * walks public fields and replaces null strings, arrays, lists and [Serializable] objects with
 * empty ones, descending into nested data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DRADELIX;

namespace WeekendStory
{
    /// <summary>A long press on a scene object (what an event trigger does in the Unity scene).</summary>
    public class LongPress : MonoBehaviour
    {
        public UnityEvent onHold = new UnityEvent();
    }

    /// <summary>
    /// Unity's part: the scene the game's scripts run in, as the Unity scene would hold it, built in code:
    /// the managers first, then the canvas with its panels and their buttons' handlers; a small world; blank art.
    /// </summary>
    public partial class Scene
    {
        public readonly GameObject root;
        public readonly Transform prefabs;
        /// <summary>
        /// Set by buildCanvas and read by every panel builder.
        /// </summary>
        UI_GameCanvas c;
        /// <summary>
        /// Set by buildShopPanel; the constructor gives it to OutputPlatform as IAPBtn.
        /// </summary>
        Button iapBuyBtn;

        public Scene(OutputPlatform.PlatformType platform = OutputPlatform.PlatformType.AppStore)
        {
            root = new GameObject("Scene");
            // The root stays inactive while it is built, so Unity runs no Awake or OnEnable on its
            // components before their fields are set. It is activated only at the end.
            root.SetActive(false);
            // prefabs lives outside root and stays inactive, so templates built under it never run
            // themselves.
            prefabs = new GameObject("Prefabs").transform;
            prefabs.gameObject.SetActive(false);
            // buildItems runs first because panel builders and the world code index items.
            buildItems();

            Transform managers = Node("Managers", root.transform).transform;
            var data = Add<DataManager>(managers, "DataManager");
            var time = Add<TimeController>(managers, "TimeController");
            var weather = Add<WeatherController>(managers, "WeatherController");
            Add<LocalizationManager>(managers, "LocalizationManager");
            var audio = Add<AudioController>(managers, "AudioController");
            audio.musicAudio = audio.gameObject.AddComponent<AudioSource>();
            Add<AdsManager>(managers, "AdsManager");
            var output = Add<OutputPlatform>(managers, "OutputPlatform");
            var objects = Add<BaseObjectManager>(managers, "BaseObjectManager");
            var manual = Add<ProductionManual>(managers, "ProductionManual");
            var tasks = Add<TaskController>(managers, "TaskController");
            var plates = Add<PlateController>(managers, "PlateController");
            var vehicles = Add<VehicleController>(managers, "VehicleController");
            var career = Add<CareerController>(managers, "CareerController");

            // The canvas comes after the managers and before the lines below, which read c and
            // iapBuyBtn.
            buildCanvas();

            time.H24InGameToRealWorld = 720;
            buildWeather(weather);
            output.platform = platform;
            output.versionNumber = "1.0.0";
            output.IAPBtn = iapBuyBtn;
            output.versionNumberTxt = Label(c.transform, "Version");
            fillObjectLists(objects);
            buildManual(manual);
            buildWorld(tasks, plates, vehicles, career);

            // Passing true includes inactive objects, so every component under root and prefabs is
            // filled before the root turns on.
            foreach (Component component in root.GetComponentsInChildren<Component>(true)) Serialized.Fill(component);
            foreach (Component component in prefabs.GetComponentsInChildren<Component>(true)) Serialized.Fill(component);
            root.SetActive(true);
        }

        // ---------- helpers ----------

        public static GameObject Node(string name, Transform parent, bool active = true)
        {
            // typeof(RectTransform) makes the transform a RectTransform, which callers cast to.
            // SetParent with false keeps local position and scale rather than world ones.
            var g = new GameObject(name, typeof(RectTransform));
            g.transform.SetParent(parent, false);
            g.SetActive(active);
            return g;
        }

        static T Add<T>(Transform parent, string name, bool active = true) where T : Component
        {
            return Node(name, parent, active).AddComponent<T>();
        }

        static Text Label(Transform parent, string name, string text = "")
        {
            var t = Add<Text>(parent, name);
            t.text = text;
            return t;
        }

        static Image Picture(Transform parent, string name)
        {
            return Add<Image>(parent, name);
        }

        static Button Btn(Transform parent, string name, UnityAction click, bool active = true)
        {
            var b = Add<Button>(parent, name, active);
            // A null click leaves the button without a listener, for callers that add one
            // afterwards.
            if (click != null) b.onClick.AddListener(click);
            return b;
        }

        static GameObject Prompt(Transform parent, string name, string text)
        {
            // Prompts start hidden, with their text in a child named Text.
            GameObject g = Node(name, parent, false);
            Label(g.transform, "Text", text);
            return g;
        }

        static Toggle Check(Transform parent, string name, bool on, UnityAction<bool> changed = null)
        {
            var t = Add<Toggle>(parent, name);
            t.isOn = on;
            if (changed != null) t.onValueChanged.AddListener(changed);
            return t;
        }

        static void Hold(GameObject g, UnityAction hold)
        {
            g.AddComponent<LongPress>().onHold.AddListener(hold);
        }

        /// <summary>A grid cell: icon, count, completeness; a click and a long press when given.</summary>
        static Item Cell(Transform parent, string name, bool dragDrop, Action<GameObject> click = null, Action<GameObject> hold = null)
        {
            // A Button and a LongPress are added only for the actions given, and each receives the
            // cell's GameObject.
            GameObject g = Node(name, parent);
            var item = g.AddComponent<Item>();
            item.showImg = Picture(g.transform, "Icon");
            item.countTxt = Label(g.transform, "Count");
            item.completeImg = Picture(g.transform, "Complete");
            item.isDragDrop = dragDrop;
            if (click != null) g.AddComponent<Button>().onClick.AddListener(() => click(g));
            if (hold != null) Hold(g, () => hold(g));
            return item;
        }

        static Item[] Cells(Transform parent, int count, bool dragDrop, Action<GameObject> click = null, Action<GameObject> hold = null)
        {
            var cells = new Item[count];
            // Every cell is named Cell; callers tell them apart by array index.
            for (int i = 0; i < count; i++) cells[i] = Cell(parent, "Cell", dragDrop, click, hold);
            return cells;
        }

        static GameObject Info(Transform parent, UnityAction hide, out Text text, out Text textCN)
        {
            // The info box starts hidden and calls hide when clicked.
            GameObject g = Node("ItemInfo", parent, false);
            g.AddComponent<Button>().onClick.AddListener(hide);
            text = Label(g.transform, "Text");
            textCN = Label(g.transform, "TextCN");
            return g;
        }

        static AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }

        static AudioClip[] Clips(int count)
        {
            var clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = Clip("Sound" + i);
            return clips;
        }

        static T Panel<T>(Transform parent, string name, bool active = false) where T : Component
        {
            // Panels start hidden unless active is passed as true.
            return Add<T>(parent, name, active);
        }
    }

    /// <summary>What Unity's serializer does on load: serializable fields, arrays and strings are never null.</summary>
    static class Serialized
    {
        public static void Fill(object target, int depth = 0)
        {
            // Stops on null, past depth 6, and at types from Unity's own assembly, whose fields
            // are left alone. The depth limit also ends loops between objects that refer to each
            // other.
            if (target == null || depth > 6 || target.GetType().Assembly == typeof(UnityEngine.Object).Assembly) return;
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsInitOnly) continue;
                Type t = f.FieldType;
                object value = f.GetValue(target);
                // Only null fields are replaced: a string becomes empty, an array zero-length of
                // its element type, and a List<T> a new empty list. A non-Unity [Serializable]
                // class gets a new instance, even through a non-public constructor; any other null
                // stays null.
                if (value == null)
                {
                    if (t == typeof(string)) value = string.Empty;
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                    else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(t)) value = Activator.CreateInstance(t, true);
                    f.SetValue(target, value);
                }
                // Lists and arrays are then walked element by element and other values once,
                // descending one level deeper only into [Serializable] class data. For example, a
                // null Foo[] becomes Foo[0], and walking it does nothing.
                if (value is IList list && !(value is string))
                {
                    foreach (object element in list) if (isData(element)) Fill(element, depth + 1);
                }
                else if (isData(value)) Fill(value, depth + 1);
            }
        }

        static bool isData(object value)
        {
            // Structs and Unity objects are excluded, so a component referenced from a field is
            // never filled through that field.
            return value != null && !(value is UnityEngine.Object) && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false);
        }
    }
}
