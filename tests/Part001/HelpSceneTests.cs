/*
 * Drives part 001 from the title through the land map into the help scene, pages through it with
 * the next button and leaves by the go button. The assertions read the scene log and each show
 * line in the order it was printed.
 */
using Xunit;

/// <summary>Part 001, P1-14 (help half): the map's help button opens the help pages, which close back to the map.</summary>
public class HelpSceneTests
{
    [Fact]
    public void HelpPagesThroughToGoAndClosesBackToTheMap()
    {
        // No prefs are passed, so the map opens with a first-time message that msgCloseButton must
        // close before helpButton can be tapped.
        var run = HostRun.Start("001",
            "frames 60\ntap startButton\nframes 80\ntap msgCloseButton\nframes 5\n" +
            "tap helpButton\nframes 2\nshow helpPage1\n" +
            "tap nextButton\nshow helpPage1\nshow helpPage2\nshow goButton\n" +
            "tap nextButton\nshow helpPage3\nshow nextButton\nshow goButton\n" +
            "tap goButton\nframes 2");

        Assert.Equal(new[] { "[scene] Top", "[scene] NiaStageLandMap", "[scene] HelpScene", "[scene] NiaStageLandMap" }, run.Lines("[scene]"));
        var page1 = run.Shown("helpPage1");
        Assert.StartsWith("[show] helpPage1: active", page1[0]);
        Assert.StartsWith("[show] helpPage1: inactive", page1[1]);
        Assert.StartsWith("[show] helpPage2: active", run.Shown("helpPage2")[0]);
        Assert.StartsWith("[show] helpPage3: active", run.Shown("helpPage3")[0]);
        var go = run.Shown("goButton");
        Assert.StartsWith("[show] goButton: inactive", go[0]);
        Assert.StartsWith("[show] goButton: active", go[1]);
        Assert.StartsWith("[show] nextButton: inactive", run.Shown("nextButton")[0]);
    }
}
