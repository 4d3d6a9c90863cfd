// Stand-in for the maio video-ad SDK: no network. The first Start reports OnInitialized and
// that a video can be shown (OnChangedCanShow); Show "plays" the video at once and reports
// OnStartAd, OnFinishedAd (watched, not skipped) and OnClosedAd. Each shown video is logged as
// "[ad] ...".
using System;
using UnityEngine;

public static class Maio
{
    public enum FailReason { }

    const string Zone = "stand-in-zone";
    const int PlaySeconds = 15;
    static bool started;

    public static event Action OnInitialized;
    public static event Action<string, bool> OnChangedCanShow;
    public static event Action<string> OnStartAd;
    public static event Action<string, int, bool, string> OnFinishedAd;
    public static event Action<string> OnClosedAd;
#pragma warning disable CS0067 // the stand-in's ads are never clicked and never fail
    public static event Action<string> OnClickedAd;
    public static event Action<string, FailReason> OnFailed;
#pragma warning restore CS0067

    public static void SetAdTestMode(bool testMode) { }

    public static void Start(string mediaId)
    {
        if (started) return;
        started = true;
        OnInitialized?.Invoke();
        OnChangedCanShow?.Invoke(Zone, true);
    }

    public static bool CanShow() => started;

    public static void Show()
    {
        if (!started) return;
        Debug.Log("[ad] maio video shown and watched to the end");
        OnStartAd?.Invoke(Zone);
        OnFinishedAd?.Invoke(Zone, PlaySeconds, false, "");
        OnClosedAd?.Invoke(Zone);
    }
}
