/*
 * Drives the game from the console: engine output prints there, each stripped non-empty line runs
 * as a command, and end of input or "quit" still runs quit once.
 */
using System;

public static class Program
{
    public static int Main()
    {
        UnityEngine.Host.Output = Console.WriteLine;
        Scenes.Start(false);
        bool echo = Console.IsInputRedirected;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string command = Commands.Strip(line);
            if (command.Length == 0) continue;
            if (echo) Console.WriteLine("> " + command);
            if (command == "quit") break;
            Commands.Run(command);
        }
        Commands.Run("quit");
        return 0;
    }
}
