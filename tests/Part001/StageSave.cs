using System.Collections.Generic;
using SimpleJSON;
using static MapSave;

/// <summary>
/// Commands for part 001's stage, whose one layout every stage shares (host/Part001/Stage.cs): the
/// hero starts at (0,0) facing +z (the left button); +x is the up button, -x down, -z right.
/// </summary>
public static class StageSave
{
    /// <summary>From the start through the land map into its first stage (testSceneA), the hero ready.</summary>
    public const string ToStage = ToMap + "tap StageCell(Clone)\nframes 510\n";

    /// <summary>The first special world (Tora) reached, its timer up: played prefs with these keys more.</summary>
    public static Dictionary<string, object> Special(int balls, params (string, object)[] more)
    {
        var prefs = Played(balls, 10, ("thirdTrainCompleted", 1), ("nyanULF_-1", 3), ("nyanULF__L_-1", 3), ("nyanFCSK", 3),
            ("checkNewCatV1129", 1), ("nyanFCSK_29KotoraAni", 1));
        foreach (var (key, value) in more) prefs[key] = value;
        return prefs;
    }

    /// <summary>From the start into stage N (1, 2) of the first special world.</summary>
    public static string ToSpecial(int stage) => ToMap + $"tap specialButton\nframes 5\ntap spPlayButton#1\nframes 10\ntap StageCell(Clone)#{stage}\nframes 510\n";

    /// <summary>A tap on a direction button: the hero turns that way, or steps one cell if he already faces it.</summary>
    public static string Step(string button) => $"tap {button}\nframes 22\n";

    /// <summary>A tap on the action button: the hero hits (pushes, breaks) what is in front of him.</summary>
    public const string Hit = "tap actionButton\nframes 40\n";

    /// <summary>The save record with these balls, this control setting (1 cross buttons, 2 rocker) and these first-time flags still set.</summary>
    public static string Record(int balls, int control, params string[] firstTimeFlags)
    {
        var record = JSONNode.LoadFromCompressedBase64(MapSave.Record(balls, firstTimeFlags));
        record["data"]["controlSetting"].AsInt = control;
        return record.SaveToCompressedBase64();
    }
}
