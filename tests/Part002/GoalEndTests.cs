using System.Collections.Generic;
using System.Linq;
using Xunit;
using static StageRun;

/// <summary>Part 002: the goal and the clear (P2-10), the last goal and the ending (P2-11).</summary>
public class GoalEndTests
{
    /// <summary>
    /// The cleared jellies fill the key meter: the camera flies to the goal box, which opens and
    /// comes back active. The hero steps on it: the best time, the next target stage and the
    /// skipped title are saved, the times are posted to the ranking server and the stage select
    /// loads, where the next stage is unlocked.
    /// </summary>
    [Fact]
    public void P2_10_FullKeyOpensTheGoalAndSteppingOnItClearsTheStage()
    {
        var run = Start(Keys("left", "left", "space") + "frames 80\nshow mainCamera\nframes 320\nshow goalActive\nshow mainCamera\n" +
            Keys("down", "down") + "frames 70\nprefs targetStage\nprefs NotShowTopView\nprefs playedTime_0\nframes 150");

        run.At("mainCamera", -4, 3.8f, 2.4f, 0);
        Assert.StartsWith("[show] goalActive: active", run.Shown("goalActive")[0]);
        run.At("mainCamera", -4, 6, 0.8f, 1);
        Assert.Equal("[prefs] targetStage = 1", run.Lines("[prefs] targetStage")[0]);
        Assert.Equal("[prefs] NotShowTopView = 1", run.Lines("[prefs] NotShowTopView")[0]);
        int time = run.Int("playedTime_0");
        Assert.InRange(time, 5, 20);
        Assert.Contains($"&playedTime_0={time}&", run.Lines("[post] ").Single());
        Assert.Equal(2, run.Lines("[scene] stage_select_scene").Length);
        Assert.Equal(1, run.Int("stageLockInfo"));
    }

    [Fact]
    public void TheGoalBoxDoesNothingBeforeTheKeyIsFull()
    {
        var run = Start(Keys("left", "left", "down", "down") + "frames 120\nshow nimaoSet");

        run.At("nimaoSet", -0.8f, 0, 0.8f);
        Assert.Single(run.Lines("[scene] stage_select_scene"));
        Assert.False(run.Has("playedTime_0"));
    }

    static readonly Dictionary<string, object> LastStage = new Dictionary<string, object> { ["lastPlayedStage"] = 14, ["stageLockInfo"] = 14 };

    /// <summary>
    /// On the last stage the hero hits the pop: the best time is saved and posted, the movie camera
    /// plays and its end loads the ending. There each stage's points and best time show (stage 1
    /// has both its diamonds), the low total picks the first ending, the colour is unlocked, and
    /// Space goes back to the stage select.
    /// </summary>
    [Fact]
    public void P2_11_HittingThePopPlaysTheMovieAndTheEndingShowsTheResults()
    {
        var prefs = new Dictionary<string, object>(LastStage) { ["diamondLockInfo_0"] = 3, ["playedTime_3"] = 754 };
        var run = Start(Keys("left", "left", "down", "space") + "frames 60\nshow movieCam\nshow mainCamera\nframes 780\n" +
            "show endAcomIcon0\nshow endAcomIcon1\nshow endTime3_0\nshow endTime3_1\nshow endTime3_2\nshow endTime3_3\nshow endTime14_0\nshow endAcorn0(Clone)\nshow eggButton\n" +
            "key space\nframes 60", prefs: prefs);

        Assert.StartsWith("[show] movieCam: active", run.Shown("movieCam")[0]);
        Assert.StartsWith("[show] mainCamera: inactive", run.Shown("mainCamera")[0]);
        int time = run.Int("playedTime_14");
        Assert.Contains($"&playedTime_14={time}&", run.Lines("[post] ").Single());
        Assert.Contains("[scene] scene_end", run.Output);
        Assert.Contains("texture acomIcon2 ", run.Shown("endAcomIcon0")[0]);
        Assert.Contains("texture acomIcon0 ", run.Shown("endAcomIcon1")[0]);
        Assert.Equal(new[] { "number4", "number3", "number2", "number1" },
            Enumerable.Range(0, 4).Select(d => run.Shown("endTime3_" + d)[0].Split("texture ")[1].Split(' ')[0]));
        Assert.Contains($"texture number{time} ", run.Shown("endTime14_0")[0]);
        Assert.StartsWith("[show] endAcorn0(Clone): active", run.Shown("endAcorn0(Clone)")[0]);
        Assert.Contains("texture eggButtonBee ", run.Shown("eggButton")[0]);
        Assert.Equal(1, run.Int("colorUnlock"));
        Assert.True(run.Output.IndexOf("[scene] stage_select_scene", run.Output.IndexOf("[scene] scene_end")) > 0);
    }

    /// <summary>The last goal opened, each return to the checkpoint brings its burst colour jelly back once.</summary>
    [Fact]
    public void EachReturnBringsTheLastGoalsColourJellyBackOnce()
    {
        var run = Start(Keys("left", "left", "space") + "frames 400\nshow colorJelly\n" +
            "tap returnButton\nframes 5\ntap returnButton\nframes 5\nshow colorJelly#1\nshow colorJelly#2\nshow grayJelly", prefs: LastStage);

        Assert.Equal("[show] colorJelly: none", run.Shown("colorJelly")[0]);
        run.At("colorJelly#1", -1.6f, 0.4f, 1.6f);
        Assert.Equal("[show] colorJelly#2: none", run.Shown("colorJelly#2")[0]);
        Assert.StartsWith("[show] grayJelly: active", run.Shown("grayJelly")[0]);
    }

    [Fact]
    public void EveryDiamondPicksTheBestEndingAndTheMenuButtonReturns()
    {
        var prefs = new Dictionary<string, object>(LastStage);
        for (int k = 0; k < 4; k++) prefs["diamondLockInfo_" + k] = 0xFFFF;
        var run = Start(Keys("left", "left", "down", "space") + "frames 840\nshow endAcorn2(Clone)\ntap EndMenuButton\nframes 60", prefs: prefs);

        Assert.StartsWith("[show] endAcorn2(Clone): active", run.Shown("endAcorn2(Clone)")[0]);
        Assert.True(run.Output.IndexOf("[scene] stage_select_scene", run.Output.IndexOf("[scene] scene_end")) > 0);
    }
}
