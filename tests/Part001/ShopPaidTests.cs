using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static MapSave;

/// <summary>
/// The shop's paid branch (P1-15). Only a test's own call sets the billing stand-in to pay, so the
/// program runs here, in the test's process, started as the README starts it.
/// </summary>
[Collection(InProcess.Engine)]
public class ShopPaidTests
{
    [Fact]
    public void APaidPurchaseAddsItsBalls()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        PlayerPrefs.DeleteAll();
        foreach (var p in Played(3, 10))
            if (p.Value is int i) PlayerPrefs.SetInt(p.Key, i); else PlayerPrefs.SetString(p.Key, (string)p.Value);
        var (stdin, stdout, output) = (Console.In, Console.Out, new StringWriter());
        Console.SetIn(new StringReader(ToMap + "tap addBallButton\nframes 3\ntap IAPCell(Clone)#1\nframes 150\nshow ballCount\n"));
        Console.SetOut(output);
        UnityPurchasing.PayForTests = true;
        try { Program.Main(new[] { "001" }); }
        finally { UnityPurchasing.PayForTests = false; Console.SetIn(stdin); Console.SetOut(stdout); }

        Assert.DoesNotContain("[exception]", output.ToString());
        Assert.Contains("[purchase] jp.zalretia.nyanbo.ball.20 paid", output.ToString());
        Assert.Matches("\\[show\\] ballCount: .*text \"13\"", output.ToString());
        Assert.Equal(13, SaveLoad.Instance.UnusedLeafNumber);
    }
}

/// <summary>Tests that run the engine in the test's own process share its static state, so they take turns.</summary>
public static class InProcess
{
    public const string Engine = "engine in the test process";
}
