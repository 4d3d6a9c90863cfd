using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Starts part 002 and walks into a stage from the stage select (the centre chip, then the
/// loading view), past the hero's fade-in, with the help already seen and the control scheme
/// given; then runs the commands.
/// </summary>
static class StageRun
{
    public const string Enter = "frames 60\ntap transparentButton\nframes 120\n";

    public static HostRun Start(string commands, int control = 0, Dictionary<string, object> prefs = null)
    {
        var all = new Dictionary<string, object> { ["isNotFirstPlay"] = 1, ["controlSetting"] = control };
        foreach (var p in prefs ?? new Dictionary<string, object>()) all[p.Key] = p.Value;
        return HostRun.Start("002", Enter + commands, all);
    }

    /// <summary>The position of the n-th `show NAME` line.</summary>
    public static (float x, float y, float z) Position(this HostRun run, string name, int n = 0)
    {
        var m = Regex.Match(run.Shown(name)[n], @"position \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
        Assert.True(m.Success, run.Shown(name)[n]);
        float f(int i) => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture) + 0f;
        return (f(1), f(2), f(3));
    }

    /// <summary>The hero's facing (yaw) of the n-th `show NAME` line.</summary>
    public static float Yaw(this HostRun run, string name, int n = 0)
    {
        var m = Regex.Match(run.Shown(name)[n], @"rotation \([-\d.]+, ([-\d.]+), [-\d.]+\)");
        return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
    }

    public static void At(this HostRun run, string name, float x, float y, float z, int n = 0)
    {
        var p = run.Position(name, n);
        Assert.True(System.Math.Abs(p.x - x) < 0.02f && System.Math.Abs(p.y - y) < 0.02f && System.Math.Abs(p.z - z) < 0.02f,
            $"{name} #{n} at {p}, expected ({x}, {y}, {z})");
    }

    /// <summary>Key presses: each name a key down and up, then frames for the hero to turn or step.</summary>
    public static string Keys(params string[] keys) => string.Concat(keys.Select(k => $"key {k}\nframes 25\n"));
}
