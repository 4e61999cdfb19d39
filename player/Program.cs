/*
 * Picks a data directory from GAME_DATA_DIR or a folder in the user's home, starts the game and
 * prints the first screen. It then answers each input line with Do until input ends or quit is
 * typed.
 */
using System;
using System.IO;

/// <summary>Reads one command a line from standard input and prints the screen after each.</summary>
static class Program
{
    static void Main()
    {
        string dir = System.Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        if (string.IsNullOrEmpty(dir))
            dir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".space-game-data");
        Game.Start(dir);
        Console.WriteLine(Game.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            if (line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase)) break;
            Console.WriteLine(Game.Do(line));
        }
    }
}
