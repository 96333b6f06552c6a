using System;
using UnityEngine;

/// <summary>
/// The start: loads the menu, then plays typed commands, one a line, until the input ends,
/// printing after each what the player sees; then saves PlayerPrefs, as the engine does on quit.
/// </summary>
public static class Program
{
    static void Main()
    {
        Scenes.Register();
        EngineHost.LoadFirstScene();
        Commands.Frames(3);
        Console.WriteLine(Commands.Describe());
        string line;
        while ((line = Console.ReadLine()) != null) {
            Console.WriteLine("> " + line);
            string result = Commands.Run(line);
            if (result != "") Console.WriteLine(result);
            Console.WriteLine(Commands.Describe());
        }
        // The engine writes PlayerPrefs when the program quits.
        PlayerPrefs.Save();
    }
}
