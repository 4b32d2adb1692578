using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity's part: builds the scenes, runs the player loop 50 frames a second, and plays the
/// player's commands (wait, tap, click, key, ok/no/neutral, screen, quit). Everything printed
/// goes to the lines Run returns, and to the writer given.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Optional echo of every printed line; null means lines are only collected.
    /// </summary>
    private readonly Action<string> writer;
    private List<string> lines = new List<string>();

    /// <summary>True after `quit` or once the game called Application.Quit.</summary>
    public bool Ended { get; private set; }

    public GameHost(string dataDir, Action<string> writer = null)
    {
        this.writer = writer;
        // Engine.Output is set to Print only after Engine.Reset.
        Engine.Reset();
        Engine.Output = Print;
        PlayerPrefs.Folder = dataDir;
        NativeDialog.Clear();
        StandInStore.Reset();
        StandInAds.Reset();
        UnityEngine.Social.Reset();
        // A non-integer GAME_SEED makes int.Parse throw from the constructor; unset or empty
        // leaves the generator unseeded here.
        string seed = Environment.GetEnvironmentVariable("GAME_SEED");
        if (!string.IsNullOrEmpty(seed))
        {
            UnityEngine.Random.InitState(int.Parse(seed, CultureInfo.InvariantCulture));
        }
        SceneBuilder.RegisterResources();
        // From here on, every scene the game loads through SceneManager is built by SceneBuilder.
        SceneManager.Builder = SceneBuilder.Build;
        SceneBuilder.Build("Logo");
    }

    /// <summary>Runs one command line and returns the lines it printed.</summary>
    public List<string> Run(string command)
    {
        // A fresh list for each call, so the returned lines hold only this command's output.
        lines = new List<string>();
        string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines, lines starting with '#', and any command after the host has ended print
        // nothing.
        if (Ended || words.Length == 0 || words[0].StartsWith("#"))
        {
            return lines;
        }
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // While a native dialog is open, only the input commands are held back; wait, screen,
        // ok/no/neutral and quit still run.
        if (NativeDialog.Current != null && (words[0] == "tap" || words[0] == "click" || words[0] == "key"))
        {
            // The native dialog is modal: only the back key reaches it, and dismisses it.
            if (words[0] == "key" && string.Equals(arg, "Escape", StringComparison.OrdinalIgnoreCase))
            {
                NativeDialog.Dismiss();
                // One frame lets the game react to the dismissal.
                Steps(1);
            }
            else
            {
                Print("error: a dialog is open: " + command);
            }
            return lines;
        }
        float seconds;
        KeyCode key;
        switch (words[0])
        {
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Print("error: wait needs seconds: " + command);
                    break;
                }
                // Seconds become a rounded frame count: at 0.02 s a frame, "wait 1.5" runs 75
                // frames, "wait 0.01" rounds 0.5 to 0 and runs none, and a negative value runs
                // none.
                Steps((int)Math.Round(seconds / Engine.FrameTime));
                break;
            case "tap":
                Input.SimulateTouch(new Vector3(360f, 640f, 0f));
                Steps(1);
                break;
            case "click":
                Click(arg);
                break;
            case "key":
                // Key names match case-insensitively, so "key escape" gives KeyCode.Escape.
                if (!Enum.TryParse(arg, true, out key))
                {
                    Print("error: no key " + arg);
                    break;
                }
                Input.SimulateKey(key);
                Steps(1);
                break;
            case "ok":
            case "no":
            case "neutral":
                // Answer returns false when no dialog is open or it has no button for that word.
                if (!NativeDialog.Answer(words[0]))
                {
                    Print("error: no dialog with " + words[0]);
                    break;
                }
                Steps(1);
                break;
            case "screen":
                Screen();
                break;
            case "quit":
                // Quit ends the host at once, without stepping a frame or printing anything.
                Ended = true;
                break;
            default:
                Print("error: unknown command: " + command);
                break;
        }
        return lines;
    }

    private void Print(string line)
    {
        lines.Add(line);
        if (writer != null)
        {
            writer(line);
        }
    }

    private void Steps(int frames)
    {
        // Stops early once Ended is set, so frames after a quit request never run.
        for (int i = 0; i < frames && !Ended; i++)
        {
            Engine.Step();
            if (Engine.QuitRequested)
            {
                // The game's quit request is reported once, and the loop then ends.
                Print("quit");
                Ended = true;
            }
        }
    }

    /// <summary>Clicks the shown button NAME, or the one under the named objects PATH/NAME.</summary>
    private void Click(string target)
    {
        // A target without '/' is a one-part path and matches any shown button of that name.
        string[] path = target.Split('/');
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject button in Shown<UIButton>())
        {
            if (Matches(button.transform, path))
            {
                found.Add(button);
            }
        }
        if (found.Count == 0)
        {
            Print("error: no button shown: " + target);
            return;
        }
        // Example: "Menu/OK" matches both Menu/OK and Menu/Box/OK; the strict pass keeps only
        // Menu/OK. If no button matches strictly, all matches remain and the ambiguity is
        // reported.
        if (found.Count > 1 && found.Exists(button => Matches(button.transform, path, true)))
        {
            // A path of direct parents tells a button from deeper ones of the same name.
            found = found.FindAll(button => Matches(button.transform, path, true));
        }
        if (found.Count > 1)
        {
            Print("error: more than one button " + target + ": " + string.Join(", ", found.ConvertAll(PathOf)));
            return;
        }
        WindIsComing game = WindIsComing.Instance;
        // When the scene's Loading part reports input disabled, nothing is sent and no frame runs.
        if (game != null && game.Scene != null && !game.Scene.Loading.InputEnable())
        {
            Print("error: input blocked: " + target);
            return;
        }
        // OnClick goes to every script on the button, and one frame runs so its effects take hold.
        found[0].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Steps(1);
    }

    /// <summary>
    /// The object is named path's last part, and its ancestors hold the others in order (with direct,
    /// its nearest ancestors are exactly the others).
    /// </summary>
    private static bool Matches(Transform obj, string[] path, bool direct = false)
    {
        // Walks up the ancestors and uses up the path from its end. For path Title/play and a
        // button at Title/startUI/play, the loose match skips startUI and finds Title, so it
        // succeeds; the strict match fails at startUI.
        if (obj.name != path[path.Length - 1])
        {
            return false;
        }
        int i = path.Length - 2;
        for (Transform t = obj.parent; t != null && i >= 0; t = t.parent)
        {
            if (t.name == path[i])
            {
                i--;
            }
            else if (direct)
            {
                return false;
            }
        }
        // True only when every path part before the last was found among the ancestors.
        return i < 0;
    }

    /// <summary>
    /// The full path from the root, used to list the buttons in the ambiguity error.
    /// </summary>
    private static string PathOf(GameObject obj)
    {
        string path = obj.name;
        for (Transform t = obj.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    /// <summary>
    /// What a player sees: labels, buttons, sprite colours and fills below 1, the open dialog, the
    /// HUD effects.
    /// </summary>
    private void Screen()
    {
        // One object can print several lines: its label, its button, its sprite colour and its
        // fill.
        foreach (GameObject obj in Shown<Component>())
        {
            UILabel label = obj.GetComponent<UILabel>();
            if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
            {
                Print(obj.name + ": " + Plain(label.text));
            }
            UIButton button = obj.GetComponent<UIButton>();
            if (button != null && button.enabled)
            {
                Print("[" + obj.name + "]");
            }
            UI2DSprite sprite = obj.GetComponent<UI2DSprite>();
            if (sprite != null)
            {
                Color32 c = sprite.color;
                // The colour is printed as six hex digits, red, green and blue; alpha is left out.
                Print(obj.name + ": #" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2"));
            }
            UISprite fill = obj.GetComponent<UISprite>();
            // Only partial fills print, rounded: 0.456 shows as 46%.
            if (fill != null && fill.fillAmount < 1f)
            {
                Print(obj.name + ": " + Math.Round(fill.fillAmount * 100f) + "%");
            }
        }
        NativeDialog.Dialog dialog = NativeDialog.Current;
        if (dialog != null)
        {
            List<string> labels = dialog.Buttons.ConvertAll(b => b.Label);
            string title = string.IsNullOrEmpty(dialog.Title) ? "" : dialog.Title + ": ";
            Print("dialog: " + title + dialog.Message + " (" + string.Join(", ", labels) + ")");
        }
        WindIsComing game = WindIsComing.Instance;
        if (game != null && game.Scene != null && game.Scene.Effect != null)
        {
            Transform hud = game.Scene.Effect.uiHud;
            for (int i = 0; i < hud.childCount; i++)
            {
                GameObject effect = hud.GetChild(i).gameObject;
                if (effect.activeInHierarchy)
                {
                    // Removing "(Clone)" shows an instantiated effect under its prefab's name.
                    Print("effect: " + effect.name.Replace("(Clone)", ""));
                }
            }
        }
    }

    /// <summary>
    /// Objects of the scene, in hierarchy order, that are active and not faded out by their own or
    /// an ancestor's widget or panel, and that carry a T.
    /// </summary>
    private static List<GameObject> Shown<T>() where T : Component
    {
        List<GameObject> shown = new List<GameObject>();
        // With no scene built, the list stays empty, so click reports no button and screen shows
        // only the dialog and effects.
        if (SceneBuilder.Root != null)
        {
            Collect(SceneBuilder.Root.transform, 1f, shown, typeof(T));
        }
        return shown;
    }

    /// <summary>
    /// Alpha multiplies down the tree: a panel at 0.5 over a widget at 0.5 gives 0.25 and stays
    /// shown. Anything at or below 0 prunes its whole subtree, matches included.
    /// </summary>
    private static void Collect(Transform t, float alpha, List<GameObject> shown, Type type)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        UIWidget widget = t.GetComponent<UIWidget>();
        if (widget != null)
        {
            alpha *= widget.alpha;
        }
        UIPanel panel = t.GetComponent<UIPanel>();
        if (panel != null)
        {
            alpha *= panel.alpha;
        }
        if (alpha <= 0f)
        {
            return;
        }
        if (t.GetComponent(type) != null)
        {
            shown.Add(t.gameObject);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Collect(t.GetChild(i), alpha, shown, type);
        }
    }

    /// <summary>A label's text without NGUI colour codes, one line.</summary>
    private static string Plain(string text)
    {
        // Removes [RRGGBB] and [-] colour codes and joins lines: "[FF0000]Best[-]\n12" becomes
        // "Best / 12".
        text = Regex.Replace(text, @"\[([0-9A-Fa-f]{6}|-)\]", "");
        return text.Replace("\n", " / ");
    }
}
