/*
 * Drives a panel listing special-world cells and a speed sub-panel where the player spends balls
 * to end a cell's waiting time at once. Each cell's start time lives in PlayerPrefs as a binary
 * DateTime string under spWorldTimeKey plus the cell index. popSpeedPanel must run before
 * onClickOKSpeedButton, because it stores the cell index, the interval and the ball cost that the
 * OK handler reads. Short of balls, the first OK press turns the panel into a buy prompt and the
 * second opens the store. When an Animator is present, the completion and destroy methods are not
 * called from this code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class SpecialPanelView : MonoBehaviour {

	[SerializeField] GameObject listPanelObj;
	[SerializeField] GameObject contentsRootObj;
	[SerializeField] GameObject speedPanelObj;
	[SerializeField] Text useBallLabel;
	[SerializeField] Text ballCountLabel;
	[SerializeField] GameObject errLabel;
	[SerializeField] GameObject buyLabel;
	[SerializeField] GameObject btnBallImg;

	/// <summary>
	/// Cell index, interval in minutes and ball cost recorded by popSpeedPanel for the OK handler.
	/// </summary>
	int speedWorldIndex;
	double stageIntervalMinutes;
	int needBalls;
	/// <summary>
	/// Set after one failed OK press, so that the next press goes to the store.
	/// </summary>
	bool willGotoStore;

	// Use this for initialization
	void Start () {
		AudioSource au = GetComponent<AudioSource>();
		if(au) {
			// The opening sound plays only when the saved sound setting is on.
			bool soundEnable = SaveLoad.Instance.SoundSetting;
			if(soundEnable){
				au.Play();
			}
		}

		// The speed sub-panel starts hidden until popSpeedPanel shows it.
		speedPanelObj.SetActive(false);
	}

	public void onClickCloseButton() {
		Animator ani = GetComponent<Animator>();
		if(ani != null){
			ani.Play("HideSPPanelAni");
		} else {
			// Without an Animator the view is destroyed at once.
			distroySPView();
		}
	}

	void distroySPView() {
		Destroy(gameObject);
	}

	public void popSpeedPanel(int cellIndex, double intervalMin) {
		speedWorldIndex = cellIndex;
		stageIntervalMinutes = intervalMin;
		string key = GlobalData.spWorldTimeKey + cellIndex.ToString();
		string dateCreate = PlayerPrefs.GetString (key);
		DateTime cellCreated = DateTime.FromBinary (Convert.ToInt64 (dateCreate));
		DateTime now = DateTime.Now;
		// Remaining time is the start time plus the interval, minus now.
		TimeSpan remainTs = cellCreated.AddMinutes (intervalMin).Subtract (now);

		int remainMin = (int)remainTs.TotalMinutes;
		// Integer division truncates, then one ball is added. With a divisor of 10 and 25 minutes
		// left, 25 / 10 = 2, so 3 balls are needed. Under 10 minutes left still costs 1 ball.
		needBalls = (remainMin / GlobalData.minutesNeedBalls) + 1;

		useBallLabel.text = "使用弹珠\n\n马上挑战么？";
		ballCountLabel.gameObject.SetActive(true);
		// balls required
		ballCountLabel.text = "-" + needBalls;
		btnBallImg.SetActive(true);
		buyLabel.SetActive(false);
		errLabel.SetActive(false);
		// Clears any buy-prompt state left from an earlier opening.
		willGotoStore = false;
		speedPanelObj.SetActive(true);

		Animator ani = GetComponent<Animator>();
		if(ani != null){
			ani.Play("PopSpeedPanelAni");
		} else {
		}
	}

	public void popSpeedPanelCompleted() {
		// 隐藏列表
		listPanelObj.SetActive(false);
	}

	public void onClickCloseSpeedButton() {
		// 显示列表
		listPanelObj.SetActive(true);
		Animator ani = GetComponent<Animator>();
		if(ani != null){
			ani.Play("CloseSpeedPanel");
		} else {
			closeSpeedPanelCompleted();
		}
	}

	public void onClickOKSpeedButton() {
		int balls = SaveLoad.Instance.UnusedLeafNumber;
		if (needBalls <= balls) {
			// use balls
			GameObject nianBoStageMainCtrl = GameObject.Find("NianBoStageMainCtrl");
			// When the main controller exists it handles the deduction; otherwise the balls are
			// taken off, shown and saved here.
			if(nianBoStageMainCtrl != null){
				NianBoStageMainCtrl nbco = nianBoStageMainCtrl.GetComponent<NianBoStageMainCtrl>();
				nbco.usedBallToSpeedStage(needBalls);
			} else {
				balls -= needBalls;
				ballCountLabel.text = balls.ToString();
				SaveLoad.Instance.UnusedLeafNumber = balls;
				SaveLoad.Instance.save();
			}
			

			string key = GlobalData.spWorldTimeKey + speedWorldIndex.ToString();
			string dateCreate = PlayerPrefs.GetString (key);
			DateTime cellCreated = DateTime.FromBinary (Convert.ToInt64 (dateCreate));
			DateTime now = DateTime.Now;
			// get original time span
			TimeSpan ts = cellCreated.AddMinutes (stageIntervalMinutes).Subtract (now);
			int actualSpan = (int)ts.TotalMinutes;
			// move the creation time back by the whole interval
			DateTime endTime = DateTime.Now.AddMinutes (-stageIntervalMinutes);
			PlayerPrefs.SetString (key, endTime.ToBinary ().ToString ());

			// foreach child
			foreach (Transform item in contentsRootObj.transform) {
				SPNodeCtrl spnco = item.gameObject.GetComponent<SPNodeCtrl>();
				if(spnco){
					spnco.resetTimeBoard();
				}
			}
			
			// Shows the list again and closes the speed sub-panel.
			onClickCloseSpeedButton();
			// Writes the changed start time to disk.
			PlayerPrefs.Save ();

		} else {
			// not enough
			if(willGotoStore) {
				// to store
				GameObject nianBoStageMainCtrl = GameObject.Find("NianBoStageMainCtrl");
				if(nianBoStageMainCtrl != null){
					NianBoStageMainCtrl nbco = nianBoStageMainCtrl.GetComponent<NianBoStageMainCtrl>();
					if(nbco){
						nbco.clickAddBallsButton();
					}
				}
				// Closes the whole special panel after asking for the store.
				onClickCloseButton();
			} else {
				// The first press with too few balls only swaps the cost display for the error and
				// buy labels.
				willGotoStore = true;
				ballCountLabel.gameObject.SetActive(false);
				btnBallImg.SetActive(false);
				buyLabel.SetActive(true);
				errLabel.SetActive(true);
			}
		}

	}

	public void closeSpeedPanelCompleted() {
		speedPanelObj.SetActive(false);
	}

}
