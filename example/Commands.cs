/*
 * Drives the game from typed text and reports its state. Run splits a command line and finds live
 * components through Live, which matches a bare name or the end of a path built by Path. It then
 * clicks a button, sends pointer down or up events, sets a slider, or steps frames. Describe first
 * starts pending scripts, then lists panels, labels, buttons, controls, sliders and music volume,
 * and in MainGame the runner and what lies ahead. Name writes clashing UI names as parent/name, a
 * form Live accepts back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DevilDash;
using DevilDash.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The player's side: typed commands become taps, pointer presses, slides and frames; Describe
/// tells what is on the screen.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Seconds passed to each EngineHost.Frame call; wait divides by it, so wait 1 runs 50 frames.
    /// </summary>
    const float FrameTime = 0.02f;

    /// <summary>Carries the command out and returns "", or says why it can't, changing nothing.</summary>
    public static string Run(string line)
    {
        // Empty entries are dropped, so extra spaces change nothing, and a blank line gives no
        // words and returns "" at once.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        // The second word is the target for tap, press, release and slide.
        string name = words.Length > 1 ? words[1] : "";
        float value = 0;
        // The last word is parsed with the invariant culture, so 0.5 reads the same on any machine
        // locale; for a two-word command it is also the name.
        bool number = words.Length > 1 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        // Only two-word commands, or slide with three words, reach a case; any other count falls
        // through to the usage text, so tap A B is refused rather than tapping A.
        switch (words.Length == 2 || words.Length == 3 && words[0] == "slide" ? words[0] : "") {
        case "tap":
            // When several live buttons match, only the first one found is clicked.
            Button button = Live<Button>(name).FirstOrDefault();
            if (button == null) return "No button " + name + " to tap.";
            button.onClick.Invoke();
            return "";
        case "press":
            var down = Live<MonoBehaviour>(name).OfType<IPointerDownHandler>().ToList();
            if (down.Count == 0) return "Nothing to press at " + name + ".";
            // Every matching handler gets its own fresh PointerEventData; press and release are
            // separate commands, so frames can run between them.
            down.ForEach(handler => handler.OnPointerDown(new PointerEventData()));
            return "";
        case "release":
            var up = Live<MonoBehaviour>(name).OfType<IPointerUpHandler>().ToList();
            if (up.Count == 0) return "Nothing to release at " + name + ".";
            up.ForEach(handler => handler.OnPointerUp(new PointerEventData()));
            return "";
        case "slide":
            Slider slider = Live<Slider>(name).FirstOrDefault();
            if (slider == null) return "No slider " + name + ".";
            // The slider is looked up before the value is checked, so a missing slider is reported
            // first.
            if (words.Length < 3 || !number) return "Slide to what? slide NAME VALUE";
            slider.value = value;
            return "";
        case "wait":
            if (!number || value < 0) return "Wait how long? wait SECONDS";
            // Seconds round to the nearest whole frame: wait 0.5 gives 0.5 / 0.02 = 25 frames.
            Frames((int)Math.Round(value / FrameTime));
            return "";
        }
        return "Unknown command: " + line.Trim() + " (tap NAME | press NAME | release NAME | slide NAME VALUE | wait SECONDS)";
    }

    /// <summary>Runs frames, each rendered by the live main camera.</summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) {
            EngineHost.Frame(FrameTime);
            // The camera is looked up after each frame rather than once, so a camera made or
            // replaced during that frame is the one rendered; with none tagged, the frame just
            // isn't drawn.
            Camera camera = GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
            if (camera != null) EngineHost.Render(camera);
        }
    }

    /// <summary>The screen as the engine draws it: the scripts not started yet have had their Start.</summary>
    public static string Describe()
    {
        EngineHost.StartScripts();
        var text = new StringBuilder("Scene: " + EngineHost.SceneName + "\n");
        // A panel counts as shown if it is named like one and its local x lies within one screen
        // width; the shop panel is built at minus two widths, so it is left out until moved in.
        var panels = Object.FindObjectsOfType<GameObject>().Where(o => (o.name.EndsWith("Panel") || o.name.EndsWith("PopUp") || o.name == "Dimmer" || o.name == "StageCurtain")
            && Math.Abs(o.transform.localPosition.x) < Screen.width).Select(o => o.name).ToList();
        if (Pauser.paused) panels.Add("Paused");
        Line(text, "Panels", panels);
        // Every Text gets its own line, even an empty one, under the name Name gives it.
        foreach (Text label in Object.FindObjectsOfType<Text>()) text.Append(Name(label) + ": " + label.text + "\n");
        Line(text, "Buttons", Object.FindObjectsOfType<Button>().Select(Name));
        // These are the objects that press and release can act on.
        Line(text, "Controls", Object.FindObjectsOfType<MonoBehaviour>().Where(script => script is IPointerDownHandler).Select(Name));
        Line(text, "Sliders", Object.FindObjectsOfType<Slider>().Select(slider => Name(slider) + " " + Number(slider.value)));
        AudioSource music = GameObject.FindGameObjectWithTag("GlobalMusicSource")?.GetComponent<AudioSource>();
        if (music != null) text.Append("Music volume: " + Number(music.volume) + "\n");
        if (EngineHost.OpenedURL != null) text.Append("Opened: " + EngineHost.OpenedURL + "\n");
        GameObject runner = StageManager.Current?.Character;
        // Runner details come only in MainGame and only while a character exists.
        if (EngineHost.SceneName == "MainGame" && runner != null) Runner(text, runner);
        return text.ToString().TrimEnd('\n');
    }

    /// <summary>
    /// Reports the stage, the runner's state, the hearts and buffs, then holes, spawned objects and
    /// gates from 2 units behind to 30 ahead. It reads PlayerControl, PlayerHealth, LayBombs and
    /// BuffReceiver, which the Character prefab in Scenes carries.
    /// </summary>
    static void Runner(StringBuilder text, GameObject runner)
    {
        Stage stage = StageManager.Current.CurrentStage;
        var control = runner.GetComponent<PlayerControl>();
        var health = runner.GetComponent<PlayerHealth>();
        // A set primary weapon wins; otherwise the default weapon is shown.
        Gun weapon = control.PrimaryWeapon != null ? control.PrimaryWeapon : control.DefaultWeapon;
        Vector3 at = runner.transform.position;
        text.Append("Stage: " + stage.Environment.Name + ", " + stage.State + ", time " + Number(Time.time) + "\n");
        text.Append("Runner: x " + Number(at.x) + " y " + Number(at.y) + ", health " + health.health + "/" + health.maxHealth
            + (health.isDied ? " dead" : "") + (runner.layer == LayerUtils.Layer.INVULNERABLE_CHARACTER ? " invulnerable" : "")
            + ", speed " + Number(control.maxSpeed) + ", weapon " + (weapon != null ? weapon.GetType().Name : "none")
            + ", bombs " + runner.GetComponent<LayBombs>().bombCount
            + ", camera x " + Number(GameObject.FindGameObjectWithTag("MainCamera").transform.position.x) + "\n");
        // Counts the enabled Images under each health displayer; Scenes gives it five numbered
        // heart children.
        text.Append("Hearts: " + Object.FindObjectsOfType<PlayerHealthDisplayer>().SelectMany(h => h.GetComponentsInChildren<Image>()).Count(i => i.enabled) + "\n");
        Line(text, "Buffs", runner.GetComponent<BuffReceiver>().buffList.Select(buff => buff.Name + " " + Number(buff.RemainingDuration) + "s"));

        var ahead = new List<(float x, string what)>();
        // Ground boxes are walked left to right while edge holds the furthest right end seen. A
        // piece starting more than 0.01 past it opens a hole: spans -5 to 5 and 6 to 10 give
        // Hole@5-6. Overlaps never count, since edge keeps the maximum.
        float edge = float.NegativeInfinity;
        // Only spawners of exactly TerrainSpawner count, so platform groups, whose spawner is a
        // subclass, don't fill holes.
        foreach (Bounds piece in Object.FindObjectsOfType<TerrainSpawner>().Where(s => s.GetType() == typeof(TerrainSpawner))
            .SelectMany(s => s.GetComponentsInChildren<BoxCollider2D>()).Select(b => b.bounds).OrderBy(b => b.min.x)) {
            if (piece.min.x > edge + 0.01f && edge > float.NegativeInfinity) ahead.Add((edge, "Hole@" + Number(edge) + "-" + Number(piece.min.x)));
            edge = Math.Max(edge, piece.max.x);
        }
        // Children of every spawner other than plain terrain are listed, with a monster's health
        // in brackets.
        foreach (BaseSpawner spawner in Object.FindObjectsOfType<BaseSpawner>().Where(s => !(s is TerrainSpawner) || s is PlatformGroupSpawner)) {
            foreach (Transform spawned in spawner.transform) {
                Monster monster = spawned.GetComponent<Monster>();
                // The clone suffix is dropped so the name reads like the prefab's.
                ahead.Add((spawned.position.x, spawned.name.Replace("(Clone)", "") + (monster != null ? "(" + monster.health + "hp)" : "") + "@" + Number(spawned.position.x)));
            }
        }
        foreach (MonoBehaviour gate in Object.FindObjectsOfType<MonoBehaviour>().Where(m => m is EnvironmentSwitcher || m is CameraLocker || m is EnvironmentPortal)) {
            ahead.Add((gate.transform.position.x, gate.name + "@" + Number(gate.transform.position.x)));
        }
        // The window is runner x minus 2 to plus 30, sorted by x; at x 10 that is 8 to 40.
        Line(text, "Ahead", ahead.Where(a => a.x > at.x - 2 && a.x < at.x + 30).OrderBy(a => a.x).Select(a => a.what));
    }

    static void Line(StringBuilder text, string title, IEnumerable<string> items)
    {
        // An empty list adds no line at all, so a missing heading means nothing of that kind.
        // items is enumerated twice, by Any and by Join.
        if (items.Any()) text.Append(title + ": " + string.Join(", ", items) + "\n");
    }

    /// <summary>Live components of type T on the object whose name, or path of names, is name.</summary>
    static IEnumerable<T> Live<T>(string name) where T : Component
    {
        // "ShopPanel/CloseShop" matches the path "MenuUI/ShopPanel/CloseShop". The leading slash
        // stops "Shop" from matching "CloseShop" by its path.
        return Object.FindObjectsOfType<T>().Where(c => c.name == name || Path(c.transform).EndsWith("/" + name));
    }

    static string Path(Transform transform)
    {
        // Builds the path from the root down, joined by slashes.
        return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
    }

    /// <summary>The object's name, after its parent's when other live UI has the same name.</summary>
    static string Name(Component component)
    {
        // Only other Graphic or Button objects count as clashes; a component on the same object
        // never does.
        bool shared = Object.FindObjectsOfType<MonoBehaviour>().Any(c => (c is Graphic || c is Button) && c.name == component.name && c.gameObject != component.gameObject);
        return shared && component.transform.parent != null ? component.transform.parent.name + "/" + component.name : component.name;
    }

    static string Number(float value)
    {
        // At most two decimals, no trailing zeros, dot separator: 8 prints 8, 1.234 prints 1.23.
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
