/*
 * Runs a loading screen and then loads sceneName, or sceneIdx when the name is empty. With
 * isNewLoading it fades in the background, requests a native ad, fills a progress image over
 * adsShowLength seconds and then loads. Otherwise it slides the panel in over ten frames and then
 * loads. In both modes it sets fadeOut on the BGM of the "music" object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingView : MonoBehaviour
{
	public bool isNewLoading;
	[HideInInspector]
	public string sceneName = string.Empty;
	[HideInInspector]
	public int sceneIdx;
	public Image bgImage;
	private Color bgColor;
	public GameObject loadingPanel;
	public Image loadingAniImg;
	private RectTransform rectTran;
	private float speed;
	private int count;
	private float colorCount;
	private bool showEndBG;
	private float startTime;
	private float adsShowLength = 5.0f;
	public GameObject adsMaskImg;
	public GameObject adsFrameImg;
	private IMobileNativeAdObject currentNativeAdDataForGameObject;
	public Text GUIAdTitle;
	public Text GUIAdDescription;
	public Text GUIAdSponcered;
	public RawImage GUIAdImage;
	private bool adsLoaded;

	void Awake()
	{
		GameObject obj = GameObject.Find ("bee");
		if (obj) {
			obj.SetActive(false);
		}
	}

	// Use this for initialization
	void Start ()
	{
		if (adsMaskImg != null)
			adsMaskImg.SetActive (false);

		if (adsFrameImg != null)
			adsFrameImg.SetActive (false);
	
		if (isNewLoading) {
			colorCount = 0.0f;
			loadingAniImg.fillAmount = 0.0f;
			speed = 0.05f;
			bgColor = bgImage.color;
			bgColor.a = 0.0f;
			bgImage.color = bgColor;

			// The progress timer starts on whichever comes first, the ad callback or this 2-second
			// fallback, so loading goes ahead even when no ad arrives.
			Invoke("adsFlagTrue",2.0f);

			AdInfo adInfo = AdInfos.SPAdInfos["NativeWideLoading"];
			string pid = adInfo.TestPID;
			string mid = adInfo.TestMID;
			string sid = adInfo.TestSID;

			IMobileSdkAdsUnityPlugin.registerInline(pid, mid, sid);
			IMobileSdkAdsUnityPlugin.setTestMode(GlobalData.adsTestMode);
			IMobileSdkAdsUnityPlugin.start(sid);

			// Only the first ad in the array is shown. adsLoaded keeps a late callback from
			// restarting the timer.
			System.Action<IMobileNativeAdObject[]> callback = adArray => {
				IMobileNativeAdObject ad = adArray[0];
				GUIAdTitle.text = ad.AdTitle;
				GUIAdDescription.text = ad.AdDescription;
				GUIAdSponcered.text = ad.AdSponserd;
				GUIAdImage.texture = ad.AdImage;
				ad.setClickListener(adsFrameImg);
				currentNativeAdDataForGameObject = ad;
				adsMaskImg.SetActive (true);
				adsFrameImg.SetActive (true);

				if (!adsLoaded) {
					startTime = Time.realtimeSinceStartup;
					adsLoaded = true;
				}
			};
			IMobileSdkAdsUnityPlugin.getNativeAdData(sid, callback, false);
		} else {
			if (loadingPanel != null)
				loadingPanel.SetActive (false);
				
			rectTran = GetComponent<RectTransform> ();
			// The panel starts 0.6 screen widths to the right. On a 1000-pixel screen speed is 60,
			// so the positions go 600, 540, and so on down to 0 at count 10.
			speed = Screen.width * 0.6f / 10;
			rectTran.anchoredPosition = new Vector2 (Screen.width * 0.6f, 0);
		}
		
		GameObject musicObj = GameObject.Find ("music");
		if (musicObj != null) {
			BGM bgm = musicObj.GetComponent<BGM> ();
			if (bgm != null) {
				bgm.fadeOut = true;
			}
		}
	}

	void adsFlagTrue()
	{
		if (!adsLoaded) {
			startTime = Time.realtimeSinceStartup;
			adsLoaded = true;
		}
	}

	void Update ()
	{
		if (isNewLoading) {
			if (!showEndBG) {
				// Alpha grows by 0.05 each frame, so the background is opaque after about 20
				// frames.
				if (colorCount < 1.0f) {
					colorCount += speed;
					bgColor.a = colorCount;
					bgImage.color = bgColor;
				} else {
					bgColor.a = 1.0f;
					bgImage.color = bgColor;
				}

				if (adsLoaded) {
					float endAmount = 0.99f;
					float nowTime = Time.realtimeSinceStartup - startTime;
					// The fill is elapsed time divided by adsShowLength, capped at 0.99; for
					// example, 2.5 s gives 0.5. At 5 s showEndBG is set, which skips this block
					// from then on, so loadStage starts only once.
					if (nowTime >= adsShowLength) {
						loadingAniImg.fillAmount = endAmount;
						showEndBG = true;
						StartCoroutine ("loadStage");
					} else {
						float nowAmount = nowTime/adsShowLength;
						if (nowAmount >= endAmount)
							nowAmount = endAmount;
						loadingAniImg.fillAmount = nowAmount;
					}
				}
			}

			IMobileNativeAdObject.CheckClickListener(currentNativeAdDataForGameObject);
		} else {
			if (count < 10) {
				rectTran.anchoredPosition = new Vector2 (Screen.width * 0.6f - speed * count, 0);
			} else if (count == 10) {
				rectTran.anchoredPosition = new Vector2 (Screen.width * 0.6f - speed * count, 0);
				StartCoroutine ("loadStage");
			}
			count++;
		}
	}

	IEnumerator loadStage ()
	{
		if (sceneName != string.Empty) {
			AsyncOperation async = Application.LoadLevelAsync (sceneName);
			yield return async;
		} else {
			AsyncOperation async = Application.LoadLevelAsync (sceneIdx);
			yield return async;
		}
	}
}
