/*
 * Registers and starts the full-screen ad spot at Start, at most once per process because the
 * shared AdInfo's AdViewId marks it done, and shows it when showAd is called.
 */
using UnityEngine;

public class FullScreenAdScript : MonoBehaviour
{

    private AdInfo adInfo;
    private string sid;

    private void Start()
    {
        this.adInfo = AdInfos.SPAdInfos ["FullScreenAd"];
        
        string pid = this.adInfo.TestPID;
        string mid = this.adInfo.TestMID;
        this.sid = this.adInfo.TestSID;
        
        if(!this.adInfo.AdViewId.HasValue)
        {
            IMobileSdkAdsUnityPlugin.registerFullScreen(pid, mid, this.sid);
            IMobileSdkAdsUnityPlugin.start(this.sid);
            // Any non-null value counts as registered; 0 only serves as the marker.
            this.adInfo.AdViewId = 0;                
        }
    }

    public void showAd()
    {
        // Relies on Start having already set sid.
        IMobileSdkAdsUnityPlugin.show(this.sid);
    }
    
    void imobileSdkAdsSpotDidClose(string spotId) {
        if(spotId == sid){
        }
    }
}
