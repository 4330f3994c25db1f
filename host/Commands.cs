using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Dominoes.Gameplay;
using DominoesHost.Scenes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace DominoesHost
{
    /// <summary>
    /// Turns typed lines into taps, drags, key presses, orientation changes and waits, then lets the
    /// screen settle and prints it.
    /// </summary>
    public class Commands
    {
        public const string Help =
            "commands: tap <n> | hold <n> | drag <n> board [<x> <y>] | drag <n> hand | deck | click <name> | set <name> <value> | " +
            "back | rotate | pause | resume | wait <s> | show | board | quit";

        private const float SettleSeconds = 1f;
        private readonly TextWriter output;
        private bool portrait = true;

        public Commands(TextWriter output)
        {
            this.output = output;
            Printer = new ScreenPrinter(output);
        }

        public ScreenPrinter Printer { get; }

        /// <summary>Runs one line; false when it asks to quit or the game quit.</summary>
        public bool Run(string line)
        {
            // Splitting on null separators splits on any whitespace, and RemoveEmptyEntries drops
            // the empties that runs of spaces would leave. Blank lines and lines starting with #
            // are skipped without being echoed.
            var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            output.WriteLine("> " + line.Trim());
            try
            {
                switch (words[0].ToLowerInvariant())
                {
                    case "tap": Tap(HandTile(words, 1)); break;
                    case "hold": Hold(HandTile(words, 1)); break;
                    case "drag": Drag(words); break;
                    case "deck": Deck(); break;
                    case "click": Click(Find(Arg(words, 1), true)); break;
                    case "set": SetValue(Find(Arg(words, 1), false), string.Join(" ", words.Skip(2))); break;
                    case "back": Back(); break;
                    case "rotate": Rotate(); break;
                    case "pause": Engine.Pause(true); break;
                    case "resume": Engine.Pause(false); break;
                    // wait has already advanced the clock by the given seconds, and show and board
                    // only print, so these three return before the settle below.
                    case "wait": Engine.Wait(float.Parse(Arg(words, 1), CultureInfo.InvariantCulture)); Printer.Print(); return true;
                    case "show": Printer.Print(); return true;
                    case "board": Printer.Print(true); return true;
                    case "quit": return false;
                    default: output.WriteLine(Help); return true;
                }
            }
            catch (Exception e) when (e is CommandException || e is FormatException)
            {
                // Bad input, such as a missing argument, an unknown tile or control, or an
                // unparsable number, returns here without settling or printing.
                output.WriteLine("! " + e.Message);
                return true;
            }
            catch (Exception e)
            {
                // As the player does: the error is logged and the game goes on.
                output.WriteLine($"! {e.GetType().Name}: {e.Message}");
            }
            // Any other exception falls through to settle and print like a normal command. A
            // command may have made the game quit; in that case no more frames are run.
            if (Application.QuitRequested)
            {
                return false;
            }
            Settle(SettleSeconds);
            Printer.Print();
            return true;
        }

        /// <summary>Runs frames on the simulated clock so animations and delays finish.</summary>
        public void Settle(float seconds)
        {
            Engine.Wait(seconds);
        }

        private static string Arg(string[] words, int index)
        {
            if (index >= words.Length)
            {
                throw new CommandException("missing argument; " + Help);
            }
            return words[index];
        }

        // ----- tiles -----

        private static Hand ActiveHand()
        {
            var hand = Live.Find<Hand>().FirstOrDefault();
            if (hand == null)
            {
                throw new CommandException("no hand on screen");
            }
            return hand;
        }

        /// <summary>Hand tile n (1-based, as printed), the object that takes its input.</summary>
        private static GameObject HandTile(string[] words, int index)
        {
            var tiles = ActiveHand().Tiles;
            // Tile numbers are 1-based and must be in 1..Count. With 7 tiles, "tap 7" takes
            // tiles[6], and "tap 0" or "tap 8" is an error.
            if (!int.TryParse(Arg(words, index), out int n) || n < 1 || n > tiles.Count)
            {
                throw new CommandException($"no hand tile {Arg(words, index)} (1..{tiles.Count})");
            }
            var tile = tiles[n - 1];
            // When the tile has an Interactable, events go to that object rather than to the tile
            // itself.
            return tile.Interactable != null ? tile.Interactable.gameObject : tile.gameObject;
        }

        private static PointerEventData Pointer(Vector2 at)
        {
            // The mouse position is set too, so code that reads Input sees the same point as the
            // event data.
            Input.mousePosition = at;
            return new PointerEventData(EventSystem.current) { position = at, pressPosition = at };
        }

        private static Vector2 ScreenPoint(GameObject go)
        {
            return go.transform.position;
        }

        /// <summary>A tap as the event system delivers it: down, up, click.</summary>
        private static void Tap(GameObject target)
        {
            var data = Pointer(ScreenPoint(target));
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerDownHandler);
            // One frame passes between down and up, so the press is handled in a frame of its own
            // before the up and click arrive.
            Engine.Frame();
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerClickHandler);
        }

        /// <summary>A finger put down on a tile and kept there (the next tap or drag lifts it).</summary>
        private static void Hold(GameObject target)
        {
            // No up is sent. The press stays open until a later command sends its own events.
            ExecuteEvents.Execute(target, Pointer(ScreenPoint(target)), ExecuteEvents.pointerDownHandler);
        }

        private void Drag(string[] words)
        {
            var tile = HandTile(words, 1);
            Vector2 to;
            switch (Arg(words, 2).ToLowerInvariant())
            {
                case "board":
                    // Without x and y the drop goes to the screen centre, for example 540, 960 on
                    // a 1080 x 1920 screen.
                    to = words.Length >= 5
                        ? new Vector2(float.Parse(words[3], CultureInfo.InvariantCulture), float.Parse(words[4], CultureInfo.InvariantCulture))
                        : new Vector2(Screen.width / 2f, Screen.height / 2f);
                    break;
                case "hand":
                    var corners = new Vector3[4];
                    ((RectTransform)ActiveHand().transform).GetWorldCorners(corners);
                    // Corners 0 and 2 are bottom-left and top-right, so their mean is the centre
                    // of the hand.
                    to = (corners[0] + corners[2]) / 2f;
                    break;
                default:
                    throw new CommandException("drag <n> board [<x> <y>] | drag <n> hand");
            }
            Vector2 from = ScreenPoint(tile);
            var data = Pointer(from);
            ExecuteEvents.Execute(tile, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(tile, data, ExecuteEvents.beginDragHandler);
            // The drag is split into six moves, one frame apart. Delta is each step's move: from
            // (0, 0) to (600, 0) every step moves 100.
            const int steps = 6;
            for (int i = 1; i <= steps; i++)
            {
                Engine.Frame();
                var at = Vector2.Lerp(from, to, (float)i / steps);
                data.delta = at - data.position;
                data.position = at;
                Input.mousePosition = at;
                ExecuteEvents.Execute(tile, data, ExecuteEvents.dragHandler);
            }
            // One more frame passes so the last drag is handled before the drop.
            Engine.Frame();
            ExecuteEvents.Execute(tile, data, ExecuteEvents.endDragHandler);
            ExecuteEvents.Execute(tile, data, ExecuteEvents.pointerUpHandler);
        }

        /// <summary>Taps the first visible deck tile that takes input.</summary>
        private static void Deck()
        {
            // Tiles without a Button, or whose Button is not interactable, are never chosen.
            var deckTile = Live.Find<DeckTile>().FirstOrDefault(t => t.IsVisible && t.GetComponent<Button>() is Button b && b.interactable);
            if (deckTile == null)
            {
                throw new CommandException("no deck tile to tap");
            }
            Tap(deckTile.gameObject);
        }

        // ----- controls -----

        /// <summary>An active control by GameObject name (case-insensitive), else by its label text; the topmost one.</summary>
        private static Selectable Find(string name, bool clickable)
        {
            // With clickable set, only Buttons and Toggles count. A name match wins over a label
            // match even if the label match is drawn higher.
            var controls = Live.Find<Selectable>()
                .Where(s => !clickable || s is Button || s is Toggle)
                .ToList();
            // The last in draw order is the one on top (a popup over its screen), as a finger finds it.
            var found = controls.LastOrDefault(s => string.Equals(s.gameObject.name, name, StringComparison.OrdinalIgnoreCase))
                ?? controls.LastOrDefault(s => string.Equals(ScreenPrinter.Label(s.gameObject), name, StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                throw new CommandException($"no {(clickable ? "button or toggle" : "control")} '{name}' on screen");
            }
            return found;
        }

        private static void Click(Selectable control)
        {
            Tap(control.gameObject);
        }

        private static void SetValue(Selectable control, string value)
        {
            switch (control)
            {
                case Dropdown dropdown:
                    // The value is the option index. A non-number throws FormatException, which
                    // Run reports as a message.
                    dropdown.value = int.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case Slider slider:
                    slider.value = float.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case InputField field:
                    field.text = value;
                    break;
                case Toggle toggle:
                    // The comparison is case-sensitive, and any other value turns the toggle off:
                    // "ON" and "yes" both give off.
                    toggle.isOn = value == "on" || value == "1" || value == "true";
                    break;
                default:
                    throw new CommandException($"'{control.gameObject.name}' takes no value");
            }
        }

        /// <summary>The Android back key: Escape down for one frame, then up.</summary>
        private static void Back()
        {
            // The key is held for exactly one frame, so a key-down check sees it once.
            Input.SetKey(KeyCode.Escape, true);
            Engine.Frame();
            Input.SetKey(KeyCode.Escape, false);
            Engine.Frame();
        }

        /// <summary>Turns the device; the player resizes the screen-space canvases.</summary>
        private void Rotate()
        {
            // The device starts in portrait, and each rotate flips it. Only root canvases that
            // also have a CanvasScaler are refitted.
            portrait = !portrait;
            Program.SetScreen(portrait);
            foreach (var root in Engine.Roots)
            {
                if (root.GetComponent<Canvas>() != null && root.GetComponent<CanvasScaler>() != null)
                {
                    Build.FitToScreen((RectTransform)root.transform);
                }
            }
        }
    }

    public class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }

    /// <summary>Lookups over the live, active hierarchy (all loaded scenes).</summary>
    public static class Live
    {
        public static IEnumerable<T> Find<T>()
        {
            // Roots that are inactive themselves are skipped. Passing false also skips inactive
            // children.
            return Engine.Roots.Where(r => r.activeSelf).SelectMany(r => r.GetComponentsInChildren<T>(false));
        }
    }
}
