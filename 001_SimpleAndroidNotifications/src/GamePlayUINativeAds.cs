/*
 * Requests native ad data for the "Native" spot at Start and, when the callback runs, copies the
 * first ad's title, description, sponsor text and image into the assigned UI elements. The image's
 * game object becomes the click target, and Update passes the current ad object to
 * CheckClickListener each frame; until the callback runs that object is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayUINativeAds : MonoBehaviour
{		
	public Text GUIAdTitle;               
	public Text GUIAdDescription; 
	public Text GUIAdSponcered;
	public RawImage GUIAdImage;

	IMobileNativeAdObject currentNativeAdDataForGameObject;
		
	// Use this for initialization
	void Start ()
	{
		AdInfo adInfo = AdInfos.SPAdInfos ["Native"];
			
		string pid = adInfo.TestPID;
		string mid = adInfo.TestMID;
		string sid = adInfo.TestSID;

		IMobileSdkAdsUnityPlugin.registerInline(pid, mid, sid);
		IMobileSdkAdsUnityPlugin.start(sid);

		var adInfoGettedAction = new System.Action<IMobileNativeAdObject[]>((IMobileNativeAdObject[] adArray) =>
		{
			// Only the first element is read, so the array must hold at least one ad.
			var adObject = adArray[0];
			this.GUIAdTitle.text = adObject.AdTitle;               
			this.GUIAdDescription.text = adObject.AdDescription; 
			this.GUIAdSponcered.text = adObject.AdSponserd;
			this.GUIAdImage.texture = adObject.AdImage;
				
			adObject.setClickListener(this.GUIAdImage.gameObject);
			// Stored so that Update can hand it to CheckClickListener on every frame.
			this.currentNativeAdDataForGameObject = adObject;
		});
					
		IMobileSdkAdsUnityPlugin.getNativeAdData(sid, adInfoGettedAction, false);
	}
		
	// Update is called once per frame
	void Update ()
	{
		IMobileNativeAdObject.CheckClickListener(this.currentNativeAdDataForGameObject);
	}
}
