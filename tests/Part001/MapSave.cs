using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// PlayerPrefs that put part 001's land map in a state, as a player's earlier play would have left
/// them: the save record (DATA) past every first-time message, and the map's own keys.
/// </summary>
public static class MapSave
{
    /// <summary>From the start to the land map.</summary>
    public const string ToMap = "frames 60\ntap startButton\nframes 80\n";

    /// <summary>A later run: the first-time messages seen, these balls and stamina, and more keys (int or string).</summary>
    public static Dictionary<string, object> Played(int balls, int stamina, params (string key, object value)[] more)
    {
        var prefs = new Dictionary<string, object> { ["DATA"] = Record(balls), ["nyasfr"] = 1, ["nynaMysk"] = stamina };
        foreach (var (key, value) in more) prefs[key] = value;
        return prefs;
    }

    /// <summary>The save record with sound and music on, these balls, and these first-time flags still set.</summary>
    public static string Record(int balls, params string[] firstTimeFlags)
    {
        var record = new JSONClass();
        record["version"] = "1.0";
        record["data"]["soundSetting"].AsBool = true;
        record["data"]["musicSetting"].AsBool = true;
        record["data"]["controlSetting"].AsInt = 1;
        record["data"]["unusedLeafNumber"].AsInt = balls;
        foreach (var flag in firstTimeFlags) record["data"][flag].AsBool = true;
        return record.SaveToCompressedBase64();
    }

    /// <summary>The save record the run left.</summary>
    public static JSONNode Saved(HostRun run) => JSONNode.LoadFromCompressedBase64(run.Prefs["DATA"].GetString())["data"];

    /// <summary>A stored time (DateTime.ToBinary text) that many minutes ago, as if that time had passed.</summary>
    public static string MinutesAgo(double minutes) => DateTime.Now.AddMinutes(-minutes).ToBinary().ToString();

    /// <summary>How many minutes ago a stored time is.</summary>
    public static double Ago(HostRun run, string key) => (DateTime.Now - DateTime.FromBinary(long.Parse(run.Prefs[key].GetString()))).TotalMinutes;
}
