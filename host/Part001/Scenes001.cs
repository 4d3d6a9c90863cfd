// Part 001's scenes, built in code with the fewest objects their scripts look up.
using StubHost;
using UnityEngine;
using static Scene;

public static partial class Scenes001
{
    public static void Register()
    {
    }
}
