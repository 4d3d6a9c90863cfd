// Part 001's stage scene: one small layout shared by every stage named in Data/Stage and Data/SP.
// Cells are 0.8 apart (GlobalData.SQUARE_SIZE); the floor is at cell height 0, the hero and the
// level objects stand at height 1. Seen from above (x up the page, z to the left):
//
//   z:  2   1   0  -1  -2          H  the hero, starting at (0,0) facing +z (the left button)
//   x=1 J2      B  [E]             J  star jellies: J1 pushed to (0,2) makes a line of three
//   x=0     J1  H   G   C          B  the butter jelly, W the wood jelly, K the kettle
//   x=-1 J3     W   K              G  the goal (floor height); E the end pop (last main stage)
//                                  C  the cheese guide's area (GuideCube: a trigger box with its GuideCtrl)
//
// Along +x (z=0) from x=2: the push button at x=4 (it moves the stone at (4,1) to (4,2)), the
// touch point at x=7 (a cloud fills the gap at x=8), the red switch at (10,1) (it raises the
// colour box from under (11,0) into the floor); the bad tree at (6,1); the take-fly board at
// (3,-1) and the flying board at (5,-1) each ride to z=-3 and back.
extern alias P1;
using System.Linq;
using StubHost;
using UnityEngine;
using static Scene;

public static partial class Scenes001
{
    static Vector3 Cell(float x, float y, float z) => new Vector3(x * 0.8f, y * 0.8f, z * 0.8f);

    static void Stage()
    {
        StagePrefabs();
        Music();
        bool lastStage = Engine.LoadedScene == DataNames("Data/Stage", "sceneName").Last();

        var root = Obj("MainGameRoot");
        var game = root.Add<MainGameRoot>();
        var cameraRoot = Obj("cameraRoot", root.transform);
        var camera = MainCamera(Cell(-4, 6, 3), new Vector3(42, 117, 0));
        camera.transform.SetParent(cameraRoot.transform, true);
        var gameCamera = camera.gameObject.Add<MainGameCamera>();
        var movie = Obj("movieCamera", root.transform);
        movie.Add<Camera>();
        movie.Add<MovieCamera>();
        movie.Clip("movie", 2f, (2f, "endAnimation"));
        movie.SetActive(false);
        game.movieCam = movie;
        game.goalParticles = new[] { Obj("goalParticle", root.transform).Add<ParticleSystem>() };

        var hero = Hero(root.transform);
        gameCamera.brivirexCon = hero;
        game.nimaoCon = hero;
        Floors(root.transform);
        Obj("flowers", root.transform);
        var guide = Obj("GuideCube", root.transform, Cell(0, 1, -2));
        guide.Add<BoxCollider>(b => { b.size = Cell(1, 1, 1); b.isTrigger = true; });
        guide.Add<GuideCtrl>().Set("guideKey", "FirstRuleCheese");
        game.jellySaveCon = Jellies(root.transform);
        game.switchSaveCon = Switches(root.transform, lastStage);
        game.elevatorSaveCon = Elevators(root.transform);
        if (lastStage) EndPop(root.transform);

        var ui = GameUI(root.transform, game, hero);
        game.gameUICon = ui;
        game.gameControlPres = new[] { KeyBoardControl(), CrossButtonControl(), RockerControl() };
        game.Set("redoPanelPre", RedoPanel());
        game.Set("AdsWideNativeBarPre", WideNativeBar());
        var loading = UI("loadingCanvas", root.transform, 0, 0, 960, 640);
        game.loadingViewPanel = UI("loadingViewPanel", loading.transform, 480, 320, 960, 640);
        game.loadingView = UI("loadingView", loading.transform, 480, 320, 960, 640);
        game.loadingView.Add<LoadingView>();
    }

    /// <summary>The hero: nimaoSet moves on the grid; nimaoSetObj turns, shows the model and plays the fades.</summary>
    static BrivirexMove Hero(Transform parent)
    {
        var set = Obj("nimaoSet", parent, Cell(0, 1, 0));
        set.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
        var move = set.Add<BrivirexMove>();
        move.inCloudPre = Prefab(null, () => Obj("inCloud"));
        var body = Obj("nimaoSetObj", set.transform);
        var anime = body.Add<BrivirexAnime>();
        var fades = body.Clip("nimaoFadein", 0.5f, (0.5f, "fadeinEnd"));
        fades.AddClip(new AnimationClip("nimaoFadeout", 1f, new AnimationEvent(0f, "fadeoutBegin"), new AnimationEvent(0.1f, "setFadeout"), new AnimationEvent(1f, "gameClear")));
        fades.playAutomatically = false;
        move.nimaoSetObj = body;
        var light = Obj("attackLight", body.transform);
        light.State("attack", 0.2f);
        light.Add<AudioSource>();
        var model = Obj("nimaoObj", body.transform);
        model.State("idle", 0.5f);
        Obj("nimaoBody", model.transform).Add<MeshRenderer>();
        var items = Obj("itemSet", body.transform).Add<BrivirexItem>();
        items.nimaoObj = model;
        items.headItems = Items("head");
        items.frontTopItems = Items("frontTop");
        items.frontMidItems = Items("frontMid");
        items.handItems = Items("hand");
        items.behindItems = Items("behind");
        items.colorItems = Blanks("color", 2);
        anime.brivirexItem = items;
        body.SetActive(false);
        return move;
    }

    /// <summary>The three costume items of one kind (item indexes kind*3 .. kind*3+2), each with the idle pose.</summary>
    static GameObject[] Items(string kind) => Enumerable.Range(0, 3).Select(i => Prefab(null, () =>
    {
        var g = Obj(kind + "Item" + i);
        g.State("idle", 0.5f);
        return g;
    })).ToArray();

    /// <summary>
    /// The floor blocks (HitChecker's grid) at cell height 0 over x -2..10, z -3..3, and on along
    /// z=0 to x=12, leaving out the goal, the gap the cloud fills, the boards' tracks and the colour
    /// box's hole.
    /// </summary>
    static void Floors(Transform parent)
    {
        var floors = Obj("floors", parent);
        floors.Add<HitChecker>();
        var holes = new[] { (0, -1), (8, 0), (11, 0), (3, -1), (3, -2), (3, -3), (5, -1), (5, -2), (5, -3) };
        for (int x = -2; x <= 12; x++)
            for (int z = -3; z <= 3; z++)
            {
                if (holes.Contains((x, z)) || x > 9 && z != 0 && x != 10) continue;
                var block = Obj("block", floors.transform, Cell(x, 0, z));
                block.tag = "floorBox";
                block.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
                block.Add<MeshRenderer>();
            }
    }

    /// <summary>The jellies (children of boxes, which matches them and keeps them for undo).</summary>
    static JellySavePoint Jellies(Transform parent)
    {
        var boxes = Obj("boxes", parent);
        boxes.Add<JellyDestroyChecker>();
        var save = boxes.Add<JellySavePoint>();
        StarJelly(boxes.transform, Cell(0, 1, 1)).guideKey = "FirstRuleJelly";
        StarJelly(boxes.transform, Cell(1, 1, 2)).dropItem2_type1 = P1::DropItemType.leaf;
        StarJelly(boxes.transform, Cell(-1, 1, 2));
        Place(JellyBody("WoodJelly"), boxes.transform, Cell(-1, 1, 0));
        Place(JellyBody("cylinderButterJelly"), boxes.transform, Cell(1, 1, 0));
        return save;
    }

    static Jelly StarJelly(Transform parent, Vector3 at)
    {
        var jelly = Place(JellyBody("JellyAni"), parent, at).GetComponent<Jelly>();
        jelly.dropItem1_type1 = P1::DropItemType.star;
        return jelly;
    }

    /// <summary>
    /// A jelly as its prefab (prefab/jelly/NAME) is: tagged Box, its moves and poses as clips; the
    /// wood one breaks and drops a ball, the butter one only slides (no match, no perfect check).
    /// </summary>
    static GameObject JellyBody(string name)
    {
        var g = Obj(name);
        g.tag = "Box";
        g.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
        g.Add<AudioSource>();
        foreach (var clip in new[] { "forward", "right", "back", "left", "cantMove", "push", "drop" }) g.Clip(clip, 0.2f);
        var jelly = g.Add<Jelly>();
        jelly.guideKey = "";
        jelly.Set("starName", "");
        jelly.explodePre = Prefab(null, () => Obj("jellyExplode"));
        jelly.nimaoStopPre = Prefab(null, () =>
        {
            var stop = Obj("nimaoStop");
            stop.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
            stop.Add<BaseObject>(o => { o.canOver = false; o.canStoneOver = false; o.guideKey = ""; });
            return stop;
        });
        if (name == "WoodJelly") jelly.dropGiftIdx = 1;
        else jelly.canDestory = name == "JellyAni";
        return g;
    }

    /// <summary>The switches (children of switchs, which keeps them for undo): goal, kettle, bad tree, push button, cloud, colour door.</summary>
    static SwitchSavePoint Switches(Transform parent, bool lastStage)
    {
        var switchs = Obj("switchs", parent);
        var save = switchs.Add<SwitchSavePoint>();
        if (lastStage) LastGoal(switchs.transform); else Goal(switchs.transform);
        Place(KettleBody(), switchs.transform, Cell(-1, 1, -1));
        Place(BadTreeBody(), switchs.transform, Cell(6, 1, 1));
        PushButtonSet(switchs.transform);
        CloudBridge(switchs.transform);
        ColorDoor(switchs.transform);
        return save;
    }

    static GameObject Place(GameObject g, Transform parent, Vector3 at)
    {
        g.transform.SetParent(parent, false);
        g.transform.localPosition = at;
        return g;
    }

    /// <summary>The goal at floor height: its unlock clip ends in onActiveInEnd; the hero walking onto it while open clears the stage.</summary>
    static void Goal(Transform parent)
    {
        var g = Obj("goalBox", parent, Cell(0, 0, -1));
        g.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
        g.Add<AudioSource>();
        g.State("goalboxIn", 0.5f, (0.5f, "onActiveInEnd"));
        var goal = g.Add<GoalBox>();
        goal.guideKey = "FirstRuleGoal";
        goal.sendLightPre = Prefab(null, () => Obj("sendLight"));
        goal.goalActiveObj = Obj("goalActive", g.transform).Hidden();
        goal.normalPartical = Obj("normalParticle", g.transform);
        goal.normalPartical.Add<ParticleEmitter>();
        goal.normalPartical.SetActive(false);
        goal.goalPartical = Obj("goalParticle", g.transform);
        goal.goalPartical.Add<ParticleEmitter>();
    }

    /// <summary>The last main stage's goal: opening fades its colour in, the colour jelly bursts and the gray one goes.</summary>
    static void LastGoal(Transform parent)
    {
        var g = Obj("goalBox", parent, Cell(0, 0, -1));
        g.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
        var goal = g.Add<LastGoalBox>();
        goal.guideKey = "FirstRuleGoal";
        goal.colorMaterial = new Material { name = "goalColor" };
        goal.colorMaterial.SetColor("_TintColor", new Color(1, 1, 1, 0));
        Obj("colorJelly", g.transform, Cell(0, 1, 0)).Add<ColorJelly>().explodePre = ColorJellyExplode();
        Obj("grayJelly", g.transform, Cell(0, 1, 0));
    }

    /// <summary>The end pop by the goal: hitting it bursts it, the bee escapes and the ending film runs.</summary>
    static void EndPop(Transform parent)
    {
        var g = Obj("endPop", parent, Cell(1, 1, -1));
        g.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
        g.Clip("endPopHit", 0.3f);
        var pop = g.Add<EndPop>();
        pop.guideKey = "";
        pop.explodes = Prefab(null, () => Obj("endPopExplode"));
        pop.beeObj = Obj("bee", parent, Cell(1, 2, -1));
        pop.beeObj.Clip("escape", 1f);
    }

    /// <summary>The kettle (prefab/switchAndElevator/kettle): breaking it drops a ball and counts as a move.</summary>
    static GameObject KettleBody()
    {
        var g = Obj("kettle");
        g.tag = "expBox";
        g.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
        g.Add<Kettle>(k => { k.guideKey = "FirstRuleTsubo"; k.dropGiftIdx = 1; k.explodes = new GameObject[0]; });
        return g;
    }

    /// <summary>The bad tree (prefab/switchAndElevator/badTree): the first hit shows its guide, then it breaks and lets a leaf go.</summary>
    static GameObject BadTreeBody()
    {
        var g = Obj("badTree");
        g.tag = "TreeAndStone";
        g.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
        g.Add<DestroyableObject>(d => { d.guideKey = ""; d.explodes = new GameObject[0]; d.particle = GiftLeafPrefab(); });
        return g;
    }

    /// <summary>A leaf that shows for a moment (its clip ends in onAnimeEnd), then flies to the leaf board.</summary>
    static GameObject GiftLeafPrefab() => Prefab(null, () =>
    {
        var g = Obj("giftLeaf");
        g.Add<GiftLeaf>();
        g.Clip("leafShow", 0.5f, (0.5f, "onAnimeEnd"));
        return g;
    });

    /// <summary>
    /// A plate the hero steps on, on a floor block at the hero's height: its box reaches from under
    /// his feet down past the middle of the block, so PushButton's release ray, cast up from there,
    /// starts inside it and sees only what stands on the plate.
    /// </summary>
    static GameObject Plate(string name, Transform parent, Vector3 at)
    {
        var g = Obj(name, parent, at);
        g.Add<BoxCollider>(b => { b.center = new Vector3(0, -0.5f, 0); b.size = Cell(1, 1, 1); });
        return g;
    }

    static void Point(Transform parent, Vector3 at, params P1::ElevatorDirect[] directs) =>
        Obj("point", parent, at).Add<DirectPoint>().directs = directs;

    /// <summary>The push button at (4,0): while something stands on it the stone at (4,1) moves to (4,2).</summary>
    static void PushButtonSet(Transform parent)
    {
        var set = Obj("pushButtonSet", parent);
        set.Add<PushButtonSet>().guideKey = "";
        var plate = Plate("pushButton", set.transform, Cell(4, 1, 0));
        plate.Clip("down", 0.2f).playAutomatically = false;
        plate.Clip("up", 0.2f);
        plate.Add<AudioSource>();
        var button = plate.Add<PushButton>();
        button.guideKey = "";
        button.pushLight = Obj("pushLight", plate.transform);
        button.pushLight.Add<MeshRenderer>();
        button.pushLight.Clip("alphaChange", 0.3f).playAutomatically = false;
        plate.Add<SWGuide>();
        var stones = Obj("boxStoneSet", set.transform);
        var stone = Obj("boxStone", stones.transform, Cell(4, 1, 1));
        stone.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
        stone.Add<MeshRenderer>();
        stone.Add<PushButtonBox>(p => { p.guideKey = ""; p.textures = Blanks("stone", 3); });
        Point(stones.transform, Cell(4, 1, 1), P1::ElevatorDirect.forward);
        Point(stones.transform, Cell(4, 1, 2), P1::ElevatorDirect.spot);
    }

    /// <summary>The touch point at (7,0): stepping on it makes a cloud in the gap at (8,0).</summary>
    static void CloudBridge(Transform parent)
    {
        var g = Obj("cloudBridge", parent);
        var clouds = g.Add<CloudSet>();
        clouds.guideKey = "";
        clouds.cloudMat = Enumerable.Range(0, 6).Select(i => new Material { name = "cloud" + i }).ToArray();
        clouds.UCCloudPre = Prefab(null, () =>
        {
            var c = Obj("UCCloud");
            c.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
            c.State("onShow", 0.3f);
            c.State("onPush", 0.3f);
            var cloud = c.Add<UCCloud>();
            cloud.guideKey = "";
            cloud.cloudRender = c.Add<MeshRenderer>();
            return c;
        });
        var touch = Plate("touchPoint", g.transform, Cell(7, 1, 0));
        touch.Add<TouchPoint>().guideKey = "";
        touch.Add<SWGuide>();
        Obj("createPoint", Obj("createPointSet", g.transform).transform, Cell(8, 0, 0)).Add<CloudCreatePoint>();
    }

    /// <summary>The red switch at (10,1) (the blue one at (9,-1)): hitting it raises the colour box from under (11,0) into the floor.</summary>
    static void ColorDoor(Transform parent)
    {
        var g = Obj("colorDoorSet", parent);
        g.Add<ColorDoorSet>().guideKey = "";
        Place(ColorButton("blueButtonOn"), Obj("blueButtonSet", g.transform).transform, Cell(9, 1, -1));
        Place(ColorButton("redButtonOff"), Obj("redButtonSet", g.transform).transform, Cell(10, 1, 1));
        var box = Obj("colorBox", Obj("moveBoxList", g.transform).transform, Cell(11, -1, 0));
        box.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
        box.Add<AudioSource>();
        box.Clip("refuse", 0.3f).playAutomatically = false;
        box.Add<ColorDoorBox>(d => { d.guideKey = ""; d.direct = 1; });
    }

    /// <summary>A colour switch as its prefab is (prefab/switchAndElevator/buttonDoor/NAME): "Off" ones can be hit and show their guide.</summary>
    static GameObject ColorButton(string name)
    {
        var g = Obj(name);
        g.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
        if (name.Contains("Off"))
        {
            g.Add<ColorDoorButton>().guideKey = "";
            g.Add<SWGuide>();
        }
        else g.Add<ColorDoorButtonOn>().guideKey = "";
        return g;
    }

    /// <summary>The boards (grandchildren of elevators, which keeps them for undo): each rides two squares along -z and back.</summary>
    static ElevatorSavePoint Elevators(Transform parent)
    {
        var g = Obj("elevators", parent);
        var save = g.Add<ElevatorSavePoint>();
        Board<Elevator>("flyBoard", g.transform, 5);
        var fly = Board<TakeFlyElevator>("takeFly", g.transform, 3);
        fly.particles = new[] { Obj("flyParticle", fly.transform).Add<ParticleEmitter>() };
        return save;
    }

    static T Board<T>(string name, Transform parent, int x) where T : Elevator
    {
        var set = Obj(name + "Set", parent);
        var g = Obj(name, set.transform, Cell(x, 0, -1));
        g.Add<BoxCollider>(b => b.size = Cell(1, 1, 1));
        var board = g.Add<T>();
        board.guideKey = "";
        g.Add<SWGuide>();
        Point(set.transform, Cell(x, 0, -1), P1::ElevatorDirect.back, P1::ElevatorDirect.spot);
        Point(set.transform, Cell(x, 0, -3), P1::ElevatorDirect.spot, P1::ElevatorDirect.forward);
        return board;
    }
}
