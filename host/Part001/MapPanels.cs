// Part 001's land map prefabs: the stage cell and loading view, the panels the map opens, and the
// prefabs its scripts load from Resources (flying balls and leaves, the won-cat canvas, the cat models).
using UnityEngine;
using UnityEngine.UI;
using static Scene;

public static partial class Scenes001
{
    /// <summary>
    /// Returns the object it deactivates so the call can end a chain, as SPCell does for spOK,
    /// which therefore starts hidden.
    /// </summary>
    static GameObject Hidden(this GameObject g) { g.SetActive(false); return g; }

    /// <summary>The Resources prefabs the map's scripts load and then use a component of.</summary>
    static void MapPrefabs()
    {
        Prefab("UI/NotificationManager", () => Obj("NotificationManager").Add<LocalNotification>().gameObject);
        // Each Prefab call runs MessagePanelBody as its builder, so this path and MessagePanel's
        // prefab are built separately from the same body.
        Prefab("UI/MessagePanel", MessagePanelBody);
        // Unity would serialise the unset name as "", which DropCatStar looks up.
        Prefab("prefab/dropItem/DropCapStar", () => UI("DropCapStar", null, 0, 0, 40, 40).Add<DropCatStar>(d => d.targetObjName = "").gameObject);
        // The green leaf and the flying ball are built alike, as a 40 by 40 UI object with
        // DropItemTopBall. They differ only in name and path.
        Prefab("prefab/dropItem/greenLeaf", () => UI("greenLeaf", null, 0, 0, 40, 40).Add<DropItemTopBall>().gameObject);
        Prefab("prefab/dropItem/topTamaFly", () => UI("topTamaFly", null, 0, 0, 40, 40).Add<DropItemTopBall>().gameObject);
        // GetCharBGCanvas is only a Canvas, with nothing under it.
        Prefab("prefab/UI/GetCharBGCanvas", () => Obj("GetCharBGCanvas").Add<Canvas>().gameObject);
        Prefab("prefab/UI/GetCharCanvas", () =>
        {
            var g = UI("GetCharCanvas", null, 480, 320, 960, 640);
            g.Add<CanvasGroup>();
            // GotCharacterCtrl sits on the same object as the Animator that State adds below. The
            // showCloud, jumpCompleted and dismissSelf events therefore go to the object that
            // carries it.
            var got = g.Add<GotCharacterCtrl>();
            // catRoot is an empty child of the canvas.
            got.Set("catRoot", Obj("catRoot", g.transform));
            // The cat appears (time runs at half speed until showCloud), jumps, then fades away.
            g.State("GotCatCanvasAni2", 3f, (1.5f, "showCloud"), (3f, "jumpCompleted"));
            // Both clips land on one Animator, because State reuses the first one. dismissSelf
            // fires at the end of the one-second fade.
            g.State("willDismissGotCatRoot", 1f, (1f, "dismissSelf"));
            return g;
        });
        // CatModels runs here for the map and again from CharSelection for the cat home.
        CatModels();
    }

    /// <summary>The cat models (prefab/ucModels/MODEL) named in Data/CatInfo: an Animator with the poses, the rocket's events.</summary>
    static void CatModels()
    {
        // The foreach variable is new on each pass in C#, so every builder lambda below keeps its
        // own model name rather than the last one.
        foreach (var model in DataNames("Data/CatInfo", "model"))
            Prefab("prefab/ucModels/" + model, () =>
            {
                var g = Obj(model);
                // Seven poses of 0.4 seconds each, with no events, are added to the model's one
                // Animator.
                foreach (var pose in new[] { "move", "attack", "push", "jump", "shake", "DropEnd", "EdgeStop" }) g.State(pose, 0.4f);
                // Rocket runs one second: RocketStart fires at its start and rocketReady at its
                // end.
                g.State("Rocket", 1f, (0f, "RocketStart"), (1f, "rocketReady"));
                g.Add<BrivirexAttackLight>();
                return g;
            });
    }

    /// <summary>
    /// CharSelection registers the same flame body under Particles/RocketFlame; this one passes no
    /// path.
    /// </summary>
    static GameObject RocketFlame() => Prefab(null, () => Obj("RocketFlame").Add<ParticleEmitter>().gameObject);

    /// <summary>A stage cell: a transparent button over the title, icon, lock, clear mark and stamina cost.</summary>
    static RectTransform StageCell() => Prefab(null, () =>
    {
        var g = UI("StageCell", null, 0, 0, 180, 180);
        // The Image gives the cell a Graphic for UI raycasts, so taps reach the Button added next.
        g.Add<Image>();
        var node = g.Add<NodeCtrl>();
        // The click is added as a persistent listener that calls clickCell on the NodeCtrl.
        g.Add<Button>().onClick.AddPersistentListener(node, "clickCell");
        // The title sits 70 below the centre and the stamina cost 70 above it. The clear mark is
        // at (60, 60), and the icon and lock share the same 160 square at the centre.
        node.titleLabel = Label("title", g.transform, 0, -70);
        node.goodImage = UI("good", g.transform, 60, 60, 40, 40).Add<Image>();
        node.iconImage = UI("icon", g.transform, 0, 0, 160, 160).Add<Image>();
        // The icon, the lock and the cost each get their own CanvasGroup, whose alpha covers that
        // piece alone.
        node.iconImage.gameObject.Add<CanvasGroup>();
        node.lockImage = UI("lock", g.transform, 0, 0, 160, 160).Add<Image>();
        node.lockImage.gameObject.Add<CanvasGroup>();
        var cost = Label("staminaCost", g.transform, 0, 70);
        cost.gameObject.Add<CanvasGroup>();
        // Unlike the other parts, the stamina label goes through Set rather than a field
        // assignment.
        node.Set("staminaLabel", cost);
        return g;
    }).GetComponent<RectTransform>();

    /// <summary>The loading view of a stage: a native ad (stand-in) shown while the bar fills, then the stage loads.</summary>
    static GameObject StageLoadingView() => Prefab(null, () =>
    {
        var g = UI("LoadingView", null, 480, 320, 960, 640);
        var view = g.Add<LoadingView>();
        // The background image sits on the view's own root object.
        view.bgImage = g.Add<Image>();
        view.loadingPanel = UI("loadingPanel", g.transform, 480, 100, 400, 60);
        // The bar is a 400 by 20 child of the 400 by 60 loading panel.
        view.loadingAniImg = UI("loadingBar", view.loadingPanel.transform, 480, 100, 400, 20).Add<Image>();
        // The mask covers the whole 960 by 640 screen. The 600 by 300 frame holds the ad's title,
        // text, sponsor line and picture as its children.
        view.adsMaskImg = UI("adsMask", g.transform, 480, 320, 960, 640);
        view.adsFrameImg = UI("adsFrame", g.transform, 480, 360, 600, 300);
        view.GUIAdTitle = Label("adTitle", view.adsFrameImg.transform, 480, 480);
        view.GUIAdDescription = Label("adDescription", view.adsFrameImg.transform, 480, 440);
        view.GUIAdSponcered = Label("adSponsored", view.adsFrameImg.transform, 480, 240);
        // The ad picture is a RawImage, which shows a Texture rather than a Sprite.
        view.GUIAdImage = UI("adImage", view.adsFrameImg.transform, 480, 340, 300, 160).Add<RawImage>();
        return g;
    });

    static GameObject MessagePanelBody()
    {
        // A new 600 by 400 panel is built on each call; MessagePanel and two Resources
        // registrations all use this body.
        var g = UI("MessagePanel", null, 480, 320, 600, 400);
        g.Add<CanvasGroup>();
        var msg = g.Add<MessagePanelCtrl>();
        msg.Set("titleLabel", Label("msgTitle", g.transform, 480, 480));
        msg.Set("msgLabel", Label("msgText", g.transform, 480, 320));
        // The close button calls onClickCloseButton on the panel's own MessagePanelCtrl.
        UIButton("msgCloseButton", g.transform, 480, 160, msg, "onClickCloseButton");
        return g;
    }

    static GameObject MessagePanel() => Prefab(null, MessagePanelBody);

    static GameObject SettingPanel() => Prefab(null, () =>
    {
        var g = UI("SettingView", null, 480, 320, 600, 400);
        var view = g.Add<SettingView>();
        // The view keeps the Images of the sound and music buttons; the on and off sprites for
        // each are set below.
        view.soundButtonObj = UIButton("soundButton", g.transform, 380, 400, view, "onClickSoundButton").GetComponent<Image>();
        view.musicButtonObj = UIButton("musicButton", g.transform, 580, 400, view, "onClickMusicButton").GetComponent<Image>();
        // The ctrl1 and ctrl2 buttons sit on a row 140 below sound and music (400 to 260).
        UIButton("ctrl1Button", g.transform, 380, 260, view, "onClickCtrl1Button");
        UIButton("ctrl2Button", g.transform, 580, 260, view, "onClickCtrl2Button");
        UIButton("settingCloseButton", g.transform, 740, 480, view, "onClickCloseButton");
        // These four sprites carry only a name.
        view.soundOnTexture = new Sprite { name = "soundOn" };
        view.soundOffTexture = new Sprite { name = "soundOff" };
        view.musicOnTexture = new Sprite { name = "musicOn" };
        view.musicOffTexture = new Sprite { name = "musicOff" };
        return g;
    });

    /// <summary>The special worlds: a list of world cells, and the panel that cuts a wait short for balls.</summary>
    static GameObject SpecialPanel() => Prefab(null, () =>
    {
        var g = UI("SpecialPanelView", null, 480, 320, 800, 560);
        var view = g.Add<SpecialPanelView>();
        // spList holds the scroll view. The speed panel below is its sibling, not its child, so
        // each can be shown or hidden without the other.
        var listPanel = UI("spList", g.transform, 480, 320, 800, 500);
        var scroll = UI("spScroll", listPanel.transform, 480, 320, 760, 460).Add<ScrollRect>();
        var contents = UI("spContent", scroll.transform, 480, 320, 760, 460);
        var root = contents.Add<SpContentRootCtrl>();
        // The content root gets the scroll view, a link back to the panel view, and SPCell as the
        // prefab for each world cell.
        root.Set("scrollRect", scroll);
        root.Set("specialPanelCtrl", view);
        root.Set("nodePrefab", SPCell());
        UIButton("spCloseButton", g.transform, 860, 580, view, "onClickCloseButton");

        var speed = UI("speedPanel", g.transform, 480, 320, 500, 300);
        view.Set("listPanelObj", listPanel);
        view.Set("contentsRootObj", contents);
        view.Set("speedPanelObj", speed);
        view.Set("useBallLabel", Label("useBallText", speed.transform, 480, 400));
        // The ball count and the ball icon are children of the OK button, at its centre and 40 to
        // its left.
        var ok = UIButton("speedOKButton", speed.transform, 400, 220, view, "onClickOKSpeedButton").gameObject;
        view.Set("ballCountLabel", Label("speedBallCount", ok.transform, 400, 220));
        view.Set("btnBallImg", UI("speedBallIcon", ok.transform, 360, 220, 30, 30));
        // The buy and error texts are fixed strings, and both are set as GameObjects.
        view.Set("buyLabel", UI("speedBuyText", ok.transform, 400, 220).Add<Text>(t => t.text = "Buy balls").gameObject);
        view.Set("errLabel", UI("speedErrText", speed.transform, 480, 300).Add<Text>(t => t.text = "Not enough balls").gameObject);
        UIButton("speedCloseButton", speed.transform, 560, 220, view, "onClickCloseSpeedButton");
        return g;
    });

    static RectTransform SPCell() => Prefab(null, () =>
    {
        var g = UI("SPCell", null, 0, 0, 700, 120);
        g.Add<Image>();
        var node = g.Add<SPNodeCtrl>();
        // These two sprites carry only names.
        node.Set("greenBtn", new Sprite { name = "greenBtn" });
        node.Set("yellowBtn", new Sprite { name = "yellowBtn" });
        node.nameLabel = Label("spName", g.transform, -200, 0);
        node.bgImage = UI("spCellBG", g.transform, 0, 0, 700, 120).Add<Image>();
        node.iconImage = UI("spCellIcon", g.transform, -300, 0, 80, 80).Add<Image>();
        node.statusLabel = Label("spStatus", g.transform, 0, 0);
        node.okImgObj = UI("spOK", g.transform, 100, 0, 40, 40).Hidden();
        node.playButton = UIButton("spPlayButton", g.transform, 260, 0, node, "clickCell");
        // The time label is a child of the play button, at the same spot.
        node.timeLabel = Label("spTime", node.playButton.transform, 260, 0);
        return g;
    }).GetComponent<RectTransform>();

    /// <summary>The gift's video panel: maio (stand-in) plays the video, then five balls fly to the ball area.</summary>
    static GameObject VideoSurePanel() => Prefab(null, () =>
    {
        var g = UI("VideoSurePanel", null, 480, 320, 600, 400);
        g.Add<CanvasGroup>();
        var panel = g.Add<VideoSurePanelCtrl>();
        var board = UI("videoBoard", g.transform, 480, 320, 600, 400);
        panel.Set("popBoardObj", board);
        panel.Set("infoLabel", Label("videoInfo", board.transform, 480, 400));
        panel.Set("errLabel", Label("videoMessage", board.transform, 480, 320));
        // The play button gets null for target and method, so no click handler is named here; only
        // the panel's reference to it is set.
        panel.Set("playButton", UIButton("videoPlayButton", board.transform, 480, 220, null, null));
        // The ball area sits outside videoBoard, directly on the panel root.
        var ball = UI("videoBalls", g.transform, 480, 320, 100, 100);
        panel.Set("ballObj", ball);
        panel.Set("ballCount", Label("videoBallCount", ball.transform, 480, 320));
        UIButton("videoCloseButton", g.transform, 740, 480, panel, "onClickCloseButton", false);
        return g;
    });

    /// <summary>The panel of a won cat's bonus: a leaf flies to the stamina area and raises the maximum.</summary>
    static GameObject StaminaUpPanel() => Prefab(null, () =>
    {
        var g = UI("StaminaUpPanel", null, 480, 320, 400, 300);
        var panel = g.Add<StaminaUpPanelCtrl>();
        // The leaf is a 60 by 60 object at the panel's centre, with the count text 80 below it.
        var leaf = UI("staminaUpLeaf", g.transform, 480, 320, 60, 60);
        panel.Set("leafObj", leaf);
        panel.Set("leafCount", Label("staminaUpText", g.transform, 480, 240));
        return g;
    });

    /// <summary>Balls for stamina: a refill when too little is left, or a higher maximum from the add button.</summary>
    static GameObject StaminaNotEnoughPanel() => Prefab(null, () =>
    {
        var g = UI("StaminaNotEnoughPanel", null, 480, 320, 600, 400);
        var panel = g.Add<StaminaNotEnoughCtrl>();
        var use = UI("staminaUsePanel", g.transform, 480, 320, 600, 400);
        panel.Set("willUsePanelObj", use);
        // The ball sits on the panel root, not in the use panel, so deactivating willUsePanelObj
        // does not hide it.
        panel.Set("ballObj", UI("staminaBall", g.transform, 480, 320, 60, 60));
        panel.Set("titleLabel", Label("staminaPanelTitle", use.transform, 480, 480));
        panel.Set("infoLabel", Label("staminaPanelText", use.transform, 480, 380));
        var button = UIButton("useBallButton", use.transform, 480, 220, panel, "willUseBall").gameObject;
        // The count label and the ball icon are children of the use button, 20 right and 40 left
        // of its centre.
        panel.Set("btnLabel", Label("useBallCount", button.transform, 500, 220));
        panel.Set("btnBallImg", UI("useBallIcon", button.transform, 440, 220, 30, 30));
        // The error text is set as its Text component, while buyLabel below is set as a
        // GameObject.
        panel.Set("errorLabel", UI("staminaErrText", use.transform, 480, 300).Add<Text>(t => t.text = "Not enough balls"));
        panel.Set("buyLabel", UI("staminaBuyText", button.transform, 480, 220).Add<Text>(t => t.text = "Buy balls").gameObject);
        UIButton("staminaCloseButton", use.transform, 740, 480, panel, "onClickCloseButton");
        // A 0.3-second dismiss clip calls destroySNEPanel at its end.
        g.State("DismissStaminaNotEnough", 0.3f, (0.3f, "destroySNEPanel"));
        return g;
    });

    /// <summary>The black loading panel between the map and the cat home.</summary>
    static GameObject SampleLoadingView() => Prefab(null, () =>
    {
        var g = UI("SampleLoadingView", null, 480, 320, 960, 640);
        // The Image and CanvasGroup sit on the view's root, together with SampleLoadingViewCtrl.
        g.Add<Image>();
        g.Add<CanvasGroup>();
        var view = g.Add<SampleLoadingViewCtrl>();
        view.loadingPanel = UI("sampleLoadingPanel", g.transform, 480, 320, 300, 100);
        // The label is stored as its GameObject.
        view.loadingLabel = Label("sampleLoadingText", g.transform, 480, 320).gameObject;
        return g;
    });

    /// <summary>The shop: the billing stand-in's products, a busy indicator while a purchase waits.</summary>
    static RectTransform IAPPanel() => Prefab(null, () =>
    {
        var g = UI("IAPPanel", null, 480, 320, 700, 560);
        g.Add<CanvasGroup>();
        var panel = g.Add<IAPPanelViewCtrl>();
        var listPanel = UI("iapList", g.transform, 480, 320, 700, 500);
        var scroll = UI("iapScroll", listPanel.transform, 480, 320, 660, 400).Add<ScrollRect>();
        var contents = UI("iapContent", scroll.transform, 480, 320, 660, 400);
        var scrollCtrl = contents.Add<IAPScrollCtrl>();
        scrollCtrl.Set("scrollRect", scroll);
        scrollCtrl.Set("IAPPanelCtrl", panel);
        // One IAPCell prefab is built and handed to both the scroll controller and the panel, so
        // both hold the same one.
        var node = IAPCell();
        scrollCtrl.Set("nodePrefab", node);
        panel.Set("listPanelObj", listPanel);
        panel.Set("contentsRootObj", contents);
        panel.Set("IAPNodePrefab", node);
        var ball = UI("iapBalls", g.transform, 480, 320, 100, 100);
        panel.Set("ballObj", ball);
        panel.Set("ballCountLabel", Label("iapBallCount", ball.transform, 480, 320));
        // The loading text is a child of the list panel, and the busy indicator below is a 100 by
        // 100 object at the centre.
        panel.Set("loadingLabel", UI("iapLoadingText", listPanel.transform, 480, 320).Add<Text>(t => t.text = "Loading...").gameObject);
        panel.Set("waitingView", UI("waitingView", g.transform, 480, 320, 100, 100).Add<ActivityIndicator>());
        UIButton("iapCloseButton", g.transform, 800, 580, panel, "onClickCloseButton");
        UIButton("legalButton", g.transform, 480, 60, panel, "popSGEE");
        // These three sprites carry only a name.
        panel.litTama = new Sprite { name = "litTama" };
        panel.midTama = new Sprite { name = "midTama" };
        panel.bigTama = new Sprite { name = "bigTama" };
        return g;
    }).GetComponent<RectTransform>();

    static RectTransform IAPCell() => Prefab(null, () =>
    {
        var g = UI("IAPCell", null, 0, 0, 600, 100);
        var node = g.Add<IAPNodeCtrl>();
        // As in StageCell, the Image gives the cell a raycast target for its Button.
        g.Add<Image>();
        g.Add<Button>().onClick.AddPersistentListener(node, "clickCell");
        node.titleLabel = Label("iapTitle", g.transform, -100, 0);
        node.priceText = Label("iapPrice", g.transform, 200, 0);
        // Across the 600-wide row, the icon stands at x -250, the title at -100 and the price at
        // 200.
        node.iconImg = UI("iapIcon", g.transform, -250, 0, 60, 60).Add<Image>();
        return g;
    }).GetComponent<RectTransform>();

    /// <summary>The notice of a newly reached special land: it pops up, stays a second, then goes.</summary>
    static GameObject FoundCatPanelPre() => Prefab(null, () =>
    {
        var g = UI("FoundCatPanel", null, 480, 320, 500, 300);
        var panel = g.Add<FoundCatPanel>();
        // The board image sits on the panel's own root.
        panel.Set("boardImage", g.Add<Image>());
        panel.Set("iconImage", UI("foundCatIcon", g.transform, 480, 360, 80, 80).Add<Image>());
        panel.Set("titleLabel", Label("foundCatText", g.transform, 480, 260));
        // Both clips share one Animator. The pop clip runs 0.5 seconds and calls popCompleted at
        // its end; the dismiss clip runs 0.5 seconds and calls dismissCompleted.
        g.State("PopFoundCatLand", 0.5f, (0.5f, "popCompleted"));
        g.State("DismissFoundCatPanel", 0.5f, (0.5f, "dismissCompleted"));
        return g;
    });
}
