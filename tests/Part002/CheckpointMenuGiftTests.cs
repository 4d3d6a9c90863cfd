using System.Collections.Generic;
using Xunit;
using static StageRun;

/// <summary>Part 002: checkpoints (P2-7), the in-stage menu (P2-8) and the gift menu (P2-9).</summary>
public class CheckpointMenuGiftTests
{
    /// <summary>
    /// The hero steps on the retry point (a checkpoint), clears the jellies (key meter full, goal
    /// open, a diamond) and uses the switch; the return button puts the hero, the jellies and the
    /// stone on them, the switch platform and its stone, the key meter and the goal back as the
    /// checkpoint found them. The diamond stays. A second return builds the lost jellies only once.
    /// </summary>
    [Fact]
    public void P2_7_ReturnButtonPutsEverythingBackWhereTheRetryPointFoundIt()
    {
        var run = Start(Keys("left", "left") + "show retryActive\n" + Keys("space") + "frames 400\nshow goalActive\n" + Keys("up", "space") + "frames 40\nshow platform\n" +
            Keys("right") + "tap returnButton\nframes 5\nshow nimaoSet\nshow jellyRed\nshow stoneOnJelly\nshow platform\nshow stoneOnPlatform\nshow keyNumber0\nshow goalActive\n" +
            "tap returnButton\nframes 5\nshow jellyRed#3\nshow jellyRed#4");

        Assert.StartsWith("[show] retryActive: active", run.Shown("retryActive")[0]);
        Assert.StartsWith("[show] goalActive: active", run.Shown("goalActive")[0]);
        run.At("platform", 1.6f, -0.4f, 1.6f, 0);
        run.At("nimaoSet", 0, 0, 0.8f);
        Assert.Equal(0, run.Yaw("nimaoSet"), 0.5);
        run.At("jellyRed", 0, 0.4f, 1.6f);
        run.At("stoneOnJelly", 0, 1.2f, 3.2f);
        run.At("platform", 0.8f, -0.4f, 1.6f, 1);
        run.At("stoneOnPlatform", 0.8f, 0.4f, 1.6f);
        Assert.Contains("texture keyDigit0 inset (x:-22.00", run.Shown("keyNumber0")[0]);
        Assert.StartsWith("[show] goalActive: inactive", run.Shown("goalActive")[1]);
        Assert.Equal(1, run.Int("diamondCount"));
        Assert.StartsWith("[show] jellyRed#3: active", run.Shown("jellyRed#3")[0]);
        Assert.Equal("[show] jellyRed#4: none", run.Shown("jellyRed#4")[0]);
    }

    /// <summary>The menu's retry goes back to the checkpoint taken at the start: the hero and the elevator he rode.</summary>
    [Fact]
    public void MenuRetryUndoesTheElevatorRideFromTheStartCheckpoint()
    {
        var run = Start(Keys("right", "right", "right", "right", "right", "right", "right", "right", "right") + "frames 80\nshow nimaoSet\n" +
            "tap UIMoreButton\nframes 30\nclick 210 410\nframes 30\nshow nimaoSet\nshow flyBoard\n" + Keys("up") + "show nimaoSet");

        run.At("nimaoSet", 0, 0, -8f, 0);
        run.At("nimaoSet", 0, 0, 0, 1);
        run.At("flyBoard", 0, -0.4f, -6.4f);
        run.At("nimaoSet", 0.8f, 0, 0, 2);
    }

    /// <summary>
    /// On a first play the help pages show (the hero waits), "readmeButtonNext" turns the page and
    /// Space ends the help; then the hero moves. The egg button stays hidden while the colour is
    /// locked.
    /// </summary>
    [Fact]
    public void P2_8_FirstPlayShowsTheHelpPagesThenTheGameStarts()
    {
        var run = HostRun.Start("002", Enter + "show helpPage0\nshow eggButton\n" + Keys("up") + "show nimaoSet\n" +
            "tap readmeButtonNext\nframes 2\nshow helpPage0\nshow helpPage1\nshow readmeButtonNext\nkey space\nframes 60\nshow HelpView(Clone)\n" +
            Keys("up") + "show nimaoSet", new Dictionary<string, object> { ["controlSetting"] = 0 });

        Assert.StartsWith("[show] helpPage0: active", run.Shown("helpPage0")[0]);
        Assert.StartsWith("[show] eggButton: inactive", run.Shown("eggButton")[0]);
        run.At("nimaoSet", 0, 0, 0, 0);
        Assert.StartsWith("[show] helpPage0: inactive", run.Shown("helpPage0")[1]);
        Assert.StartsWith("[show] helpPage1: active", run.Shown("helpPage1")[0]);
        Assert.Contains("texture go ", run.Shown("readmeButtonNext")[0]);
        Assert.Equal("[show] HelpView(Clone): none", run.Shown("HelpView(Clone)")[0]);
        run.At("nimaoSet", 0.8f, 0, 0, 1);
        Assert.Equal(1, run.Int("isNotFirstPlay"));
    }

    /// <summary>The pause menu holds the hero and mutes the music until resumed; its main-menu button leaves for the stage select.</summary>
    [Fact]
    public void PauseMenuHoldsTheGameUntilResumedAndItsMainMenuLeavesTheStage()
    {
        var run = Start("tap UIMoreButton\nframes 30\nshow UIMenuView(Clone)\nshow music\n" + Keys("up") + "show nimaoSet\n" +
            "click 600 300\nframes 30\nshow UIMenuView(Clone)\nshow music\n" + Keys("up") + "show nimaoSet\n" +
            "tap UIMoreButton\nframes 30\nclick 210 530\nframes 60");

        Assert.StartsWith("[show] UIMenuView(Clone): active", run.Shown("UIMenuView(Clone)")[0]);
        Assert.EndsWith("sound muted", run.Shown("music")[0]);
        run.At("nimaoSet", 0, 0, 0, 0);
        Assert.Equal("[show] UIMenuView(Clone): none", run.Shown("UIMenuView(Clone)")[1]);
        Assert.EndsWith("sound playing", run.Shown("music")[1]);
        run.At("nimaoSet", 0.8f, 0, 0, 1);
        Assert.Equal(2, run.Lines("[scene] stage_select_scene").Length);
    }

    /// <summary>Zoom shows the overview and back; in the gift view the share button takes a screenshot under a white flash; the egg button toggles the colour.</summary>
    [Fact]
    public void ZoomShareAndEggButtons()
    {
        var run = Start("tap zoomButton\nframes 20\nshow mainCamera\ntap zoomButton\nframes 20\nshow mainCamera\n" +
            "tap UIShowGiftButton\nframes 40\ntap shareButton\nframes 10\nshow whitePic(Clone)\nframes 40\nshow whitePic(Clone)\n" +
            "tap UIShowGiftButton\nframes 40\nshow eggButton\ntap eggButton\nframes 2\nshow eggButton",
            prefs: new Dictionary<string, object> { ["colorUnlock"] = 1 });

        run.At("mainCamera", -4.8f, 12, -1.6f, 0);
        run.At("mainCamera", -4, 6, 0, 1);
        Assert.Contains("[screenshot] Screenshot.png", run.Output);
        Assert.StartsWith("[show] whitePic(Clone): active", run.Shown("whitePic(Clone)")[0]);
        Assert.Equal("[show] whitePic(Clone): none", run.Shown("whitePic(Clone)")[1]);
        Assert.Contains("texture eggButtonBee ", run.Shown("eggButton")[0]);
        Assert.Contains("texture eggButtonBlue ", run.Shown("eggButton")[1]);
        Assert.Equal(1, run.Int("ItemSetting_5"));
    }

    [Fact]
    public void ReloadButtonReloadsTheStageAndBackToStageLeavesIt()
    {
        var run = Start("tap reloadGameButton\nframes 180\ntap backToStageButton\nframes 60");

        Assert.Equal(2, run.Lines("[scene] stage1").Length);
        Assert.Equal(2, run.Lines("[scene] stage_select_scene").Length);
    }

    /// <summary>
    /// With 5 diamonds a locked item (cost 2) unlocks: 3 left, its bit set. Pressed again the hero
    /// wears it (pane 1, first column); an item costing more than is left shows the buy board;
    /// the worn item pressed once more is taken off.
    /// </summary>
    [Fact]
    public void P2_9_GiftMenuUnlocksWithDiamondsThenPutsOnAndTakesOffAndOffersTheBuyBoard()
    {
        var run = Start("tap UIShowGiftButton\nframes 40\ntap button3\nframes 60\nshow diamondNumber0\n" +
            "tap button3\nframes 2\nprefs ItemSetting_1\nshow ribbon0(Clone)\n" +
            "tap button5\nframes 2\nshow BuyBoard(Clone)\ntap closeButton\nframes 2\nshow BuyBoard(Clone)\n" +
            "tap button3\nframes 2\nshow ribbon0(Clone)",
            prefs: new Dictionary<string, object> { ["diamondCount"] = 5 });

        Assert.Contains("texture diamondDigit3 ", run.Shown("diamondNumber0")[0]);
        Assert.Equal("[prefs] ItemSetting_1 = 1", run.Lines("[prefs] ItemSetting_1")[0]);
        Assert.StartsWith("[show] ribbon0(Clone): active", run.Shown("ribbon0(Clone)")[0]);
        Assert.StartsWith("[show] BuyBoard(Clone): active", run.Shown("BuyBoard(Clone)")[0]);
        Assert.Equal("[show] BuyBoard(Clone): none", run.Shown("BuyBoard(Clone)")[1]);
        Assert.Equal("[show] ribbon0(Clone): none", run.Shown("ribbon0(Clone)")[1]);
        Assert.Equal((8, 3, 0), (run.Int("itemLockInfo"), run.Int("diamondCount"), run.Int("ItemSetting_1")));
    }
}
