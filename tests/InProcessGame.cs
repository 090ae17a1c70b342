using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game built once inside the test process (UIManager.Init can run once a process), for the tests
/// that reach into its classes; they run one at a time, after the others.
/// </summary>
[CollectionDefinition("in-process game", DisableParallelization = true)]
public class InProcessGame
{
    static CommandPlayer player;

    public static void Run(params string[] commands)
    {
        if (player == null)
        {
            PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
            SceneBuilder.Build();
            EngineHost.Step();
            player = new CommandPlayer();
        }
        foreach (var command in commands) player.Execute(command);
    }
}
