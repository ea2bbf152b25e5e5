using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game as Unity would, then plays the player's input lines from standard input,
    /// running frames between them, and prints the log.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scene.Build();
            Scene.Wait(Scene.FrameSeconds);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Host.Execute(line);
                Time.Step(Scene.FrameSeconds);
            }
        }
    }
}
