using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

/// <summary>
/// Starts the game as the README does (the host, one part), in its own process with its own
/// PlayerPrefs file, feeds it commands and keeps what it printed and the prefs it left.
/// </summary>
public sealed class HostRun
{
    public string Output { get; private set; }
    public Dictionary<string, JsonElement> Prefs { get; private set; }

    public static HostRun Start(string part, string commands, Dictionary<string, object> prefs = null)
    {
        string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        if (prefs != null) File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "host.dll")}\" {part}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = Path.GetTempPath(),
        };
        info.Environment["PLAYERPREFS_FILE"] = file;
        using var p = Process.Start(info);
        var err = p.StandardError.ReadToEndAsync();
        p.StandardInput.Write(commands + "\nquit\n");
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        Assert.True(p.WaitForExit(120_000), "the host did not end");
        var run = new HostRun { Output = output + err.Result };
        run.Prefs = File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
            : new Dictionary<string, JsonElement>();
        File.Delete(file);
        Assert.DoesNotContain("[exception]", run.Output);
        return run;
    }

    public int Int(string key) => Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
    public bool Has(string key) => Prefs.ContainsKey(key);

    /// <summary>The lines the host printed for `show NAME`, newest last.</summary>
    public string[] Shown(string name) => Lines("[show] " + name + ":");
    public string[] Lines(string prefix) => Output.Split('\n').Where(l => l.StartsWith(prefix)).ToArray();
}
