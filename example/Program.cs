// Starts the game as the Unity player would: builds the scene, runs frames of 0.02 s and passes on the
// player's commands from standard input. The end of input closes the game like the app.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        SceneBuilder.Build();
        EngineHost.Step();
        var player = new CommandPlayer();
        string line;
        while ((line = Console.ReadLine()) != null && player.Execute(line))
        {
        }
        EngineHost.Quit();
    }
}
