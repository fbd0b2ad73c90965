// Starts the game on the engine stand-in and reads commands, one a line, from standard input.
using System;
using UnityEngine;

/// <summary>
/// Reads the options first and then boots. Once input ends, a quit is sent unless the game already
/// asked to quit.
/// </summary>
public static class Program {
    public static void Main(string[] args) {
        var host = new GameHost { Paced = true };
        for (int i = 0; i < args.Length; i++) {
            if (args[i] == "--data") Engine.DataPath = args[++i];
            else if (args[i] == "--offline") Engine.Offline = true;
            else if (args[i] == "--map") {
                string[] pair = args[++i].Split('=');
                Engine.HostMap[pair[0]] = pair[1];
            } else {
                // An unknown argument prints the usage and returns before Boot, so no scene is
                // built.
                Console.Error.WriteLine("usage: Host [--data DIR] [--map HOST=ADDRESS[:PORT]] [--offline]");
                return;
            }
        }
        host.Boot();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Console.Write(host.Command(line));
        // Runs a final quit command, so the game's own Application.Quit handling and one more
        // frame happen even when standard input just ends.
        if (!Engine.QuitRequested) host.Command("quit");
    }
}
