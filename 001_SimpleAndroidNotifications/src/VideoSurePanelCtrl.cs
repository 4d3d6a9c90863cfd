/*
 * Offers a rewarded video ad through Maio in return for GlobalData.adsPlusGift balls. The play
 * button and every Maio handler only enqueue work in _mainQueue, and Update runs it. A finished or
 * clicked ad sets giveBall. When the ad closes, the panel either shows the ball and flies it to
 * the top bar, which grants the reward, or closes without a reward. Closing notifies the
 * NianBoStageMainCtrl found in Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class VideoSurePanelCtrl : MonoBehaviour {

	[SerializeField]
	private Button			playButton;
	[SerializeField]
	private Text			errLabel;
	[SerializeField]
	private Text			infoLabel;
	[SerializeField]
	private GameObject		ballObj;
	[SerializeField]
	private Text			ballCount;
	[SerializeField]
	private GameObject		popBoardObj;

	private NianBoStageMainCtrl	nbsmco;

	public const string MEDIA_ID = "YOUR_MAIO_MEDIA_ID";

	/// <summary>
	/// Both the SDK callbacks and Update use this queue, so each enqueue and dequeue takes a lock
	/// on it.
	/// </summary>
	readonly Queue<System.Action> _mainQueue = new Queue<System.Action>();

	private bool		giveBall;

	void Awake()
	{
		GameObject nbsmcGameObj = GameObject.Find ("NianBoStageMainCtrl");
		if (nbsmcGameObj != null) {
			Debug.Log ("found nbsmco");
			nbsmco = nbsmcGameObj.GetComponent<NianBoStageMainCtrl> ();
		}
		infoLabel.text = LTLocalization.GetText ("UseBallMsg1") + "+" + GlobalData.adsPlusGift.ToString () + LTLocalization.GetText ("UseBallMsg3");
	}

	// Use this for initialization
	void Start ()
	{
		// Outside the macOS editor, the button stays disabled until Maio reports that an ad can be
		// shown.
		if (Application.platform != RuntimePlatform.OSXEditor) {
			playButton.enabled = false;
		}
		errLabel.gameObject.SetActive (false);
		ballObj.SetActive (false);
		popBoardObj.SetActive (true);
		if (GetComponent<AudioSource> ()) {
			bool sound = SaveLoad.Instance.SoundSetting;
			if (sound)
				GetComponent<AudioSource> ().Play ();
		}
		ballCount.text = "+" + GlobalData.adsPlusGift.ToString ();
		initVideoAds ();
	}

	void Update()
	{
		while (_mainQueue.Count > 0) {
			System.Action action;	
			lock (_mainQueue) {
				action = _mainQueue.Dequeue ();
			}
			action ();
		}
	}

	public void showPanel()
	{
		Animator animator = GetComponent<Animator> ();
		if (animator != null) {
			animator.Play ("VideoSurePanelAni");
		}
		else{
			CanvasGroup myCanvasGroup = gameObject.GetComponent<CanvasGroup> ();
			myCanvasGroup.alpha = 1.0f;
		}
		popBoardObj.SetActive (true);
		ballObj.SetActive (false);
	}

	public void showPanelCompleted()
	{
		Debug.Log ("showPanelCompleted");
		if (nbsmco != null) {
			nbsmco.showUI (false);
		}
	}

	/// <summary>
	/// Reports the result to the stage controller and shows its UI. It then plays
	/// "DismissVideoSurePanel", or destroys the panel at once when there is no Animator.
	/// </summary>
	public void onClickCloseButton(bool resetTime)
	{
		if (nbsmco != null) {
			nbsmco.videoCompleted (resetTime);
			nbsmco.isPlayingVideo = false;
			nbsmco.showUI (true);
		}

		Animator animator = GetComponent<Animator> ();
		if (animator != null) {
			animator.Play ("DismissVideoSurePanel");
		}
		else{
			Debug.Log ("ani is null");
			destroyVSPanel ();
		}
	}

	/// <summary>
	/// Grants adsPlusGift balls, then closes with resetTime true.
	/// </summary>
	void gotBall()
	{
		Debug.Log ("vs gotBall");
		if (nbsmco != null) {
			nbsmco.gotBall (GlobalData.adsPlusGift);
		}
		onClickCloseButton (true);
	}

	void destroyVSPanel()
	{
		Debug.Log ("destroy video ADs panel");
		Destroy (this.gameObject);
	}

	private void initVideoAds() 
	{
		// The click is queued as well. When no ad can be shown, popupNoVideo does something only
		// in the macOS editor.
		playButton.onClick.AddListener(() => {
			lock (_mainQueue) { 
				_mainQueue.Enqueue(() => {
					if (Maio.CanShow()) {
						errLabel.gameObject.SetActive(true);
						errLabel.color = new Color(0.7411765f,1,0.6392157f,1);
						errLabel.text = LTLocalization.GetText("PlayVideoADsMsg");
						Maio.Show (); 
					} else {
						if (nbsmco != null) {
							nbsmco.isPlayingVideo = true;
						}
						popupNoVideo();
					}
				});
			}
		});

		Maio.OnInitialized += () => {
			lock (_mainQueue) { 
				_mainQueue.Enqueue(() => {
					errLabel.gameObject.SetActive(false);
				});
			}
		};

		Maio.OnChangedCanShow += (zoneId, newValue) => {
			lock (_mainQueue) { 
				_mainQueue.Enqueue(() => {
					// Interactable follows the SDK's can-show value, and the first such event also
					// enables the button.
					playButton.interactable = newValue;
					playButton.enabled = true;
					errLabel.gameObject.SetActive(true);
					errLabel.color = new Color(0.7411765f,1,0.6392157f,1);
					errLabel.text = LTLocalization.GetText("ReadyVideoADsMsg");
				});
			}
		};

		Maio.OnStartAd += (zoneId) => {
			// giveBall is reset directly in the callback, not through the queue, before this ad's
			// outcome is known.
			giveBall = false;
			lock (_mainQueue) { 
				_mainQueue.Enqueue(() => {
					errLabel.gameObject.SetActive(false);
					if (nbsmco != null) {
						nbsmco.showUI(false);
						nbsmco.isPlayingVideo = true;
					}
				});
			}
		};

		Maio.OnFinishedAd += (zoneId, playtime, skipped, rewardParam) => {
			lock (_mainQueue) { 
				_mainQueue.Enqueue(() => {
					// A skipped ad gives no reward; a completed ad, or a click on the ad, sets
					// giveBall.
					if (!skipped) {
						popBoardObj.SetActive(false);
						ballObj.SetActive(true);
						giveBall = true;
					}
				});
			}
		};

		Maio.OnClickedAd += (zoneId) => {

			lock (_mainQueue) { 
				_mainQueue.Enqueue(() => {
					if (nbsmco != null) {
						nbsmco.showUI(true);
					}

					popBoardObj.SetActive(false);
					ballObj.SetActive(true);
					giveBall = true;
				});
			}
		};

		Maio.OnClosedAd += (zoneId) => {
			lock (_mainQueue) { 
				_mainQueue.Enqueue(() => {
					// Settles the outcome when the ad closes. With giveBall the ball animation
					// runs and the reward follows in gotBall; otherwise the panel closes and
					// videoCompleted gets false.
					if (giveBall) {
						popGetBalls();
					}else{
						onClickCloseButton(false);
					}
				});
			}
		};

		Maio.OnFailed += (zoneId, reason) => {
			lock (_mainQueue) { 
				_mainQueue.Enqueue(() => {

					if (nbsmco != null) {
						nbsmco.isPlayingVideo = false;
						nbsmco.showUI(true);
					}

					errLabel.gameObject.SetActive(true);
					errLabel.color = new Color(1,0,0,1);
					errLabel.text = "-error-";
				});
			}
		};

		Maio.SetAdTestMode(GlobalData.adsTestMode);
		Maio.Start(MEDIA_ID);
		
		if (Maio.CanShow ()) {
			playButton.enabled = true;
		}
	}

	void popupNoVideo()
	{
		// In the macOS editor, where no video plays, this acts out the reward path: the video
		// counts as completed with a time reset, and the ball animation starts.
		if (Application.platform == RuntimePlatform.OSXEditor) {
			errLabel.gameObject.SetActive (true);
			errLabel.color = new Color (1, 0, 0, 1);
			errLabel.text = "OSXEditor";
			if (nbsmco != null) {
				nbsmco.videoCompleted (true);
				nbsmco.isPlayingVideo = false;
				nbsmco.showUI (true);
			}
			popGetBalls();
		}
	}

	void popGetBalls()
	{
		ballObj.SetActive (true);
		popBoardObj.SetActive (false);
		// The ball stays visible for 2 seconds before it flies to the bar.
		Invoke ("flyToBar", 2.0f);
	}

	void flyToBar()
	{
		// Needs a "SuperTopFunctionCanvas" with a child named "BallArea". Without them nothing
		// happens and the panel stays open; otherwise the fly prefab's onFinished calls gotBall.
		GameObject topCanvas = GameObject.Find ("SuperTopFunctionCanvas");
		if (topCanvas != null) {
			foreach (Transform childT in topCanvas.transform) {
				if (childT.name == "BallArea") {
					ballObj.SetActive (false);
					GameObject flyBallObj = Instantiate (Resources.Load ("prefab/dropItem/topTamaFly")) as GameObject;
					if (flyBallObj != null) {
						DropItemTopBall flyBall = flyBallObj.GetComponent<DropItemTopBall> ();
						if (flyBall != null) {
							flyBall.onFinished = gotBall;
							flyBall.dropItemType = DropItemType.leaf;
							flyBallObj.transform.SetParent (topCanvas.transform, false);
							flyBallObj.transform.position = ballObj.transform.position;
						}
					}
					break;
				}
			}
		}
	}
}
