using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scene as the player builds it, fed a signal file the test writes, with settings of its own.</summary>
public class Scene : IDisposable
{
    public static readonly string Folder = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
    public readonly string SignalFile = Path.Combine(Folder, "signal.txt");

    /// <summary>Each line of the signal: "ch1 ch2" as ADC codes.</summary>
    public Scene(params string[] signal)
    {
        Directory.CreateDirectory(Folder);
        File.WriteAllLines(SignalFile, signal);
        Environment.SetEnvironmentVariable("OSCILLOSCOPE_SIGNAL", SignalFile);
        PlayerPrefs.path = Path.Combine(Folder, "PlayerPrefs.txt");
        Player.Build();
    }

    public static Scene WithNewSettings(params string[] signal)
    {
        File.Delete(Path.Combine(Folder, "PlayerPrefs.txt"));
        return new Scene(signal);
    }

    public string Do(params string[] commands)
    {
        string shown = string.Empty;
        foreach (string command in commands)
        {
            shown += Player.Command(command);
            PlayerLoop.Frame();
        }
        return shown;
    }

    public T Get<T>(string name) where T : Component
    {
        return Player.Find(name).GetComponent<T>();
    }

    public void Dispose()
    {
        Do("click exitManager quit");
    }
}
