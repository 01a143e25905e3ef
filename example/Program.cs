// The start: loads the scene (or, with "testroom", the test scene) and plays commands read from standard
// input, one a line, until the input ends or the game quits.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
        bool quit = false;
        Application.quitting += () => quit = true;
        Scene.Build(args.Length > 0 && args[0] == "testroom");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (line.Contains("#")) line = line.Substring(0, line.IndexOf('#'));
            line = line.Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            Commands.Run(line);
        }
    }
}
