/*
 * Turns the live scene into text lines: a header with time, orientation and size, then a
 * depth-first walk of every active root, then game and ad lines from GameLines and AdLines. Walk
 * decides per object, in a fixed order, whether to print a hand line, skip it, print a control
 * line, or print its text or tinted name and descend into its active children. Only objects
 * counted as groups indent their children and get a heading, and that heading is written only when
 * something inside was printed. Print sends the same lines to the TextWriter given at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Dominoes.Gameplay;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Tile = Dominoes.Board.Tile;

namespace DominoesHost
{
    /// <summary>
    /// Prints what the screen shows, compactly: active texts, buttons, toggles and other controls
    /// by name, grouped under the screens / popups / windows that hold them, plus the game's hand,
    /// board, opponent and deck lines.
    /// </summary>
    public class ScreenPrinter
    {
        /// <summary>
        /// Matched case-insensitively against object names but case-sensitively against component
        /// type names.
        /// </summary>
        private static readonly string[] GroupSuffixes = { "Screen", "Popup", "Window", "Panel", "Notification", "Notifications" };
        private readonly TextWriter output;

        public ScreenPrinter(TextWriter output)
        {
            this.output = output;
        }

        public void Print(bool rects = false)
        {
            foreach (var line in Lines(rects))
            {
                output.WriteLine(line);
            }
        }

        public List<string> Lines(bool rects = false)
        {
            var lines = new List<string>
            {
                string.Format(CultureInfo.InvariantCulture, "== t={0:0.0}s {1} {2}x{3} ==", Time.realtimeSinceStartup,
                    Screen.width >= Screen.height ? "landscape" : "portrait", Screen.width, Screen.height)
            };
            foreach (var root in Engine.Roots.ToList())
            {
                if (root.activeSelf)
                {
                    Walk(root, "", lines, rects);
                }
            }
            GameLines.Add(lines, rects);
            AdLines.Add(lines, rects);
            return lines;
        }

        private static void Walk(GameObject go, string pad, List<string> lines, bool rects)
        {
            // A hand becomes one line from GameLines and its children are not walked.
            if (go.GetComponent<Hand>() is Hand hand)
            {
                lines.Add(pad + GameLines.Hand(hand));
                return;
            }
            // Faded out (canvas group) or shrunk to nothing: not seen.
            if (go.GetComponent<Tile>() != null || go.GetComponent<DeckTile>() != null || GameLines.Skip(go, pad, lines, rects)
                || (go.GetComponent<CanvasGroup>() is CanvasGroup faded && faded.alpha <= 0f) || go.transform.localScale.x == 0f)
            {
                // Because of short-circuiting, GameLines.Skip only runs for objects that are
                // neither tiles nor deck tiles, and any object rejected here is left out with its
                // whole subtree.
                return;
            }
            // A control is one line and its children are not walked again, so their texts appear
            // only through Label.
            if (Control(go) is string control)
            {
                lines.Add(pad + control + Tint(go));
                return;
            }
            // An object with neither text nor tint prints nothing itself, but its children are
            // still walked.
            if (TextOf(go) is string text && text.Length > 0)
            {
                lines.Add(pad + Quote(text) + Tint(go));
            }
            else if (Tint(go).Length > 0)
            {
                lines.Add(pad + go.name + Tint(go));
            }
            var inner = new List<string>();
            bool group = IsGroup(go);
            foreach (Transform child in Children(go.transform))
            {
                if (child.gameObject.activeSelf)
                {
                    // Only groups indent; children of other objects stay at the parent's padding.
                    Walk(child.gameObject, group ? pad + "  " : pad, inner, rects);
                }
            }
            // Children go into inner first so the heading can be placed above them, and an empty
            // group leaves no line at all.
            if (group && inner.Count > 0)
            {
                lines.Add(pad + go.name + ":");
            }
            lines.AddRange(inner);
        }

        private static IEnumerable<Transform> Children(Transform t)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                yield return t.GetChild(i);
            }
        }

        /// <summary>Screens, popups, windows, panels and notifications group what they hold.</summary>
        private static bool IsGroup(GameObject go)
        {
            // Components from the assembly that defines Button are not checked by type name, and
            // null entries are skipped.
            return GroupSuffixes.Any(s => go.name.EndsWith(s, StringComparison.OrdinalIgnoreCase))
                || go.GetComponents<MonoBehaviour>().Any(c => c != null && c.GetType().Assembly != typeof(Button).Assembly
                    && GroupSuffixes.Any(s => c.GetType().Name.EndsWith(s)));
        }

        /// <summary>" #RRGGBB" of an element a colour scheme recolours (a button's normal colour), else "".</summary>
        private static string Tint(GameObject go)
        {
            if (go.GetComponent<Ellavik.UUI.Colors.IColorTweaker>() == null)
            {
                return "";
            }
            var c = go.GetComponent<Selectable>() is Selectable s ? s.colors.normalColor : go.GetComponent<Graphic>().color;
            // Alpha is dropped: a colour of (1, 0.5, 0) gives 255, 128, 0 and so " #FF8000".
            return " #" + string.Concat(new[] { c.r, c.g, c.b }.Select(v => Mathf.RoundToInt(v * 255f).ToString("X2")));
        }

        /// <summary>One line for a control (its label texts included), or null.</summary>
        private static string Control(GameObject go)
        {
            string label = Label(go);
            // A label equal to the name, ignoring case, is not repeated: a button named Accept
            // labelled accept prints [Accept], while labelled OK it prints [Accept: OK].
            string named = string.IsNullOrEmpty(label) || string.Equals(label, go.name, StringComparison.OrdinalIgnoreCase)
                ? go.name
                : go.name + ": " + label;
            switch (go.GetComponent<Selectable>())
            {
                case Button button:
                    return "[" + named + "]" + (button.interactable ? "" : " (disabled)");
                case Toggle toggle:
                    return (toggle.isOn ? "[x] " : "[ ] ") + named + (toggle.interactable ? "" : " (disabled)");
                case Dropdown dropdown:
                    var options = dropdown.options;
                    // Prints the selected index, adding the option's text only when the index is
                    // within the options.
                    return "<" + go.name + "> = " + dropdown.value
                        + (dropdown.value >= 0 && dropdown.value < options.Count ? " " + options[dropdown.value].text : "");
                case Slider slider:
                    return go.name + " = " + slider.value.ToString(CultureInfo.InvariantCulture);
                case InputField field:
                    return go.name + ": " + Quote(field.text ?? "");
                default:
                    return null;
            }
        }

        /// <summary>The active texts under a control, joined.</summary>
        public static string Label(GameObject go)
        {
            var texts = new List<string>();
            foreach (Transform child in Children(go.transform))
            {
                // Uses activeInHierarchy, whereas Walk tests activeSelf; each child's own text
                // comes before its descendants' texts.
                if (child.gameObject.activeInHierarchy)
                {
                    if (TextOf(child.gameObject) is string text && text.Length > 0)
                    {
                        texts.Add(text);
                    }
                    if (Label(child.gameObject) is string inner && inner.Length > 0)
                    {
                        texts.Add(inner);
                    }
                }
            }
            return string.Join(" ", texts);
        }

        private static string TextOf(GameObject go)
        {
            // An enabled legacy Text wins over TMP_Text on the same object; a disabled one falls
            // through to TMP_Text, and if that is missing or disabled the result is null.
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                return Flat(text.text);
            }
            var tmp = go.GetComponent<TMP_Text>();
            return tmp != null && tmp.enabled ? Flat(tmp.text) : null;
        }

        private static string Flat(string s)
        {
            // Line breaks become " / ": "A\r\nB" gives "A / B", and null gives an empty string.
            return (s ?? "").Replace("\r", "").Replace("\n", " / ").Trim();
        }

        private static string Quote(string s)
        {
            return "\"" + s + "\"";
        }
    }
}
