/*
 * Popup that announces the stamina bonus from unlocking a cat. Two seconds after Start, flyToBar
 * hides the static leaf and spawns a leaf item at its position under the top canvas. staminaUp is
 * handed to that item as onFinished, so the stamina is added and the popup closed through that
 * callback. If the canvas or the StaminaArea child is missing, nothing is spawned and staminaUp is
 * not called from here.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaminaUpPanelCtrl : MonoBehaviour {

	[SerializeField] GameObject leafObj;
	[SerializeField] Text leafCount;

	NianBoStageMainCtrl nbsmco;

	bool giveBall;

	void Awake() {
		GameObject mainCtrlObj = GameObject.Find ("NianBoStageMainCtrl");
		if (mainCtrlObj) {
			nbsmco = mainCtrlObj.GetComponent<NianBoStageMainCtrl> ();
		}

		// The label shows the localized title followed by the bonus amount.
		leafCount.text = LTLocalization.GetText("StaminaPlusTitle") + "\n+" + GlobalData.unlockCatPlusStamina;
	}

	// Use this for initialization
	void Start () {
		AudioSource au = GetComponent<AudioSource>();
		if(au) {
			bool soundEnable = SaveLoad.Instance.SoundSetting;
			if(soundEnable){
				au.Play();
			}
		}

		Invoke ("flyToBar", 2f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void showPanel() {

	}

	public void showPanelCompleted() {
		Debug.Log ("showPanelCompleted");
		if (nbsmco != null) {
			// Hides the main UI while the popup is shown; closing shows it again.
			nbsmco.showUI (false);
		}
	}

	public void onClickCloseButton(bool resetTime) {
		if (nbsmco != null) {
			nbsmco.showUI (true);
		}
		Animator ani = GetComponent<Animator>();
		if(ani != null){
			ani.Play("DismissVideoSurePanel");
		} else {
			Debug.Log("ani is null");
			// Without an Animator the popup is destroyed straight away.
			destroyVSPanel();
		}
	}
	
	void destroyVSPanel() {
		Debug.Log("destroy video ADs panel");
		Destroy(gameObject);
	}

	void staminaUp() {
		Debug.Log ("su staminaUp");
		if (nbsmco != null) {
			nbsmco.plusStaminaByUnlockCat ();
		}
		onClickCloseButton (true);
	}

	void flyToBar() {
		// find
		GameObject topCanvas = GameObject.Find ("SuperTopFunctionCanvas");
		if (topCanvas) {
			foreach (Transform item in topCanvas.transform) {
				// Only the first child named StaminaArea is used; break stops the search.
				if (item.name == "StaminaArea") {

					// from
					leafObj.SetActive (false);


					// to 
					GameObject toArea = item.gameObject;

					GameObject flyLeafObj = Instantiate (Resources.Load ("prefab/dropItem/greenLeaf")) as GameObject;
					if (flyLeafObj) {
						DropItemTopBall flyLeaf = flyLeafObj.GetComponent<DropItemTopBall> ();
						if (flyLeaf) {
							// The stamina is added only when the spawned item calls this callback.
							flyLeaf.onFinished = staminaUp;
							flyLeaf.dropItemType = DropItemType.stamina;
							flyLeafObj.transform.SetParent (topCanvas.transform, false);
							flyLeafObj.transform.position = leafObj.transform.position;
						}
					}
					break;

				}
			}
		}
	}

}
