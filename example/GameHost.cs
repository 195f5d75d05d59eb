/*
 * Drives the game from text commands. Start installs Scenes.Build as the scene builder and loads a
 * first scene, Opening by default. Run splits each line into words and dispatches on the first
 * one. The commands go to EngineHost for scene loads, frames, taps, held keys and timed waits, to
 * GameObject.SendMessage, to the next ad result, or to GMTool. Show renders the loaded scene as
 * text, one active object per line by hierarchy path. Number and Argument parse words with the
 * invariant culture, so decimal points do not depend on the machine's locale.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using GMCommandLine;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace Example
{
    /// <summary>
    /// Does Unity's part for the game: registers the scene builders, loads scenes, runs frames and
    /// passes the typed taps, keys and button clicks.
    /// </summary>
    public static class GameHost
    {
        public static void Start(string scene = "Opening")
        {
            // The builder is assigned before LoadScene, so the very first load already has it.
            EngineHost.SceneBuilder = Scenes.Build;
            EngineHost.LoadScene(scene);
        }

        /// <summary>
        /// Runs one command; returns what it shows (empty for most commands).
        /// </summary>
        public static string Run(string line)
        {
            // RemoveEmptyEntries treats runs of spaces or tabs as one separator, so "  tap  1 2"
            // gives tap, 1, 2, and a blank line gives no words at all.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            switch (words[0])
            {
                case "load":
                    EngineHost.LoadScene(words[1]);
                    return "";
                case "send":
                    GameObject target = GameObject.Find(words[1]);
                    if (target == null)
                    {
                        return "no active object " + words[1];
                    }
                    // The optional fourth word goes through Argument, so "send Player OnHit 3"
                    // passes the int 3; without it the message carries null. A frame is then run,
                    // as after gm.
                    target.SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
                    EngineHost.Frame();
                    return "";
                case "tap":
                    // X and Y are used only when both are given; "tap" alone or with one number
                    // taps the screen centre, e.g. 320, 240 on a 640 x 480 screen.
                    EngineHost.Tap(words.Length > 2 ? Number(words[1]) : Screen.width / 2f, words.Length > 2 ? Number(words[2]) : Screen.height / 2f);
                    return "";
                case "key":
                    // Only "left" and "right" are named; any other word, "a" included, holds
                    // KeyCode.A.
                    KeyCode key = words[1] == "left" ? KeyCode.LeftArrow : words[1] == "right" ? KeyCode.RightArrow : KeyCode.A;
                    // The key is held, game time advanced by the given seconds, then released, so
                    // "key left 0.5" holds LeftArrow for half a second.
                    EngineHost.HoldKey(key, true);
                    EngineHost.RunSeconds(Number(words[2]));
                    EngineHost.HoldKey(key, false);
                    return "";
                case "wait":
                    EngineHost.RunSeconds(Number(words[1]));
                    return "";
                case "ad":
                    // Parsing ignores case, so the lowercase names in the help text work; an
                    // unknown name makes Enum.Parse throw ArgumentException.
                    Advertisement.NextResult = (ShowResult)Enum.Parse(typeof(ShowResult), words[1], true);
                    return "";
                case "gm":
                    // Everything after "gm" is rejoined with single spaces, so the rest's original
                    // spacing is not kept; HandleCommand's result becomes "ran" or "refused".
                    bool ran = GMTool.Instance.HandleCommand(string.Join(" ", words.Skip(1)));
                    EngineHost.Frame();
                    return ran ? "ran" : "refused";
                case "show":
                    return Show();
                default:
                    // Any unknown first word gives this list; "quit" is listed but handled by
                    // Program's reading loop, not here.
                    return "commands: load SCENE, send OBJECT METHOD [ARG], tap [X Y], key left|right|a SECONDS, wait SECONDS, ad finished|skipped|failed, gm LINE, show, quit";
            }
        }

        /// <summary>
        /// The scene's name and every active object by its path, with what its Text, Image,
        /// SpriteRenderer and Button show.
        /// </summary>
        public static string Show()
        {
            StringBuilder screen = new StringBuilder("Scene: " + Application.loadedLevelName);
            // Only objects active in the hierarchy are listed, so children of an inactive parent
            // are left out too.
            foreach (GameObject obj in EngineHost.SceneObjects.Where(o => o.activeInHierarchy))
            {
                screen.Append("\n  " + Path(obj.transform));
                Text text = obj.GetComponent<Text>();
                if (text != null)
                {
                    // The text is shown in quotes; its colour is added only when it is not white.
                    screen.Append(" \"" + text.text + "\"" + (text.color == Color.white ? "" : " " + text.color));
                }
                Image image = obj.GetComponent<Image>();
                if (image != null)
                {
                    // Sprite name (blank if none), fill amount to two decimals only below 1 and
                    // colour only when not white, e.g. "[ui_power_bar 0.35]".
                    screen.Append(" [" + (image.sprite != null ? image.sprite.name : "") + (image.fillAmount < 1 ? " " + image.fillAmount.ToString("0.00") : "") + (image.color == Color.white ? "" : " " + image.color) + "]");
                }
                SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
                if (sprite != null)
                {
                    screen.Append(" [" + (sprite.sprite != null ? sprite.sprite.name : "") + "]");
                }
                Button button = obj.GetComponent<Button>();
                // Marked disabled when the component is off or not interactable; a button that is
                // both enabled and interactable gets no mark.
                if (button != null && !(button.enabled && button.interactable))
                {
                    screen.Append(" (disabled)");
                }
            }
            return screen.ToString();
        }

        static string Path(Transform t)
        {
            // Recurses up to the root, so a Text under PausPanel prints as
            // "Canvas/UIEvent/PausPanel/Text"; a root object prints its bare name.
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }

        static float Number(string word)
        {
            // Invariant culture reads "0.5" as a half on any locale; a non-number throws
            // FormatException.
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        static object Argument(string word)
        {
            bool flag;
            int whole;
            float number;
            // Order matters: bool first ("true"/"false" in any case), then int so "3" stays an
            // int, then float so "2.5" and "1e3" become floats; anything else is passed on as the
            // string itself.
            if (bool.TryParse(word, out flag)) return flag;
            if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole)) return whole;
            if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return number;
            return word;
        }
    }
}
