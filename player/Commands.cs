// The start's typed input: one command a line, applied to the running game as a player's input would be.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Pointer = UnityEngine.EventSystems.Pointer;

namespace Player
{
    /// <summary>
    /// Each line is split into words, its verb picks the action, and most actions then advance one
    /// frame through Frames.Run(1) so the game reacts before the next line is read. A
    /// CommandException is printed and the session goes on.
    /// </summary>
    internal static class Commands
    {
        /// <summary>
        /// The help text is appended to the messages for an unknown verb and for a missing
        /// argument.
        /// </summary>
        internal const string Help = "commands: wait SECONDS | key KEYCODE | hold KEYCODE | release KEYCODE | click PATH [right] | "
            + "hover PATH | drag FROM TO [right] | slide PATH VALUE | move X Y | focus true|false | overlay true|false | menu PATH \"Context Menu Item\"|Method | show [PATH] | quit";

        // Applies one command; false when the game should end.
        internal static bool Execute(string line)
        {
            List<string> args = Split(line);
            // Blank lines and lines whose first word starts with # are skipped, and true keeps the
            // game running.
            if (args.Count == 0 || args[0].StartsWith("#")) return true;
            // Only the verb is lowercased. Paths keep their case because Find compares names
            // exactly.
            string verb = args[0].ToLowerInvariant();
            try
            {
                switch (verb)
                {
                    case "quit":
                        return false;
                    case "wait":
                        // The invariant culture makes "0.5" parse the same on any machine locale.
                        Frames.Run(Frames.ForSeconds(float.Parse(Arg(args, 1), CultureInfo.InvariantCulture)));
                        return true;
                    case "key":
                        // The press and the release each get a frame of their own, so the game's
                        // update sees the key down and then up.
                        Key(Arg(args, 1), true);
                        Frames.Run(1);
                        Key(Arg(args, 1), false);
                        Frames.Run(1);
                        return true;
                    case "hold":
                        // Mouse0 to Mouse2 go to the pointer instead of the key queue. The pattern
                        // both checks for a value and unwraps it.
                        if (MouseButton(Arg(args, 1)) is PointerEventData.InputButton down) Pointer.Down(down);
                        else Key(Arg(args, 1), true);
                        Frames.Run(1);
                        return true;
                    case "release":
                        // Any of Mouse0 to Mouse2 lifts the pointer; Pointer.Up takes no button.
                        if (MouseButton(Arg(args, 1)) != null) Pointer.Up();
                        else Key(Arg(args, 1), false);
                        Frames.Run(1);
                        return true;
                    case "click":
                        Pointer.Click(Find(Arg(args, 1)), Button(args, 2));
                        Frames.Run(1);
                        return true;
                    case "hover":
                        // The path is optional here, so a bare hover passes null instead of
                        // failing on a missing argument.
                        Pointer.Hover(args.Count > 1 ? Find(args[1]) : null);
                        Frames.Run(1);
                        return true;
                    case "drag":
                        Pointer.Drag(Find(Arg(args, 1)), Find(Arg(args, 2)), Button(args, 3));
                        Frames.Run(1);
                        return true;
                    case "slide":
                        Slide(Find(Arg(args, 1)), float.Parse(Arg(args, 2), CultureInfo.InvariantCulture));
                        Frames.Run(1);
                        return true;
                    case "move":
                        UnityEngine.InputSystem.Gamepad.LeftStick = new Vector2(float.Parse(Arg(args, 1), CultureInfo.InvariantCulture), float.Parse(Arg(args, 2), CultureInfo.InvariantCulture));
                        Frames.Run(1);
                        return true;
                    case "focus":
                        // bool.Parse ignores case, so "True" and "false" both work. Any other word
                        // throws here.
                        Engine.Broadcast("OnApplicationFocus", bool.Parse(Arg(args, 1)));
                        Frames.Run(1);
                        return true;
                    case "overlay":
                        // The overlay flag is sent as a byte: 1 when opened, 0 when closed.
                        Steamworks.Callback<Steamworks.GameOverlayActivated_t>.Fire(new Steamworks.GameOverlayActivated_t { m_bActive = (byte)(bool.Parse(Arg(args, 1)) ? 1 : 0) });
                        Frames.Run(1);
                        return true;
                    case "menu":
                        ContextMenu(Find(Arg(args, 1)), Arg(args, 2));
                        Frames.Run(1);
                        return true;
                    case "show":
                        // No frame is run, so show reports the state left by the previous command.
                        Console.Write(Show(args.Count > 1 ? Find(args[1]) : null));
                        return true;
                    default:
                        Console.WriteLine($"unknown command '{verb}'; {Help}");
                        return true;
                }
            }
            catch (CommandException e)
            {
                // The verb prefixes the message, e.g. "can't click: no active object 'Canvas/Shop'
                // (at 'Shop')".
                Console.WriteLine($"can't {verb}: {e.Message}");
                return true;
            }
        }

        private sealed class CommandException : Exception
        {
            public CommandException(string message) : base(message) { }
        }

        /// <summary>
        /// Index 0 is the verb, so "missing argument 1" means the first word after it.
        /// </summary>
        private static string Arg(List<string> args, int i) => i < args.Count ? args[i] : throw new CommandException($"missing argument {i}; {Help}");

        /// <summary>
        /// Only the exact word "right", in any case, selects the right button. Anything else, or no
        /// word at all, means left.
        /// </summary>
        private static PointerEventData.InputButton Button(List<string> args, int i)
            => i < args.Count && args[i].ToLowerInvariant() == "right" ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left;

        // Mouse0-2 held or released press or release the pointer on the hovered object.
        private static PointerEventData.InputButton? MouseButton(string name)
            => Enum.TryParse(name, true, out KeyCode key) && key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2
                ? (PointerEventData.InputButton)(key - KeyCode.Mouse0) : (PointerEventData.InputButton?)null;

        private static void Key(string name, bool down)
        {
            // Key names parse ignoring case, so "space" gives KeyCode.Space.
            if (!Enum.TryParse(name, true, out KeyCode key)) throw new CommandException($"no key '{name}'");
            Input.Queue(key, down);
        }

        // Drags a slider's handle to a value: its onValueChanged fires as with the mouse.
        private static void Slide(GameObject target, float value)
        {
            Slider slider = target.GetComponent<Slider>() ?? throw new CommandException($"'{target.name}' is no slider");
            // A slider that is not interactable is refused, as it would not move under a player's
            // drag.
            if (!slider.interactable) throw new CommandException($"'{target.name}' is disabled");
            slider.value = value;
        }

        /// <summary>
        /// Splits on spaces outside double quotes and drops the quotes. `menu "Canvas/Shop" "Reset
        /// All"` gives menu, Canvas/Shop, Reset All. A quoted "" yields an empty argument, while
        /// repeated spaces yield none.
        /// </summary>
        private static List<string> Split(string line)
        {
            var args = new List<string>();
            var current = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line.Trim())
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (c == ' ' && !quoted)
                {
                    if (any) args.Add(current.ToString());
                    current.Clear();
                    any = false;
                }
                else { current.Append(c); any = true; }
            }
            if (any) args.Add(current.ToString());
            return args;
        }

        // An object by its path in the scene, as "Canvas/Shop/Reroll"; "Name[2]" is the third of that name, "Name[-1]" the last.
        internal static GameObject Find(string path)
        {
            // Empty segments are dropped, so "/Canvas//Shop" walks Canvas then Shop. An empty path
            // leaves found null and ends in "empty path".
            string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            IEnumerable<Transform> level = Roots();
            Transform found = null;
            foreach (string part in parts)
            {
                (string name, int index) = NameAndIndex(part);
                // Inactive objects are never matched, even when they carry the name.
                Transform[] named = level.Where(t => t.gameObject.activeInHierarchy && t.name == name).ToArray();
                // A negative index counts from the end. With 3 matches, [-1] gives 3 - 1 = 2, the
                // last one. An index out of range either way yields null.
                found = named.ElementAtOrDefault(index < 0 ? named.Length + index : index);
                if (found == null) throw new CommandException($"no active object '{path}' (at '{part}')");
                // Enumerating a Transform gives its direct children, which become the level for
                // the next segment.
                level = found.Cast<Transform>();
            }
            return found?.gameObject ?? throw new CommandException("empty path");
        }

        private static (string, int) NameAndIndex(string part)
        {
            // The bracket must not open the part and must hold an integer. "[2]" or "Slot[x]" stay
            // whole names with index 0.
            int open = part.LastIndexOf('[');
            if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out int index))
                return (part.Substring(0, open), index);
            return (part, 0);
        }

        /// <summary>
        /// The roots are the live objects with no parent.
        /// </summary>
        private static IEnumerable<Transform> Roots() => Engine.LiveObjects().Where(go => go.transform.parent == null).Select(go => go.transform);

        // Calls a [ContextMenu] item of the object's scripts, or else a public method of theirs without parameters (as a
        // button wired to it in the inspector would: the debug helpers).
        private static void ContextMenu(GameObject target, string item)
        {
            // Ordering false before true puts behaviours with a matching [ContextMenu] item first.
            // Those items then win over a same-named public method on another script, and the
            // order stays stable otherwise.
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>().OrderBy(mb => ContextMenuItem(mb, item) == null))
            {
                // A context item matches by its menu text. The fallback matches by method name and
                // needs no parameters.
                MethodInfo method = ContextMenuItem(mb, item) ?? mb.GetType().GetMethod(item, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
                // Only methods declared in the game's own assembly run. Public methods inherited
                // from Unity's classes, such as CancelInvoke, are passed over.
                if (method == null || method.DeclaringType.Assembly != typeof(CombatManager).Assembly) continue;
                try
                {
                    method.Invoke(mb, null);
                }
                catch (TargetInvocationException e)
                {
                    // An exception thrown inside the called method is logged, and the command
                    // still counts as done.
                    Engine.LogException(e.InnerException);
                }
                // Only the first usable method is called.
                return;
            }
            throw new CommandException($"'{target.name}' has no context menu item or public method '{item}'");
        }

        /// <summary>
        /// Non-public methods are searched too, matched on the attribute's exact item text.
        /// </summary>
        private static MethodInfo ContextMenuItem(MonoBehaviour mb, string item)
            => mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.GetCustomAttributes<UnityEngine.ContextMenu>().Any(a => a.m_ItemName == item));

        // The stand-in for looking at the screen: the active objects under a path with what they show, and where the
        // objects outside the canvas stand in the world.
        internal static string Show(GameObject root)
        {
            var sb = new StringBuilder();
            // With no root every scene root is listed.
            IEnumerable<Transform> tops = root != null ? new[] { root.transform } : Roots();
            foreach (Transform t in tops) Describe(t, 0, sb);
            return sb.ToString();
        }

        private static void Describe(Transform t, int depth, StringBuilder sb)
        {
            // An inactive object is skipped with its whole subtree.
            if (!t.gameObject.activeInHierarchy) return;
            // Each depth indents two spaces.
            sb.Append(' ', depth * 2).Append(t.name);
            // UI objects (RectTransform) print no position. Others print their world position to
            // one decimal, e.g. "Druid (1.2, -0.5)".
            if (!(t is RectTransform)) sb.Append($" ({t.position.x:0.0}, {t.position.y:0.0})");
            foreach (Component c in t.GetComponents<Component>()) sb.Append(Value(c));
            sb.AppendLine();
            foreach (Transform child in t) Describe(child, depth + 1, sb);
        }

        private static string Value(Component c)
        {
            // Case order matters: a Slider is a Selectable, so its case must precede the plain
            // disabled case to show its value.
            switch (c)
            {
                case TMP_Text text when text.enabled:
                    // Newlines are escaped so each object stays on one output line.
                    return $" \"{text.text?.Replace("\n", "\\n")}\"";
                case Image image when image.enabled && image.color.a > 0f:
                    // A fill is shown only below 1. A disabled or fully transparent image adds
                    // nothing.
                    return (image.sprite ? $" [{image.sprite.name}]" : "") + (image.fillAmount < 1f ? $" fill={image.fillAmount:0.##}" : "");
                case Slider slider:
                    return $" value={slider.value:0.##}" + (slider.interactable ? "" : " (disabled)");
                case Selectable selectable when !selectable.interactable:
                    return " (disabled)";
                case AudioSource source when source.enabled:
                    return (source.clip ? $" [{source.clip.name}]" : "") + $" volume={source.volume:0.##}" + (source.isPlaying ? " playing" : "");
                case SpriteRenderer sprite when sprite.enabled && sprite.sprite && sprite.color.a > 0f:
                    return $" [{sprite.sprite.name}]";
                default:
                    return "";
            }
        }
    }
}
