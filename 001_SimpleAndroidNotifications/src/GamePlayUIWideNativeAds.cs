/*
 * Fetches one native ad for the "NativeWide" spot, fills the wide ad's texts and image, and fades
 * the panel in once data arrives. Awake hides the panel by setting the CanvasGroup alpha to 0, the
 * callback sets willShowCanvas, and Update then raises the alpha each frame until it reaches 1 and
 * sets canvasBeShowd so the fade stops. clickPanel, not the image, is registered as the click
 * target, and each frame the current ad, null before the callback, is passed to
 * CheckClickListener.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayUIWideNativeAds : MonoBehaviour
{		
	public Text AdTitle2;
	public Text AdDescription2;
	public Text AdSponcered2;
	public RawImage AdImage2;

    public GameObject clickPanel;

	IMobileNativeAdObject currentNativeAdDataForGameObject;

    /// <summary>
    /// willShowCanvas is set by the ad callback; canvasBeShowd is set once the fade has finished.
    /// </summary>
    private bool willShowCanvas = false;
    private bool canvasBeShowd = false;

    void Awake()
    {
        var canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 0;
        }
    }

	// Use this for initialization
	void Start ()
	{
		AdInfo adInfo = AdInfos.SPAdInfos["NativeWide"];
			
		string pid = adInfo.TestPID;
		string mid = adInfo.TestMID;
		string sid = adInfo.TestSID;

		IMobileSdkAdsUnityPlugin.registerInline(pid, mid, sid);
        IMobileSdkAdsUnityPlugin.setTestMode(GlobalData.adsTestMode);
		IMobileSdkAdsUnityPlugin.start(sid);

        // Asks for a single ad and for its image to be fetched along with it.
        var nativeParams = new IMobileNativeAdParams(); 
        nativeParams.requestAdCount = 1; 
        nativeParams.nativeImageGetFlag = true; 

		var adInfoGettedAction = new System.Action<IMobileNativeAdObject[]>((IMobileNativeAdObject[] adArray) =>
		{
            // Takes the second ad when more than one arrives, otherwise the first.
            var adObject = adArray[0];
            if (adArray.Length > 1) {
                adObject = adArray[1];
            }

			AdTitle2.text = adObject.AdTitle;               
			AdDescription2.text = adObject.AdDescription; 
			AdSponcered2.text = adObject.AdSponserd;
			AdImage2.texture = adObject.AdImage;
			adObject.setClickListener(this.clickPanel);
			this.currentNativeAdDataForGameObject = adObject;

            willShowCanvas = true;
		});

        IMobileSdkAdsUnityPlugin.getNativeAdData(sid, nativeParams, adInfoGettedAction, false);
	}
		
	// Update is called once per frame
	void Update ()
	{
        if (!canvasBeShowd && willShowCanvas) {
            var canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
            if (canvasGroup != null)
            {
                float current_alpha = canvasGroup.alpha;
                // The step is per frame, not per second: from 0 the fade takes 50 frames, about
                // 0.83 seconds at 60 frames per second.
                current_alpha += 0.02f;
                // Clamped at 1 and flagged, so later frames skip the fade.
                if (current_alpha >= 1.0f) {
                    current_alpha = 1.0f;
                    canvasBeShowd = true;
                }
                canvasGroup.alpha = current_alpha;
            }
        }

		IMobileNativeAdObject.CheckClickListener(this.currentNativeAdDataForGameObject);
	}
}
