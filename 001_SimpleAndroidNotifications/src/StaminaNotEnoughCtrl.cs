/*
 * Dialog that offers balls either to refill stamina or, when isPlusMaxStamina is set, to raise
 * maximum stamina. That flag must be set before Start, which picks the texts and the cost from it.
 * Awake finds the main controller, which carries out the actual spend. Short of balls, the first
 * press shows an error and buy label, and the second press opens the store.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaminaNotEnoughCtrl : MonoBehaviour {

	[HideInInspector]
	public bool isPlusMaxStamina;

	/// <summary>
	/// May stay null when no NianBoStageMainCtrl object exists, and every use checks for that.
	/// </summary>
	NianBoStageMainCtrl nbsmco;

	int needBalls;

	[SerializeField] GameObject willUsePanelObj;
	[SerializeField] GameObject ballObj;
	[SerializeField] Text titleLabel;
	[SerializeField] Text infoLabel;
	[SerializeField] Text btnLabel;
	[SerializeField] Text errorLabel;
	[SerializeField] GameObject buyLabel;
	[SerializeField] GameObject btnBallImg;

	/// <summary>
	/// Becomes true after one press with too few balls.
	/// </summary>
	bool willGotoStore;


	void Awake () {
		GameObject mainCtrlObj = GameObject.Find ("NianBoStageMainCtrl");
		if (mainCtrlObj) {
			nbsmco = mainCtrlObj.GetComponent<NianBoStageMainCtrl> ();
		}
	}

	// Use this for initialization
	void Start () {
		if (isPlusMaxStamina) {
			titleLabel.text = LTLocalization.GetText("StaminaPlusTitle") + "+" + GlobalData.staminaPlusCount;
			infoLabel.text = LTLocalization.GetText("StaminaPlusMsg");
			btnLabel.text = "-" + GlobalData.getPlusMaxNeedBalls();
		} else {
			titleLabel.text = LTLocalization.GetText("StaminaFullTitle");
			infoLabel.text = LTLocalization.GetText("StaminaFullMsg");
			btnLabel.text = "-" + GlobalData.staminaRebackBallCount;
		}

		ballObj.SetActive(false);
		willUsePanelObj.SetActive(true);

		AudioSource au = GetComponent<AudioSource>();
		if(au) {
			bool soundEnable = SaveLoad.Instance.SoundSetting;
			if(soundEnable){
				au.Play();
			}
		}

		// Refill cost by default, replaced by the max-stamina cost for that offer.
		needBalls = GlobalData.staminaRebackBallCount;
		if (isPlusMaxStamina) {
			needBalls = GlobalData.getPlusMaxNeedBalls ();
		}
		errorLabel.gameObject.SetActive(false);
		btnLabel.gameObject.SetActive(true);
		btnBallImg.SetActive(true);
		buyLabel.SetActive(false);
	}
	
	public void willUseBall() {
		// ball enough
		int balls = SaveLoad.Instance.UnusedLeafNumber;
		if (needBalls <= balls) {
			// Only the main controller spends the balls. Without it, the animations and closing
			// still run and nothing is deducted.
			if(nbsmco != null){
				nbsmco.usedBallToStamina(isPlusMaxStamina, needBalls);
				// 用弹珠回体力
			}

			// Expects a BallArea object in the scene; GetComponent is called on it without a null
			// check.
			GameObject ballArea = GameObject.Find("BallArea");
			Animator ballAreaAni = ballArea.GetComponent<Animator>();
			if(ballAreaAni != null){
				ballAreaAni.Play("BallAreaAniCtrl");
			} else {
			}

			GameObject staminaArea = GameObject.Find("StaminaArea");
			Animator staminaAreaAni = staminaArea.GetComponent<Animator>();
			if(staminaAreaAni != null){
				staminaAreaAni.Play("StaminaAreaAniCtrl");
			} else {
			}
			onClickCloseButton();
			
		} else {
			// not enough
			if(willGotoStore){
				// to store
				if(nbsmco != null){
					// Turns stamina and ball actions back on before handing over to the store.
					nbsmco.enableStaminaAndTamaAction = true;
					nbsmco.clickAddBallsButton();
				}
				onClickCloseButton();
			} else {
				willGotoStore = true;

				// shake balls
				GameObject ballArea = GameObject.Find("BallArea");
				// Shakes the ball display to show the shortage.
				Animator ballAreaAni = ballArea.GetComponent<Animator>();
				if(ballAreaAni != null){
					ballAreaAni.Play("BallAreaAniCtrl");
				} else {
					Debug.Log("ani is null");
				}


				errorLabel.gameObject.SetActive(true);
				btnLabel.gameObject.SetActive(false);
				btnBallImg.SetActive(false);
				buyLabel.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Closing plays the dismiss animation but does not destroy the object here, and it always
	/// turns the controller's actions back on.
	/// </summary>
	public void onClickCloseButton() {
		Animator ani = GetComponent<Animator>();
		if(ani != null){
			ani.Play("DismissStaminaNotEnough");
		} else {

		}

		if(nbsmco != null){
			nbsmco.enableStaminaAndTamaAction = true;
		}
	}

	void destroySNEPanel() {
		Destroy (gameObject);
	}


}
