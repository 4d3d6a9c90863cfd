// Part 002's scenes, built in code with the fewest objects their scripts look up: the stage
// select (build index 0), the ending (1) and the stages (2..16, all on one small layout).
using StubHost;
using UnityEngine;
using static Scene;

public static partial class Scenes002
{
    public static void Register()
    {
        Engine.RegisterScene("stage_select_scene", StageSelect);
        Engine.RegisterScene("scene_end", End);
        for (int i = 1; i <= 15; i++) Engine.RegisterScene("stage" + i, Stage);
    }

    /// <summary>A legacy GUI button that reports its presses to the delegate.</summary>
    static ButtonController Button(string name, Transform parent, float x, float y, ButtonDelegate to, float w = 100, float h = 60)
    {
        var t = Picture(name, parent, x, y, w, h);
        return t.gameObject.Add<ButtonController>(b => b.@delegate = to);
    }

    /// <summary>The loading view: its clip's end event (onAnimeEnd) loads the scene it was given.</summary>
    static GameObject LoadingView() => Prefab(null, () =>
    {
        var g = Obj("LoadingView");
        g.Add<LoadingViewController>();
        g.Clip("loadingIn", 0.5f, (0.5f, "onAnimeEnd"));
        Picture("loadingBG", g.transform, 0.5f, 0.5f, Screen.width, Screen.height);
        return g;
    });

    static void StageSelect()
    {
        var music = Obj("music");
        music.Add<AudioSource>();
        music.Add<MusicController>();

        var root = Obj("StageSelectView");
        var view = root.Add<StageSelectViewController>();
        view.stageSelectObj = Obj("stageSelect", root.transform);
        view.openningBGObj = Picture("openningBG", root.transform, 0.5f, 0.5f, 960, 640).gameObject;
        view.loadingViewPre = LoadingView();
        view.topViewPre = TopView();
        view.newGameViewPre = NewGameView();
        view.settingViewPre = SettingBoard();
        Button("resetButton", view.stageSelectObj.transform, 0.1f, 0.9f, view);
        Button("settingButton", view.stageSelectObj.transform, 0.9f, 0.9f, view);
        Button("yobidigButton", view.stageSelectObj.transform, 0.9f, 0.1f, view);

        var list = Obj("StageList", view.stageSelectObj.transform);
        list.Add<AudioSource>();
        var listCon = list.Add<StageListController>();
        listCon.stageSelectViewController = view;
        listCon.stageChipPre = StageChip();
        // The covers the chips load (Resources.Load with no type, then `as Texture`).
        for (int i = 1; i <= 15; i++) Engine.Asset("stageCover/selectLand" + i, Blank("selectLand" + i));
        view.stageListCon = listCon;
        listCon.stageLeftButton = Button("stageLeft", view.stageSelectObj.transform, 0.1f, 0.5f, listCon);
        listCon.stageRightButton = Button("stageRight", view.stageSelectObj.transform, 0.9f, 0.5f, listCon);
        view.leftButtonObj = listCon.stageLeftButton.gameObject;
        view.rightButtonObj = listCon.stageRightButton.gameObject;
    }

    /// <summary>A stage chip: its pictures sit half a screen right of the chip, so the chip at x 0 shows in the middle.</summary>
    static GameObject StageChip() => Prefab(null, () =>
    {
        var g = Obj("StageChip");
        var chip = g.Add<StageChipController>();
        chip.stageObj = Picture("stage", g.transform, 0.5f, 0.55f, 300, 200).gameObject;
        chip.lockObj = Picture("lock", g.transform, 0.5f, 0.55f).gameObject;
        chip.lockObj.Add<AudioSource>();
        chip.lockObj.Clip("unlock", 0.5f).playAutomatically = false;
        chip.buttonObj = Picture("transparentButton", g.transform, 0.5f, 0.55f, 300, 200).gameObject;
        chip.buttonObj.Add<ButtonController>();
        var leaf = Picture("leaf", g.transform, 0.45f, 0.3f, 40, 40).gameObject;
        leaf.transform.localScale = new Vector3(1, 1, 1); // a picture's zero scale would fold its numbers onto it
        var rank = leaf.Add<LeafRankController>();
        rank.numberTexture = Blanks("number", 11);
        rank.leafTextures = Blanks("leafRank", 3);
        rank.numberObj = new GUITexture[5];
        for (int i = 0; i < 5; i++) rank.numberObj[i] = Picture("leafNumber" + i, leaf.transform, 0.6f - i * 0.02f, 0.3f, 16, 24);
        chip.leafObj = leaf;
        var time = Obj("timeCost", g.transform);
        var count = time.Add<CountTimeController>();
        count.numberTexture = Blanks("number", 10);
        count.numberObj = new GUITexture[4];
        for (int i = 0; i < 4; i++) count.numberObj[i] = Picture("timeNumber" + i, time.transform, 0.6f - i * 0.02f, 0.2f, 16, 24);
        chip.timeCostObj = time;
        return g;
    });

    /// <summary>The title intro: six parts each playing its own clip.</summary>
    static GameObject TopView() => Prefab(null, () =>
    {
        var g = Obj("TopView");
        var top = g.Add<TopViewController>();
        GameObject Part(string name) { var p = Picture(name, g.transform, 0.5f, 0.5f).gameObject; p.Clip(name + "In", 1f).playAutomatically = false; return p; }
        top.copyRightObj = Part("copyRight");
        top.jellyAndTextObj = Part("jellyAndText");
        top.leftLandObj = Part("leftLand");
        top.loadingObj = Part("loading");
        top.rightLandObj = Part("rightLand");
        top.skyBGObj = Part("skyBG");
        return g;
    });

    static GameObject NewGameView() => Prefab(null, () =>
    {
        var g = Obj("NewGameView");
        var con = g.Add<NewGameViewController>();
        Picture("newGameText", g.transform, 0.5f, 0.6f, 400, 100);
        Button("newGameYES", g.transform, 0.4f, 0.4f, con);
        Button("closeButton", g.transform, 0.6f, 0.4f, con);
        return g;
    });

    /// <summary>The settings board: its controls show once its fade-in clip ends (event onFageinEnd).</summary>
    static GameObject SettingBoard() => Prefab(null, () =>
    {
        var g = Obj("SettingBoard");
        var board = g.Add<SettingBoardController>();
        g.Clip("settingFadeIn", 0.3f, (0.3f, "onFageinEnd"));
        Picture("blackView", g.transform, 0.5f, 0.5f, 960, 640);
        board.settingTextObj = Picture("settingText", g.transform, 0.5f, 0.8f, 300, 60).gameObject;
        board.soundButtonObj = Button("soundButton", g.transform, 0.35f, 0.6f, board).gameObject;
        board.musicButtonObj = Button("musicButton", g.transform, 0.65f, 0.6f, board).gameObject;
        // The control buttons and the choice circle share one point and differ by their pixel
        // insets, so taking a button's inset moves the circle onto that button.
        board.ctrlType1ButtonObj = Button("ctrlType1", g.transform, 0.5f, 0.4f, board).gameObject;
        board.ctrlType1ButtonObj.GetComponent<GUITexture>().pixelInset = new Rect(-194, -30, 100, 60);
        board.ctrlType2ButtonObj = Button("ctrlType2", g.transform, 0.5f, 0.4f, board).gameObject;
        board.ctrlType2ButtonObj.GetComponent<GUITexture>().pixelInset = new Rect(94, -30, 100, 60);
        board.chooseCtrlCircleObj = Picture("chooseCircle", g.transform, 0.5f, 0.4f, 100, 60).gameObject;
        Button("closeButton", g.transform, 0.85f, 0.85f, board);
        board.soundOnTexture = Blank("soundOn");
        board.soundOffTexture = Blank("soundOff");
        board.musicOnTexture = Blank("musicOn");
        board.musicOffTexture = Blank("musicOff");
        return g;
    });
}
