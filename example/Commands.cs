// The start's typed commands, one a line, which both the program and the tests run.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each Run call handles one line and writes any answer to output; click, key, fire and wait
/// advance the engine by frames, while speed, goto, show and gizmos act or report without running a
/// frame.
/// </summary>
public class Commands
{
    readonly TextWriter output;

    Commands(TextWriter output)
    {
        this.output = output;
    }

    // Registers the scenes and opens the menu.
    public static Commands Open(TextWriter output)
    {
        // The scenes must be registered before Engine.Load looks up scene 0. The one frame after
        // loading runs Start and a first Update, so the menu has settled before the first command
        // arrives.
        Scenes.Register();
        Engine.Load(0);
        Engine.Frame();
        return new Commands(output);
    }

    public void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // With RemoveEmptyEntries, a blank or all-space line gives no words and is ignored; a
        // command that needs an argument but has none throws when it reads words[1].
        if (words.Length == 0) return;
        var bus = GameObject.FindGameObjectWithTag("Player");
        var target = words.Length > 1 ? Find(words[1]) : null;
        // && binds tighter than ||, so the object check covers goto, and covers show only when it
        // has a name; a plain show reports the whole scene. speed and goto need an active object
        // tagged Player, which the menu scene never makes.
        if ((words[0] == "speed" || words[0] == "goto") && bus == null)
            output.WriteLine("no bus is driving here");
        else if ((words[0] == "goto" || words[0] == "show" && words.Length > 1) && target == null)
            output.WriteLine("no object " + words[1]);
        else switch (words[0])
        {
            case "click": Click(words[1]); break;
            // Seconds become whole frames of the unscaled FrameTime, so timeScale does not change
            // the count: "wait 1.5" runs 1.5 / 0.02 = 75 frames.
            case "wait": for (int i = (int)Math.Round(float.Parse(words[1]) / Engine.FrameTime); i > 0; i--) Engine.Frame(); break;
            case "speed": bus.GetComponent<RCC_CarControllerV3>().speed = float.Parse(words[1]); break;
            case "goto": bus.transform.position = target.transform.position; break;
            // Enum.Parse throws for a name that KeyCode does not hold; the press lasts only for
            // the one frame run here, since each frame ends by releasing all presses.
            case "key": Input.Press(Enum.Parse<KeyCode>(words[1])); Engine.Frame(); break;
            case "fire":
                // The position is in screen pixels and stays set after the frame; only the Fire1
                // press is cleared.
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Input.Press("Fire1");
                Engine.Frame();
                break;
            case "show": if (target != null) Show(target); else Show(); break;
            case "gizmos": Gizmos(target); break;
            default: output.WriteLine("unknown command: " + words[0]); break;
        }
    }

    // The active object of that name, else any.
    public static GameObject Find(string name) =>
        Engine.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();

    void Click(string name)
    {
        // The builders reuse names such as Restart and Home on several panels, so only buttons
        // whose object is active in the hierarchy count, and the first of those wins.
        var button = Scenes.Buttons.FirstOrDefault(b => b.gameObject.name == name && b.gameObject.activeInHierarchy);
        if (button == null)
            output.WriteLine(name + " is not showing");
        else if (button.padlock != null && button.padlock.activeInHierarchy)
            output.WriteLine(name + " is locked");
        else
        {
            button.onClick();
            output.WriteLine("clicked " + name);
            // The frame lets the handler's effects take hold, such as newly shown scripts starting
            // or a requested scene loading.
            Engine.Frame();
        }
    }

    void Show()
    {
        output.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}, timeScale {Time.timeScale}, volume {AudioListener.volume}");
        // Roots come in creation order, and the recursion prints nothing under an inactive object.
        foreach (var go in Engine.Objects.Where(o => o.transform.parent == null)) Show(go.transform, "  ");
        // Drawn is cleared at the start of each frame, so these are the labels from the last
        // frame's OnGUI.
        foreach (var label in Engine.Drawn.Where(l => l.StartsWith("GUI."))) output.WriteLine(label);
        output.WriteLine("saved: " + string.Join(", ", PlayerPrefs.Saved.Select(p => $"{p.Key}={p.Value}")));
    }

    void Show(Transform t, string indent)
    {
        if (!t.gameObject.activeInHierarchy) return;
        var text = t.GetComponent<Text>();
        var slider = t.GetComponent<Slider>();
        output.WriteLine(indent + t.name + (text != null ? $" \"{text.text}\"" : "") + (slider != null ? $" {slider.value:F2}" : ""));
        foreach (Transform child in t) Show(child, indent + "  ");
    }

    void Show(GameObject go)
    {
        output.WriteLine($"{go.name}: position {go.transform.position}, tag {go.tag}, active {go.activeSelf}, in hierarchy {go.activeInHierarchy}, parent {go.transform.parent?.name ?? "none"}");
        foreach (var component in go.components)
        {
            // Only public instance fields are listed; properties and private fields do not appear.
            var fields = component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Select(f => f.Name + "=" + Value(f.GetValue(component)));
            output.WriteLine($"  {component.GetType().Name}: {string.Join(", ", fields)}");
        }
    }

    /// <summary>
    /// The string case must come before IEnumerable, because a string is enumerable and would
    /// otherwise print as a list of characters; nested lists recurse through Value.
    /// </summary>
    static string Value(object value) => value switch
    {
        null => "null",
        string s => s,
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Value)) + "]",
        _ => value.ToString(),
    };

    void Gizmos(GameObject selected)
    {
        foreach (var line in Engine.Drawn.Where(l => !l.StartsWith("GUI."))) output.WriteLine(line);
        if (selected == null) return;
        // OnDrawGizmosSelected is sent outside a frame, so its lines are appended after the last
        // frame's. Skipping the earlier count prints only the new lines, and they stay in Drawn
        // until the next frame clears it.
        int drawn = Engine.Drawn.Count;
        Engine.Send(selected, "OnDrawGizmosSelected");
        output.WriteLine(selected.name + " selected:");
        foreach (var line in Engine.Drawn.Skip(drawn)) output.WriteLine(line);
    }
}
