using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One started game through the host's own scene and loop, with its own data folder.
/// </summary>
public sealed class Game : IDisposable
{
    public readonly string DataDir;
    public GameHost Host;
    public readonly List<string> Output = new List<string>();

    public Game(string dataDir = null, params (string, string)[] env)
    {
        foreach (string name in new[] { "GAME_SEED", "GAME_SIGNIN", "GAME_ADS", "GAME_AD_REWARD" })
        {
            Environment.SetEnvironmentVariable(name, null);
        }
        Environment.SetEnvironmentVariable("GAME_SEED", "7");
        foreach ((string name, string value) in env)
        {
            Environment.SetEnvironmentVariable(name, value);
        }
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "wic-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Host = new GameHost(DataDir);
    }

    /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        List<string> lines = new List<string>();
        foreach (string command in commands)
        {
            lines.AddRange(Host.Run(command));
        }
        Output.AddRange(lines);
        return string.Join("\n", lines);
    }

    public string Screen()
    {
        return Do("screen");
    }

    /// <summary>Starts the game and waits for the title menu.</summary>
    public Game ToTitle()
    {
        Do("wait 7");
        Assert.Contains("[PlayButton]", Screen());
        return this;
    }

    public SaveData Save => WindIsComing.Instance.Data.Save;

    public void Dispose()
    {
        foreach (string name in new[] { "GAME_SEED", "GAME_SIGNIN", "GAME_ADS", "GAME_AD_REWARD" })
        {
            Environment.SetEnvironmentVariable(name, null);
        }
    }
}
