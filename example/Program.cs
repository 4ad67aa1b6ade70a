// The host: does Unity's part for the game. It loads the levels that Scenes builds, plays frames
// on the engine stand-in from the commands read on standard input, one a line, and prints the
// screen after each command.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        // Stops at the end of input or once the game has called Application.Quit, which sets
        // Engine.quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    // Loads level 0 and plays its first frame.
    public static string Start()
    {
        // Load calls the builder, so it must be set first; clearing quit lets Start run again
        // after a game that quit.
        Engine.sceneBuilder = Scenes.Build;
        Engine.quit = false;
        Engine.Load(0);
        Engine.Frame();
        return Screen();
    }

    public static string Run(string line)
    {
        // At most two parts, so "type my name" keeps its spaces in the argument; an empty line
        // gives the word "" and falls to the default case.
        var words = line.Trim().Split(' ', 2);
        var argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait": return Frames(argument, () => { });
            case "left": return Frames(argument, () => Input.horizontal = -1);
            case "right": return Frames(argument, () => Input.horizontal = 1);
            case "up": return Frames(argument, () => Input.vertical = 1);
            case "down": return Frames(argument, () => Input.vertical = -1);
            // Space is held for the given frames, then released in one more, so "space 0" plays
            // only the release.
            case "space": return Frames(argument, () => Input.space = true, () => Input.spaceUp = true);
            case "click": return Click(argument);
            case "type": return Type(argument);
            case "hit": return Hit(argument);
            default: return "unknown command: " + line;
        }
    }

    // N frames with the input that hold sets, then one with the input that release sets.
    static string Frames(string count, Action hold, Action release = null)
    {
        // A missing count fails to parse, so "wait" alone is refused while "wait 0" just shows the
        // screen.
        if (!int.TryParse(count, out var frames) || frames < 0)
            return "not a number of frames: " + count;
        for (var i = 0; i < frames && !Engine.quit; i++)
            Frame(hold);
        if (release != null && !Engine.quit)
            Frame(release);
        return Screen();
    }

    static void Frame(Action input)
    {
        input();
        Engine.Frame();
        // Clearing input after each frame makes a key last only the frames its command asked for.
        Input.horizontal = Input.vertical = 0;
        Input.space = Input.spaceUp = false;
    }

    static string Click(string text)
    {
        // Labels are skipped so a label with the same text is never picked; with no match the
        // default tuple has null text.
        var control = GUI.drawn.FirstOrDefault(c => c.text == text && c.kind != "Label");
        if (control.text == null)
            return "no button or text field shows: " + text;
        // A button is matched by its text in the next OnGUI, where every button with that text
        // reports the click; a text field is matched by its rectangle.
        if (control.kind == "Button")
            GUI.clicked = text;
        else
            GUI.focus = control.position;
        return Frames("1", () => { });
    }

    static string Type(string text)
    {
        if (GUI.focus == null)
            return "no text field has the focus";
        GUI.typed = text;
        return Frames("1", () => { });
    }

    // The physics' report that the newest cannon ball touched the nearest object tagged tag.
    static string Hit(string tag)
    {
        // Instantiate appends copies to Engine.objects and the prefab is never there, so the last
        // match is the newest ball.
        var ball = Engine.objects.LastOrDefault(o => o.GetComponent<CannonSphereController>() != null);
        if (ball == null)
            return "no cannon ball in the field";
        var target = Engine.objects.Where(o => o.tag == tag)
            .OrderBy(o => (o.transform.position - ball.transform.position).magnitude).FirstOrDefault();
        if (target == null)
            return "nothing tagged " + tag + " in the field";
        Engine.Touch(ball, target);
        return Frames("1", () => { });
    }

    static string Screen()
    {
        // A line reads like "CannonBall(Clone) [CannonBall] at (0, -2.5, 5) CannonBall": the
        // invariant culture keeps a dot, 0.## drops trailing zeros, and TrimEnd removes the last
        // newline.
        var screen = new StringBuilder("level " + Application.loadedLevel + "\n");
        foreach (var control in GUI.drawn)
            screen.Append(control.kind + ": " + control.text + "\n");
        foreach (var gameObject in Engine.objects)
        {
            var position = gameObject.transform.position;
            var material = gameObject.GetComponent<Renderer>()?.material?.name;
            screen.Append(string.Format(CultureInfo.InvariantCulture, "{0} [{1}] at ({2:0.##}, {3:0.##}, {4:0.##}){5}\n",
                gameObject.name, gameObject.tag, position.x, position.y, position.z, material == null ? "" : " " + material));
        }
        return screen.ToString().TrimEnd();
    }
}
