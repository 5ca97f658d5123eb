/*
 * Turns typed commands into UI actions on the scene and turns the active UI back into text. Do
 * splits a line into words, keeping quoted text together, and dispatches on the first word. Most
 * commands go through input, which resolves the path with Find, refuses a missing or hidden
 * object, runs the action and advances a frame only when the action answers ok. Actions that
 * change the game run inside Engine.Input. Look walks down from the Canvas, printing one line per
 * button, toggle, field, text, partly filled image, map and player, and one Describe summary per
 * grid cell. An exception in a command comes back as error text, with a reflection wrapper removed
 * first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WeekendStory
{
    /// <summary>
    /// The game as a player runs it: the scene in the engine stand-in, played by typed commands:
    /// look, click PATH, type PATH TEXT, toggle PATH, drag PATH PATH, hold PATH, wait SECONDS, menu PATH Component "Menu name".
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Built once per Game; Find walks from its root, so every command path starts below it.
        /// </summary>
        public readonly Scene scene;

        /// <summary>
        /// Resets the engine before the scene is built and makes sure the Output folder under
        /// Application.dataPath exists. It then runs one frame before the first command is taken.
        /// </summary>
        public Game(OutputPlatform.PlatformType platform = OutputPlatform.PlatformType.AppStore)
        {
            Engine.Reset();
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Output"));
            scene = new Scene(platform);
            Engine.Frame();
        }

        public string Do(string line)
        {
            // A quoted run becomes one word without its quotes (group 1), and any other run of
            // non-space characters becomes one word (group 2). For example, menu Managers/X X
            // "Menu name" gives four words, the last being Menu name. A blank line gives no words
            // and an empty answer.
            MatchCollection matches = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)");
            List<string> words = matches.Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
            if (words.Count == 0) return string.Empty;
            try
            {
                switch (words[0])
                {
                    case "look":
                        return Look();
                    case "wait":
                        // Parsed with the invariant culture, so wait 0.1 means a tenth of a second
                        // under any system culture. A missing or bad number ends in the catch as
                        // an error answer.
                        Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                        return "time passes";
                    case "click":
                        return input(words[1], g =>
                        {
                            // A Toggle is checked before a Button, so an object with both is
                            // flipped, not pressed.
                            var toggle = g.GetComponent<Toggle>();
                            if (toggle != null) return flip(toggle);
                            var button = g.GetComponent<Button>();
                            if (button == null) return "nothing to click";
                            if (!button.interactable) return "it can't be pressed now";
                            Engine.Input(button.onClick.Invoke);
                            return "ok";
                        });
                    case "type":
                        return input(words[1], g =>
                        {
                            // The text is cut from the raw line after the path's match, not taken
                            // from words, so inner spaces and any quotes stay as typed: type
                            // Canvas/X/Name Bob Smith sets Bob Smith.
                            g.GetComponent<InputField>().text = line.Substring(matches[1].Index + matches[1].Length).Trim();
                            return "ok";
                        });
                    case "toggle":
                        return input(words[1], g => flip(g.GetComponent<Toggle>()));
                    case "drag":
                        // Only the drop target goes through input's checks; the dragged object
                        // just has to exist and may be inactive.
                        GameObject from = Find(words[1]);
                        if (from == null) return "no such thing: " + words[1];
                        return input(words[2], g =>
                        {
                            Engine.Input(() =>
                            {
                                // Every drop handler on the target gets its own event, whose only
                                // set field is pointerDrag.
                                foreach (IDropHandler handler in g.GetComponents<IDropHandler>())
                                    handler.OnDrop(new PointerEventData { pointerDrag = from });
                            });
                            return "ok";
                        });
                    case "hold":
                        return input(words[1], g =>
                        {
                            Engine.Input(g.GetComponent<LongPress>().onHold.Invoke);
                            return "ok";
                        });
                    case "menu":
                        return input(words[1], g =>
                        {
                            // The component is matched by its short type name and the method by
                            // its ContextMenu item text, public or not. First throws when nothing
                            // matches, and the catch turns that into an error answer.
                            Component component = g.GetComponents<Component>().First(x => x.GetType().Name == words[2]);
                            MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                .First(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == words[3]);
                            Engine.Input(() => method.Invoke(component, null));
                            return "ok";
                        });
                    default:
                        return "commands: look, click PATH, type PATH TEXT, toggle PATH, drag PATH PATH, hold PATH, wait SECONDS, menu PATH Component \"Menu name\", quit";
                }
            }
            catch (Exception e)
            {
                // Reflection wraps whatever the invoked method throws, so one layer is removed to
                // show the game's own message.
                return "error: " + (e is TargetInvocationException t ? t.InnerException : e).Message;
            }
        }

        static string flip(Toggle toggle)
        {
            if (!toggle.interactable) return "it can't be changed now";
            Engine.Input(() =>
            {
                // A toggle that belongs to a group and is on stays on; any other toggle changes
                // state.
                if (!(toggle.group != null && toggle.isOn)) toggle.isOn = !toggle.isOn;
            });
            return "ok";
        }

        /// <summary>
        /// Refuses a missing path or an object inactive in the hierarchy before act runs. Only an
        /// ok answer advances a frame, so a refusal leaves the game's time where it was.
        /// </summary>
        string input(string path, Func<GameObject, string> act)
        {
            GameObject g = Find(path);
            if (g == null) return "no such thing: " + path;
            if (!g.activeInHierarchy) return "not on screen: " + path;
            string answer = act(g);
            if (answer == "ok") Engine.Frame();    // a player's inputs are frames apart
            return answer;
        }

        /// <summary>A path of names from the canvas down, as `look` shows them; "#n" picks the n-th child.</summary>
        public GameObject Find(string path)
        {
            Transform current = scene.root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                // Each part picks the first child with that exact name, while #2 picks the child
                // at index 2 and a # part that is no number is looked up as a name. A part with no
                // match ends the walk with null, as Canvas/FoundPanel/Grid/#99 does when the grid
                // has fewer children.
                if (part.StartsWith("#") && int.TryParse(part.Substring(1), out int index))
                    next = index < current.childCount ? current.GetChild(index) : null;
                else
                    foreach (Transform child in current)
                        if (child.name == part) { next = child; break; }
                if (next == null) return null;
                current = next;
            }
            return current.gameObject;
        }

        /// <summary>The active screen: texts, buttons and whether they can be pressed, toggles, fields, grid cells, maps.</summary>
        public string Look()
        {
            var text = new StringBuilder();
            // Each child's path adds /name to its parent's, so every printed path can be fed back
            // to Find.
            look(Find("Canvas"), "Canvas", text);
            return text.ToString();
        }

        static void look(GameObject g, string path, StringBuilder output)
        {
            // An inactive object hides its whole subtree.
            if (!g.activeSelf) return;
            var item = g.GetComponent<Item>();
            // A grid cell prints as one Describe line, and its children are not walked.
            if (item != null)
            {
                output.AppendLine(path + ": " + Describe(item));
                return;
            }
            var map = g.GetComponent<Map>();
            var button = g.GetComponent<Button>();
            if (map != null) output.Append("(map) ");
            // The button path is printed in brackets, with (off) when it is not interactable. A
            // map also gets its local position and any status other than Normal, e.g. (map)
            // [Canvas/Map/Content/Forest] at (4.0, 1.0, 0.0) Cooling.
            if (button != null) output.AppendLine("[" + path + "]" + (button.interactable ? string.Empty : " (off)") + (map == null ? string.Empty : " at " + g.transform.localPosition + (map.status == Map.Status.Normal ? string.Empty : " " + map.status)));
            var people = g.GetComponent<People>();
            if (people != null) output.AppendLine("(you) " + path + " at " + g.transform.localPosition);
            var toggle = g.GetComponent<Toggle>();
            if (toggle != null) output.AppendLine((toggle.isOn ? "[x] " : "[ ] ") + path + (toggle.interactable ? string.Empty : " (off)"));
            var field = g.GetComponent<InputField>();
            if (field != null) output.AppendLine(path + " = \"" + field.text + "\"");
            var label = g.GetComponent<Text>();
            // Disabled or empty texts are skipped; a multi-line text has its later lines indented
            // by four spaces.
            if (label != null && label.enabled && label.text != string.Empty)
                output.AppendLine(path + ": " + label.text.Replace("\n", "\n    "));
            var image = g.GetComponent<Image>();
            // Only a partly filled image is shown, as a rounded percent: a fill of 0.456 prints
            // 46%.
            if (image != null && image.enabled && image.fillAmount < 1f) output.AppendLine(path + ": " + Mathf.RoundToInt(image.fillAmount * 100) + "%");
            foreach (Transform child in g.transform) look(child.gameObject, path + "/" + child.name, output);
        }

        public static string Describe(Item item)
        {
            // A cell without an object reads (closed) or (empty). Otherwise it gives the name in
            // the UI language, the count text and the completeness, e.g. Apple x3 100%, plus
            // (closed) for a locked cell.
            if (item.resourceObj == null) return item.IsLock() ? "(closed)" : "(empty)";
            BaseObject b = item.resourceObj.GetComponent<BaseObject>();
            string name = DRADELIX.LocalizationManager.instance.IsChinese() ? b.NameCN : b.NameEN;
            return name + " x" + item.countTxt.text + " " + Mathf.RoundToInt(item.completeImg.fillAmount * 100) + "%" + (item.IsLock() ? " (closed)" : string.Empty);
        }
    }
}
