/*
 * Builds two static lookup tables of ad test identifiers, one for phone layouts and one for tablet
 * layouts, keyed by a layout name such as "Banner" that scripts use to fetch an AdInfo. The static
 * constructor fills both tables once, before first use, and picks many phone values by whether the
 * app runs as an iPhone player; any other platform, including the editor and Android, gets the
 * second value of each pair. Scripts read TestPID, TestMID and TestSID from an entry and may write
 * AdViewId back into that shared instance, so the value persists for the life of the process.
 */
using System.Collections.Generic;

public static class AdInfos
{
    /// <summary>
    /// Not assigned anywhere in this class, so it stays null until some caller sets it.
    /// </summary>
    public static AdInfo SelectedAdInfo { get; set; }

    /// <summary>
    /// Phone table; none of its entries sets AdType, so a caller that shows one of them passes the
    /// type itself, as GamePlayAdsBar passes BIG_BANNER for "Banner".
    /// </summary>
    public static Dictionary<string, AdInfo> SPAdInfos;
    /// <summary>
    /// Tablet table; every entry here sets AdType as well as the three IDs.
    /// </summary>
    public static Dictionary<string, AdInfo> TabletAdInfos;

    /// <summary>
    /// Runs once, the first time any AdInfos member is touched. Dictionary.Add throws on a
    /// duplicate key, so adding a second entry under an existing name makes the type initializer
    /// fail and every later access to AdInfos throw TypeInitializationException.
    /// </summary>
    static AdInfos()
    {
        SPAdInfos = new Dictionary<string, AdInfo>();

        // The platform is checked per field while the table is built: on an iPhone player this
        // entry gets the first MID and SID of each pair, on every other platform the second.
        SPAdInfos.Add("Banner", new AdInfo
        {
            TestPID = "60763",
            TestMID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "394647" : "387673",
            TestSID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "1341730" : "1377118"
        });
        
        // Several phone entries share the same PID and MID pair and differ only in SID, so the SID
        // is what tells these layouts apart.
        SPAdInfos.Add("BigBanner", new AdInfo
        {
            TestPID = "34816",
            TestMID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "135002" : "135179",
            TestSID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "342408" : "342415"
        });
        
        SPAdInfos.Add("Rectangle", new AdInfo
        {
            TestPID = "34816",
            TestMID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "135002" : "135179",
            TestSID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "342409" : "342416"
        });
        
        SPAdInfos.Add("Interstitial", new AdInfo
        {
            TestPID = "34816",
            TestMID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "135002" : "135179",
            TestSID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "342411" : "342418"
        });
        
        // Unlike the other entries, Icon chooses between two whole objects instead of per field;
        // the resulting entry has the same three IDs as the rest.
        SPAdInfos.Add("Icon", UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? 
            new AdInfo
            {
                TestPID = "34816",
                TestMID = "135002",
                TestSID = "342410"
            } : new AdInfo
            {
                TestPID = "34816",
                TestMID = "135179",
                TestSID = "342417"
            });
        
        SPAdInfos.Add("Wall", new AdInfo
        {
            TestPID = "34816",
            TestMID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "135002" : "135179",
            TestSID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "349869" : "342419"
        });
        
        SPAdInfos.Add("TextPopup", new AdInfo
        {
            TestPID = "34816",
            TestMID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "135002" : "135179",
            TestSID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "342412" : "342420"
        });

        SPAdInfos.Add("Native", new AdInfo
        {
            TestPID = "34816",
            TestMID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "135002" : "135179",
            TestSID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "564741" : "564749"
        });

        SPAdInfos.Add("NativeMainScreen", new AdInfo
        {
            TestPID = "60763",
            TestMID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "394647" : "387673",
            TestSID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "1377124" : "1377115"
        });

		SPAdInfos.Add("NativeWide", new AdInfo
		{
            TestPID = "60763",
            TestMID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "394647" : "387673",
            TestSID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "1341729" : "1377116"
		});
		
		SPAdInfos.Add("NativeWideLoading", new AdInfo
		{
            TestPID = "60763",
            TestMID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "394647" : "387673",
            TestSID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "1342048" : "1377113"
		});

        SPAdInfos.Add("FullScreenAd", new AdInfo
        {
            TestPID = "60763",
            TestMID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "394647" : "387673",
            TestSID = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "1341737" : "1377122"
        });
       
        // Tablet entries use one fixed set of values on every platform, with no iPhone check.
        TabletAdInfos = new Dictionary<string, AdInfo>();
        
        // Each tablet entry pairs its layout name with the matching plugin AdType so a caller can
        // take the type straight from the entry.
        TabletAdInfos.Add("Banner", new AdInfo
        {
            AdType = IMobileSdkAdsUnityPlugin.AdType.TABLET_BANNER,
            TestPID = "34816",
            TestMID = "135180",
            TestSID = "342421"
        });
        
        TabletAdInfos.Add("BigBanner", new AdInfo
        {
            AdType = IMobileSdkAdsUnityPlugin.AdType.TABLET_BIG_BANNER,
            TestPID = "34816",
            TestMID = "135180",
            TestSID = "342422"
        });
        
        TabletAdInfos.Add("SkyScraper", new AdInfo
        {
            AdType = IMobileSdkAdsUnityPlugin.AdType.SKYSCRAPER,
            TestPID = "34816",
            TestMID = "135180",
            TestSID = "342423"
        });
        
        TabletAdInfos.Add("WideSkyScraper", new AdInfo
        {
            AdType = IMobileSdkAdsUnityPlugin.AdType.WIDE_SKYSCRAPER,
            TestPID = "34816",
            TestMID = "135180",
            TestSID = "342424"
        });
        
        TabletAdInfos.Add("SmallSquare", new AdInfo
        {
            AdType = IMobileSdkAdsUnityPlugin.AdType.SMALL_SQUARE,
            TestPID = "34816",
            TestMID = "135180",
            TestSID = "342425"
        });
        
        TabletAdInfos.Add("Square", new AdInfo
        {
            AdType = IMobileSdkAdsUnityPlugin.AdType.SQUARE,
            TestPID = "34816",
            TestMID = "135180",
            TestSID = "342426"
        });
        
        TabletAdInfos.Add("Rectangle", new AdInfo
        {
            AdType = IMobileSdkAdsUnityPlugin.AdType.TABLET_MEDIUM_RECTANGLE,
            TestPID = "34816",
            TestMID = "135180",
            TestSID = "342427"
        });
        
        TabletAdInfos.Add("BigRectangle", new AdInfo
        {
            AdType = IMobileSdkAdsUnityPlugin.AdType.BIG_RECTANGLE,
            TestPID = "34816",
            TestMID = "135180",
            TestSID = "342428"
        });
        
        TabletAdInfos.Add("HalfPage", new AdInfo
        {
            AdType = IMobileSdkAdsUnityPlugin.AdType.HALFPAGE,
            TestPID = "34816",
            TestMID = "135180",
            TestSID = "342429"
        });
    }
}

/// <summary>
/// Identifiers for one ad layout. Instances live in the AdInfos tables and are shared by reference,
/// so a property written by one script is seen by every other script that looks up the same key.
/// </summary>
public class AdInfo
{
    /// <summary>
    /// Nullable: null on every phone entry, set on every tablet entry.
    /// </summary>
    public IMobileSdkAdsUnityPlugin.AdType? AdType { get; set; }

    public string TestPID { get; set; }
    public string TestMID { get; set; }
    public string TestSID { get; set; }
    
    /// <summary>
    /// Starts null; FullScreenAdScript sets it to 0 after its first registration and treats any
    /// value as already registered, so the full-screen spot is registered and started only once per
    /// process.
    /// </summary>
    public int? AdViewId { get; set; }
}
