// The start: does Unity's part. Builds the scene, runs frames of 1/60 s and turns typed commands into touches, keys,
// microphone level and screen prints. Usage: dotnet Start.dll [SCENE] [--data DIR]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // A --data pair sets the data folder and any other argument is the scene name, the last
        // one winning; Start.dll Test --data tmp builds the Test scene with data in tmp, and a
        // trailing --data with no folder is taken as a scene name.
        string scene = null, data = "data";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else scene = args[i];
        }
        // The data folder is made absolute and created before any scene is built.
        Engine.DataPath = Path.GetFullPath(data);
        Directory.CreateDirectory(Engine.DataPath);
        if (scene == null) MainScene.Build();
        else if (!TestScenes.Build(scene))
        {
            Console.Error.WriteLine("no scene " + scene);
            return 1;
        }
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped; the command is the first word and
            // everything after the first space, trimmed, is the rest.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            // quit and end of input both leave the loop and reach the OnApplicationQuit broadcast.
            if (cmd == "quit") break;
            // A command that throws, such as one missing a word or given a bad number, prints an
            // error line and runs no frames, since the frame loop at the end of Run is never
            // reached.
            try { Run(cmd, rest, scene == null); }
            catch (Exception ex) { Console.WriteLine("error: " + cmd + " " + rest + ": " + ex.Message); }
        }
        Engine.Broadcast("OnApplicationQuit");
        return 0;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Run(string cmd, string rest, bool game)
    {
        string[] w = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every command that returns normally advances this many frames, one unless wait changes
        // it, so even show and unknown commands step the game.
        int frames = 1;
        switch (cmd)
        {
            case "click":
                // Exceptions from the button's listeners go to Engine.LogException instead of an
                // error line, and the frame still runs.
                Button button = Find(rest)?.GetComponent<Button>();
                if (button == null) Console.WriteLine("click: no button at " + rest);
                else if (!button.interactable || !button.isActiveAndEnabled) Console.WriteLine("click: " + rest + " is not interactable");
                else Safely(button.onClick.Invoke);
                break;
            case "voice":
                Engine.MicLevel = Number(w[0]);
                break;
            case "key":
                // Key names ignore case; key holds the key down for exactly one frame, and the
                // frame after Run's loop already sees it released.
                KeyCode key = Enum.Parse<KeyCode>(w[0], true);
                Engine.SetKey(key, true);
                Engine.Frame();
                Engine.SetKey(key, false);
                break;
            case "hold":
            case "release":
                // hold and release only set the key state, which stays until the opposite command.
                Engine.SetKey(Enum.Parse<KeyCode>(w[0], true), cmd == "hold");
                break;
            case "mouse":
                // Any first word but up means the button is down at the given x and y, as in mouse
                // down 120 300.
                Engine.SetMouse(w[0] != "up", Number(w[1]), Number(w[2]));
                break;
            case "slide":
                // The value is the last word, so a path with spaces still works: slide
                // Canvas/Volume 0.5 sets 0.5 on Canvas/Volume.
                int at = rest.LastIndexOf(' ');
                Slider slider = Find(rest.Substring(0, at))?.GetComponent<Slider>();
                if (slider == null) Console.WriteLine("slide: no slider at " + rest.Substring(0, at));
                else Safely(() => slider.value = Number(rest.Substring(at + 1)));
                break;
            case "wait":
                // Seconds become frames, rounded and at least one: at 1/60 s a frame, wait 0.5
                // runs 30 and wait 0 runs 1.
                frames = Math.Max(1, (int)Math.Round(Number(w[0]) / Engine.FrameTime));
                break;
            case "focus":
                Engine.Broadcast("OnApplicationFocus", bool.Parse(w[0]));
                break;
            case "send":
                GameObject target = Find(w[0]);
                // Everything after the second space is one string argument, or null when there is
                // none: send SDKCallBack OnResult ok 1 calls OnResult with ok 1.
                int argAt = rest.IndexOf(' ', rest.IndexOf(' ') + 1);
                if (target == null) Console.WriteLine("send: no object " + w[0]);
                else target.SendMessage(w[1], argAt < 0 ? null : rest.Substring(argAt + 1));
                break;
            case "show":
                Show(game);
                break;
            default:
                Console.WriteLine("unknown command " + cmd);
                break;
        }
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    static void Safely(Action action)
    {
        try { action(); }
        catch (Exception ex) { Engine.LogException(ex is System.Reflection.TargetInvocationException ? ex.InnerException : ex); }
    }

    // Active scene objects in drawing order (the last is drawn on top).
    static List<GameObject> Drawn()
    {
        var list = new List<GameObject>();
        // Depth-first, each parent before its children and children in transform order; an object
        // with activeSelf false hides its whole subtree.
        void Add(Transform t)
        {
            if (!t.gameObject.activeSelf) return;
            list.Add(t.gameObject);
            foreach (Transform c in t) Add(c);
        }
        foreach (GameObject root in Engine.Objects.Where(g => g.transform.parent == null)) Add(root.transform);
        return list;
    }

    // A GameObject.Find-style path; each name may leave out "(Clone)" and the path may start at any object (an open view).
    // Where several objects match, the one drawn on top wins.
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        bool Match(GameObject g, string name) => g.name == name || g.name == name + "(Clone)";
        // Candidates are tried from the top-drawn one down; the first name may match any listed
        // object, each later name only an active child with the last matching sibling winning, and
        // a path that fails from one start falls through to the next.
        foreach (GameObject go in Enumerable.Reverse(Drawn()))
        {
            if (!Match(go, parts[0])) continue;
            GameObject cur = go;
            for (int i = 1; i < parts.Length && cur != null; i++)
                cur = cur.transform.Cast<Transform>().Select(t => t.gameObject).LastOrDefault(c => c.activeSelf && Match(c, parts[i]));
            if (cur != null) return cur;
        }
        return null;
    }

    /// <summary>
    /// Full path from the root, such as ShopCanvas/PurchasePanel/Title.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>
    /// White prints nothing; other colours print up to two decimals, so half-transparent red gives
    /// color=1,0,0,0.5.
    /// </summary>
    static string Colour(Color c) => c == Color.white ? "" : string.Format(CultureInfo.InvariantCulture, " color={0:0.##},{1:0.##},{2:0.##},{3:0.##}", c.r, c.g, c.b, c.a);

    // What a player sees: each Canvas's visible texts, images and sliders, then sounds and logs since the last show, then the game's lines.
    static void Show(bool game)
    {
        foreach (GameObject go in Drawn().Where(g => g.activeInHierarchy && g.transform.root.GetComponent<Canvas>() != null))
        {
            string path = PathOf(go.transform);
            foreach (Component c in go.GetComponents<Component>())
            {
                // Disabled or fully transparent graphics are skipped; a Slider is not a Graphic,
                // so this check never hides it.
                if (c is Graphic g && (!g.enabled || g.color.a == 0)) continue;
                if (c is Text text && text.text.Length > 0) Console.WriteLine(path + ": \"" + text.text.Replace("\n", "\\n") + "\"" + Colour(text.color));
                else if (c is Image image) Console.WriteLine(path + " [image " + (image.sprite != null ? image.sprite.name : "none") + "]" + Colour(image.color) + (image.fillAmount < 1 ? string.Format(CultureInfo.InvariantCulture, " fill={0:0.00}", image.fillAmount) : ""));
                else if (c is RawImage raw) Console.WriteLine(path + " [image " + (raw.texture != null ? raw.texture.name : "none") + "]" + Colour(raw.color));
                else if (c is SkeletonGraphic sk) Console.WriteLine(path + " [skeleton " + (sk.skeletonDataAsset != null ? sk.skeletonDataAsset.name : "none") + " " + sk.AnimationState?.GetCurrent(0)?.Animation.Name + "]");
                else if (c is Slider slider) Console.WriteLine(path + string.Format(CultureInfo.InvariantCulture, " = {0:0.00}", slider.value));
            }
        }
        foreach (string s in Engine.Sounds) Console.WriteLine("sound: " + s);
        foreach (string s in Engine.Logs) Console.WriteLine("log: " + s);
        // Cleared after printing, so each show lists only what came since the previous one.
        Engine.Sounds.Clear();
        Engine.Logs.Clear();
        // game is true only when no scene argument was given.
        if (game) MainScene.Show(Console.Out);
        else TestScenes.Show(Console.Out);
    }
}
