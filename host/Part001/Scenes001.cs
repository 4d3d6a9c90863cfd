// Part 001's scenes, built in code with the fewest objects their scripts look up.
using System.Collections.Generic;
using SimpleJSON;
using StubHost;
using UnityEngine;
using static Scene;

public static partial class Scenes001
{
    public static void Register()
    {
        Engine.RegisterScene("Top", Top);
        Engine.RegisterScene("NiaStageLandMap", LandMap);
        // The stage scenes named in Data/Stage and Data/SP all use the one layout of Stage(); the
        // main stages come at build index 2 on, where the old stage select loads stage i + 2.
        foreach (var name in DataNames("Data/Stage", "sceneName")) Engine.RegisterScene(name, Stage);
        var worlds = Data("Data/SP");
        for (int w = 0; w < worlds.Count; w++)
            for (int i = 0; i < worlds[w]["world"].Count; i++) Engine.RegisterScene((string)worlds[w]["world"][i]["sceneName"], Stage);
        Engine.RegisterScene("NiaCharSelection", CharSelection);
        Engine.RegisterScene("HelpScene", Help);
        Engine.RegisterScene("scene_end", End);
        Engine.RegisterScene("stage_select_scene", OldStageSelect);
    }

    /// <summary>The field of each entry of a data file under the part's Resources.</summary>
    static IEnumerable<string> DataNames(string path, string field)
    {
        var all = Data(path);
        for (int i = 0; i < all.Count; i++) yield return (string)all[i][field];
    }

    static JSONNode Data(string path) => JSON.Parse(((TextAsset)Resources.Load(path)).text);
}
