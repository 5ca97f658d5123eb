using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using WeekendStory;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scene as a user would, in a PlayerPrefs folder of its own.</summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// A fresh folder for every test, so saved PlayerPrefs never carry over from one test into the
    /// next.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "weekend-story-" + Guid.NewGuid().ToString("N"));
    readonly CultureInfo culture = CultureInfo.CurrentCulture;
    protected Game game;

    protected Play()
    {
        // Both variables are set before the Game is built in this constructor, so keep that order.
        Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", folder);
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(folder, "Assets"));
        // A fixed seed makes random spawns and rolls repeat on every run.
        UnityEngine.Random.InitState(7);
        game = new Game();
    }

    public void Dispose()
    {
        // DecimalComma changes the culture for the whole process. Tests run one at a time, so
        // restoring it here is enough.
        CultureInfo.CurrentCulture = culture;
        Directory.Delete(folder, true);
        // This runs after the folder is deleted, so a failed check still leaves no files behind.
        Assert.Empty(Engine.exceptions);
    }

    /// <summary>Runs the commands; each must be accepted. Returns the screen after them.</summary>
    protected string Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            string answer = game.Do(command);
            // Any other answer means the command was refused. The message names the command and
            // its answer.
            Assert.True(answer == "ok" || answer == "time passes", command + " -> " + answer);
        }
        return game.Look();
    }

    protected string Screen => game.Look();

    /// <summary>A device that writes numbers with a decimal comma (until the test ends).</summary>
    protected static void DecimalComma() => CultureInfo.CurrentCulture = new CultureInfo("de-DE");

    protected People people => CareerController.Instance.people;

    protected UI_GameCanvas canvas => UI_GameCanvas.controller;

    /// <summary>Job 1's way in: a name, a character, start.</summary>
    protected void NewGame(string character = "Survivor")
    {
        Do("type Canvas/CharacterPanel/Name Bob", "toggle Canvas/CharacterPanel/Characters/" + character, "click Canvas/CharacterPanel/Start", "wait 0.1");
    }

    /// <summary>Walks to a map and waits until there.</summary>
    protected void TravelTo(string map)
    {
        Do("click Canvas/Map/Content/" + map, "click Canvas/MapPanel/Go", "wait 3");
        Assert.False(people.isMoveProgress);
    }

    /// <summary>At the map: its action.</summary>
    protected string Operate(string map)
    {
        return Do("click Canvas/Map/Content/" + map, "click Canvas/MapPanel/Operation");
    }

    /// <summary>What the found panel's n-th cell shows.</summary>
    protected string Found(int index) => Game.Describe(canvas.ToBeFoundPanel.items[index]);

    protected static void Has(string screen, params string[] lines)
    {
        // On failure the whole screen is printed with the missing line.
        foreach (string line in lines) Assert.True(screen.Contains(line), "missing: " + line + "\n" + screen);
    }
}
