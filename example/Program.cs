/*
 * Runs the game from the command line. It picks the output platform, builds a Game, then passes
 * each input line to it and prints the reply until input ends or a line reads "quit". Player prefs
 * are saved on exit.
 */
using System;
using UnityEngine;

namespace WeekendStory
{
    /// <summary>The start: builds the scene, then reads commands on standard input until "quit".</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var platform = OutputPlatform.PlatformType.AppStore;
            // Only the exact form "--platform Name" changes the platform; Enum.Parse throws on a
            // name that is not a PlatformType.
            if (args.Length == 2 && args[0] == "--platform") platform = Enum.Parse<OutputPlatform.PlatformType>(args[1]);
            var game = new Game(platform);
            Console.WriteLine("Weekend Story. Type \"look\" to see the screen, \"help\" for the commands.");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine(game.Do(line));
            }
            PlayerPrefs.Save();
        }
    }
}
