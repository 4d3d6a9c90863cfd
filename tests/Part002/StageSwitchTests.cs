using Xunit;
using static StageRun;

/// <summary>Part 002, P2-6: switches, colour doors, the floor button, the touch point and the elevator.</summary>
public class StageSwitchTests
{
    /// <summary>
    /// The switch beside the retry point sends its platform (a stone on it) one tile on and, hit
    /// again, back. Down the right corridor: the blue button raises the up box, lowers the down box
    /// and swaps the buttons' colours; the floor button moves its stone while the hero stands on
    /// it and back when he leaves; the touch point makes a cloud; the flying elevator carries the
    /// hero two tiles on.
    /// </summary>
    [Fact]
    public void P2_6_SwitchDoorsFloorButtonTouchPointAndElevatorMoveTheirParts()
    {
        var run = Start(Keys("left", "left", "up", "space") + "frames 40\nshow platform\nshow stoneOnPlatform\n" +
            Keys("space") + "frames 40\nshow platform\nshow stoneOnPlatform\n" +
            Keys("right", "right", "right", "right", "right", "up", "space") + "frames 20\nshow moveBoxUp\nshow moveBoxDown\nshow blueButtonOn\nshow blueButtonOff\nshow redButtonOn\n" +
            Keys("right", "right", "right") + "frames 20\nshow boxStone\n" +
            Keys("right") + "frames 20\nshow boxStone\nshow flyCloudWhite(Clone)\n" +
            Keys("right", "right") + "frames 80\nshow nimaoSet\nshow flyBoard");

        run.At("platform", 1.6f, -0.4f, 1.6f, 0);
        run.At("stoneOnPlatform", 1.6f, 0.4f, 1.6f, 0);
        run.At("platform", 0.8f, -0.4f, 1.6f, 1);
        run.At("stoneOnPlatform", 0.8f, 0.4f, 1.6f, 1);
        run.At("moveBoxUp", 0.8f, 0.4f, -3.2f);
        run.At("moveBoxDown", -0.8f, -0.4f, -3.2f);
        Assert.Equal("[show] blueButtonOn: none", run.Shown("blueButtonOn")[0]);
        run.At("blueButtonOff", 0.8f, 0.4f, -2.4f);
        run.At("redButtonOn", -0.8f, 0.4f, -2.4f);
        run.At("boxStone", 1.6f, 0.4f, -4f, 0);
        run.At("boxStone", 0.8f, 0.4f, -4f, 1);
        run.At("flyCloudWhite(Clone)", -0.8f, -0.4f, -4.8f);
        run.At("nimaoSet", 0, 0, -8f);
        run.At("flyBoard", 0, -0.4f, -8f);
    }

    /// <summary>With its stone pushed off, the platform carries the hero to its new cell and lets him go, so he steps off there.</summary>
    [Fact]
    public void ThePlatformCarriesTheHeroWhoThenWalksOn()
    {
        var run = Start(Keys("left", "left", "space") + "frames 400\n" + Keys("left", "up", "space") + "frames 40\n" +
            Keys("up", "right", "space") + "frames 60\nshow nimaoSet\n" + Keys("right") + "frames 20\nshow nimaoSet");

        run.At("nimaoSet", 1.6f, 0, 1.6f, 0);
        run.At("nimaoSet", 1.6f, 0, 0.8f, 1);
    }

    /// <summary>The platform lets go of the stone it carried, so jellies are judged again and a group of three still vanishes.</summary>
    [Fact]
    public void AfterThePlatformCarriedAStoneJelliesStillVanish()
    {
        var run = Start(Keys("left", "left", "up", "space") + "frames 40\n" + Keys("left", "space") + "frames 60\nshow jellyRed");

        Assert.Equal("[show] jellyRed: none", run.Shown("jellyRed")[0]);
        Assert.Equal(1, run.Int("diamondCount"));
    }
}
