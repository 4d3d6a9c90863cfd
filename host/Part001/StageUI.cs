// Part 001's stage: the in-stage UI (mainUI), the three control prefabs, the panels the stage
// opens, and the Resources prefabs its scripts load and then use a component of.
extern alias P1;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scene;

public static partial class Scenes001
{
    /// <summary>
    /// Builds the stage's mainUI under the stage root and returns its MainGameUI, which Stage
    /// stores as game.gameUICon. The star and leaf boards go both to a ScoreBoard that MainGameRoot
    /// gets as its score display and to MainGameUI, which also holds the hero and the menu, gift
    /// and redo buttons, the title, the step board and the prefabs of the panels it opens.
    /// </summary>
    static MainGameUI GameUI(Transform parent, MainGameRoot game, BrivirexMove hero)
    {
        var g = UI("mainUI", parent, 0, 0, 960, 640);
        g.Add<Canvas>();
        // The boards start before MainGameUI, which hides them in the first training stage until their guides.
        var stars = UI("starBoard", g.transform, 200, 600, 120, 60);
        stars.State("getStar", 0.3f);
        var starBoard = stars.Add<StarBoard>();
        // The fill, the count label and the light are children of the star board, so hiding the
        // board hides all three.
        starBoard.star = UI("starFill", stars.transform, 180, 600, 40, 40).Add<Image>();
        starBoard.starText = Label("starCount", stars.transform, 220, 600);
        starBoard.starLight = UI("starLight", stars.transform, 180, 600, 60, 60);
        var leaves = UI("leafBoard", g.transform, 340, 600, 120, 60);
        leaves.State("getLeaf", 0.3f);
        var leafBoard = leaves.Add<LeafBoard>();
        // LeafBoard keeps its count label in a field named starText, like its star twin.
        leafBoard.starText = Label("leafCount", leaves.transform, 360, 600);
        // The score board gets no size or picture; it is only a holder for the two boards it is
        // given.
        var score = UI("scoreBoard", g.transform, 0, 0, 0, 0).Add<ScoreBoard>();
        score.starBoardCon = starBoard;
        score.leafBoardCon = leafBoard;
        game.scoreDisplayController = score;

        var ui = g.Add<MainGameUI>();
        ui.starBoard = starBoard;
        // tamaBoard takes the leaf board's GameObject, not its LeafBoard component.
        ui.tamaBoard = leaves;
        ui.brivirexCon = hero;
        // Each UIButton is given MainGameUI and the handler name it calls. The two egg buttons are
        // wired the same way but are kept in no field.
        ui.menuButton = UIButton("menuButton", g.transform, 900, 600, ui, "onClickMenuButton");
        ui.giftButton = UIButton("giftButton", g.transform, 780, 600, ui, "onClickGiftButton");
        UIButton("blueEggButton", g.transform, 900, 480, ui, "onClickBlueEggButton");
        UIButton("beeEggButton", g.transform, 900, 400, ui, "onClickBeeEggButton");

        var title = Label("titleBoard", g.transform, 480, 400);
        title.gameObject.Add<CanvasGroup>();
        title.gameObject.Add<Shadow>();
        title.gameObject.Add<Outline>();
        // boardIn runs 0.5 s and sends willFade at its very end (0.5 of 0.5 s).
        title.gameObject.State("boardIn", 0.5f, (0.5f, "willFade"));
        ui.titleCon = title.gameObject.Add<TitleBoard>();

        var redo = UIButton("redoButton", g.transform, 60, 600, ui, "onClickRedoButton");
        // The redo count label is a child of the button, so showing or hiding redoBoard also shows
        // or hides the count.
        ui.redoBoard = redo.gameObject;
        ui.Set("redoCountText", Label("redoCount", redo.transform, 90, 600));

        var steps = UI("stepBoard", g.transform, 480, 600, 160, 60);
        steps.Add<Image>();
        // The two step-board states carry no events, so nothing is called back when they end.
        steps.State("SPCardAni", 0.3f);
        steps.State("SPCardFadeOut", 0.3f);
        ui.Set("stepBoard", steps);
        ui.Set("stepLabel", Label("stepCount", steps.transform, 500, 600));
        ui.Set("spIconImage", UI("stepIcon", steps.transform, 440, 600, 40, 40).Add<Image>());

        ui.menuViewPre = MenuViewPanel();
        ui.giftViewPre = GiftViewPanel();
        ui.Set("addStepViewPanelPre", AddStepPanel());
        // A prefab with no Resources path is not loaded by the stage's scripts; the built object
        // goes straight into the field named here.
        ui.Set("GameOverPanelPre", Prefab(null, () =>
        {
            var over = UI("GameOverPanel", null, 480, 320, 600, 400);
            over.Add<GameOverPanelCtrl>();
            // finishShowGameOver comes at the end of the 1 s clip.
            over.State("gameOverPanelAni", 1f, (1f, "finishShowGameOver"));
            return over;
        }));
        ui.Set("GrayScreenImagePre", Prefab(null, () =>
        {
            // Each of the gray screen's two clips ends in its own finish event: one after it shows
            // and one after it goes away.
            var gray = UI("GrayScreenImage", null, 480, 320, 960, 640);
            gray.Add<Image>();
            gray.Add<GrayScreenCtrl>();
            gray.State("GrayScreenAni", 0.5f, (0.5f, "finishShowGrayScreen"));
            gray.State("DismissGrayScreen", 0.5f, (0.5f, "finishDismissGrayScreen"));
            return gray;
        }));
        return ui;
    }

    // ---- the controls MainGameRoot picks by the stored setting: 0 keys (editor), 1 cross buttons, 2 rocker ----

    static GameObject KeyBoardControl() => Prefab(null, () =>
    {
        var g = UI("KeyBoard", null, 480, 320, 960, 640);
        g.Add<KeyBoard>();
        return g;
    });

    /// <summary>
    /// The arrows sit 80 apart around (150,150): up at y 230, down at y 70, left at x 70, right at
    /// x 230. The action button is on the far side at (840,150).
    /// </summary>
    static GameObject CrossButtonControl() => Prefab(null, () =>
    {
        var g = UI("CrossButton", null, 0, 0, 960, 640);
        var cross = g.Add<CrossButton>();
        cross.upButton = Repeat("upButton", g.transform, 150, 230);
        cross.downButton = Repeat("downButton", g.transform, 150, 70);
        cross.leftButton = Repeat("leftButton", g.transform, 70, 150);
        cross.rightButton = Repeat("rightButton", g.transform, 230, 150);
        cross.actionButton = Repeat("actionButton", g.transform, 840, 150);
        return g;
    });

    static GameObject RockerControl() => Prefab(null, () =>
    {
        var g = UI("RockerAndAction", null, 0, 0, 960, 640);
        var control = g.Add<RockerAndAction>();
        // The rocker's 200x200 pad has the same centre as the cross, and its 60x60 roll starts at
        // that centre.
        var rocker = UI("rocker", g.transform, 150, 150, 200, 200);
        rocker.Add<Image>();
        control.rocker = rocker.Add<RockerButton>();
        control.rocker.rockerRoll = UI("rockerRoll", rocker.transform, 150, 150, 60, 60).transform;
        control.actionButton = Repeat("actionButton", g.transform, 840, 150);
        return g;
    });

    /// <summary>
    /// One 80x80 RepeatButton with a light child of the same size and place, built hidden. This
    /// serves the four arrows and both action buttons.
    /// </summary>
    static RepeatButton Repeat(string name, Transform parent, float x, float y)
    {
        var g = UI(name, parent, x, y, 80, 80);
        g.Add<Image>();
        var button = g.Add<RepeatButton>();
        button.lightObj = UI(name + "Light", g.transform, x, y, 80, 80).Hidden();
        return button;
    }

    // ---- panels ----

    /// <summary>The pause menu: its opening clip stops time (onViewIn), its closing clip removes it (onViewOut).</summary>
    static GameObject MenuViewPanel() => Prefab(null, () =>
    {
        var g = UI("menuView", null, 480, 320, 600, 400);
        g.Add<AudioSource>();
        var menu = g.Add<MenuView>();
        g.State("viewIn", 0.3f, (0.3f, "onViewIn"));
        g.State("viewOut", 0.3f, (0.3f, "onViewOut"));
        // The Animator starts in viewIn rather than viewOut, so the opening clip runs first and
        // onViewIn follows 0.3 s later.
        g.GetComponent<Animator>().defaultState = "viewIn";
        // Close, retry and exit stand 100 apart, top to bottom, and each calls its handler on
        // MenuView.
        UIButton("menuCloseButton", g.transform, 480, 420, menu, "onClickCloseButton");
        UIButton("menuRetryButton", g.transform, 480, 320, menu, "onClickRetryButton");
        UIButton("menuExitButton", g.transform, 480, 220, menu, "onClickExitButton");
        return g;
    });

    /// <summary>The costume shop: fifteen item boards (three of each of five kinds), each bought once for its cost in balls.</summary>
    static GameObject GiftViewPanel() => Prefab(null, () =>
    {
        var g = UI("giftView", null, 480, 320, 800, 560);
        g.Add<AudioSource>();
        var view = g.Add<GiftView>();
        g.State("viewIn", 0.3f, (0.3f, "onViewIn"));
        g.State("viewOut", 0.3f, (0.3f, "onViewOut"));
        view.closeButton = UIButton("giftCloseButton", g.transform, 840, 560, view, "onClickCloseButton");
        view.shareButton = UIButton("giftShareButton", g.transform, 120, 560, view, "onClickShareButton").gameObject;
        var flash = UI("giftFlash", g.transform, 480, 320, 800, 560).Hidden();
        // flashAnima takes what State returns for cameraFlash, on a flash that starts hidden.
        view.flashAnima = flash.State("cameraFlash", 0.2f);
        view.moreLeafViewPre = Prefab(null, () =>
        {
            var more = UI("moreLeafView", null, 480, 320, 400, 300);
            more.Add<AudioSource>();
            UIButton("moreLeafCloseButton", more.transform, 480, 220, more.Add<MoreLeafView>(), "onClickCloseButton");
            return more;
        });
        view.itemBoradList = Enumerable.Range(0, 15).Select(i => ItemBoardAt(g.transform, i)).ToArray();
        return g;
    });

    static ItemBoard ItemBoardAt(Transform parent, int i)
    {
        // Five boards to a row, 140 apart. For example, i = 7 gives x = 200 + 2·140 = 480 and y =
        // 460 − 1·140 = 320, the middle of the second row. The three rows sit at y 460, 320 and
        // 180.
        float x = 200 + i % 5 * 140, y = 460 - i / 5 * 140;
        var g = UI("itemBoard" + i, parent, x, y, 120, 120);
        g.Add<AudioSource>();
        var board = g.Add<ItemBoard>();
        board.itemIcon = UI("itemIcon" + i, g.transform, x, y, 100, 100).Add<Image>();
        // The cost icon sits at the board's lower right, 40 off the centre on each axis.
        board.costObj = UI("itemCost" + i, g.transform, x + 40, y - 40, 30, 30).Add<Image>();
        board.selectObj = UI("itemSelected" + i, g.transform, x, y, 120, 120);
        board.itemButton = UIButton("item" + i, g.transform, x, y, null, null);
        // Seven named, empty sprites, cost0 to cost6, one array per board.
        board.costTex = Enumerable.Range(0, 7).Select(n => new Sprite { name = "cost" + n }).ToArray();
        return board;
    }

    /// <summary>Undo for balls: the first use is free; its closing clip removes it (destroySNEPanel).</summary>
    static GameObject RedoPanel() => Prefab(null, () =>
    {
        var g = UI("redoViewPanel", null, 480, 320, 600, 400);
        BallPanel(g, g.Add<RedoViewPanelCtrl>(), "redo", null);
        return g;
    });

    /// <summary>Three more moves for five balls, or (close) game over.</summary>
    static GameObject AddStepPanel() => Prefab(null, () =>
    {
        var g = UI("addStepViewPanel", null, 480, 320, 600, 400);
        // The close button passes true here, where the redo panel passes null.
        BallPanel(g, g.Add<AddStepViewPanelCtrl>(), "addStep", true);
        return g;
    });

    /// <summary>The parts the two pay-with-balls panels share; closeArg is what the close button passes.</summary>
    static void BallPanel(GameObject g, MonoBehaviour panel, string prefix, object closeArg)
    {
        g.Add<AudioSource>();
        // The dismiss clip ends in destroySNEPanel after 0.3 s, for both panels that share this
        // layout.
        g.State("DismissStaminaNotEnough", 0.3f, (0.3f, "destroySNEPanel"));
        var use = UI(prefix + "UsePanel", g.transform, 480, 320, 600, 400);
        // These fields are filled by name through Set, on whichever panel script is passed in.
        panel.Set("willUsePanelObj", use);
        panel.Set("titleLabel", Label(prefix + "Title", use.transform, 480, 480));
        panel.Set("infoLabel", Label(prefix + "Info", use.transform, 480, 380));
        panel.Set("myTamaIcon", UI(prefix + "MyBallIcon", use.transform, 400, 440, 30, 30));
        panel.Set("myTamaLabel", Label(prefix + "MyBalls", use.transform, 440, 440));
        // The use-count label, the ball icon and the buy text are children of the use button, so
        // they move and hide with it.
        var button = UIButton(prefix + "UseButton", use.transform, 480, 220, panel, "willUseBall").gameObject;
        panel.Set("btnLabel", Label(prefix + "UseCount", button.transform, 500, 220));
        panel.Set("buttonBallImage", UI(prefix + "UseBall", button.transform, 440, 220, 30, 30));
        panel.Set("buyLabel", UI(prefix + "BuyText", button.transform, 480, 220).Add<Text>(t => t.text = "Buy balls"));
        panel.Set("errorLabel", UI(prefix + "ErrorText", use.transform, 480, 300).Add<Text>(t => t.text = "Not enough balls"));
        panel.Set("closeButton", UIButton(prefix + "CloseButton", use.transform, 740, 480, panel, "onClickCloseButton", closeArg).gameObject);
        // IAPPanel() is called once for each panel built here.
        panel.Set("IAPPanelPrefab", IAPPanel());
    }

    static GameObject WideNativeBar() => Prefab(null, () =>
    {
        // A 960-wide, 80-high bar centred at (480,40). Its click panel covers the whole bar.
        var g = UI("AdsWideNativeBar", null, 480, 40, 960, 80);
        g.Add<CanvasGroup>();
        var ads = g.Add<GamePlayUIWideNativeAds>();
        ads.AdTitle2 = Label("adBarTitle", g.transform, 400, 50);
        ads.AdDescription2 = Label("adBarText", g.transform, 400, 30);
        ads.AdSponcered2 = Label("adBarSponsored", g.transform, 800, 30);
        ads.AdImage2 = UI("adBarImage", g.transform, 60, 40, 60, 60).Add<RawImage>();
        ads.clickPanel = UI("adBarClick", g.transform, 480, 40, 960, 80);
        return g;
    });

    // ---- Resources prefabs ----

    /// <summary>The prefabs the stage's scripts load from Resources and then use a component of.</summary>
    static void StagePrefabs()
    {
        // Each path here is registered with its builder, so a script that loads the path from
        // Resources gets this object.
        Prefab("UI/MessagePanel", MessagePanelBody);
        Prefab("UI/PerfectText", () =>
        {
            var g = UI("PerfectText", null, 480, 400, 300, 100);
            g.Add<Text>(t => t.text = "Perfect!");
            g.Add<PerfectCtrl>();
            g.State("PopPerfect", 0.5f, (0.5f, "popCompleted"));
            g.State("DismissPerfect", 0.5f, (0.5f, "dismissCompleted"));
            return g;
        });
        Prefab("prefab/UI/StepBoardBG", () =>
        {
            var g = UI("StepBoardBG", null, 480, 320, 300, 200);
            g.Add<Image>();
            g.Add<StepBoardCtrl>().Set("stepCountLabel", Label("stepBoardCount", g.transform, 480, 320));
            g.State("StepBoardPop", 0.5f, (0.5f, "stepBoardPopFinish"));
            g.State("StepBoardDismiss", 0.3f, (0.3f, "flyToTopFinish"));
            return g;
        });
        Prefab("prefab/dropItem/TamaBall", () =>
        {
            var g = Obj("TamaBall");
            g.Add<AudioSource>();
            g.Add<TamaBall>();
            g.Clip("tamaShake", 0.5f, (0.5f, "onAnimeEnd"));
            return g;
        });
        // tamaFly and leaf both make DropItems of the leaf type; only star differs.
        Prefab("prefab/dropItem/tamaFly", () => Drop("tamaFly", P1::DropItemType.leaf));
        Prefab("prefab/dropItem/leaf", () => Drop("leaf", P1::DropItemType.leaf));
        Prefab("prefab/dropItem/star", () => Drop("star", P1::DropItemType.star));
        Prefab("prefab/dropItem/starIcon", () => UI("starIcon", null, 0, 0, 30, 30).Add<Star>().gameObject);
        Prefab("prefab/dropItem/leafIcon", () => UI("leafIcon", null, 0, 0, 30, 30).Add<Leaf>().gameObject);
        // The three jelly prefabs use the same JellyBody as the jellies placed in the stage, so
        // loaded and placed jellies match.
        Prefab("prefab/jelly/JellyAni", () => JellyBody("JellyAni"));
        Prefab("prefab/jelly/WoodJelly", () => JellyBody("WoodJelly"));
        Prefab("prefab/jelly/cylinderButterJelly", () => JellyBody("cylinderButterJelly"));
        Prefab("prefab/jelly/colorJelly", () =>
        {
            var g = Obj("colorJelly");
            g.Add<ColorJelly>().explodePre = ColorJellyExplode();
            return g;
        });
        Prefab("prefab/switchAndElevator/kettle", KettleBody);
        Prefab("prefab/switchAndElevator/badTree", BadTreeBody);
        // Each loop pass has its own name variable, so each builder keeps its own button name
        // rather than the last one.
        foreach (var name in new[] { "blueButtonOff", "redButtonOn", "redButtonOff", "blueButtonOn" })
            Prefab("prefab/switchAndElevator/buttonDoor/" + name, () => ColorButton(name));
        // The cat models: the hit poses send onAttackBegin and doAttack (the hit) to the model's BrivirexAttackLight.
        foreach (var model in DataNames("Data/CatInfo", "model"))
            Prefab("prefab/ucModels/" + model, () =>
            {
                var g = Obj(model);
                // Each pose runs 0.3 s: onAttackBegin comes at 0.05 s and doAttack at 0.15 s,
                // halfway through.
                foreach (var pose in new[] { "attack", "push", "jump" }) g.State(pose, 0.3f, (0.05f, "onAttackBegin"), (0.15f, "doAttack"));
                g.Add<BrivirexAttackLight>();
                return g;
            });
    }

    static GameObject Drop(string name, P1::DropItemType type)
    {
        var g = UI(name, null, 0, 0, 40, 40);
        g.Add<Image>();
        // The icon of each drop is a 40x40 Image, and its DropItem takes the given type.
        g.Add<DropItem>().dropItemType = type;
        return g;
    }

    /// <summary>A colour jelly's burst: it fades out, and its end brings the camera back from the goal.</summary>
    static GameObject ColorJellyExplode() => Prefab(null, () =>
    {
        // LastGoal and the colorJelly prefab each call this, so each gets its own burst prefab.
        var g = Obj("colorJellyExplode");
        g.Add<MeshRenderer>();
        g.Add<ColorJellyExplode>().alphaSpeed = 0.05f;
        return g;
    });
}
