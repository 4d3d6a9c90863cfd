/*
 * Opens the cat home from part 001's land map and picks a cat by tapping its cube and then the
 * choose button. The tests check the name left in nyanMCNK, the return to the map and the
 * first-visit message.
 */
using System.Linq;
using Xunit;
using static MapSave;

/// <summary>Part 001's character selection (P1-6): the cat home reached from the land map.</summary>
public class MapCharacterTests
{
    /// <summary>
    /// Extends MapSave.ToMap with the tap on charButton and enough frames for the cat home to load.
    /// </summary>
    const string ToCatHome = ToMap + "tap charButton\nframes 70\n";

    [Fact]
    public void P1_6_ACatIsTappedShownAndChosen_ThenItsRocketReturnsToTheMap()
    {
        var run = HostRun.Start("001", ToCatHome + "show CatCube(Clone)#2\ntap CatCube(Clone)#1\nframes 30\nshow catTitle\ntap chooseButton\nframes 150",
            Played(0, 10));
        Assert.Contains("none", run.Shown("CatCube(Clone)#2")[0]); // no cat won yet
        Assert.Contains("\"Nyanbo\"", run.Shown("catTitle")[0]);
        Assert.Equal("TRAAni", run.Prefs["nyanMCNK"].GetString());
        Assert.Equal(new[] { "[scene] Top", "[scene] NiaStageLandMap", "[scene] NiaCharSelection", "[scene] NiaStageLandMap" }, run.Lines("[scene]"));
        Assert.False(run.Has("rocketCat")); // the map's cat has landed
    }

    [Fact]
    public void AWonCatGetsItsCube_AndTheFirstVisitExplainsTheHome()
    {
        // KotoraAnijump set to 1 makes the second cube a won cat. The FirstCatHome flag brings up
        // the explanation, which msgCloseButton must close before the cube can be tapped.
        var prefs = Played(0, 10, ("KotoraAnijump", 1));
        prefs["DATA"] = Record(0, "FirstCatHome");
        var run = HostRun.Start("001", ToCatHome + "show msgTitle\ntap msgCloseButton\nframes 5\ntap CatCube(Clone)#2\nframes 30\nshow catTitle\nshow catInfo\ntap chooseButton\nframes 150",
            prefs);
        Assert.Contains("\"Cat home\"", run.Shown("msgTitle")[0]);
        Assert.Contains("\"Kotora\"", run.Shown("catTitle")[0]);
        Assert.Contains("\"Won in the Tora world.\"", run.Shown("catInfo")[0]);
        Assert.Equal("KotoraAni", run.Prefs["nyanMCNK"].GetString());
        Assert.False(Saved(run)["FirstCatHome"].AsBool);
    }
}
