// Starts the game as Unity would (CoreManager in the main scene) and reads the player's taps from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() != "") Host.Run(line);
        }
    }
}
