// Part 002's stage scene: the floor, the stones and jellies ("boxes"), and the objects the hero
// hits (tree, butterfly, wood board, kettle); the drop items and icons that fly to the overlay.
extern alias P2;
using UnityEngine;
using static Scene;

public static partial class Scenes002
{
    static void StageObjects(Transform objs, GameController gc)
    {
        // Floor: the start, the up lane, the left lane and the right corridor.
        StageFloor(objs, 0, 0);
        for (int i = 1; i <= 3; i++) StageFloor(objs, i, 0);
        StageFloor(objs, 4, 0, -1.2f);
        for (int j = 2; j <= 4; j++) StageFloor(objs, 0, j);
        StageFloor(objs, 1, 4);
        foreach (int j in new[] { -1, -2, -3, -7 }) StageFloor(objs, 0, j);

        // Stones and jellies: every child of "boxes" is a stoneController.
        var boxes = Obj("boxes", objs);
        boxes.Add<JellyDestoryChecker>();
        gc.jellySaveCon = boxes.Add<JellySavePointController>();
        StageStone(boxes.transform, "stone", At(2, 0.4f, 0));
        StageStone(boxes.transform, "jellyRed", At(0, 0.4f, 2), P2::DropItemType.keyParts);
        StageStone(boxes.transform, "jellyRed", At(0, 0.4f, 4), P2::DropItemType.star, 0);
        StageStone(boxes.transform, "stoneOnJelly", At(0, 1.2f, 4));
        StageStone(boxes.transform, "jellyRed", At(1, 0.4f, 4), P2::DropItemType.keyParts);
        StageStone(boxes.transform, "stoneOnPlatform", At(1, 0.4f, 2));
        Prefab("prefab/jelly/jellyRed", () => StageStone(null, "jellyRed", Vector3.zero));

        // Drops and the icons that fly to the overlay.
        GameObject Drop(string name, P2::DropItemType type) => Prefab("prefab/dropItem/" + name, () =>
        {
            var d = Picture(name, null, 0, 0, 40, 40).gameObject;
            d.Add<DropItemController>(c => c.dropItemType = type);
            return d;
        });
        Drop("dropItem_keyParts", P2::DropItemType.keyParts);
        Drop("dropItem_star", P2::DropItemType.star);
        Prefab("prefab/dropItem/starIcon", () =>
        {
            var s = Picture("starIcon", null, 0, 0, 100, 100).gameObject;
            s.Add<AudioSource>();
            s.Add<StarController>();
            return s;
        });
        Prefab("prefab/dropItem/acomIcon", () =>
        {
            var a = Picture("acomIcon", null, 0, 0, 100, 100).gameObject;
            a.Add<AcomController>();
            return a;
        });
        Prefab("prefab/dropItem/giftLeaf", () =>
        {
            var g = Obj("giftLeaf");
            g.Add<AudioSource>();
            g.Clip("giftLeafOpen", 1f);
            g.Add<giftBoxController>(b => b.particlePre = Prefab(null, () =>
            {
                var l = Obj("giftLight");
                l.Clip("giftLightShine", 0.5f);
                l.Add<giftLightController>();
                return l;
            }));
            return g;
        });

        // What the hero hits: along the right corridor, the tree (+x) and the butterfly (-x), then
        // the wood board (+x) and the kettle (-x).
        var tree = Obj("tree", objs, At(1, 0.4f, -1));
        StageBox(tree);
        tree.Clip("shake", 0.5f).playAutomatically = false;
        tree.Add<AudioSource>();
        tree.Add<TreeController>(t => t.isHitable = true);
        var fly = Obj("butterfly", objs, At(-1, 0.4f, -1));
        StageBox(fly);
        fly.Clip("flyAway", 0.5f).playAutomatically = false;
        fly.Add<ButterFlyController>(t => t.isHitable = true);
        var board = Obj("woodBoard", objs, At(1, 0.4f, -2));
        StageBox(board);
        board.Add<woodBoardController>(w => { w.isHitable = true; w.explodes = new[] { StageEffect("woodExplode") }; w.particle = StageEffect("woodParticle"); });
        var kettle = Obj("kettle", objs, At(-1, 0.4f, -2));
        StageBox(kettle);
        kettle.Add<KettleController>(k => { k.isHitable = true; k.dropGiftIdx = 1; k.explodes = new[] { StageEffect("kettleExplode") }; });
    }

    /// <summary>A stone, or a jelly (named for its kind) that vanishes in threes and drops its item.</summary>
    static GameObject StageStone(Transform parent, string name, Vector3 at, P2::DropItemType drop = P2::DropItemType.none, int dropIdx = 0)
    {
        var g = Obj(name, parent, at);
        g.tag = "Box";
        StageBox(g);
        Clips(g, false, "cantMove", "right", "back", "left", "forward", "drop", "push");
        g.Add<AudioSource>();
        g.Add<stoneController>(s =>
        {
            s.isHitable = true;
            s.isStoneHitable = true;
            s.canDestory = name.StartsWith("jelly");
            s.dropItem1_type1 = drop;
            s.dropItem1_type2 = dropIdx;
            s.nimaoStopPre = StageMarker("nimaoStop");
            s.explode = Prefab(null, () =>
            {
                var e = Obj(name + "Explode");
                e.Add<MeshRenderer>();
                e.Add<JellyDestory>(d => d.alphaSpeed = 0.05f);
                return e;
            });
        });
        return g;
    }
}
