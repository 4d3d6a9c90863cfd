// Part 002's stage scene: the overlay (gameUIController with its buttons, the key meter and the
// diamond count), the views it opens (help, pause menu, gift menu, buy board, white flash) and
// the four control schemes GameController makes from the stored setting.
using UnityEngine;
using static Scene;

public static partial class Scenes002
{
    /// <summary>
    /// Builds the stage overlay under root and links it with gc both ways: gc gets the overlay and
    /// the score display, and the overlay gets the item changer passed in. The views and control
    /// schemes are made as prefabs, which are kept but never run themselves.
    /// </summary>
    static void StageUI(Transform root, GameController gc, NimaoChangeItemController items)
    {
        var ui = Obj("gameUI", root);
        var gameui = ui.Add<gameUIController>();
        gc.uiController = gameui;
        gameui.nimaoChangeItemController = items;
        // The eight top-row buttons sit at viewport y 0.92, spaced 0.12 apart from x 0.95 down to
        // 0.11. The first four are also stored on the overlay; the other four exist only on
        // screen, with gameui as their target.
        gameui.menuButton = Button("UIMoreButton", ui.transform, 0.95f, 0.92f, gameui).gameObject;
        gameui.giftButton = Button("UIShowGiftButton", ui.transform, 0.83f, 0.92f, gameui).gameObject;
        gameui.eggButton = Button("eggButton", ui.transform, 0.71f, 0.92f, gameui).gameObject;
        gameui.shareButton = Button("shareButton", ui.transform, 0.59f, 0.92f, gameui).gameObject;
        // Clip reuses the object's existing Animation, so both share button clips end up on one
        // component. Turning off playAutomatically keeps "shareButtonIn" from playing on its own.
        gameui.shareButton.Clip("shareButtonIn", 0.3f).playAutomatically = false;
        gameui.shareButton.Clip("shareButtonOut", 0.3f);
        Button("zoomButton", ui.transform, 0.47f, 0.92f, gameui);
        Button("returnButton", ui.transform, 0.35f, 0.92f, gameui);
        Button("backToStageButton", ui.transform, 0.23f, 0.92f, gameui);
        Button("reloadGameButton", ui.transform, 0.11f, 0.92f, gameui);
        gameui.menuTexture = Blank("menu");
        gameui.giftMenuTexture = Blank("giftMenu");
        gameui.closeTexture = Blank("close");
        gameui.eggButtonBlueTexture = Blank("eggButtonBlue");
        gameui.eggButtonBeeTexture = Blank("eggButtonBee");

        // The title is centred at (0.5, 0.6) and is 300 by 100 pixels, and its clip waits to be
        // played. Its two digit pictures sit at x 0.55 and 0.5 on the same line.
        var title = Picture("title", ui.transform, 0.5f, 0.6f, 300, 100).gameObject;
        title.Clip("titleIn", 1f).playAutomatically = false;
        gameui.titleController = title.Add<UITitleController>(t =>
        {
            // Ten textures, titleDigit0 to titleDigit9, so a digit value from 0 to 9 can index the
            // array directly.
            t.numberTexture = Blanks("titleDigit", 10);
            t.number0 = Picture("titleNumber0", ui.transform, 0.55f, 0.6f, 40, 60);
            t.number1 = Picture("titleNumber1", ui.transform, 0.5f, 0.6f, 40, 60);
        });

        // The key meter and the diamond count; drops fly to them.
        var score = Obj("ScoreDisplay", ui.transform);
        gameui.scoreDisplayObj = score;
        // The key meter is 60 by 124 pixels at (0.06, 0.8). It has its own AudioSource and a
        // "keyGet" clip that does not start by itself.
        var meter = Picture("keyMeter", score.transform, 0.06f, 0.8f, 60, 124);
        meter.gameObject.Add<AudioSource>();
        meter.gameObject.Clip("keyGet", 0.3f).playAutomatically = false;
        var key = meter.gameObject.Add<GetKeyController>(k =>
        {
            // This texture is 124 pixels tall, the same height as the meter picture above.
            k.diffuse = new Texture2D(4, 124, TextureFormat.ARGB32, false) { name = "keyMeter" };
            k.numberTexture = Blanks("keyDigit", 10);
            k.lightObj = Obj("keyLight", score.transform);
            // The three digits and the percent sign are all placed on the meter's point, each with
            // the same 16 by 24 inset.
            k.number0 = Picture("keyNumber0", score.transform, 0.06f, 0.8f, 16, 24);
            k.number1 = Picture("keyNumber1", score.transform, 0.06f, 0.8f, 16, 24);
            k.number2 = Picture("keyNumber2", score.transform, 0.06f, 0.8f, 16, 24);
            k.number100 = Picture("keyPercent", score.transform, 0.06f, 0.8f, 16, 24);
        });
        // The diamond count sits under the key meter, at y 0.6 instead of 0.8, and is built the
        // same way.
        var diamond = Picture("diamond", score.transform, 0.06f, 0.6f, 60, 60);
        diamond.gameObject.Add<AudioSource>();
        diamond.gameObject.Clip("diamondGet", 0.3f).playAutomatically = false;
        var diamonds = diamond.gameObject.Add<UIDiamondController>(d =>
        {
            d.number0 = Picture("diamondNumber0", score.transform, 0.06f, 0.6f, 16, 24);
            d.number1 = Picture("diamondNumber1", score.transform, 0.06f, 0.6f, 16, 24);
            d.texture = new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = "diamond" };
            d.numberTextures = new Texture2D[10];
            // This is an array of ten named blanks, diamondDigit0 to diamondDigit9.
            for (int i = 0; i < 10; i++) d.numberTextures[i] = new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = "diamondDigit" + i };
        });
        // Add runs the init lambda straight after AddComponent, so key and diamonds must already
        // exist when this line runs.
        gc.scoreDisplayController = score.Add<ScoreDisplayController>(s =>
        {
            s.getKeyController = key;
            s.diamondController = diamonds;
            s.gameui = gameui;
        });

        gameui.helpViewPre = HelpView();
        gameui.uiMenuRetryViewPre = MenuView();
        gameui.uiGiftViewPre = GiftView();
        // The white flash is a full 960 by 640 picture centred on the screen. Its 0.5 s clip sends
        // onFadeoutEnd at 0.5 s, which is the clip's last moment.
        gameui.whitePicPre = Prefab(null, () =>
        {
            var w = Picture("whitePic", null, 0.5f, 0.5f, 960, 640).gameObject;
            w.Clip("whiteFade", 0.5f, (0.5f, "onFadeoutEnd"));
            w.Add<FadeController>();
            return w;
        });

        // Each control scheme is a separate root object that holds one controller component.
        gc.KeyPre = Prefab(null, () => { var k = Obj("KeyboardController"); k.Add<KeyboardController>(); return k; });
        gc.buttonPre = Prefab(null, () =>
        {
            var b = Obj("controllerButton");
            var con = b.Add<controllerButtonController>();
            // Up (0.2, 0.3), down (0.2, 0.1), left (0.1, 0.2) and right (0.3, 0.2) make a cross
            // around (0.2, 0.2). The action button sits alone at (0.9, 0.15).
            con.upButton = RepeatButton("upButton", b.transform, 0.2f, 0.3f);
            con.downButton = RepeatButton("downButton", b.transform, 0.2f, 0.1f);
            con.leftButton = RepeatButton("leftButton", b.transform, 0.1f, 0.2f);
            con.rightButton = RepeatButton("rightButton", b.transform, 0.3f, 0.2f);
            con.actionButton = RepeatButton("actionButton", b.transform, 0.9f, 0.15f);
            return b;
        });
        gc.RockerPre = Prefab(null, () =>
        {
            var r = Obj("rockerController");
            var con = r.Add<RockerAndActionController>();
            var rocker = Obj("rocker", r.transform).Add<RockerController>();
            // The rocker's pictures are placed by their insets alone, in screen pixels.
            rocker.rockerBG = Picture("rockerBG", rocker.transform, 0, 0);
            rocker.rockerBG.pixelInset = new Rect(50, 50, 200, 200);
            rocker.rockerRoll = Picture("rockerRoll", rocker.transform, 0, 0);
            rocker.rockerRoll.pixelInset = new Rect(110, 110, 80, 80);
            con.rocker = rocker;
            // This is the same point as the action button in the button scheme.
            con.actionButton = RepeatButton("actionButton", r.transform, 0.9f, 0.15f);
            return r;
        });
        gc.MousePre = Prefab(null, () =>
        {
            var m = Obj("MouseController");
            m.Add<MouseController>(c =>
            {
                c.originalCursor = new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = "cursor" };
                // A single blank texture fills all five direction and attack cursor fields as well
                // as the original cursor.
                c.upCursor = c.downCursor = c.leftCursor = c.rightCursor = c.attackCursor = c.originalCursor;
            });
            return m;
        });
    }

    /// <summary>
    /// Makes an 80 by 80 picture with a RepeatButtonController. The light object is named name plus
    /// "Light" and goes under the same parent, so it is a sibling of the button, not a child.
    /// </summary>
    static RepeatButtonController RepeatButton(string name, Transform parent, float x, float y)
    {
        var t = Picture(name, parent, x, y, 80, 80);
        return t.gameObject.Add<RepeatButtonController>(b => b.lightObj = Obj(name + "Light", parent));
    }

    /// <summary>The help shown on a first play: two pages, then the game starts.</summary>
    static GameObject HelpView() => Prefab(null, () =>
    {
        var g = Obj("HelpView");
        var help = g.Add<HelpViewController>();
        // Both pages are 600 by 400 and centred on the same point, one on top of the other.
        help.helpPages = new[] { Picture("helpPage0", g.transform, 0.5f, 0.5f, 600, 400).gameObject, Picture("helpPage1", g.transform, 0.5f, 0.5f, 600, 400).gameObject };
        help.nextButton = Button("readmeButtonNext", g.transform, 0.8f, 0.15f, help).gameObject;
        help.nextTexture = Blank("next");
        help.goTexture = Blank("go");
        return g;
    });

    /// <summary>The pause menu: its fade-in end stops time; its buttons are GUI areas of its own.</summary>
    static GameObject MenuView() => Prefab(null, () =>
    {
        var g = Obj("UIMenuView");
        g.Add<AudioSource>();
        // Each clip is 0.3 s long and fires its event at 0.3 s, which is the end of the clip.
        g.Clip("menuShow", 0.3f, (0.3f, "onFadeinEnd"));
        g.Clip("menuHide", 0.3f, (0.3f, "onFadeoutEnd"));
        // The black backdrop has its own Animation with two 0.3 s clips and no events.
        var black = Obj("blackView", g.transform);
        black.Clip("fadein", 0.3f);
        black.Clip("fadeout", 0.3f);
        g.Add<UIMenuViewController>(m => { m.blackView = black; m.buttonSound = new AudioClip(); });
        return g;
    });

    /// <summary>The gift menu: 15 item icons in five panes of three, a button for each, and the buy board.</summary>
    static GameObject GiftView() => Prefab(null, () =>
    {
        var g = Obj("UIGiftBoard");
        g.Add<AudioSource>();
        g.Clip("giftBoardShow", 0.3f, (0.3f, "onFadeinEnd"));
        g.Clip("giftBoardHide", 0.3f, (0.3f, "onFadeoutEnd"));
        var gift = g.Add<UIGiftMenuViewController>();
        gift.items = Obj("items", g.transform).transform;
        Picture("itemBoard", gift.items, 0.45f, 0.5f, 400, 500);
        gift.unLockItems = Obj("unLockItems", g.transform).transform;
        gift.selectBoards = Obj("selectBoards", g.transform).transform;
        gift.buttons = Obj("buttons", g.transform).transform;
        for (int i = 0; i < 15; i++)
        {
            // The column is i % 3 and the row is i / 3. For example, i = 7 gives column 1 and row
            // 2, so x = 0.42 and y = 0.51. The five rows run from y 0.75 down to 0.27.
            float x = 0.3f + 0.12f * (i % 3), y = 0.75f - 0.12f * (i / 3);
            int cost = SaveLoadController.getItemCost(i);
            var icon = Picture("itemIcon" + i, gift.unLockItems, x, y, 80, 80);
            icon.texture = Blank("itemLocked" + i);
            icon.gameObject.Add<AudioSource>();
            // The lambda runs inside Add during this iteration, so the shared loop variable i
            // still holds this item's index when the name "item" + i is made.
            icon.gameObject.Add<ItemIconController>(c =>
            {
                c.diffuse = new Texture2D(8, 8, TextureFormat.ARGB32, false) { name = "item" + i };
                c.cost = cost;
                // There are seven cost digit textures, cost0 to cost6.
                c.costTextures = Blanks("cost", 7);
                c.costObj = Picture("itemCost" + i, icon.transform, x, y, 30, 30).gameObject;
            });
            // All fifteen buttons share gift as their target, and buttonTag carries the item index
            // from 0 to 14.
            Button("button" + i, gift.buttons, x, y, gift, 80, 80).buttonTag = i;
        }
        // The five select boards are all placed at the viewport's top-left corner, (0, 1).
        for (int p = 0; p < 5; p++) Picture("selectBoard" + p, gift.selectBoards, 0, 1, 100, 100);
        // The buy board prefab is built inside the gift view's own build.
        gift.buyBoardPre = Prefab(null, () =>
        {
            var b = Obj("BuyBoard");
            b.Add<AudioSource>();
            var board = b.Add<BuyBoardController>();
            // The buy board's black view covers the whole 960 by 640 screen, centred.
            board.blackView = Picture("buyBlackView", b.transform, 0.5f, 0.5f, 960, 640).gameObject;
            Button("closeButton", b.transform, 0.6f, 0.1f, board);
            Button("buyButton", b.transform, 0.4f, 0.1f, board);
            return b;
        });
        return g;
    });
}
