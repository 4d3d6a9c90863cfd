// Part 001's title (Top), land map (NiaStageLandMap) and character selection (NiaCharSelection).
using UnityEngine;
using UnityEngine.UI;
using static Scene;

public static partial class Scenes001
{
    /// <summary>The background music object that the title, map and selection scripts look up by name.</summary>
    static void Music()
    {
        // Top, LandMap and CharSelection each call this once, first, so each of those scenes holds
        // one such object. OldStageSelect in Other.cs builds the same AudioSource and BGM pair
        // inline instead.
        var music = Obj("music");
        music.Add<AudioSource>();
        music.Add<BGM>();
    }

    /// <summary>An Animator with one state a script plays by name, sending each event at its time.</summary>
    static Animator State(this GameObject g, string state, float length, params (float time, string method)[] events)
    {
        // An Animator already on the object is reused, so repeated State calls on one object add
        // every clip to a single Animator. CatModels adds eight states this way, and GetCharCanvas
        // and FoundCatPanelPre add two each.
        var a = g.GetComponent<Animator>() ?? g.Add<Animator>();
        // Each (time, method) pair becomes one AnimationEvent on the clip. With no pairs the array
        // is empty and the clip only runs for its length. For example, ("ShowTopBlackPanel", 1f,
        // (1f, "gotoStageList")) gives a one-second clip whose single event fires at its last
        // moment.
        a.AddState(new AnimationClip(state, length, System.Array.ConvertAll(events, e => new AnimationEvent(e.time, e.method))));
        return a;
    }

    static void Top()
    {
        Music();
        // The whole title sits on this 960 by 640 canvas. The title at (480, 440) stands above the
        // start area at (480, 200).
        var canvas = UI("Canvas", null, 0, 0, 960, 640);
        // The title image and the start area each get a half-second clip with no events; of the
        // title's clips, only the cover's carries an event.
        UI("TitleImage", canvas.transform, 480, 440).State("ShowTitleImage", 0.5f);
        var startBg = UI("start_background", canvas.transform, 480, 200);
        startBg.State("ShowStartButton", 0.5f);
        // The black cover: TopCtrl moves it above the title, and its clip's end loads the map.
        var cover = UI("TopBlackPanel", canvas.transform, 480, 320, 960, 640);
        cover.Add<AudioSource>();
        // TopCtrl sits on the cover itself, the object whose Animator plays ShowTopBlackPanel, so
        // the clip's gotoStageList event is sent to the object that carries it.
        var top = cover.Add<TopCtrl>();
        cover.State("ShowTopBlackPanel", 1f, (1f, "gotoStageList"));
        // The start button is built last because it needs the TopCtrl reference. It is a child of
        // start_background, the object that plays ShowStartButton.
        UIButton("startButton", startBg.transform, 480, 200, top, "startGame");
    }

    static void LandMap()
    {
        // The camera stands 10 units back from the plane z = 0, where the cat root below is
        // placed.
        MainCamera(new Vector3(0, 0, -10));
        Music();

        var root = Obj("NianBoStageMainCtrl");
        // NianBoStageMainCtrl receives, under the names passed to Set, the canvases, labels,
        // images and prefabs built below. The stage list gets a link back to it at rootCtrl.
        var main = root.Add<NianBoStageMainCtrl>();

        var bg = UI("BGCanvas", null, 0, 0, 960, 640);
        // Only the background Image is handed over; the BGCanvas object itself is not stored.
        main.Set("bgImage", UI("background", bg.transform, 480, 320, 960, 640).Add<Image>());

        // The stage list: cells are children of the ScrollController, whose parent holds the ScrollRect.
        var scrollCanvas = UI("ScrollCanvas", null, 0, 0, 960, 640);
        var scrollView = UI("ScrollView", scrollCanvas.transform, 480, 320, 600, 500);
        scrollView.Add<ScrollRect>();
        var content = UI("Content", scrollView.transform, 480, 320, 600, 500);
        content.Add<AudioSource>();
        var list = content.Add<ScrollController>();
        main.Set("scrollCanvasObj", scrollCanvas);
        main.Set("stageListCtrl", list);
        // The mask is a root object with no parent, placed over the same 600 by 500 area at (480,
        // 320) as the ScrollView.
        main.Set("ScrollMaskObj", UI("ScrollMask", null, 480, 320, 600, 500));

        var cloud = UI("CloudCanvas", null, 0, 0, 960, 640);
        main.Set("cloudCanvasObj", cloud);
        // The cloud strip is 960 wide and 80 high at y 600, the top band of the 640-high screen.
        main.Set("cloudImg", UI("cloud", cloud.transform, 480, 600, 960, 80).Add<Image>());

        // The function menu: settings, help, special worlds, gift, cat home.
        var menu = UI("FunctionMenuCanvas", null, 0, 0, 960, 640);
        main.Set("functionMenuCanvasObj", menu);
        UIButton("settingButton", menu.transform, 60, 60, main, "onClickSettingButton");
        UIButton("helpButton", menu.transform, 180, 60, main, "onClickHelpButton");
        var special = UIButton("specialButton", menu.transform, 900, 200, main, "onClickSpecialButton").gameObject;
        main.Set("gotoSPButtonObj", special);
        // The count badge is a child of the special button at (930, 230), 30 right of and 30 above
        // the button's centre at (900, 200).
        var spCountBG = UI("spCountBG", special.transform, 930, 230, 40, 40).Add<Image>();
        main.Set("spCountBGImage", spCountBG);
        main.Set("spCountLabel", Label("spCount", spCountBG.transform, 930, 230));
        // In a special world its icon takes the button's place and leads back to the land (world -1).
        var spIcon = UIButton("spIcon", menu.transform, 900, 200, main, "willChangeSP", -1).gameObject;
        main.Set("spIconObj", spIcon);
        main.Set("spIconImage", spIcon.GetComponent<Image>());
        main.Set("spBGImage", UI("spBG", spIcon.transform, 900, 200, 120, 60).Add<Image>());
        var gift = UIButton("giftButton", menu.transform, 900, 400, main, "popVideoAlert");
        main.Set("giftButton", gift);
        main.Set("giftImage", gift.GetComponent<Image>());
        main.Set("giftTimerLabel", Label("giftTimer", gift.transform, 900, 360));
        main.Set("grayMaterial", new Material { name = "gray" });
        var changeC = UIButton("charButton", menu.transform, 60, 200, main, "onClickCharacterButton").gameObject;
        main.Set("changeCButton", changeC);
        UI("Cap", changeC.transform, 60, 230, 40, 40);

        // The cat at home.
        var cat = Obj("characterRoot", null, new Vector3(-2.8f, -1f, 0));
        cat.Add<BrivirexAnime>();
        // NyaHomeShow gets its own RocketFlame prefab.
        cat.Add<NyaHomeShow>().Set("RocketFlamePre", RocketFlame());
        main.Set("characterRoot", cat);

        // Panels open on the top canvas; messages and the stamina and ball areas sit on the one above it.
        var topCanvas = UI("TopFunctionCanvas", null, 0, 0, 960, 640);
        main.Set("topFunctionCanvas", topCanvas);
        // The same canvas is set under two spellings, topFunctionCanvas and TopFunctionCanvas, so
        // a lookup under either name finds it.
        main.Set("TopFunctionCanvas", topCanvas);
        var superTop = UI("SuperTopFunctionCanvas", null, 0, 0, 960, 640);
        main.Set("SuperTopFunctionCanvas", superTop);

        var stamina = UI("StaminaArea", superTop.transform, 200, 600, 300, 60);
        main.Set("staminaArea", stamina);
        main.Set("staminaTitleLabel", Label("staminaTitle", stamina.transform, 100, 600));
        main.Set("staminaStatusBar", UI("staminaBar", stamina.transform, 200, 600, 200, 20).Add<Image>());
        main.Set("sutaminaLabel", Label("staminaCount", stamina.transform, 200, 600));
        main.Set("leftTimeLabel", Label("staminaTime", stamina.transform, 300, 600));
        // The stamina area is 300 wide around x 200, spanning 50 to 350. The add button at x 360
        // therefore lies just past its right edge.
        UIButton("addStaminaButton", stamina.transform, 360, 600, main, "clickAddStaminaButton");

        var balls = UI("BallArea", superTop.transform, 600, 600, 300, 60);
        main.Set("tamaArea", balls);
        main.Set("ballTitleLabel", Label("ballTitle", balls.transform, 520, 600));
        main.Set("ballCountLabel", Label("ballCount", balls.transform, 600, 600));
        UIButton("addBallButton", balls.transform, 720, 600, main, "clickAddBallsButton");

        // The black panel is a full-screen root object, with its Image, CanvasGroup and
        // SuperBlackPanelCtrl all on the one object.
        var black = UI("superBlackPanel", null, 480, 320, 960, 640);
        black.Add<Image>();
        black.Add<CanvasGroup>();
        black.Add<SuperBlackPanelCtrl>();
        main.Set("superBlackPanel", black);

        var loading = UI("LoadingCanvas", null, 0, 0, 960, 640);
        main.Set("loadingCanvas", loading);

        list.Set("loadingCanvas", loading);
        // ucLoadingViewPre is assigned as a field directly, while the list's other references go
        // through Set.
        list.ucLoadingViewPre = StageLoadingView();
        list.Set("nodePrefab", StageCell());
        list.Set("rootCtrl", main);
        list.Set("doneStar", new Sprite { name = "doneStar" });

        // Each panel prefab comes from its builder in MapPanels.cs and is stored on the controller
        // by name.
        main.Set("messagePanelPre", MessagePanel());
        main.Set("settingViewPre", SettingPanel());
        main.Set("spViewPre", SpecialPanel());
        main.Set("videoSurePopPanelPre", VideoSurePanel());
        main.Set("StaminaUpPanelPre", StaminaUpPanel());
        main.Set("staminaNotEnoughPanelPre", StaminaNotEnoughPanel());
        main.Set("beeLoadingViewPre", SampleLoadingView());
        main.Set("IAPPanelPrefab", IAPPanel());
        main.Set("FoundCatPanelPre", FoundCatPanelPre());

        // MapPrefabs comes last. It registers the Resources paths the map's scripts load,
        // including MessagePanelBody again and the cat models.
        MapPrefabs();
    }

    /// <summary>The cat home: a cube per cat won (Data/CatInfo), tapped through the camera; its info panel chooses it.</summary>
    static void CharSelection()
    {
        Music();
        var cameraRoot = Obj("cameraRoot");
        // The camera stands at z 90, turned 180 degrees about Y, so it faces back along negative Z
        // toward the origin.
        var cam = MainCamera(new Vector3(0, 0, 90), new Vector3(0, 180, 0));
        // Passing false keeps the camera's position and rotation as values local to cameraRoot, so
        // moving or turning cameraRoot carries the camera with it.
        cam.transform.SetParent(cameraRoot.transform, false);

        var root = Obj("SelGameObjectCtrl");
        var sel = root.Add<CharSelectionCtrl>();
        sel.Set("cameraRoot", cameraRoot);
        sel.Set("catsRoot", Obj("catsRoot"));
        sel.Set("heart", Obj("heart"));
        sel.Set("groundV2Mr", Obj("groundV2").Add<MeshRenderer>());
        sel.Set("groundV3Mr", Obj("groundV3").Add<MeshRenderer>());
        sel.Set("shadowPlane1", Obj("shadowPlane1"));
        sel.Set("catCubePre", Prefab(null, () =>
        {
            var g = Obj("CatCube");
            // Every cube built from this prefab gets the Box tag and a trigger BoxCollider.
            g.tag = "Box";
            g.Add<MeshRenderer>();
            g.Add<BoxCollider>(b => b.isTrigger = true);
            // Each cube carries its own rocket flame, light and hole prefabs; the light and hole
            // are empty objects.
            g.Add<CatCubeCtrl>()
                .Set("RocketFlamePre", RocketFlame())
                .Set("RocketLightPre", Prefab(null, () => Obj("RocketLight")))
                .Set("RocketHolePre", Prefab(null, () => Obj("RocketHole")));
            return g;
        }));
        sel.Set("beeLoadingViewPre", SampleLoadingView());
        sel.Set("messagePanelPre", MessagePanel());

        var canvas = UI("MainCanvas", null, 0, 0, 960, 640);
        sel.Set("mainCanvas", canvas);
        sel.Set("closeBtn", UIButton("backButton", canvas.transform, 60, 580, sel, "closeCharSelection", false).gameObject);
        var info = UI("infoPanel", canvas.transform, 480, 160, 800, 240);
        sel.Set("infoPanel", info);
        sel.Set("catTitleText", Label("catTitle", info.transform, 480, 240));
        sel.Set("catInfoText", Label("catInfo", info.transform, 480, 180));
        // The choose and close buttons are children of the info panel, at (400, 80) and (560, 80),
        // and both call the selection controller.
        UIButton("chooseButton", info.transform, 400, 80, sel, "chooseCat");
        UIButton("closeInfoButton", info.transform, 560, 80, sel, "closeCatInfo");

        // This path gets the same flame body that RocketFlame builds for the cubes.
        Prefab("Particles/RocketFlame", () => Obj("RocketFlame").Add<ParticleEmitter>().gameObject);
        // The same MessagePanelBody is registered here as in MapPrefabs, under the same
        // UI/MessagePanel path.
        Prefab("UI/MessagePanel", MessagePanelBody);
        // CatModels is shared with MapPrefabs, so the map and the cat home register the same model
        // paths.
        CatModels();
    }
}
