using Xunit;
using static StageRun;

/// <summary>Part 002, P2-4: moving the hero with each control scheme.</summary>
public class StageMoveTests
{
    /// <summary>
    /// Setting 0 keys, 1 touch buttons, 2 rocker, 3 mouse: the hero (facing +x, "up") steps one
    /// tile, is stopped by the stone on the next, and the action pushes the stone one tile on.
    /// </summary>
    [Theory]
    [InlineData(0, "key up\nframes 25\n", "key space\nframes 40\n")]
    [InlineData(1, "tap upButton\nframes 25\n", "tap actionButton\nframes 40\n")]
    [InlineData(2, "hold rockerBG 10 0 80\nframes 25\n", "hold actionButton 3\nframes 40\n")]
    [InlineData(3, "click 480 450\nframes 25\n", "hold stone 45\nframes 40\n")]
    public void P2_4_EachSchemeStepsOneTileIsStoppedByTheStoneAndPushesIt(int control, string up, string action)
    {
        var run = Start(up + "show nimaoSet\n" + up + "show nimaoSet\n" + action + "show nimaoSet\nshow stone", control);

        run.At("nimaoSet", 0.8f, 0, 0, 0);
        run.At("nimaoSet", 0.8f, 0, 0, 1);
        run.At("nimaoSet", 0.8f, 0, 0, 2);
        run.At("stone", 2.4f, 0.4f, 0);
    }

    [Fact]
    public void NoGroundAheadTurnsTheHeroButDoesNotMoveHim()
    {
        var run = Start(Keys("down", "down") + "show nimaoSet");

        run.At("nimaoSet", 0, 0, 0);
        Assert.Equal(270, run.Yaw("nimaoSet"), 0.5);
    }
}
