/*
 * Runs part 001 from the start into its first stage and drives the pause menu and the costume shop
 * with scripted taps and frame waits. It then checks the shown objects, the scene lines and the
 * saved values. Each test builds one command script from StageSave's helpers and passes it, with
 * the starting prefs, to HostRun.Start. Each Shown list is indexed in the order the script's show
 * commands ran for that object.
 */
using System.Linq;
using Xunit;
using static MapSave;
using static StageSave;

/// <summary>Part 001's pause menu (P1-9) and costume shop (P1-10) in a stage.</summary>
public class StagePauseAndShopTests
{
    [Fact]
    public void P1_9_TheMenuPausesAndCloses_RetryGoesBackToTheSavePoint_ExitGoesToTheMap()
    {
        // The hit is tapped while the menu is open, so it waits. One cell is 0.8, which is why the
        // butter jelly reads 0.80 before the close and 1.60 after it.
        var run = HostRun.Start("001", ToStage + Step("upButton") +
            "tap menuButton\nframes 30\nshow music\n" + Hit + "show cylinderButterJelly\ntap menuCloseButton\nframes 40\nshow menuView(Clone)\nshow music\nshow cylinderButterJelly\n" +
            "tap menuButton\nframes 30\ntap menuRetryButton\nframes 30\nshow cylinderButterJelly\nshow nimaoSet\n" +
            "tap menuButton\nframes 30\ntap menuExitButton\nframes 30", Played(0, 10));
        Assert.Contains("sound muted", run.Shown("music")[0]);
        var butter = run.Shown("cylinderButterJelly");
        Assert.Contains("position (0.80, 0.80, 0.00)", butter[0]); // paused: the hit waits
        Assert.Contains("none", run.Shown("menuView(Clone)")[0]);
        Assert.Contains("sound playing", run.Shown("music")[1]);
        Assert.Contains("position (1.60, 0.80, 0.00)", butter[1]); // and lands once the menu closes
        Assert.Contains("position (0.80, 0.80, 0.00)", butter[2]); // retry: back where the stage began
        Assert.Contains("position (0.00, 0.80, 0.00)", run.Shown("nimaoSet")[0]);
        // The first two scene lines come from reaching the stage through the map. After them only
        // the stage and then the map are expected, so the exit loads no other scene.
        Assert.Equal(new[] { "[scene] testSceneA", "[scene] NiaStageLandMap" }, run.Lines("[scene]").Skip(2));
        // Leaving through the menu must not count as a clear.
        Assert.False(run.Has("testSceneA_done"));
    }

    /// <summary>A retry while the take-fly board rides lets the hero go; stepped on again, the board rides its path from the start.</summary>
    [Fact]
    public void ARetryMidRideLetsTheHeroGo_AndTheBoardThenRidesFromItsStart()
    {
        // The hero starts facing +z. The first right turns him and the second steps to z -0.8; the
        // first up turns him and the next three step to x 2.4, onto the board's starting cell.
        string toBoard = Step("rightButton") + Step("rightButton") + Step("upButton") + Step("upButton") + Step("upButton") + Step("upButton");
        var run = HostRun.Start("001", ToStage + toBoard + "tap menuButton\nframes 30\ntap menuRetryButton\nframes 30\n" +
            toBoard + "show takeFly\nframes 200\nshow takeFly\nshow nimaoSet", Played(0, 10));
        // Right after the second walk the board is close to z -0.8 again. After 200 frames it has
        // ridden to -2.4 with the hero on it.
        Assert.Contains("position (2.40, 0.00, -0.86)", run.Shown("takeFly")[0]);
        Assert.Contains("position (2.40, 0.00, -2.40)", run.Shown("takeFly")[1]);
        Assert.Contains("position (2.40, 0.80, -2.40)", run.Shown("nimaoSet")[0]);
    }

    [Fact]
    public void P1_10_AnItemIsBoughtForItsBallsWornAndTakenOff_TooDearIsNotBought()
    {
        // Played(10, 10) gives 10 balls, and item 2 costs 6, leaving the 4 checked at the end.
        // Item 14 is too dear, so its tap opens the more-leaf view instead of buying it.
        var run = HostRun.Start("001", ToStage +
            "tap giftButton\nframes 30\nshow itemCost2\ntap item2\nframes 60\nshow itemCost2\n" +
            "tap item2\nframes 5\nshow itemSelected2\nshow headItem2(Clone)\n" +
            "tap item14\nframes 5\nshow moreLeafView(Clone)\nshow itemCost14\ntap moreLeafCloseButton\n" +
            "tap item2\nframes 5\nshow itemSelected2\nshow headItem2(Clone)\ntap giftCloseButton\nframes 30\nshow giftView(Clone)\n" +
            "tap beeEggButton\nframes 5", Played(10, 10));
        Assert.Contains("sprite cost6", run.Shown("itemCost2")[0]);
        Assert.Contains("inactive", run.Shown("itemCost2")[1]); // paid off
        Assert.Contains(": active", run.Shown("itemSelected2")[0]);
        Assert.Contains(": active", run.Shown("headItem2(Clone)")[0]); // worn by the hero
        Assert.Contains(": active", run.Shown("moreLeafView(Clone)")[0]);
        Assert.Contains(": active", run.Shown("itemCost14")[0]);
        Assert.Contains("inactive", run.Shown("itemSelected2")[1]);
        Assert.Contains("none", run.Shown("headItem2(Clone)")[1]);
        Assert.Contains("none", run.Shown("giftView(Clone)")[0]);
        var saved = Saved(run);
        Assert.Equal(4, saved["unusedLeafNumber"].AsInt);
        // Only bit 2 is set: item 2 is unlocked and item 14 is not.
        Assert.Equal(1 << 2, saved["itemUnlockInfo"].AsInt);
        // The last tap on the worn item 2 took it off again.
        Assert.Equal(0, saved["itemSetting"][0].AsInt);
        Assert.Equal(1, saved["itemSetting"][5].AsInt); // the bee egg's colour
    }
}
