using System;
using Xunit;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;

// The example's scenes as a player meets them: commands as typed into the start, sounds as printed.
public abstract class GameTests
{
    readonly StringWriter printed = new StringWriter();

    protected GameTests()
    {
        Console.SetOut(printed);
        Scenes.Start(false);
    }

    // Runs the commands and gives what they printed.
    protected string Run(params string[] commands)
    {
        // Clearing first makes each call return only what its own commands printed. A command that
        // fails is named in the assert message.
        printed.GetStringBuilder().Clear();
        foreach (string c in commands) Assert.True(Program.Run(c), c);
        return printed.ToString();
    }

    protected static GameObject Find(string name) => Player.Objects.FirstOrDefault(go => go.name == name);
    protected static GameObject[] All(string name) => Player.Objects.Where(go => go.name == name).ToArray();
    protected static bool Shown(string name) => Find(name).guiTexture.enabled;
    /// <summary>
    /// The frame's text opens with the scene name in brackets; this takes what lies between them.
    /// </summary>
    protected static string Scene => Player.Frame().Split(']')[0].TrimStart('[');
}
