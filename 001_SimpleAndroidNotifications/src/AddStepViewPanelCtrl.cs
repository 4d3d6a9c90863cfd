/*
 * Runs a pop-up that offers extra moves in exchange for balls from the saved count. Start fills
 * the labels from the GlobalData costs and plays a sound if sound is on. willUseBall either spends
 * the balls and closes the panel, or shows an error on a first failed press and opens the store on
 * the second. onClickCloseButton records whether the game is over, and destroySNEPanel then uses
 * that flag and isBoughtStep to end the game, grant the step through MainGameRoot, or only remove
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddStepViewPanelCtrl : MonoBehaviour {
	[SerializeField] private GameObject willUsePanelObj;
	[SerializeField] private Text titleLabel;
	[SerializeField] private Text infoLabel;
	[SerializeField] private Text btnLabel;
	[SerializeField] private Text errorLabel;
	[SerializeField] private GameObject myTamaIcon;
	[SerializeField] private Text myTamaLabel;
	[SerializeField] private GameObject closeButton;
	[SerializeField] private GameObject buttonBallImage;
	[SerializeField] private Text buyLabel;
	[SerializeField] private RectTransform IAPPanelPrefab;
	
	private MainGameRoot mgr;
	/// <summary>
	/// Set after the first press without enough balls, so the next press opens the store instead of
	/// showing the error again.
	/// </summary>
	private bool willGotoStore;
	private bool isGameOver;
	private bool isBoughtStep;
	
	void Awake (){
		GameObject obj = GameObject.Find ("MainGameRoot");
		if (obj != null) {
			mgr = obj.GetComponent<MainGameRoot> ();
		}
	}
	
	// Use this for initialization
	void Start () {
		myTamaLabel.text = "=" + SaveLoad.Instance.UnusedLeafNumber;
		infoLabel.text = "使用<color=yellow><size=30>"+GlobalData.addStepBall +
		"</size></color>个弹珠\n<color=yellow><size=30>"+GlobalData.addStep+"</size></color>增加步数吗？";
		btnLabel.text = "-" + GlobalData.addStepBall;
		
		willUsePanelObj.SetActive (true);
		errorLabel.gameObject.SetActive (false);
		buyLabel.gameObject.SetActive(false);
		buttonBallImage.SetActive(true);
		btnLabel.gameObject.SetActive(true);
		if (GetComponent<AudioSource>()) {
			bool soundSetting = SaveLoad.Instance.SoundSetting;
			if (soundSetting) {
				GetComponent<AudioSource> ().Play ();
			}
		}
	}
	
	public void willUseBall (){
		// checkTamaCount returns the saved count only when it covers the cost, else 0; with 5
		// balls and a cost of 3, 2 are saved back.
		int leafNum = checkTamaCount ();
		
		if (leafNum > 0) {
			leafNum -= GlobalData.addStepBall;
			SaveLoad.Instance.UnusedLeafNumber = leafNum;
			SaveLoad.Instance.save ();
			// Read by destroySNEPanel so the closing panel asks MainGameRoot for the extra step.
			isBoughtStep = true;
			onClickCloseButton (false);
		} else {
			if (willGotoStore) {
				popStorePanel();
			} else {
				willGotoStore = true;
				errorLabel.gameObject.SetActive (true);
				buyLabel.gameObject.SetActive(true);
				buttonBallImage.SetActive(false);
				btnLabel.gameObject.SetActive(false);
			}
		}
	}
	
	private int checkTamaCount ()
	{
		int lastLeafNum = SaveLoad.Instance.UnusedLeafNumber;
		if (lastLeafNum >= GlobalData.addStepBall)
			return lastLeafNum;
		return 0;
	}
	
	public void onClickCloseButton (bool gameOver){
		isGameOver = gameOver;
		Animator anima = GetComponent<Animator> ();
		if (anima != null) {
			anima.Play ("DismissStaminaNotEnough");
		} else {
			Debug.Log ("ani is null");
			// Without an Animator the panel is torn down at once; with one, only the dismiss clip
			// is started here.
			destroySNEPanel ();
		}
	}

	private void destroySNEPanel(){
		if (isGameOver) {
			// Looks up MainGameRoot on the root transform, not through the mgr field that Awake
			// found by name.
			MainGameRoot mgr = transform.root.GetComponent<MainGameRoot> ();
			mgr.goToNextGame (false);
		} else if (isBoughtStep) {
			MainGameRoot mgr = transform.root.GetComponent<MainGameRoot> ();
			mgr.addStep ();
		}
		Destroy (gameObject);
	}

	public void popStorePanel ()
	{
		RectTransform iapPanel = Instantiate (IAPPanelPrefab) as RectTransform;
		iapPanel.SetParent (transform.parent, false);
		CanvasGroup iapPanelCanvasGroup = iapPanel.GetComponent<CanvasGroup> ();
		iapPanelCanvasGroup.alpha = 0f;
		
		IAPPanelViewCtrl iapPanelViewCtrl = iapPanel.GetComponent < IAPPanelViewCtrl > ();
		iapPanelViewCtrl.popIPAList ();
		iapPanelViewCtrl.isBuyStep = true;
		
		// Neither isGameOver nor isBoughtStep is set on this path, so closing only removes the
		// panel.
		onClickCloseButton (false);
		mgr.gameUICon.isShowedGameOver = false;
	}
}
