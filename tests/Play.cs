using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the start's own scene with its typed commands.</summary>
static class Play
{
    /// <summary>A new start of the game, through its first frame; the log is dropped.</summary>
    public static void Start()
    {
        System.Console.SetOut(TextWriter.Null);
        Room.Build();
        Host.Frame();
    }

    /// <summary>A start whose enemy HQ is still under fog, so the game is not won at once.</summary>
    public static void StartFogged()
    {
        do { Start(); } while (!Grid.inst.TileAt(GameManager.inst.g.EnemyBase).FogOfWar);
    }

    /// <summary>Runs the commands and returns what they logged.</summary>
    public static string Run(params string[] commands)
    {
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        foreach (string command in commands)
            Room.Run(command);
        System.Console.SetOut(TextWriter.Null);
        return log.ToString();
    }

    /// <summary>Runs frames until the condition holds, for at most the seconds given.</summary>
    public static void Until(System.Func<bool> condition, float seconds)
    {
        for (float t = 0; !condition(); t += Host.Step)
        {
            Assert.True(t < seconds, "timed out");
            Host.Frame();
        }
    }

    public static void FogEverything()
    {
        foreach (Tile t in Grid.inst.Tiles.Values)
            t.FogOfWar = true;
    }

    public static int Cleared()
    {
        int n = 0;
        foreach (Tile t in Grid.inst.Tiles.Values)
            if (!t.FogOfWar) n++;
        return n;
    }
}
