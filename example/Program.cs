// The start: plays Unity's part for the game. It registers each scene's contents and the prefabs
// (Scenes.cs), loads Loader, then runs frames while it reads typed lines from standard input:
//   call TYPE.METHOD [ARG]   press the button wired to that public method of the active TYPE
//   down X Y | move X Y | up the pointer, in the main camera's world units
//   wait SECONDS             let the game run that long
//   show                     the scene's name, then each active object: name, position, texts, alpha
//   quit                     stop (so does the end of the input)
// PlayerPrefs are kept in playerprefs.txt where it runs.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Player.Start("Loader", "playerprefs.txt");
        string line;
        while (!Player.Quit && (line = Console.ReadLine()) != null)
            Commands.Run(line);
    }
}

public static class Commands
{
    static Vector3 pointer;

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "call":
                Call(words[1], words.ElementAtOrDefault(2));
                Player.Frame();
                break;
            case "down":
            case "move":
                pointer = new Vector3(Number(words[1]), Number(words[2]), 0);
                Player.Pointer(pointer, true);
                break;
            case "up":
                Player.Pointer(pointer, false);
                break;
            case "wait":
                Player.Run(Number(words[1]));
                break;
            case "show":
                Show();
                break;
            case "quit":
                Player.Quit = true;
                break;
            case null:
                break;
            default:
                Console.WriteLine("unknown: " + line);
                break;
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Call(string target, string arg)
    {
        string[] parts = target.Split('.');
        Type type = typeof(Menu).Assembly.GetType(parts[0]);
        MethodInfo method = type?.GetMethod(parts[1]);
        Component script = type == null ? null : Player.Find(type);
        if (method == null || script == null)
        {
            Console.WriteLine("no active " + target);
            return;
        }
        object[] args = method.GetParameters().Select(p =>
            p.ParameterType == typeof(GameObject) ? Player.Objects.FirstOrDefault(o => o.name == arg)
            : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        try { method.Invoke(script, args); }
        catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
    }

    static void Show()
    {
        Console.WriteLine("scene " + Player.Scene);
        foreach (var o in Player.Objects.Where(o => o.activeInHierarchy))
        {
            var text = o.GetComponent<Text>();
            var sprite = o.GetComponent<SpriteRenderer>();
            Console.WriteLine("  " + o.name + " " + o.transform.position
                + (text ? " \"" + text.text + "\"" : "")
                + (sprite ? " alpha " + sprite.color.a.ToString("0.##", CultureInfo.InvariantCulture) : ""));
        }
    }
}
