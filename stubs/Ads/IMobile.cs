// Stand-in for the i-mobile ads SDK (IMobileSdkAdsUnityPlugin, IMobileNativeAdObject,
// IMobileNativeAdParams): no network. A started spot is ready at once and says so to the
// observers (imobileSdkAdsSpotDidReady); a full-screen ad "plays" at once and reports
// DidShow then DidClose; a banner returns a view id; native ad data comes at once through the
// callback. Each shown ad is logged as "[ad] ...".
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
    public enum AdType
    {
        BIG_BANNER,
        BIG_RECTANGLE,
        HALFPAGE,
        SKYSCRAPER,
        SMALL_SQUARE,
        SQUARE,
        TABLET_BANNER,
        TABLET_BIG_BANNER,
        TABLET_MEDIUM_RECTANGLE,
        WIDE_SKYSCRAPER,
    }

    public enum AdAlignPosition { CENTER }
    public enum AdValignPosition { BOTTOM }

    static readonly List<string> observers = new List<string>();
    static readonly HashSet<string> started = new HashSet<string>();
    static int lastViewId;

    public static void registerInline(string partnerId, string mediaId, string spotId) { }
    public static void registerFullScreen(string partnerId, string mediaId, string spotId) { }
    public static void setTestMode(bool testMode) { }

    /// <summary>The named game object gets the imobileSdkAdsSpot* messages by SendMessage.</summary>
    public static void addObserver(string gameObjectName)
    {
        if (!observers.Contains(gameObjectName)) observers.Add(gameObjectName);
    }

    public static void removeObserver(string gameObjectName) => observers.Remove(gameObjectName);

    public static void start(string spotId)
    {
        started.Add(spotId);
        Notify("imobileSdkAdsSpotDidReady", spotId);
    }

    public static void stop(string spotId) => started.Remove(spotId);
    public static void stop() => started.Clear();

    /// <summary>A full-screen ad: shown and closed at once.</summary>
    public static void show(string spotId)
    {
        if (!started.Contains(spotId))
        {
            Notify("imobileSdkAdsSpotIsNotReady", spotId);
            return;
        }
        Debug.Log("[ad] full-screen ad shown and closed (spot " + spotId + ")");
        Notify("imobileSdkAdsSpotDidShow", spotId);
        Notify("imobileSdkAdsSpotDidClose", spotId);
    }

    /// <summary>A banner: shown where asked; the view id is for setVisibility and destroyReciever.</summary>
    public static int show(string spotId, AdType adType, AdAlignPosition alignPosition, AdValignPosition valignPosition)
    {
        lastViewId++;
        Debug.Log($"[ad] banner {adType} shown at {alignPosition} {valignPosition} (spot {spotId}, view {lastViewId})");
        return lastViewId;
    }

    public static void setVisibility(int adViewId, bool visible) =>
        Debug.Log($"[ad] banner view {adViewId} {(visible ? "shown" : "hidden")}");

    public static void destroyReciever(int adViewId) { }

    public static void getNativeAdData(string spotId, Action<IMobileNativeAdObject[]> onAdDataReceived, bool flag) =>
        getNativeAdData(spotId, new IMobileNativeAdParams(), onAdDataReceived, flag);

    /// <summary>Hands the callback the ads asked for (at least one) at once; the flag is not used.</summary>
    public static void getNativeAdData(string spotId, IMobileNativeAdParams adParams, Action<IMobileNativeAdObject[]> onAdDataReceived, bool flag)
    {
        var ads = new IMobileNativeAdObject[Math.Max(1, adParams.requestAdCount)];
        for (int i = 0; i < ads.Length; i++) ads[i] = new IMobileNativeAdObject(i + 1, adParams.nativeImageGetFlag);
        Debug.Log($"[ad] native ad shown: {ads.Length} ad(s) (spot {spotId})");
        onAdDataReceived(ads);
    }

    static void Notify(string message, string spotId)
    {
        foreach (var name in observers.ToArray())
        {
            var target = GameObject.Find(name);
            if (target != null) target.SendMessage(message, spotId);
        }
    }
}

public class IMobileNativeAdParams
{
    public int requestAdCount = 1;
    public bool nativeImageGetFlag = true;
}

/// <summary>One native ad's texts and a blank image.</summary>
public class IMobileNativeAdObject
{
    internal IMobileNativeAdObject(int number, bool withImage)
    {
        AdTitle = "Ad " + number;
        AdDescription = "Stand-in ad " + number;
        AdSponserd = "Sponsored";
        if (withImage) AdImage = new Texture2D(1, 1, TextureFormat.RGB24, false);
    }

    public string AdTitle { get; }
    public string AdDescription { get; }
    public string AdSponserd { get; }
    public Texture2D AdImage { get; }

    /// <summary>Nothing is clicked through in the stand-in, so the click target is not kept.</summary>
    public void setClickListener(GameObject target) { }

    /// <summary>No click to check in the stand-in; a null ad is allowed.</summary>
    public static void CheckClickListener(IMobileNativeAdObject ad) { }
}
