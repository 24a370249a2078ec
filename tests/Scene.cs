using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scene as the player builds it, fed a signal file the test writes, with settings of its own.</summary>
public class Scene : IDisposable
{
    public static readonly string Folder = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
    /// <summary>ch1 swings ±20 codes (±1.536 V) and ch2 ±10 codes (±0.768 V) around 128.</summary>
    public static readonly string[] SquareWave = { "148 138", "108 118" };

    public readonly string SignalFile = Path.Combine(Folder, "signal.txt");

    /// <summary>Each line of the signal: "ch1 ch2" as ADC codes. Starts with no settings saved.</summary>
    public Scene(params string[] signal) : this(false, signal)
    {
    }

    /// <summary>With keepSettings, a new start that loads the settings saved before.</summary>
    public Scene(bool keepSettings, params string[] signal)
    {
        Directory.CreateDirectory(Folder);
        if (!keepSettings) File.Delete(Path.Combine(Folder, "PlayerPrefs.txt"));
        File.Delete(SignalFile);
        File.Delete(SignalFile + ".off");
        Environment.SetEnvironmentVariable("OSCILLOSCOPE_SIGNAL", SignalFile);
        PlayerPrefs.path = Path.Combine(Folder, "PlayerPrefs.txt");
        Player.Build();
        PlayerLoop.Frame(); // the first poll finds the device unplugged, as at a real start
        File.WriteAllLines(SignalFile, signal);
    }

    /// <summary>Renaming the signal file unplugs the device; naming it back plugs it in.</summary>
    public void Unplug()
    {
        File.Move(SignalFile, SignalFile + ".off");
    }

    public void PlugIn()
    {
        File.Move(SignalFile + ".off", SignalFile);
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

    /// <summary>Runs the program as the README starts it, types the commands and quit; returns what it printed.</summary>
    public string Run(params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(Player).Assembly.Location + "\"");
        start.UseShellExecute = false;
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.StandardOutputEncoding = System.Text.Encoding.UTF8;
        start.WorkingDirectory = Folder;
        start.EnvironmentVariables["LANG"] = "C.UTF-8";
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Player).Assembly.Location), "reportmaker.jar"), Path.Combine(Folder, "reportmaker.jar"), true);
        using (Process program = Process.Start(start))
        {
            foreach (string command in commands) program.StandardInput.WriteLine(command);
            program.StandardInput.WriteLine("click exitManager quit");
            System.Threading.Tasks.Task<string> shown = program.StandardOutput.ReadToEndAsync();
            bool ended = program.WaitForExit(20000);
            if (!ended) program.Kill();
            Xunit.Assert.True(ended, "the program did not end");
            Xunit.Assert.Equal(0, program.ExitCode);
            return shown.Result;
        }
    }

    public void Dispose()
    {
        Do("click exitManager quit");
    }
}
