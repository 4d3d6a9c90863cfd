// Part 002's stage scene: one small layout shared by every stage index. The hero starts at the
// origin facing +x; the grid is 0.8 wide, floor tiles have their top at y 0 and objects stand on
// them at y 0.4. Seen through the camera, "up" is +x and "left" is +z. Around the start:
//   up (+x):    a free tile, the stone, a free tile, then a drop onto a lower tile;
//   down (-x):  no ground;
//   left (+z):  the retry point, the jelly to push, then two jellies (the far one under a stone);
//               beside the retry point the switch (+x) and the goal box (-x) (on the last stage
//               the pop, with the last goal box beyond it); next to the switch its platform with
//               a stone on it, and a tile to step off at the far end of its ride;
//   right (-z): a corridor with the tree and the butterfly, the wood board and the kettle, the
//               colour-door buttons, the floor button, the touch point and the flying elevator.
using UnityEngine;
using static Scene;

public static partial class Scenes002
{
    const float Grid = 0.8f;

    /// <summary>A point of the stage grid: i along x ("up"), j along z ("left"), at height y.</summary>
    static Vector3 At(float i, float y, float j) => new Vector3(i * Grid, y, j * Grid);

    static BoxCollider StageBox(GameObject g, float height = Grid, float centerY = 0)
    {
        var box = g.Add<BoxCollider>();
        box.size = new Vector3(Grid, height, Grid);
        box.center = new Vector3(0, centerY, 0);
        return box;
    }

    static GameObject StageFloor(Transform parent, float i, float j, float y = -0.4f)
    {
        var g = Obj("floor", parent, At(i, y, j));
        StageBox(g);
        g.Add<baseObject>(b => b.isStoneHitable = true);
        return g;
    }

    /// <summary>An object that lives a short while (effects), as the art's own timers would end them.</summary>
    static GameObject StageEffect(string name, float life = 0.5f) => Prefab(null, () =>
    {
        var g = Obj(name);
        g.Add<SFE_destroyThisTimed>(d => d.destroyTime = life);
        return g;
    });

    /// <summary>A marker that keeps the hero off a tile while something moves into or out of it.</summary>
    static GameObject StageMarker(string name) => Prefab(null, () =>
    {
        var g = Obj(name);
        StageBox(g);
        g.Add<baseObject>(b => { b.isHitable = true; b.canOver = false; });
        return g;
    });

    static Animation Clips(GameObject g, bool auto, params string[] names)
    {
        Animation a = null;
        foreach (var n in names) a = g.Clip(n, 0.2f);
        a.playAutomatically = auto;
        return a;
    }

    static void Stage()
    {
        bool lastStage = Application.loadedLevel == 16;
        var root = Obj("GameController");
        var gc = root.Add<GameController>();

        var music = Obj("music", root.transform);
        music.Add<AudioSource>();
        music.Add<MusicController>();

        var objs = Obj("objs", root.transform);
        gc.objs = objs;

        // ---- the hero ----
        var nimaoSet = Obj("nimaoSet", objs.transform, At(0, 0, 0));
        nimaoSet.transform.eulerAngles = new Vector3(0, 90, 0);
        var nimaoCon = nimaoSet.Add<nimaoMoveController>();
        var heroClips = nimaoSet.Clip("nimaoFadein", 0.5f, (0.5f, "fadeinEnd"));
        nimaoSet.Clip("nimaoFadeout", 1f, (0.2f, "setFadeout"), (1f, "gameover"));
        heroClips.playAutomatically = false;
        // The fade-in clip brings the model down from the 0.8 lift playOpenAnime gives it; a blank
        // clip moves nothing, so the model and its items start 0.8 low and end in place.
        var nimao = Obj("nimao", nimaoSet.transform, new Vector3(0, -0.8f, 0));
        StageBox(nimao, Grid, 0.4f);
        nimao.Clip("stop", 0.5f);
        nimao.Clip("move", 0.5f);
        nimao.Clip("attack", 0.5f);
        Obj("body", nimao.transform).Add<MeshRenderer>();
        var itemSet = Obj("itemSet", nimaoSet.transform, new Vector3(0, -0.8f, 0));
        var items = itemSet.Add<NimaoChangeItemController>();
        items.nimaoObj = nimao;
        items.colorItems = Blanks("nimaoColor", 2);
        GameObject[] Wear(string kind)
        {
            var all = new GameObject[3];
            for (int k = 0; k < 3; k++)
            {
                string name = kind + k;
                all[k] = Prefab(null, () => { var w = Obj(name); w.Clip("stop", 0.5f); return w; });
            }
            return all;
        }
        items.headItems = Wear("hat");
        items.frontTopItems = Wear("ribbon");
        items.frontMidItems = Wear("scarf");
        items.handItems = Wear("stick");
        items.behindItems = Wear("wing");
        nimaoCon.nimaoObj = nimao;
        nimaoCon.nimaoChangeItemController = items;
        nimaoCon.attackLight = StageEffect("attackLight");
        nimaoCon.inCloudPre = StageEffect("inCloud");
        gc.nimaoCon = nimaoCon;

        // ---- the goal (the last stage has the last goal box and the pop instead) ----
        var switchSave = Obj("switchSet", objs.transform);
        gc.switchSaveCon = switchSave.Add<SwitchSavePointController>();
        GoalBoxController goal;
        if (!lastStage)
        {
            var g = Obj("goalBox", switchSave.transform, At(-1, -0.4f, 1));
            StageBox(g);
            g.Add<AudioSource>();
            var animator = g.Add<Animator>();
            animator.AddState(new AnimationClip("goalboxIn", 1f, new AnimationEvent(1f, "onActiveInEnd")));
            goal = g.Add<GoalBoxController>(b =>
            {
                b.isActive = false;
                b.goalActiveObj = Obj("goalActive", g.transform);
                b.goalInactiveObj = Obj("goalInactive", g.transform);
                b.normalPartical = Obj("goalNormalParticle", g.transform);
                b.normalPartical.Add<ParticleEmitter>();
                b.goalPartical = Obj("goalParticle", g.transform);
                b.goalPartical.Add<ParticleEmitter>();
                b.sendLightPre = StageEffect("sendLight", 1f);
                b.goalAudio = new AudioClip();
            });
        }
        else
        {
            var g = Obj("lastGoalBox", switchSave.transform, At(-2, -0.4f, 1));
            StageBox(g);
            var color = new Material();
            color.SetColor("_Color", new Color(1, 1, 1, 0));
            goal = g.Add<LastGoalBoxController>(b => b.colorMaterial = color);
            var colorJelly = LastJelly(g.transform, At(-2, 0.4f, 2));
            Prefab("prefab/jelly/colorJelly", () => LastJelly(null, Vector3.zero));
            Obj("grayJelly", g.transform).transform.position = At(-3, 0.4f, 1);
            StageFloor(objs.transform, -1, 1);
            var pop = Obj("pop", objs.transform, At(-1, 0.4f, 1));
            StageBox(pop);
            pop.Clip("popHit", 0.3f).playAutomatically = false;
            var bee = Obj("bee", objs.transform, At(-1, 0.8f, 1));
            bee.Clip("escape", 1f).playAutomatically = false;
            pop.Add<PopController>(p => { p.isHitable = true; p.explodes = StageEffect("popExplode"); p.beeObj = bee; });
        }

        // ---- the camera ----
        var cam = MainCamera(At(-5, 6, 0), new Vector3(50, 90, 0));
        cam.name = "mainCamera";
        cam.transform.SetParent(root.transform, true);
        cam.gameObject.Add<cameraController>(c =>
        {
            c.nimaoTransform = nimaoSet.transform;
            c.goalController = goal;
            c.zoomPosition = At(-6, 12, -2);
        });
        var movieCam = Obj("movieCam", root.transform, At(-5, 8, 0));
        movieCam.Add<Camera>();
        movieCam.Add<MovieCameraController>();
        movieCam.Clip("ending", 2f, (2f, "endAnimation"));
        movieCam.SetActive(false);
        gc.movieCam = movieCam;
        var goalParticle = Obj("goalParticles", root.transform);
        gc.goalParticles = new[] { goalParticle.Add<ParticleSystem>() };
        gc.loadingViewPre = LoadingView();

        StageUI(root.transform, gc, items);
        StageObjects(objs.transform, gc);
        StageSwitches(objs.transform, switchSave.transform, gc);
    }

    /// <summary>A colour jelly of the last goal box: when it goes its pieces fade and the camera comes back.</summary>
    static GameObject LastJelly(Transform parent, Vector3 at)
    {
        var j = Obj("colorJelly", parent);
        j.transform.position = at;
        j.tag = "Box";
        StageBox(j);
        Clips(j, false, "cantMove", "drop", "push");
        j.Add<stoneController>(s =>
        {
            s.canDestory = true;
            s.isHitable = true;
            s.isStoneHitable = true;
            s.nimaoStopPre = StageMarker("nimaoStop");
            s.explode = Prefab(null, () =>
            {
                var e = Obj("colorExplode");
                Obj("piece", e.transform).Add<MeshRenderer>();
                e.Add<ColorJellyDestroyController>(d => d.alphaSpeed = 0.05f);
                return e;
            });
        });
        return j;
    }
}
