// The host's part of play: typed commands become held keys, touch buttons, taps and switch clicks;
// it fires the animation events that the clips would, flies the drones, and prints a status line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the loaded game one fixed step at a time and reads its state back as text. Start and the
/// scene command both go through Load, which resets the per-scene state (the panel map, the logo
/// flag and the scene start time) before Scenes builds the scene and one Frame runs it. Frame
/// advances the engine by one step and then does the host's per-frame work, and Run repeats Frame
/// for a span of seconds. Do holds the input a command names for such a span. Status is returned
/// after each accepted command and finds objects by name or tag, so it reports only live, active
/// objects.
/// </summary>
public static class Host
{
    /// <summary>
    /// Units per second, downward: each Frame moves a drone by 1 × 0.02 = 0.02 units.
    /// </summary>
    public const float DroneSpeed = 1f;
    /// <summary>
    /// True once a panel has been started but has not yet had ShowEnabled; false once it has. Load
    /// clears it, so each scene starts fresh.
    /// </summary>
    static readonly Dictionary<TextAnimationController, bool> panels = new Dictionary<TextAnimationController, bool>();
    static float sceneStart;
    static bool logoShown;

    /// <summary>Builds the title scene, then loads scene if one is given; each plays its first frame.</summary>
    public static string Start(string scene)
    {
        Load("Title");
        // Going through Do means an unknown scene name comes back as "unknown command: scene X".
        return scene == null ? Status() : Do("scene " + scene);
    }

    static void Load(string scene)
    {
        panels.Clear();
        logoShown = false;
        sceneStart = Time.time;
        Scenes.Load(scene);
        // Plays the first frame, so each script's Start runs before any command.
        Frame();
    }

    public static void Frame()
    {
        Engine.Step(Engine.FixedStep);
        // Fires once per Title load, about 50 frames (1 s at 0.02 s) after Load.
        if (SceneManager.GetActiveScene().name == "Title" && !logoShown && Time.time - sceneStart >= 1)
        {
            logoShown = true;
            GameObject.Find("LoGo")?.SendMessage("LoadScene");
        }
        foreach (var drone in GameObject.FindGameObjectsWithTag("doron"))
            drone.transform.localPosition += new Vector3(0, -DroneSpeed * Engine.FixedStep);
        foreach (var text in Engine.Live().Select(g => g.GetComponent<TextAnimationController>()).Where(t => t != null).ToList())
        {
            if (!panels.ContainsKey(text))
            {
                panels[text] = true;
                text.HeatPauseButton();
                text.ShowText();
                text.ScreenTouch();
            }
            else if (panels[text] && text.GetComponent<Animator>().speed == 1)
            {
                panels[text] = false;
                text.ShowEnabled();
            }
        }
    }

    public static void Run(float seconds)
    {
        // Rounds to whole frames: 1.5 s gives 75 frames, and 0.005 s rounds to 0, so nothing runs.
        for (int i = (int)Math.Round(seconds / Engine.FixedStep); i > 0; i--) Frame();
    }

    /// <summary>Carries out one typed command and returns the status line, or says it is unknown.</summary>
    public static string Do(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Gives -1 for a missing or unparsable number, so a negative or bad time fails the guards
        // below and the command is reported unknown.
        float Seconds(int i) => w.Length > i && float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? s : -1;
        switch (w.Length == 0 ? "" : w[0])
        {
            case "wait" when Seconds(1) >= 0:
                Run(Seconds(1));
                break;
            // The when guard covers both words, and the key is released after the span.
            case "left" or "right" when Seconds(1) >= 0:
                var key = w[0] == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow;
                Input.held.Add(key);
                Run(Seconds(1));
                Input.held.Remove(key);
                break;
            // "press NAME SECONDS" holds the on-screen button NAME.
            case "press" when Seconds(2) >= 0:
                ETCInput.held.Add(w[1]);
                Run(Seconds(2));
                ETCInput.held.Remove(w[1]);
                break;
            // Engine.Step clears clicked at the end of the frame, so a tap lasts exactly one
            // frame.
            case "tap" when w.Length == 1:
                Input.clicked = true;
                Frame();
                break;
            // Only music or sound name a switch; if the switch is not live, as in game scenes, the
            // command is unknown. The switch flips and is sent isTag with its new state, and no
            // frame runs.
            case "toggle" when w.Length == 2 && GameObject.Find(w[1] == "music" ? "MusicSwitch" : w[1] == "sound" ? "SoundSwitch" : "") is GameObject s:
                var toggle = s.GetComponent<Toggle>();
                toggle.isOn = !toggle.isOn;
                s.SendMessage("isTag", toggle.isOn);
                break;
            case "scene" when w.Length == 2 && Scenes.Names.Contains(w[1]):
                Load(w[1]);
                break;
            default:
                return "unknown command: " + line;
        }
        return Status();
    }

    static string F(float f) => f.ToString("0.00", CultureInfo.InvariantCulture);

    /// <summary>
    /// Gives "-" when the switch is absent; otherwise, for example, "on(anim On)".
    /// </summary>
    static string Switch(string name) =>
        GameObject.Find(name) is GameObject s ? (s.GetComponent<Toggle>().isOn ? "on" : "off") + (s.GetComponent<Animator>().GetBool("On") ? "(anim On)" : "") : "-";

    public static string Status()
    {
        string scene = SceneManager.GetActiveScene().name;
        var music = GameObject.Find("BGMManager")?.GetComponent<AudioSource>();
        var s = $"t={F(Time.time)} scene={scene}";
        if (GameObject.Find("Player") is GameObject player)
        {
            var p = player.GetComponent<Player>();
            var items = new[] { "muteki", "balloon", "timestop", "kutu", "roket", "flag" }
                .SelectMany(t => GameObject.FindGameObjectsWithTag(t).Select(g => $"{t}({F(g.transform.position.x)},{F(g.transform.position.y)})"));
            // Reads these Player fields by reflection, public or private, so each must be a bool
            // field of that name.
            var powers = new[] { "BalloonBool", "KutuBool", "KamenBool", "RocketBool", "TimeStopBool" }
                .Where(f => (bool)typeof(Player).GetField(f, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(p))
                .Append(p.Muteki.activeSelf ? "Muteki" : null).Where(f => f != null);
            var over = new[] { "StopButton", "HighScoreImage", "GameOver", "RePlayButton", "ReviewWindow" }.Where(n => GameObject.Find(n) != null);
            s += $" player=({F(player.transform.position.x)},{F(player.transform.position.y)}) height={GameObject.Find("PointText").GetComponent<Text>().text}"
                + $" camera={F(Camera.main.transform.position.y)} platforms={GameObject.FindGameObjectsWithTag("moku").Length}"
                + $" items=[{string.Join(" ", items)}] power=[{string.Join(" ", powers)}] over=[{string.Join(" ", over)}]";
        }
        // Shows the gauge's fill and needle angle, and logo=sl once the sl object is active.
        if (scene == "Title")
        {
            var gauge = GameObject.Find("Gauge").GetComponent<UIrotate>();
            s += $" title-platforms={GameObject.FindGameObjectsWithTag("moku").Length} gauge={F(gauge.img.fillAmount)}/{F(gauge.button.localEulerAngles.z)}"
                + $" logo={(GameObject.Find("sl") != null ? "sl" : "-")}";
        }
        // Without BGMManager this prints music=-/0.00/off.
        return s + $" music={music?.clip?.name ?? "-"}/{F(music?.volume ?? 0)}/{(music?.enabled == true ? "on" : "off")}"
            + $" switches=music:{Switch("MusicSwitch")},sound:{Switch("SoundSwitch")}"
            + $" best={PlayerPrefs.GetInt("highscore")}/{PlayerPrefs.GetInt("highscore2")} losses={PlayerPrefs.GetInt("loseCounter")} ads={InterstitialAd.shows}";
    }
}
