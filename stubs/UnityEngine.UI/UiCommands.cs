// Stand-in for the user's mouse and keyboard on UI widgets: console commands click, set and show registered in Player.Commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    static class UiCommands
    {
        static GameObject s_hover;

#pragma warning disable CA2255
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register()
        {
            Player.Commands["click"] = Click;
            Player.Commands["set"] = Set;
            Player.Commands["show"] = Show;
        }

        static void Note(string message)
        {
            Console.WriteLine(message);
        }

        static GameObject Resolve(string command, string name)
        {
            name = Unquote(name ?? "");
            GameObject go = name.Length > 0 ? Player.Find(name) : null;
            if (go == null)
            {
                Note(command + ": no object named '" + name + "'");
            }
            return go;
        }

        static string Unquote(string s)
        {
            s = s.Trim();
            return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
        }

        static List<GameObject> Chain(GameObject go)
        {
            var list = new List<GameObject>();
            for (Transform t = go ? go.transform : null; t != null; t = t.parent)
            {
                list.Add(t.gameObject);
            }
            return list;
        }

        static void Hover(GameObject go, PointerEventData ev)
        {
            List<GameObject> old = Chain(s_hover), now = Chain(go);
            foreach (GameObject g in old.Where(g => !now.Contains(g)))
            {
                ExecuteEvents.Execute(g, ev, ExecuteEvents.pointerExitHandler);
            }
            s_hover = go;
            ev.pointerEnter = go;
            foreach (GameObject g in Enumerable.Reverse(now).Where(g => !old.Contains(g)))
            {
                ExecuteEvents.Execute(g, ev, ExecuteEvents.pointerEnterHandler);
            }
        }

        // A clickable object known by its label rather than its name (bar entries are clones of one template): the label, or its part before the tab-set shortcut column.
        static GameObject Labelled(string name)
        {
            return name.Length == 0 ? null : Player.AllObjects.FirstOrDefault(g => g && g.activeInHierarchy && g.GetComponent<IEventSystemHandler>() != null
                && (Label(g) == name || Label(g).Split('\t')[0].Trim() == name));
        }

        internal static void Click(string arg)
        {
            // click Shift+NAME, Ctrl+NAME: the modifier keys held during this click
            var mods = new List<KeyCode>();
            for (int plus; (plus = (arg ?? "").IndexOf('+')) > 0 && "shift ctrl alt".Split(' ').Contains(arg.Substring(0, plus).Trim().ToLowerInvariant()); arg = arg.Substring(plus + 1))
            {
                mods.Add(Input.ParseKey(arg.Substring(0, plus).Trim().ToLowerInvariant()));
            }
            mods.ForEach(Input.Hold);
            GameObject go = Player.Find(Unquote(arg ?? "")) ?? Labelled(Unquote(arg ?? "")) ?? Resolve("click", arg);
            if (go == null)
            {
                return;
            }
            if (!go.activeInHierarchy)
            {
                Note("click: '" + arg.Trim() + "' is not active");
                return;
            }
            EventSystem es = EventSystem.current;
            RectTransform rt = go.transform as RectTransform;
            Vector2 pos = rt != null ? (Vector2)rt.position : Vector2.zero;
            var ev = new PointerEventData(es)
            {
                button = PointerEventData.InputButton.Left,
                position = pos,
                pressPosition = pos,
                eligibleForClick = true,
                clickCount = 1,
                clickTime = Time.unscaledTime,
                rawPointerPress = go
            };
            Hover(go, ev);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            Selectable sel = (clickHandler ?? go).GetComponent<Selectable>();
            if (sel != null && !sel.IsInteractable())
            {
                Note("click: '" + arg.Trim() + "' is not interactable");
            }
            GameObject selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(go);
            if (selectHandler != es.currentSelectedGameObject)
            {
                es.SetSelectedGameObject(null, ev);
            }
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, ev, ExecuteEvents.pointerDownHandler);
            Input.PressKeys(mods.Append(KeyCode.Mouse0).ToArray());
            Player.Frame(); // the press frame: Update sees GetMouseButtonDown(0) after the pointer-down, the click comes on release
            mods.ForEach(Input.Hold);
            ev.pointerPress = pressed ?? clickHandler;
            ev.pointerClick = clickHandler;
            if (ReferenceEquals(ev.pointerPress, null))
            {
                Note("click: '" + arg.Trim() + "' has no click handler");
                return;
            }
            ExecuteEvents.Execute(ev.pointerPress, ev, ExecuteEvents.pointerUpHandler);
            if (clickHandler != null && ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) == clickHandler)
            {
                ExecuteEvents.Execute(clickHandler, ev, ExecuteEvents.pointerClickHandler);
            }
            ev.eligibleForClick = false;
            ev.pointerPress = null;
        }

        static Selectable Control(GameObject go)
        {
            return (Selectable)go.GetComponent<TMP_InputField>() ?? (Selectable)go.GetComponent<TMP_Dropdown>()
                ?? (Selectable)go.GetComponent<Toggle>() ?? (Selectable)go.GetComponent<Slider>() ?? go.GetComponent<Scrollbar>();
        }

        internal static void Set(string arg)
        {
            arg = (arg ?? "").Trim();
            GameObject go = null;
            string value = "";
            if (arg.StartsWith("\""))
            {
                int end = arg.IndexOf('"', 1);
                if (end > 0)
                {
                    go = Resolve("set", arg.Substring(1, end - 1));
                    value = arg.Substring(end + 1).Trim();
                }
            }
            else
            {
                var cuts = new List<int> { arg.Length };
                for (int i = arg.LastIndexOf(' '); i > 0; i = arg.LastIndexOf(' ', i - 1))
                {
                    cuts.Add(i);
                }
                foreach (int cut in cuts)
                {
                    GameObject found = Player.Find(arg.Substring(0, cut).Trim());
                    if (found != null && (go == null || Control(found) != null))
                    {
                        go = found;
                        value = arg.Substring(cut).Trim();
                        if (Control(found) != null)
                        {
                            break;
                        }
                    }
                }
                if (go == null)
                {
                    Note("set: no object named '" + arg.Split(' ')[0] + "'");
                }
            }
            if (go == null)
            {
                return;
            }
            value = Unquote(value);
            string label = "set: '" + go.name + "'";
            Selectable control = Control(go);
            if (control == null)
            {
                Note(label + " has no input field, dropdown, toggle, slider or scrollbar");
                return;
            }
            if (!control.isActiveAndEnabled)
            {
                Note(label + " is not active");
                return;
            }
            if (!control.IsInteractable())
            {
                Note(label + " is not interactable");
                return;
            }
            switch (control)
            {
                case TMP_InputField field:
                    if (field.readOnly)
                    {
                        Note(label + " is read-only");
                        return;
                    }
                    field.UserEdit(value);
                    break;
                case TMP_Dropdown dropdown:
                    int index = dropdown.options.FindIndex(o => o.text == value);
                    if (index < 0)
                    {
                        index = dropdown.options.FindIndex(o => string.Equals(o.text, value, StringComparison.OrdinalIgnoreCase));
                    }
                    if (index < 0 && (!int.TryParse(value, out index) || index < 0 || index >= dropdown.options.Count))
                    {
                        Note(label + ": no option '" + value + "' (options: " + string.Join(", ", dropdown.options.Select(o => o.text)) + ")");
                        return;
                    }
                    dropdown.value = index;
                    dropdown.Hide();
                    break;
                case Toggle toggle:
                    string v = value.ToLowerInvariant();
                    bool on = v == "on" || v == "true" || v == "1" || v == "yes";
                    if (!on && v != "off" && v != "false" && v != "0" && v != "no")
                    {
                        Note(label + ": expected on/off, got '" + value + "'");
                        return;
                    }
                    toggle.isOn = on;
                    break;
                case Slider or Scrollbar:
                    if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                    {
                        Note(label + ": expected a number, got '" + value + "'");
                        return;
                    }
                    if (control is Slider slider) slider.value = f;
                    else ((Scrollbar)control).value = f;
                    break;
            }
        }

        internal static void Show(string arg)
        {
            arg = Unquote(arg ?? "");
            var sb = new StringBuilder();
            if (arg.Length > 0)
            {
                GameObject go = Resolve("show", arg);
                if (go == null)
                {
                    return;
                }
                Print(go, 0, sb, true);
            }
            else
            {
                foreach (GameObject go in Player.AllObjects.ToList())
                {
                    if (go && go.transform.parent == null)
                    {
                        Print(go, 0, sb, false);
                    }
                }
            }
            Console.Write(sb.ToString());
        }

        static void Print(GameObject go, int depth, StringBuilder sb, bool evenInactive)
        {
            if (!go || (!go.activeSelf && !evenInactive))
            {
                return;
            }
            sb.Append(' ', depth * 2).Append(go.name).Append(Describe(go));
            if (!go.activeInHierarchy)
            {
                sb.Append(" (inactive)");
            }
            sb.Append('\n');
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Print(go.transform.GetChild(i).gameObject, depth + 1, sb, false);
            }
        }

        static string Quote(string s)
        {
            s = (s ?? "").Replace("\r", "").Replace("\n", "\\n");
            return "\"" + (s.Length > 120 ? s.Substring(0, 117) + "..." : s) + "\"";
        }

        static string Label(GameObject go)
        {
            TMP_Text t = go.GetComponentInChildren<TMP_Text>();
            if (t != null)
            {
                return t.text;
            }
            Text u = go.GetComponentInChildren<Text>();
            return u != null ? u.text : "";
        }

        internal static string Describe(GameObject go)
        {
            var sb = new StringBuilder();
            foreach (Component c in go.GetComponents<Component>())
            {
                string d = null;
                switch (c)
                {
                    case Button b: d = "button " + Quote(Label(go)); break;
                    case Toggle t: d = "toggle " + (t.isOn ? "on" : "off"); break;
                    case TMP_InputField f: d = "input " + Quote(f.text); break;
                    case TMP_Dropdown dd: d = "dropdown " + Quote(dd.shownText) + " " + dd.value + "/" + dd.options.Count; break;
                    case Slider s: d = "slider " + s.value.ToString(CultureInfo.InvariantCulture) + " (" + s.minValue.ToString(CultureInfo.InvariantCulture) + ".." + s.maxValue.ToString(CultureInfo.InvariantCulture) + ")"; break;
                    case Scrollbar sc: d = "scrollbar " + sc.value.ToString("0.###", CultureInfo.InvariantCulture); break;
                    case TMP_Text tt when tt.text.Length > 0: d = "text " + Quote(tt.text); break;
                    case Text tx when tx.text.Length > 0: d = "text " + Quote(tx.text); break;
                    case Image im when !im.enabled: d = "image"; break;
                    case RawImage ri when ri.texture != null: d = "image " + ri.texture.width + "x" + ri.texture.height; break;
                }
                if (d == null)
                {
                    continue;
                }
                if (c is Selectable sel && !sel.IsInteractable())
                {
                    d += " disabled";
                }
                if (c is Behaviour bh && !bh.enabled)
                {
                    d += " off";
                }
                sb.Append(" [").Append(d).Append(']');
            }
            return sb.ToString();
        }
    }
}
