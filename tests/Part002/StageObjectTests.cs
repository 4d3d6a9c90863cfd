using System.Collections.Generic;
using Xunit;
using static StageRun;

/// <summary>Part 002, P2-5: stones, jellies, their drops, and the objects the hero hits.</summary>
public class StageObjectTests
{
    /// <summary>
    /// The hero pushes a jelly next to two of its kind: the three vanish, the stone on one falls a
    /// tile, their key parts fill the meter and their star adds a diamond and sets its bit; they
    /// were all the jellies, so the stage's GetAllJelly bit is set.
    /// </summary>
    [Fact]
    public void P2_5_ThreeJelliesOfAKindVanishAndTheirDropsFillTheKeyAndAddADiamond()
    {
        var run = Start(Keys("left", "left", "space") + "frames 100\nshow jellyRed\nshow stoneOnJelly\nshow keyNumber2\nshow keyNumber1\nshow diamondNumber0");

        Assert.Equal("[show] jellyRed: none", run.Shown("jellyRed")[0]);
        run.At("stoneOnJelly", 0, 0.4f, 3.2f);
        Assert.Contains("texture keyDigit1 ", run.Shown("keyNumber2")[0]);
        Assert.Contains("texture keyDigit0 ", run.Shown("keyNumber1")[0]);
        Assert.Contains("texture diamondDigit1 ", run.Shown("diamondNumber0")[0]);
        Assert.Equal((1, 1, 1), (run.Int("diamondCount"), run.Int("diamondLockInfo_0"), run.Int("GetAllJelly")));
    }

    [Fact]
    public void AStonePushedOverTheEdgeFallsOntoTheFloorBelow()
    {
        var run = Start(Keys("up", "space", "up", "space") + "frames 30\nshow stone");

        run.At("stone", 3.2f, -0.4f, 0);
    }

    /// <summary>
    /// Along the right corridor: the hit tree shakes with its sound, the butterfly rises a tile,
    /// the wood board breaks, and the kettle breaks into a gift leaf whose box drops a star: its
    /// diamond bit is set, but the count stays at its top of 99.
    /// </summary>
    [Fact]
    public void HitTreeButterflyBoardAndKettle_TheKettleGiftSetsItsDiamondBitUpToNinetyNine()
    {
        var run = Start(Keys("right", "right", "up", "space", "down", "space") + "frames 80\nshow tree\nshow butterfly\n" +
            Keys("right", "right", "up", "space", "down", "space") + "show woodBoard\nshow kettle\nshow giftLeaf(Clone)\nframes 100\nshow giftLeaf(Clone)",
            prefs: new Dictionary<string, object> { ["diamondCount"] = 99 });

        Assert.EndsWith("sound playing", run.Shown("tree")[0]);
        run.At("butterfly", -0.8f, 1.2f, -0.8f);
        Assert.Equal("[show] woodBoard: none", run.Shown("woodBoard")[0]);
        Assert.Equal("[show] kettle: none", run.Shown("kettle")[0]);
        Assert.StartsWith("[show] giftLeaf(Clone): active", run.Shown("giftLeaf(Clone)")[0]);
        Assert.Equal("[show] giftLeaf(Clone): none", run.Shown("giftLeaf(Clone)")[1]);
        Assert.Equal((99, 2), (run.Int("diamondCount"), run.Int("diamondLockInfo_0")));
    }
}
