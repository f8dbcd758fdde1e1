/*
 * Loads the scene named on the command line and prints the screen, then passes each input line to
 * Host.Press until input ends or a line is quit, printing the screen after a handled press or
 * Host's answer line otherwise.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// dotnet run --project example -- [--player NAME] [--screen WIDTHxHEIGHT] [SCENE]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var scene = "Init";
        var size = "1080x1920";
        for (var i = 0; i < args.Length; i++)
        {
            // A flag with no value after it falls through and is taken as the scene name.
            if (args[i] == "--player" && i + 1 < args.Length) PlayGamesPlatform.PlayerName = args[++i];
            else if (args[i] == "--screen" && i + 1 < args.Length) size = args[++i];
            else scene = args[i];
        }
        var widthHeight = size.Split('x');
        Screen.SetResolution(int.Parse(widthHeight[0]), int.Parse(widthHeight[1]), true);
        // Attached before the first load, so the start scene is built too.
        SceneManager.sceneLoaded += Scenes.Build;
        Host.Load(scene);
        Console.Write(Host.Print());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            var answer = Host.Press(line);
            Console.Write(answer == null ? Host.Print() : answer + Environment.NewLine);
        }
    }
}
