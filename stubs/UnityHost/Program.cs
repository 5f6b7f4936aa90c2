// Stand-in for the Unity player (not Unity itself): it builds the scene (the Menu object and the sun),
// plays about 60 frames a second, and reads the player's commands from standard input, one a line:
//   click TEXT | click #N | type N TEXT | key NAME | hold NAME SECONDS | wait SECONDS | show
// After each command it lets half a second run, then prints the screen.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    private static readonly Stopwatch clock = Stopwatch.StartNew();

    public static void Main(string[] args)
    {
        int v = Array.IndexOf(args, "--version");
        // Unity's Application.version is read-only. This host lets it be set, and --version sets
        // it.
        if (v >= 0 && v + 1 < args.Length) Application.version = args[v + 1];

        GameObject menu = new GameObject("Menu") { tag = "Menu" };
        menu.AddComponent<MenuGUIScript>();
        GameObject sun = new GameObject("Soleil");
        sun.AddComponent<DayNightScript>().objectsRenders = new[] { new GameObject("Village").AddComponent<SpriteRenderer>() };

        BlockingCollection<string> commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        Run(0.5);
        Show();
        while (!Application.quitting && !commands.IsCompleted)
        {
            string command;
            if (commands.TryTake(out command, 16))
            {
                Execute(command.Trim());
                Run(0.5);
                Show();
            }
            else
            {
                PlayerLoop.RunFrame();
            }
        }
    }

    private static void Run(double seconds)
    {
        double end = clock.Elapsed.TotalSeconds + seconds;
        while (clock.Elapsed.TotalSeconds < end && !Application.quitting)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(16);
        }
    }

    private static void Execute(string command)
    {
        string[] words = command.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                int number;
                if (rest.StartsWith("#") && int.TryParse(rest.Substring(1), out number)) GUI.Click(number);
                else GUI.Click(rest);
                PlayerLoop.RunFrame();
                if (!GUI.Hit) Console.WriteLine("(pas de bouton " + rest + ")");
                break;
            case "type":
                string[] field = rest.Split(' ', 2);
                GUI.Type(int.Parse(field[0]), field.Length > 1 ? field[1] : "");
                PlayerLoop.RunFrame();
                if (!GUI.Hit) Console.WriteLine("(pas de champ " + field[0] + ")");
                break;
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(rest, true);
                Input.Press(key);
                PlayerLoop.RunFrame();
                Input.Release(key);
                break;
            case "hold":
                string[] hold = rest.Split(' ');
                KeyCode held = Enum.Parse<KeyCode>(hold[0], true);
                Input.Press(held);
                Run(double.Parse(hold[1], CultureInfo.InvariantCulture));
                Show();
                Input.Release(held);
                break;
            case "wait":
                Run(double.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "show":
                break;
            default:
                Console.WriteLine("(commande inconnue: " + command + ")");
                break;
        }
    }

    private static void Show()
    {
        Console.WriteLine("--------");
        int buttons = 0, fields = 0;
        foreach (Drawn drawn in GUI.Screen)
        {
            if (drawn.Kind == "box") Console.WriteLine("== " + drawn.Text);
            else if (drawn.Kind == "label") Console.WriteLine("   " + drawn.Text);
            else if (drawn.Kind == "button") Console.WriteLine("#" + ++buttons + " [" + drawn.Text + "]");
            else if (drawn.Kind == "field") Console.WriteLine("field " + ++fields + ": " + drawn.Text);
            else Console.WriteLine("(image " + drawn.Text + ")");
        }
    }
}
