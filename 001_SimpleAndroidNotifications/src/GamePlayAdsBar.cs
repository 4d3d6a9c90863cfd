/*
 * Shows a bottom-centred big banner for the "Banner" spot when the scene starts, and offers calls
 * that hide the view or stop the spot.
 */
using UnityEngine;


public class GamePlayAdsBar : MonoBehaviour
{
    private int advid;
    private string sid;
    private void Awake ()
    {
        
    }
    
    // Use this for initialization
    private void Start ()
    {
        var adInfo = AdInfos.SPAdInfos ["Banner"];
        
        var pid = adInfo.TestPID;
        var mid = adInfo.TestMID;
        this.sid = adInfo.TestSID;

		// Order matters here: the spot is registered, test mode is set, and the spot is started
		// before show is asked for a view.
		IMobileSdkAdsUnityPlugin.registerInline (pid, mid, this.sid);
		IMobileSdkAdsUnityPlugin.setTestMode (GlobalData.adsTestMode);
        IMobileSdkAdsUnityPlugin.start (this.sid);
        // show returns a view id, kept in advid for hideAds; sid is kept for stopBanner.
        this.advid = IMobileSdkAdsUnityPlugin.show (this.sid, IMobileSdkAdsUnityPlugin.AdType.BIG_BANNER, 
                                              IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, 
                                              IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM);
		Debug.Log("add bar id = " + advid);
    }
    
    // Update is called once per frame
    private void Update ()
    {
    }
    
    public void hideAds ()
    {
		Debug.Log("GamePlayAdsBar hideAds=" + advid);
        // Hides the view and then releases it by its id; the spot itself keeps running until
        // stopBanner stops it by sid.
        IMobileSdkAdsUnityPlugin.setVisibility (this.advid, false);
        IMobileSdkAdsUnityPlugin.destroyReciever (this.advid);
    }
    
    public void stopBanner ()
    {
        Debug.Log("GamePlayAdsBar stopBanner=" + sid);
        IMobileSdkAdsUnityPlugin.stop (this.sid);
    }
}
