// The host's part: registers the three scenes by build index, starts at 0, runs frames of 1/30 s
// and turns typed commands into input, each followed by at least one frame, printing what changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Host drives the program from typed lines: Start must run before Command or Wait, and once Quit
/// has cleared running, Command returns false without doing anything and Wait runs no frames.
/// </summary>
public static class Host
{
    public static bool running;

    public static void Start(string dataFolder)
    {
        Engine.Reset(dataFolder);
        Engine.scenes[0] = Scenes.Loading;
        Engine.scenes[1] = Scenes.Menu;
        Engine.scenes[2] = Scenes.Level;
        running = true;
        // The scene table is filled before LoadScene(0), so index 0 already maps to Scenes.Loading
        // when it loads, and indexes 1 and 2 are ready for later loads.
        Engine.LoadScene(0);
    }

    public static void Wait(float seconds)
    {
        // Turns seconds into whole frames with a floor of one: at 1/30 s per frame, 0.1 s gives 3
        // frames, and 0.01 s rounds to 0 and is raised to 1.
        int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameLength));
        for (int i = 0; i < frames && running; i++)
        {
            Engine.Frame();
            // Checked after each frame, so a quit requested by game code during that frame runs
            // Quit before another frame; Quit clears running, which ends the loop.
            if (Application.quitRequested) Quit();
        }
    }

    public static void Quit()
    {
        // Makes Quit run once: a later quit command or quit request finds running false and
        // broadcasts and logs nothing.
        if (!running) return;
        Engine.Broadcast("OnApplicationQuit");
        running = false;
        Engine.Log("quit");
    }

    /// <summary>Runs one command; false once the program has ended.</summary>
    public static bool Command(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Splitting drops empty entries, so extra spaces are harmless; a blank line, or any line
        // after quitting, returns without a frame.
        if (w.Length == 0 || !running) return running;
        string arg = string.Join(" ", w.Skip(1));
        // The panel list and each panel's visibility are snapshotted before the command runs; the
        // list is copied because the scene builders clear and refill Scenes.panels when a scene
        // loads during the wait.
        List<GameObject> panels = Scenes.panels.ToList();
        List<bool> shown = panels.Select(p => p.activeInHierarchy).ToList();
        float wait = Engine.FrameLength;
        switch (w[0])
        {
            case "click":
                Button button = GameObject.Find(arg)?.GetComponent<Button>();
                if (button == null) Engine.Log("no button " + arg + " on screen");
                else if (!button.interactable) Engine.Log(arg + " can't be pressed");
                else Engine.Post(() => button.onClick.Invoke());
                break;
            case "slide":
                Slider slider = GameObject.Find(w[1])?.GetComponent<Slider>();
                if (slider == null) Engine.Log("no slider " + w[1] + " on screen");
                else Engine.Post(() => slider.value = Number(w[2]));
                break;
            case "wait":
                wait = Number(arg);
                break;
            case "touch":
                Engine.Post(() => Input.Press(Number(w[1]), Number(w[2])));
                break;
            case "drag":
                Engine.Post(() =>
                {
                    Input.Move(Number(w[1]), Number(w[2]));
                    if (PlayerMovement.instance) PlayerMovement.instance.OnDrag();
                });
                break;
            case "lift":
                Engine.Post(Input.Lift);
                break;
            case "key":
                Engine.Post(Input.ReleaseEscape);
                break;
            case "hit":
                GameObject player = GameObject.Find("Player");
                GameObject target = GameObject.Find(arg);
                if (player == null || target == null) Engine.Log("nothing named " + arg + " to hit");
                else Engine.Post(() => { if (!Collider2D.Touch(player, target)) Engine.Log("no contact with " + arg); });
                break;
            case "net":
                // Any argument other than off means reachable; this is set at once rather than
                // posted, and CheckInternetConnection and both ad SDK classes read it on their
                // next check.
                Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "background":
            case "foreground":
                bool paused = w[0] == "background";
                Engine.Post(() => Engine.Broadcast("OnApplicationPause", paused));
                break;
            case "show":
                foreach (GameObject g in Engine.All.Where(o => o.name == arg).ToList()) Show(g, "");
                // show, prefs, quit and unknown commands return here, so they run no frame and
                // report no panel changes.
                return running;
            case "prefs":
                Prefs();
                return running;
            case "quit":
                Quit();
                return running;
            default:
                Engine.Log("unknown command " + w[0]);
                return running;
        }
        Wait(wait);
        for (int i = 0; i < panels.Count; i++)
        {
            // Logs each snapshotted panel whose visibility changed over the frames; panels that no
            // longer test true are skipped.
            if (panels[i] && panels[i].activeInHierarchy != shown[i]) Engine.Log((shown[i] ? "hidden " : "shown ") + panels[i].name);
        }
        return running;
    }

    static float Number(string s)
    {
        // Invariant culture makes 0.5 parse the same under every locale; text that is not a number
        // throws FormatException.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Show(GameObject g, string indent)
    {
        string line = indent + g.name + (g.activeInHierarchy ? "" : " (hidden)");
        if (g.GetComponent<Text>() != null) line += " \"" + g.GetComponent<Text>().text + "\"";
        if (g.GetComponent<Button>() != null) line += g.GetComponent<Button>().interactable ? " [button]" : " [button, disabled]";
        if (g.GetComponent<Image>() != null) line += " fill " + g.GetComponent<Image>().fillAmount.ToString("0.###", CultureInfo.InvariantCulture);
        if (g.GetComponent<Slider>() != null) line += " value " + g.GetComponent<Slider>().value.ToString("0.###", CultureInfo.InvariantCulture);
        Engine.Log(line);
        // Children are printed after their parent with two more spaces of indent; (hidden) follows
        // activeInHierarchy, so every child of a hidden parent is marked too.
        for (int i = 0; i < g.transform.childCount; i++) Show(g.transform.GetChild(i).gameObject, indent + "  ");
    }

    static void Prefs()
    {
        foreach (KeyValuePair<string, object> kv in PlayerPrefs.All().OrderBy(kv => kv.Key))
        {
            Engine.Log(kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
        }
        string data = Application.persistentDataPath;
        if (File.Exists(Path.Combine(data, "gameinfo.dat")))
        {
            byte[] stars = File.ReadAllBytes(Path.Combine(data, "gameinfo.dat"));
            // Reads the file as consecutive 4-byte integers in the machine's byte order; bytes
            // past the last full group are ignored, so 10 bytes give two numbers.
            Engine.Log("stars: " + string.Join(" ", Enumerable.Range(0, stars.Length / 4).Select(i => BitConverter.ToInt32(stars, i * 4))));
        }
        if (File.Exists(Path.Combine(data, "gameinfogems.dat")))
        {
            Engine.Log("gems: " + BitConverter.ToSingle(File.ReadAllBytes(Path.Combine(data, "gameinfogems.dat")), 0).ToString(CultureInfo.InvariantCulture));
        }
        if (File.Exists(Path.Combine(data, "gameinfoads.dat")))
        {
            Engine.Log("adsTotal: " + BitConverter.ToInt32(File.ReadAllBytes(Path.Combine(data, "gameinfoads.dat")), 0));
        }
    }
}
