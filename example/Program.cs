// The start: does the engine's part for the scripts. It registers and loads the scenes, runs the
// loop between the player's typed commands and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene(Scenes.Splash);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Commands.Execute(line);
    }
}

public static class Commands
{
    // tap IMAGE, hold IMAGE SECONDS, slide IMAGE VALUE, tilt X Y Z, wait SECONDS, screen, world.
    public static void Execute(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "tap": Touch(words[1], 0f, null); break;
            case "hold": Touch(words[1], number(2), null); break;
            case "slide": Touch(words[1], 0f, number(2)); break;
            case "tilt": Input.acceleration = new Vector3(number(1), number(2), number(3)); break;
            case "wait": Engine.Run(number(1)); break;
            case "screen":
                if (UI.firstToolkit == null) break;
                foreach (UIObject e in UI.firstToolkit.elements.Where(e => e.visible))
                    Engine.Output.WriteLine(e.kind + " " + e.label + " at " + (int)e.x + "," + (int)e.y);
                break;
            case "world":
                foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
                    Engine.Output.WriteLine(go.name + " " + go.tag + " " + go.transform.position);
                break;
            default: Engine.Output.WriteLine("unknown command: " + words[0]); break;
        }
    }

    // A touch down at the element's place (for a slider, at the value's place), held for that much
    // game time, and up again, through the toolkit's own touch handling.
    static void Touch(string image, float seconds, float? value)
    {
        UIObject e = UI.firstToolkit == null ? null : UI.firstToolkit.elements.LastOrDefault(o => o.visible && o.label == image);
        if (e == null)
        {
            Engine.Output.WriteLine("no " + image + " on screen");
            return;
        }
        Vector2 at = new Vector2(e.x + e.width * (value ?? 0.5f), Screen.height - (e.y + e.height / 2));
        Input.touches = new[] { new Touch { position = at, phase = TouchPhase.Began } };
        Engine.Step();
        Input.touches = new[] { new Touch { position = at, phase = value.HasValue ? TouchPhase.Moved : TouchPhase.Stationary } };
        Engine.Run(seconds);
        Input.touches = new[] { new Touch { position = at, phase = TouchPhase.Ended } };
        Engine.Step();
        Input.touches = new Touch[0];
    }
}
