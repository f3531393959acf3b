// The host: boots the player at the splash scene and turns typed commands into frames, pointer events, keys and triggers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps no state of its own. Each command acts on Player, Input and the loaded scene, and most
/// commands end with Player.Frame so that the next command sees the result.
/// </summary>
public static class Host
{
    /// <summary>
    /// Player is reset before anything else. The directory is created before
    /// Application.persistentDataPath is pointed at it. The scene definitions are cleared and
    /// registered again, and Scenes.Load is installed as Player.SceneBuilder before Player.Start,
    /// so the Splash scene is built through it.
    /// </summary>
    public static void Boot(string persistentDir)
    {
        Player.Reset();
        Directory.CreateDirectory(persistentDir);
        Application.persistentDataPath = persistentDir;
        Scenes.ClearDefines();
        Scenes.RegisterWindows();
        Scenes.RegisterModels();
        Player.SceneBuilder = Scenes.Load;
        Player.Start("Splash");
    }

    // Runs one command line; false once the program should end.
    public static bool Execute(string line, TextWriter output)
    {
        // Splits the line on whitespace but keeps a double-quoted run as one token without its
        // quotes. For example, tap "Top Bar/Back" gives the tokens tap and Top Bar/Back.
        var t = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
        // A blank line does nothing except report whether a quit has been requested.
        if (t.Count == 0) return !Player.QuitRequested;
        // rest joins every token after the command with single spaces. A quoted path with runs of
        // spaces therefore comes back with single spaces.
        string rest = string.Join(" ", t.Skip(1));
        try
        {
            // If an argument is missing, reading t[1] or t[2] throws ArgumentOutOfRangeException.
            // That is an ArgumentException, so it is reported as a bad command below, just like
            // float and enum parse errors.
            switch (t[0])
            {
                case "quit": return false;
                case "scene":
                    // Loads the scene by its name, then runs one frame.
                    SceneManager.LoadScene(rest);
                    Player.Frame();
                    break;
                // wait needs a float in invariant format, such as wait 0.5, which is passed to
                // Player.Run.
                case "wait": Player.Run(Number(t[1])); break;
                case "tap":
                case "press":
                case "release":
                    Pointer(t[0], Target(rest, output));
                    break;
                case "drag":
                    // The last two tokens are the move in screen units, and everything between the
                    // command and them is the path. For example, drag Canvas/Stick 30 -10 drags
                    // Canvas/Stick by (30, -10).
                    Drag(Target(string.Join(" ", t.Skip(1).Take(t.Count - 3)), output), new Vector2(Number(t[^2]), Number(t[^1])));
                    break;
                case "key":
                    // key takes a KeyCode name, matched without regard to case, followed by down
                    // or up. key Space down holds the key and key Space up releases it.
                    if (t[2] != "down" && t[2] != "up") throw new FormatException("down or up");
                    Input.SetKey(Enum.Parse<KeyCode>(t[1], true), t[2] == "down");
                    Player.Frame();
                    break;
                case "enter":
                case "exit":
                    // Both paths here are single tokens, so a path that contains spaces must be
                    // quoted.
                    GameObject target = Target(t[1], output), with = Target(t[2], output);
                    var other = with?.GetComponent<Collider>();
                    if (with != null && other == null) output.WriteLine("no collider on " + t[2]);
                    // The message goes only to the target object, with the other object's Collider
                    // as the argument. Nothing is sent when either object or the collider is
                    // missing, but a frame still runs.
                    if (target != null && other != null)
                        target.SendMessage(t[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
                    Player.Frame();
                    break;
                case "pause":
                case "resume":
                    // The object list is copied before any message is sent.
                    // GetComponentsInChildren without an argument skips inactive objects, so only
                    // active objects receive OnApplicationPause, with true for pause and false for
                    // resume.
                    foreach (var go in Player.RootObjects().ToList().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(c => c.gameObject).ToList())
                        go.SendMessage("OnApplicationPause", t[0] == "pause", SendMessageOptions.DontRequireReceiver);
                    Player.Frame();
                    break;
                case "show":
                    // show with no path prints the active scene name and then every root tree.
                    if (t.Count == 1)
                    {
                        output.WriteLine("scene " + SceneManager.GetActiveScene().name);
                        foreach (var r in Player.RootObjects()) Show(r, 0, output);
                    }
                    else if (Target(rest, output) is GameObject g)
                    {
                        Show(g, 0, output);
                        Vector3 p = g.transform.localPosition, e = g.transform.localEulerAngles;
                        // Prints the local position to two decimals and the Euler angles to one
                        // decimal, for example position (1.5, 0, -2) rotation (0, 90, 0).
                        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  position ({0:0.##}, {1:0.##}, {2:0.##}) rotation ({3:0.#}, {4:0.#}, {5:0.#})", p.x, p.y, p.z, e.x, e.y, e.z));
                    }
                    break;
                default: output.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException)
        {
            output.WriteLine("bad command: " + line + " (" + e.Message + ")");
        }
        return !Player.QuitRequested;
    }

    // "Root/Child/Grandchild" among the scene roots; inactive children too, active ones first.
    // "Name#N" picks the Nth of the siblings so named.
    public static GameObject Find(string path)
    {
        // The path is split on '/', so an object whose name contains '/' cannot be reached.
        // Returns null when nothing matches.
        return Walk(Player.RootObjects().Select(g => g.transform), path.Split('/'), 0);
    }

    /// <summary>
    /// Searches depth first and backtracks. If the first sibling with a matching name has no
    /// matching descendant, the next sibling with that name is tried. So Root/Panel/Ok still finds
    /// an Ok that sits under the second Panel.
    /// </summary>
    static GameObject Walk(IEnumerable<Transform> level, string[] parts, int i)
    {
        // N is 1-based: Button#2 is the second sibling named Button in child order. #0 gives Skip
        // a count of -1, which skips nothing, so it picks the first.
        var nth = Regex.Match(parts[i], "^(.*)#(\\d+)$");
        var named = level.Where(c => c.name == (nth.Success ? nth.Groups[1].Value : parts[i]));
        if (nth.Success) named = named.Skip(int.Parse(nth.Groups[2].Value) - 1).Take(1);
        // OrderBy is stable, so active objects keep their child order and come before inactive
        // ones.
        foreach (var tr in named.OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1))
        {
            // Enumerating a Transform yields its direct children.
            var found = i == parts.Length - 1 ? tr.gameObject : Walk(tr.Cast<Transform>(), parts, i + 1);
            if (found != null) return found;
        }
        return null;
    }

    static float Number(string s)
    {
        // The invariant culture makes the decimal separator always '.', whatever the machine's
        // locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prints why it failed and returns null when the object is missing or inactive in the
    /// hierarchy. Pointer and Drag then do nothing, and enter and exit send no message.
    /// </summary>
    static GameObject Target(string path, TextWriter output)
    {
        var go = Find(path);
        if (go == null) output.WriteLine("no object " + path);
        else if (!go.activeInHierarchy) output.WriteLine(path + " is inactive");
        else return go;
        return null;
    }

    /// <summary>
    /// For a UI object, the RectTransform's world position is taken as the screen point. A world
    /// object is projected through the main camera, dropping z. Without a main camera the point is
    /// (0, 0).
    /// </summary>
    static Vector2 ScreenPoint(GameObject go)
    {
        if (go.transform is RectTransform) return go.transform.position;
        return Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(go.transform.position) : Vector2.zero;
    }

    // Sends an event as the EventSystem does: to the nearest object, from go up, with an enabled handler
    // (a Selectable takes pointer down and up itself, as in Unity).
    static void Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call)
    {
        // Only pointer down and up let a Selectable stop the walk without having a handler of its
        // own.
        bool pointer = typeof(T) == typeof(IPointerDownHandler) || typeof(T) == typeof(IPointerUpHandler);
        for (var tr = go.transform; tr != null; tr = tr.parent)
        {
            // Handlers that are not Behaviours always count. Behaviours count only when they are
            // active and enabled.
            var handlers = tr.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
            // A level with no usable handler passes the event on to its parent, unless this is
            // pointer down or up and the level has a Selectable.
            if (handlers.Count == 0 && !(pointer && tr.GetComponent<Selectable>() != null)) continue;
            foreach (var h in handlers)
            {
                // Each handler runs in its own try, so an exception is logged and the remaining
                // handlers on that level still run.
                try
                {
                    call(h, data);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            // Stops after the first level that handled the event, so no ancestor above it sees the
            // event.
            return;
        }
    }

    /// <summary>
    /// tap sends down, then up and click, with one frame after each half. press sends only the down
    /// half and leaves the mouse held. release sends only the up half.
    /// </summary>
    static void Pointer(string kind, GameObject go)
    {
        if (go == null) return;
        // The event data is built without an EventSystem, and its position comes from ScreenPoint.
        var data = new PointerEventData(null) { position = ScreenPoint(go) };
        if (kind != "release")
        {
            // Input's mouse state is set before the handlers run, so scripts that poll Input see
            // the same press.
            Input.SetMouse(true, data.position);
            Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
            Player.Frame();
        }
        if (kind != "press")
        {
            Input.SetMouse(false, data.position);
            Send<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
            // Click always follows up on the same object, even when the press was on another
            // object.
            Send<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick(d));
            Player.Frame();
        }
    }

    /// <summary>
    /// Runs three frames: begin at the object's point, a single drag step covering the whole move,
    /// and end.
    /// </summary>
    static void Drag(GameObject go, Vector2 move)
    {
        if (go == null) return;
        // The finger goes down, moves and lifts through Input too, for scripts that read it.
        var data = new PointerEventData(null) { position = ScreenPoint(go) };
        Input.SetMouse(true, data.position);
        Send<IBeginDragHandler>(go, data, (h, d) => h.OnBeginDrag(d));
        Player.Frame();
        // The whole move is one delta. For example, a start at (100, 200) with move (30, -10) ends
        // at (130, 190), and the end event carries a zero delta.
        data.delta = move;
        data.position += move;
        Input.SetMouse(true, data.position);
        Send<IDragHandler>(go, data, (h, d) => h.OnDrag(d));
        Player.Frame();
        data.delta = Vector2.zero;
        Input.SetMouse(false, data.position);
        Send<IEndDragHandler>(go, data, (h, d) => h.OnEndDrag(d));
        Player.Frame();
    }

    // One line per active object, indented by depth, with what a player would read on it.
    static void Show(GameObject go, int depth, TextWriter output)
    {
        // activeSelf is checked at each level, so an inactive object hides its whole subtree.
        if (!go.activeSelf) return;
        var s = new System.Text.StringBuilder(new string(' ', depth * 2) + go.name);
        foreach (var c in go.GetComponents<Component>())
        {
            // Text is quoted on one line, with newlines written as \n. Null text prints as "".
            if (c is Text text) s.Append(" \"" + (text.text ?? "").Replace("\n", "\\n") + "\"");
            else if (c is TextMeshPro tmp) s.Append(" \"" + (tmp.text ?? "").Replace("\n", "\\n") + "\"");
            else if (c is Image image)
            {
                if (image.sprite != null) s.Append(" sprite=" + image.sprite.name);
                // Fill is printed only when it differs from 1, for example fill=0.25.
                if (image.fillAmount != 1) s.Append(" fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            }
            else if (c is Slider slider) s.Append(" value=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            else if (c is Toggle toggle) s.Append(" isOn=" + toggle.isOn.ToString().ToLowerInvariant());
            else if (c is AudioSource audio && audio.isPlaying)
                s.Append(" playing=" + audio.clip?.name + " volume=" + audio.volume.ToString("0.##", CultureInfo.InvariantCulture));
            // Any Selectable that is not interactable is marked, including a Slider or Toggle that
            // has already printed its value.
            if (c is Selectable sel && !sel.interactable) s.Append(" interactable=false");
        }
        output.WriteLine(s);
        // Each level of depth indents by two more spaces.
        foreach (Transform child in go.transform) Show(child.gameObject, depth + 1, output);
    }
}
