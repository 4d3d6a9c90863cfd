// Part 002's stage scene: one small layout shared by every stage index.
using UnityEngine;
using static Scene;

public static partial class Scenes002
{
    static void Stage()
    {
    }
}
