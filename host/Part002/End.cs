// Part 002's ending scene (scene_end).
using UnityEngine;
using static Scene;

public static partial class Scenes002
{
    static void End()
    {
    }
}
