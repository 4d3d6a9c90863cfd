// Part 001's help scene (HelpScene), ending (scene_end) and old stage select (stage_select_scene).
using UnityEngine;
using UnityEngine.UI;
using static Scene;

public static partial class Scenes001
{
    /// <summary>The help pages: Next shows the following page; on the last one Go takes its place and goes back to the map.</summary>
    static void Help()
    {
        var root = UI("HelpView", null, 480, 320, 960, 640);
        // HelpSceneCtrl and HelpView share the root object. Next targets the view and Go targets
        // the controller.
        var ctrl = root.Add<HelpSceneCtrl>();
        var view = root.Add<HelpView>();
        view.pages = new GameObject[3];
        for (int i = 0; i < view.pages.Length; i++)
        {
            // There are three full-screen pages, helpPage1 to helpPage3, each with a sprite of the
            // same name.
            view.pages[i] = UI("helpPage" + (i + 1), root.transform, 480, 320, 960, 640);
            view.pages[i].Add<Image>(p => p.sprite = OtherSprite("helpPage" + (i + 1)));
            // Only the first page starts active.
            view.pages[i].SetActive(i == 0);
        }
        view.nextButton = UIButton("nextButton", root.transform, 860, 60, view, "onClickNextButton").gameObject;
        // Go is placed exactly over Next at (860, 60) and starts inactive, so at first only Next
        // shows.
        view.goButton = UIButton("goButton", root.transform, 860, 60, ctrl, "closeHelp").gameObject;
        view.goButton.SetActive(false);
    }

    /// <summary>The ending: a row a stage (acorn and time), the total, the prize, the egg (colour) button and the end button.</summary>
    static void End()
    {
        var nimaoSet = Obj("nimaoSet");
        var nimao = Obj("nimao", nimaoSet.transform);
        // nimaoSet holds nimao, which holds nimaoObj with its body MeshRenderer; the view gets
        // nimao and nimaoSet.
        Obj("body", Obj("nimaoObj", nimao.transform).transform).Add<MeshRenderer>();

        var root = UI("EndView", null, 480, 320, 960, 640);
        var view = root.Add<EndView>();
        view.nimaoObj = nimao;
        view.nimaoSetObj = nimaoSet;
        view.endBoardObj = UI("endBoard", root.transform, 480, 320, 600, 600);
        // boardOut is a 0.5-second clip with no events, added directly rather than through State.
        view.endBoardObj.Add<Animator>().AddState(new AnimationClip("boardOut", 0.5f));
        view.loadingViewPre = OtherLoadingView();
        // One three-sprite acorn array is shared by every row.
        var acorns = new[] { OtherSprite("acorn0"), OtherSprite("acorn1"), OtherSprite("acorn2") };
        view.stages = new EndViewCell[15];
        for (int i = 0; i < view.stages.Length; i++)
            view.stages[i] = EndRow("stage" + (i + 1), view.endBoardObj.transform, 360, 560 - i * 32, acorns);
        view.total = EndRow("total", view.endBoardObj.transform, 360, 60, acorns);

        var end = UIButton("endButton", root.transform, 860, 60, view, "onClickEndButton");
        view.endButtonAnima = end.gameObject.Add<Animator>();
        // Both button clips are 0.3-second buttonIn clips with no events.
        view.endButtonAnima.AddState(new AnimationClip("buttonIn", 0.3f));
        var egg = UIButton("eggButton", root.transform, 100, 60, view, "onClickEggButton");
        view.eggButton = egg.GetComponent<Image>();
        view.eggButtonAnima = egg.gameObject.Add<Animator>();
        view.eggButtonAnima.AddState(new AnimationClip("buttonIn", 0.3f));
        view.eggButtonBeeTexture = OtherSprite("eggBee");
        // The egg button's Image is kept, together with two sprites, eggBee and eggBlue.
        view.eggButtonBlueTexture = OtherSprite("eggBlue");
        view.colorItems = Blanks("nimaoColor", 2);
        view.beeAcornPres = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // n copies i on each pass. The for loop's i is one variable, so lambdas capturing it
            // directly would all see 3 if they ran after the loop.
            int n = i;
            view.beeAcornPres[i] = Prefab(null, () => Obj("beeAcorn" + n));
        }
    }

    /// <summary>A result row (hidden until EndView shows it): its time text, with the acorn picture under it.</summary>
    static EndViewCell EndRow(string name, Transform parent, float x, float y, Sprite[] acorns)
    {
        var row = UI(name, parent, x, y, 300, 30);
        var cell = row.Add<EndViewCell>();
        // The time Text sits on the row object itself.
        cell.costTime = row.Add<Text>();
        // The acorn icon is 60 left of the row's x at the same y, for example at 300 for rows at
        // 360.
        cell.acornIcon = UI("acorn", row.transform, x - 60, y, 30, 30).Add<Image>();
        cell.acornTex = acorns;
        // Every row starts inactive.
        row.SetActive(false);
        return cell;
    }

    /// <summary>The old stage select: the carousel of stage chips, new game, settings and the store link.</summary>
    static void OldStageSelect()
    {
        // The same AudioSource and BGM pair that Music builds is created here inline.
        var music = Obj("music");
        music.Add<AudioSource>();
        music.Add<BGM>();

        var root = UI("StageSelectView", null, 480, 320, 960, 640);
        var view = root.Add<StageSelectView>();
        view.loadingViewPre = OtherLoadingView();
        view.topViewPre = Prefab(null, () =>
        {
            var g = UI("TopView", null, 0, 0, 960, 640);
            g.Add<TopView>();
            // The TopView prefab carries a 0.5-second viewOut clip.
            g.Add<Animator>().AddState(new AnimationClip("viewOut", 0.5f));
            return g;
        });
        view.newGameViewPre = Prefab(null, () =>
        {
            var g = UI("NewGameView", null, 0, 0, 600, 400);
            var ngv = g.Add<NewGameView>();
            g.Add<AudioSource>();
            // Coordinates in these prefabs are around (0, 0), for example yes at (-100, -80) and
            // close at (100, -80), unlike the map's panels, which sit around (480, 320).
            UIButton("yesButton", g.transform, -100, -80, ngv, "onClickYesButton");
            UIButton("closeButton", g.transform, 100, -80, ngv, "onClickCloseButton");
            return g;
        });
        view.settingViewPre = Prefab(null, () =>
        {
            var g = UI("SettingView", null, 0, 0, 600, 400);
            var sv = g.Add<SettingView>();
            // Unlike SettingPanel, this setting view has its own AudioSource and takes its sprites
            // from OtherSprite.
            g.Add<AudioSource>();
            sv.soundButtonObj = UIButton("soundButton", g.transform, -100, 80, sv, "onClickSoundButton").GetComponent<Image>();
            sv.musicButtonObj = UIButton("musicButton", g.transform, 100, 80, sv, "onClickMusicButton").GetComponent<Image>();
            UIButton("ctrl1Button", g.transform, -100, -20, sv, "onClickCtrl1Button");
            UIButton("ctrl2Button", g.transform, 100, -20, sv, "onClickCtrl2Button");
            UIButton("closeButton", g.transform, 260, 160, sv, "onClickCloseButton");
            sv.soundOnTexture = OtherSprite("soundOn");
            sv.soundOffTexture = OtherSprite("soundOff");
            sv.musicOnTexture = OtherSprite("musicOn");
            sv.musicOffTexture = OtherSprite("musicOff");
            return g;
        });

        view.stageSelectObj = UI("stageSelect", root.transform, 480, 320, 960, 640);
        view.stageSelectObj.Add<Animator>().AddState(new AnimationClip("viewOut", 0.5f));
        UIButton("resetButton", view.stageSelectObj.transform, 80, 600, view, "onClickResetButton");
        UIButton("settingButton", view.stageSelectObj.transform, 880, 600, view, "onClickSettingButton");
        UIButton("storeButton", view.stageSelectObj.transform, 880, 40, view, "onClickBrivirexDigButton");

        // The list's children are its chips only: it moves and reads every child.
        var list = UI("StageList", view.stageSelectObj.transform, 480, 320, 960, 400);
        list.Add<AudioSource>();
        var stageList = list.Add<StageList>();
        stageList.stageSelectCon = view;
        stageList.stageChipPre = OldStageChip();
        // The cover and both arrow buttons are parented to stageSelect rather than to StageList,
        // so the list's children stay its chips only; the cover starts hidden.
        stageList.cover = UI("cover", view.stageSelectObj.transform, 480, 320, 960, 640);
        stageList.cover.SetActive(false);
        stageList.leftButton = UIButton("leftButton", view.stageSelectObj.transform, 60, 320, stageList, "onClickLeftButton");
        stageList.rightButton = UIButton("rightButton", view.stageSelectObj.transform, 900, 320, stageList, "onClickRightButton");
    }

    /// <summary>A stage chip: the cover picture is its button; lock, best time and leaves over it.</summary>
    static GameObject OldStageChip() => Prefab(null, () =>
    {
        var g = UI("StageChip", null, 0, 0, 400, 300);
        var chip = g.Add<StageChip>();
        var stage = UI("stage", g.transform, 0, 0, 400, 300);
        chip.stageObj = stage.Add<Image>();
        // The stage picture's object holds both the Image and the Button, so the picture is what
        // gets tapped.
        chip.buttonObj = stage.Add<Button>();
        chip.lockObj = UI("lock", g.transform, 0, 0, 100, 100);
        chip.lockObj.Add<Image>();
        chip.lockObj.Add<AudioSource>();
        // The lock carries its own AudioSource and a 0.5-second viewOut clip.
        chip.lockObj.Add<Animator>().AddState(new AnimationClip("viewOut", 0.5f));
        chip.timeMarkObj = UI("timeMark", g.transform, -100, -120, 30, 30);
        chip.timeMarkObj.Add<Image>();
        chip.timeTextObj = Label("time", g.transform, -40, -120);
        chip.leafMarkObj = UI("leaf", g.transform, 60, -120, 30, 30).Add<Image>();
        chip.leafTextObj = Label("leafCount", g.transform, 120, -120);
        chip.leafTex = new[] { OtherSprite("leaf0"), OtherSprite("leaf1"), OtherSprite("leaf2") };
        return g;
    });

    /// <summary>The loading view the ending and the old stage select open: it slides in and loads the scene it was given.</summary>
    static GameObject OtherLoadingView() => Prefab(null, () =>
    {
        var g = UI("LoadingView", null, 0, 0, 960, 640);
        // Only the LoadingView component is added; unlike in StageLoadingView, none of its fields
        // are set here.
        g.Add<LoadingView>();
        return g;
    });

    /// <summary>
    /// The sprite carries only its name.
    /// </summary>
    static Sprite OtherSprite(string name) => new Sprite { name = name };
}
