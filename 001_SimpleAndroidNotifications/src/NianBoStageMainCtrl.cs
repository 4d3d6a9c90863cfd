/*
 * Drives the stage-select main screen. It regenerates and stores stamina, runs a cooldown gift
 * button, counts special (SP) worlds whose unlock timers have elapsed, and shows one-time tutorial
 * message panels. It also adds and spends balls held in SaveLoad.Instance.UnusedLeafNumber. Awake
 * seeds stamina from PlayerPrefs. Start then sets the canShow flags through the first-time checks
 * before it activates the matching UI areas, and ends with reloadUI. Update repeats the SP,
 * stamina and gift checks on a frame-count throttle. Timestamps persist in PlayerPrefs as
 * DateTime.ToBinary values written as strings, and message panels call back into the close*
 * methods through MessagePanelCtrl.onFinished.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using SimpleJSON;

public class NianBoStageMainCtrl : MonoBehaviour{

	[SerializeField] private GameObject settingViewPre;
	[SerializeField] private GameObject spViewPre;
	[SerializeField] private GameObject videoSurePopPanelPre;
	[SerializeField] private GameObject StaminaUpPanelPre;
	[SerializeField] private GameObject staminaNotEnoughPanelPre;
	[SerializeField] private GameObject beeLoadingViewPre;
	[SerializeField] private RectTransform IAPPanelPrefab;
	[SerializeField] private GameObject messagePanelPre;
	[SerializeField] private GameObject FoundCatPanelPre;

	[SerializeField] private GameObject scrollCanvasObj;
	[SerializeField] private GameObject cloudCanvasObj;
	[SerializeField] private GameObject adsBarCanvasObj;
	[SerializeField] private GameObject functionMenuCanvasObj;
	[SerializeField] private GameObject characterRoot;//For showing newly unlocked character.

	[SerializeField] private GameObject topFunctionCanvas;

	//For cat home style.
	[SerializeField] private GameObject ScrollMaskObj;
	[SerializeField] private GameObject SuperTopFunctionCanvas;
	[SerializeField] private GameObject TopFunctionCanvas;
	
	[SerializeField] private GameObject loadingCanvas;
	
	//Stamina Area
	[SerializeField] private Text staminaTitleLabel;
	[SerializeField] private Image staminaStatusBar;
	[SerializeField] private Text sutaminaLabel;
	[SerializeField] private Text leftTimeLabel;
	/// <summary>
	/// Stamina regeneration anchor: the moment the next point started accruing. checkStaminaTime
	/// moves it forward as points are granted, and resetStamina restarts it when stamina drops
	/// below a full maximum.
	/// </summary>
	private string staminaTimeKey;
	private DateTime sStartTime;
	/// <summary>
	/// Computed as GlobalData.defMaxSutamina plus the bought or earned bonus stored under
	/// plusStaminaKey. Awake, usedBallToStamina and plusStaminaByUnlockCat recompute it.
	/// </summary>
	private int maxStamina;
	private int myStamina;
	/// <summary>
	/// True while stamina is at or above the maximum. It lets resetStamina restart the timer only
	/// once stamina falls again.
	/// </summary>
	private bool staminaFull = false;
	
	//Ball Area
	[SerializeField] private Text ballTitleLabel;
	[SerializeField] private Text ballCountLabel;
	[SerializeField] private Button giftButton;
	[SerializeField] private Image giftImage;
	[SerializeField] private Text giftTimerLabel;
	private DateTime giftStartTime;
	/// <summary>
	/// While false, checkGiftTime keeps running and counting down. setGiftStatus(true) stops those
	/// checks until videoCompleted clears the flag again.
	/// </summary>
	private bool giftReady = false;
	[SerializeField] private Material grayMaterial;
	[HideInInspector] public bool isPlayingVideo = false;
	[SerializeField] private GameObject superBlackPanel;
	
	//For SP Icon
	[SerializeField] private ScrollController stageListCtrl;
	[SerializeField] private GameObject gotoSPButtonObj;
	[SerializeField] private GameObject spIconObj;
	[SerializeField] private Image spIconImage;
	[SerializeField] private Image spBGImage;
	[SerializeField] private Image spCountBGImage;
	[SerializeField] private Text spCountLabel;
	/// <summary>
	/// Lazily parsed contents of Resources "Data/SP", cached after the first successful load in
	/// checkSPCount.
	/// </summary>
	private JSONNode spJsonArray;
	/// <summary>
	/// Highest enabled-SP count seen so far. It is raised only when the count grows, so the badge
	/// animation plays only on increases.
	/// </summary>
	private int oldSpEnableCount;
	/// <summary>
	/// Frame counter for Update's throttle, reset to 0 each time the periodic checks run.
	/// </summary>
	private int spCheckWait;
	/// <summary>
	/// Selected special world index passed to stageListCtrl.loadWorld. -1 selects the normal world
	/// with default colours.
	/// </summary>
	private int spIndex = -1;
	
	//For world color
	[SerializeField] private Image bgImage;
	[SerializeField] private Image cloudImg;
	
	//For tutorial
	[SerializeField] private GameObject staminaArea;
	[SerializeField] private GameObject tamaArea;
	private bool canShowStamina = false;
	private bool canShowGift = false;
	/// <summary>
	/// Tutorial gates: each is set by its checkFirst* method and turned on when the matching
	/// message panel closes.
	/// </summary>
	private bool canShowSPIcon = false;
	
	//For cat home style
	[SerializeField] private GameObject changeCButton;
	
	//Prevent consuming more than the ball count.
	public bool enableStaminaAndTamaAction = true;
	
	

	/// <summary>
	/// On the very first game, shows the story message with the black mask behind it. Start skips
	/// setStageList in that case, so the world is loaded only when closeStoryBoard runs.
	/// </summary>
	void checkFirstRun(){
		if(SaveLoad.Instance.FirstGame){
			GameObject tmpGo = (GameObject)Instantiate(messagePanelPre);
			tmpGo.transform.SetParent(SuperTopFunctionCanvas.transform,false);
			MessagePanelCtrl tmpCtrl = tmpGo.GetComponent<MessagePanelCtrl>();
			if(tmpCtrl != null){
				tmpCtrl.setMsgThenPopPanel(LTLocalization.GetText("FirstGameMsg"),LTLocalization.GetText("FirstGameTitle"));
				tmpCtrl.onFinished = closeStoryBoard;
				
				SuperBlackPanelCtrl tmpS = superBlackPanel.GetComponent<SuperBlackPanelCtrl>();
				if(tmpS){
					tmpS.showSelf();
				}
			}
		}
	}
	
	
	void closeStoryBoard(){
		SaveLoad.Instance.FirstGame = false;
		SaveLoad.Instance.save();
		
		// spIndex is still -1 here unless willChangeSP ran earlier, so this normally loads the
		// normal world.
		stageListCtrl.loadWorld(spIndex);
		
		SuperBlackPanelCtrl tmpS = superBlackPanel.GetComponent<SuperBlackPanelCtrl>();
		if(tmpS){
			tmpS.hideSelf();
		}
	}
	
	
	/// <summary>
	/// Stamina and ball areas stay hidden while FirstRuleGoal is set. Once it clears, the first
	/// visit shows an explanation, and the areas appear only when it is closed.
	/// </summary>
	void checkFirstStamin(){
		canShowStamina = false;
		if(!SaveLoad.Instance.FirstRuleGoal){
			if(SaveLoad.Instance.FirstStamina){
				GameObject tmpGo = (GameObject)Instantiate(messagePanelPre);
				tmpGo.transform.SetParent(SuperTopFunctionCanvas.transform,false);
				MessagePanelCtrl tmpCtrl = tmpGo.GetComponent<MessagePanelCtrl>();
				if(tmpCtrl != null){
					tmpCtrl.setMsgThenPopPanel(LTLocalization.GetText("FirstStaminaMsg"),LTLocalization.GetText("FirstStaminaTitle"));
					tmpCtrl.onFinished = closeStaminaMsgPanel;
				}
			}
			else{
				canShowStamina = true;
			}
		}
	}
	
	void closeStaminaMsgPanel(){
		canShowStamina = true;
		staminaArea.SetActive(canShowStamina);
		tamaArea.SetActive(canShowStamina);
		
		SaveLoad.Instance.FirstStamina = false;
		SaveLoad.Instance.save();
	}
	
	void checkFirstSPIcon(){
		canShowSPIcon = false;
		// PlayerPrefs.GetInt returns 0 for a missing key, so the SP icon stays hidden until this
		// is set to 1 or more.
		int thirdTrainCompleted = PlayerPrefs.GetInt("thirdTrainCompleted");
		if(thirdTrainCompleted < 1){
			return;
		}
		if(!SaveLoad.Instance.FirstRuleCheese){
			if(SaveLoad.Instance.FirstSPIcon){
				GameObject tmpGo = (GameObject)Instantiate(messagePanelPre);
				tmpGo.transform.SetParent(SuperTopFunctionCanvas.transform,false);
				MessagePanelCtrl tmpCtrl = tmpGo.GetComponent<MessagePanelCtrl>();
				if(tmpCtrl != null){
					tmpCtrl.setMsgThenPopPanel(LTLocalization.GetText("FirstSPIconMsg"),LTLocalization.GetText("FirstSPIconTitle"));
					tmpCtrl.onFinished = closedSPIconMsgPanel;
				}
			}
			else{
				canShowSPIcon = true;
			}
		}
	}
	
	
	void closedSPIconMsgPanel(){
		canShowSPIcon = true;
		gotoSPButtonObj.SetActive(canShowSPIcon);
		
		SaveLoad.Instance.FirstSPIcon = false;
		SaveLoad.Instance.save();
	}
	
	/// <summary>
	/// Same gating pattern as the stamina tutorial, keyed on FirstRuleTsubo and FirstGift.
	/// </summary>
	void checkFirstGift(){
		canShowGift = false;
		if(!SaveLoad.Instance.FirstRuleTsubo){
			if(SaveLoad.Instance.FirstGift){
				GameObject tmpGo = (GameObject)Instantiate(messagePanelPre);
				tmpGo.transform.SetParent(SuperTopFunctionCanvas.transform,false);
				MessagePanelCtrl tmpCtrl = tmpGo.GetComponent<MessagePanelCtrl>();
				if(tmpCtrl != null){
					tmpCtrl.setMsgThenPopPanel(LTLocalization.GetText("FirstGiftMsg"),LTLocalization.GetText("FirstGiftTitle"));
					tmpCtrl.onFinished = closeGiftMsgPanel;
				}
			}
			else{
				canShowGift = true;
			}
		}
	}
	
	void closeGiftMsgPanel(){
		canShowGift = true;
		// Reveals the gift button and plays its first-appearance animation if it has an Animator.
		giftButton.gameObject.SetActive(canShowGift);
		Animator tmpAnimator = giftButton.GetComponent<Animator>();
		if(tmpAnimator != null){
			tmpAnimator.Play("firstPopGiftBox");
		}
		
		SaveLoad.Instance.FirstGift = false;
		SaveLoad.Instance.save();
	}
	
	//For cat home style
	void checkCatHomeDoor(){
		// While FirstGotCat is still true, the character and its change button stay hidden. They
		// are revealed by upShowCat or by a later checkCatHomeDoor after the door message has
		// cleared the flag.
		if(SaveLoad.Instance.FirstGotCat){
			characterRoot.SetActive(false);
			changeCButton.SetActive(false);
		}
		else{
			characterRoot.SetActive(true);
			changeCButton.SetActive(true);
		}
	}

	void checkCompletedGame(){
		if(SaveLoad.Instance.EndGame){
			// The congratulation message needs both the EndGame flag and completeKey equal to 1.
			// Closing it clears EndGame, so it is shown once.
			int completed = PlayerPrefs.GetInt(GlobalData.completeKey);
			if(completed == 1){
				GameObject tmpGo = (GameObject)Instantiate(messagePanelPre);
				tmpGo.transform.SetParent(SuperTopFunctionCanvas.transform,false);
				MessagePanelCtrl tmpCtrl = tmpGo.GetComponent<MessagePanelCtrl>();
				if(tmpCtrl != null){
					tmpCtrl.setMsgThenPopPanel(LTLocalization.GetText("ClearAllStageMsg"),LTLocalization.GetText("ClearAllStageTitle"));
					tmpCtrl.onFinished = closeCompleteMsgPanel;
				}
			}
		}
	}
	
	void closeCompleteMsgPanel(){
		SaveLoad.Instance.EndGame = false;
		SaveLoad.Instance.save();
	}


	void Awake(){
		oldSpEnableCount = 0;
		spCountBGImage.gameObject.SetActive(false);
		// A missing plusStaminaKey reads as 0, so the maximum starts at the default.
		int plusStamina = PlayerPrefs.GetInt(GlobalData.plusStaminaKey);
		maxStamina = GlobalData.defMaxSutamina + plusStamina;
		myStamina = PlayerPrefs.GetInt(GlobalData.myStaminaKey);
		
		int isFirstGame = PlayerPrefs.GetInt(GlobalData.firstRunKey);
		// A missing firstRunKey reads as 0. The first launch therefore starts at full stamina and
		// marks the run as seen, so later launches keep the stored value.
		if(isFirstGame <= 0){
			myStamina = maxStamina;
			PlayerPrefs.SetInt(GlobalData.myStaminaKey,myStamina);
			PlayerPrefs.SetInt(GlobalData.firstRunKey,1);
			staminaFull = true;
		}

		PlayerPrefs.Save();
	}
	
	
	// Use this for initialization
	void Start(){
		// Several of these checks can each open a message panel, so more than one panel may be
		// stacked on SuperTopFunctionCanvas at start-up.
		checkCompletedGame();
		
		// Must run before setStageList, which reads canShowSPIcon to decide whether to show the
		// go-to-SP button.
		checkFirstSPIcon();
		if(!SaveLoad.Instance.FirstGame){
			setStageList();
		}
		else{
			// On the first game the world is not loaded yet, so only the default colours are
			// applied.
			cloudImg.color = new Color(1f,1f,1f,1f);
			bgImage.color = new Color(1f,1f,1f,1f);
		}
		gotoSPButtonObj.SetActive(canShowSPIcon);
		
		// initGiftTime runs only after the gift tutorial allows the button, so the cooldown does
		// not start before then.
		checkFirstGift();
		if(canShowGift){
			initGiftTime();
		}
		giftButton.gameObject.SetActive(canShowGift);
		
		checkFirstStamin();
		staminaArea.SetActive(canShowStamina);
		tamaArea.SetActive(canShowStamina);
		
		//Stamina Area
		initStaminaTime();
		
		checkFirstRun();
		
		checkCatHomeDoor();
		
		reloadUI();
		
		checkGotCharacter();
		
		// Creates a NotificationManager instance from Resources each time this screen starts; the
		// reference is not kept.
		GameObject notiManager = (GameObject)Resources.Load("UI/NotificationManager",typeof(GameObject));
		GameObject tmpGo = GameObject.Instantiate(notiManager,Vector3.zero,Quaternion.identity) as GameObject;
		
		//Stamina Area
		staminaTitleLabel.text = LTLocalization.GetText("TopBarStaminaTitle");
		
		ballTitleLabel.text = LTLocalization.GetText("TopBarBallTitle");
	}
	
	
	// Update is called once per frame
	void Update(){
		// While a rewarded video plays, no timers or labels are refreshed.
		if(isPlayingVideo){
			return;
		}
		// Runs the checks once every targetFrameRate/2 frames, about twice a second at a fixed
		// rate. With targetFrameRate at -1 (the Unity default), the limit is 0 and the checks run
		// every frame.
		if(spCheckWait < (Application.targetFrameRate / 2)){
			spCheckWait ++;
			return;
		}
		else{
			spCheckWait = 0;
			checkSPCount();
			
			//Stamina Area
			checkStaminaTime();
		}
		
		// Inside the throttled path as well: frames that return early above never reach this.
		if(!giftReady){
			checkGiftTime();
		}
	}
	
	/// <summary>
	/// Hides or shows the main canvases, for example around video playback (see videoCompleted).
	/// When showing, checkCatHomeDoor decides whether the character returns. Music is paused or
	/// resumed only when the music setting is on.
	/// </summary>
	public void showUI(bool isShowUI){
		scrollCanvasObj.SetActive(isShowUI);
		cloudCanvasObj.SetActive(isShowUI);
		if(adsBarCanvasObj != null){
			adsBarCanvasObj.SetActive(isShowUI);
		}
		functionMenuCanvasObj.SetActive(isShowUI);
		if(isShowUI){
			checkCatHomeDoor();
		}
		else{
			characterRoot.SetActive(false);
			changeCButton.SetActive(false);
		}
		
		bool isMusicSetting = SaveLoad.Instance.MusicSetting;
		if(isMusicSetting){
			BGM tmpBGM = GameObject.Find("music").GetComponent<BGM>();
			tmpBGM.ctrlMusic(isShowUI);
		}
	}
	
	/// <summary>
	/// With no stored time, the gift is ready at once and the current time is saved as the cooldown
	/// start. With a stored time, it starts greyed out, and the next checkGiftTime enables it if
	/// the interval has already passed.
	/// </summary>
	void initGiftTime(){
		string storedTime = PlayerPrefs.GetString(GlobalData.giftTimeKey);
		if(string.IsNullOrEmpty(storedTime)){
			giftStartTime = DateTime.Now;
			PlayerPrefs.SetString(GlobalData.giftTimeKey,giftStartTime.ToBinary().ToString());
			
			setGiftStatus(true);
		}
		else{
			giftStartTime = DateTime.FromBinary(Convert.ToInt64(storedTime));
			setGiftStatus(false);
		}
	}
	
	/// <summary>
	/// Enables the gift once giftIntervalMin minutes have passed since giftStartTime. Otherwise it
	/// shows the remaining time: 1 h 5 min 3 s gives "1:05:03" and 4 min 7 s gives "04:07".
	/// TimeSpan.Hours excludes whole days.
	/// </summary>
	void checkGiftTime(){
		//For tutorial
		if(!canShowGift){
			return;
		}
		
		DateTime n = DateTime.Now;
		
		if(DateTime.Compare(n,giftStartTime.AddMinutes(GlobalData.giftIntervalMin)) >= 0){
			setGiftStatus(true);
		}
		else{
			giftButton.enabled = false;
			giftTimerLabel.gameObject.SetActive(true);
			
			TimeSpan timeDiff = giftStartTime.AddMinutes(GlobalData.giftIntervalMin).Subtract(n);
			
			if(timeDiff.Hours > 0){
				string showTime = string.Format("{0:D1}:{1:D2}:{2:D2}",timeDiff.Hours,timeDiff.Minutes,timeDiff.Seconds);
				giftTimerLabel.text = showTime;
			}
			else{
				string showTime = string.Format("{0:D2}:{1:D2}",timeDiff.Minutes,timeDiff.Seconds);
				giftTimerLabel.text = showTime;
			}
		}
		
	}
	
	/// <summary>
	/// A ready gift has a clickable button, a hidden timer and the normal material. Otherwise the
	/// button is disabled, the timer is shown and the image is drawn with grayMaterial.
	/// </summary>
	void setGiftStatus(bool giftStatus){
		giftReady = giftStatus;
		
		giftButton.enabled = giftReady;
		giftTimerLabel.gameObject.SetActive(!giftReady);
		if(giftReady){
			giftImage.material = null;
		}
		else{
			giftImage.material = grayMaterial;
		}
	}
	
	public void popVideoAlert(){
		GameObject tmpGo = (GameObject)Instantiate(videoSurePopPanelPre);
		tmpGo.transform.SetParent(topFunctionCanvas.transform,false);
		VideoSurePanelCtrl tmpCtrl = tmpGo.GetComponent<VideoSurePanelCtrl>();
		if(tmpCtrl){
			tmpCtrl.showPanel();
		}
	}
	
	/// <summary>
	/// Restores the UI after a video. With resetTime true, the gift cooldown restarts from now. In
	/// either case the gift goes grey, and the next check re-enables it if the interval has already
	/// passed.
	/// </summary>
	public void videoCompleted(bool resetTime){
		isPlayingVideo = false;
		showUI(true);
		if(resetTime){
			giftStartTime = DateTime.Now;
			PlayerPrefs.SetString(GlobalData.giftTimeKey,giftStartTime.ToBinary().ToString());
		}
		setGiftStatus(false);
	}
	
	//Stamina Area
	void initStaminaTime(){
		string storedTime = PlayerPrefs.GetString(GlobalData.staminaTimeKey);
		if(string.IsNullOrEmpty(storedTime)){
			sStartTime = DateTime.Now;
			PlayerPrefs.SetString(GlobalData.staminaTimeKey,sStartTime.ToBinary().ToString());
		}
		else{
			sStartTime = DateTime.FromBinary(Convert.ToInt64(storedTime));
		}
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Rereads stored stamina, which is written elsewhere when stamina is spent. If stamina was
	/// full and now is below the maximum, the timer restarts from now so time spent at full does
	/// not count toward regeneration.
	/// </summary>
	public void resetStamina(){
		if(staminaFull){
			myStamina = PlayerPrefs.GetInt(GlobalData.myStaminaKey);
			if(myStamina < maxStamina){
				staminaFull = false;
				sStartTime = DateTime.Now;
				PlayerPrefs.SetString(GlobalData.staminaTimeKey,sStartTime.ToBinary().ToString());
				PlayerPrefs.Save();
			}
		}
	}
	
	/// <summary>
	/// Counts special worlds whose next stage unlock time has passed, then updates the badge.
	/// </summary>
	void checkSPCount(){
		if(!canShowSPIcon){
			return;
		}
		int spEnableCount = 0;
		if(spJsonArray == null){
			string path = "Data/SP";
			
			TextAsset tmpData = Resources.Load(path) as TextAsset;
			if (tmpData != null){
				spJsonArray = JSON.Parse(tmpData.text);
			}
		}
		
		if(spJsonArray != null){
			if(spJsonArray.Count > 0){
				int foundCatStage = PlayerPrefs.GetInt(GlobalData.foundCatStageKey);
				DateTime now = DateTime.Now;
				// Entries are walked in order, and the loop stops at the first one whose startLand
				// exceeds the found-cat stage. Later entries are never counted even if their
				// startLand is lower.
				for(int i = 0; i < spJsonArray.Count; i++){
					JSONNode tmpSPData = spJsonArray[i];
					int startLand = tmpSPData["startLand"].AsInt;
					if(startLand > foundCatStage){
						break;
					}
					
					JSONNode tmpTimeArray = tmpSPData["world"].AsArray;
					string unlockKey = GlobalData.stageUnlockKeyF + i.ToString();
					// Per-world index of the next stage to unlock. Once it reaches the end of the
					// world's "world" array, the entry adds nothing to the count.
					int lastUnlockStage = PlayerPrefs.GetInt(unlockKey);
					if(lastUnlockStage >= tmpTimeArray.Count){
						lastUnlockStage = tmpTimeArray.Count - 1;
					}
					else{
						JSONNode tmpSPItemData = tmpTimeArray[lastUnlockStage];
						double unlockMinutes = tmpSPItemData["time"].AsDouble;
						
						string spWorldTimeKey = GlobalData.spWorldTimeKey + i.ToString();
						string tmpString = PlayerPrefs.GetString(spWorldTimeKey);
						// The first time a world is seen, its start time is back-dated by
						// unlockMinutes, so its first stage counts as available immediately.
						if(string.IsNullOrEmpty(tmpString)){
							DateTime tmpStart = DateTime.Now.AddMinutes(-unlockMinutes);
							PlayerPrefs.SetString(spWorldTimeKey,tmpStart.ToBinary().ToString());
							spEnableCount ++;
						}
						else{
							DateTime tmpStart = DateTime.FromBinary(Convert.ToInt64(tmpString));
							if(DateTime.Compare(now,tmpStart.AddMinutes(unlockMinutes)) >= 0){
								spEnableCount ++;
							}
							else{
								//Not enable
							}
						}
					}
				}
			}
		}
		
		// The badge shows the count whenever it is positive. Its pop animation plays only when the
		// count exceeds the previous highest value.
		if(spEnableCount > 0){
			spCountBGImage.gameObject.SetActive(true);
			spCountLabel.text = spEnableCount.ToString();
			if(oldSpEnableCount < spEnableCount){
				oldSpEnableCount = spEnableCount;
				
				Animator tmpAnimator = spCountBGImage.GetComponent<Animator>();
				if(tmpAnimator != null){
					tmpAnimator.Play("popSPCountBG");
				}
			}
		}
		else{
			spCountBGImage.gameObject.SetActive(false);
			spCountLabel.text = @"0";
		}
	}
	
	//Stamina Area
	void checkStaminaTime(){
		// Below the maximum, whole intervals elapsed since sStartTime each add one point. At or
		// above it, the timer label is hidden and staminaFull is set.
		if(myStamina < maxStamina){
			leftTimeLabel.gameObject.SetActive(true);
			
			DateTime now = DateTime.Now;
			
			if(DateTime.Compare(now,sStartTime.AddMinutes(GlobalData.staminaIntervalMin)) >= 0){
				TimeSpan diff = now.Subtract(sStartTime);
				
				double totalMinute = diff.TotalMinutes;
				// The minutes are truncated before dividing. With a 5-minute interval and 12.5
				// minutes elapsed, 12/5 gives 2 points.
				int plusCount = (int)totalMinute / (int)GlobalData.staminaIntervalMin;
				if(plusCount > 0){
					myStamina += plusCount;
					// Natural regeneration is capped at the maximum. Reaching exactly the maximum
					// sets staminaFull on the next check instead.
					if(myStamina > maxStamina){
						myStamina = maxStamina;
						leftTimeLabel.gameObject.SetActive(false);
						staminaFull = true;
					}
					PlayerPrefs.SetInt(GlobalData.myStaminaKey,myStamina);
					
					double diffTotalSecond = diff.TotalSeconds;
					// Keeps the partial interval. In the example above, 750 - 2*5*60 leaves 150 s,
					// and the anchor moves to now minus 150 s, so the next point is due after
					// another 150 s.
					double remainSec = diffTotalSecond - (plusCount * GlobalData.staminaIntervalMin * 60);
					
					sStartTime = now.AddSeconds(-remainSec);
					PlayerPrefs.SetString(GlobalData.staminaTimeKey,sStartTime.ToBinary().ToString());
					
					PlayerPrefs.Save();
				}
			}
			else{
				TimeSpan timeDiff = sStartTime.AddMinutes(GlobalData.staminaIntervalMin).Subtract(now);
				
				if(timeDiff.Hours > 0){
					string showTime = string.Format("{0:D1}:{1:D2}:{2:D2}",timeDiff.Hours,timeDiff.Minutes,timeDiff.Seconds);
					leftTimeLabel.text = showTime;
				}
				else{
					string showTime = string.Format("{0:D2}:{1:D2}",timeDiff.Minutes,timeDiff.Seconds);
					leftTimeLabel.text = showTime;
				}
			}
		}
		else{
			leftTimeLabel.gameObject.SetActive(false);
			staminaFull = true;
		}
		
		sutaminaLabel.text = myStamina + @"/" + maxStamina;
		
		// Stamina can exceed the maximum after usedBallToStamina, so the fill fraction is clamped
		// to 0..1.
		float showBar = (float)myStamina / (float)maxStamina;
		if(showBar > 1f){
			showBar = 1f;
		}
		else if(showBar < 0f){
			showBar = 0f;
		}
		staminaStatusBar.fillAmount = showBar;
	}
	
	/// <summary>
	/// Refreshes every top-bar value at once; called from Start and usable after purchases or
	/// rewards.
	/// </summary>
	public void reloadUI(){
		int ballCount = SaveLoad.Instance.UnusedLeafNumber;
		ballCountLabel.text = ballCount.ToString();
		
		checkSPCount();
		
		//Stamina Area
		checkStaminaTime();
		
		if(!giftReady){
			checkGiftTime();
		}
	}
	
	public void onClickSettingButton(){
		GameObject tmpGo = (GameObject)Instantiate(settingViewPre);
		tmpGo.transform.SetParent(topFunctionCanvas.transform,false);
	}
	
	public void onClickHelpButton(){
		// Uses the older Application.LoadLevel API to switch scenes directly, with no loading
		// view.
		Application.LoadLevel("HelpScene");
	}
	
	public void onClickCharacterButton(){
		GameObject tmpGo = (GameObject)GameObject.Instantiate(beeLoadingViewPre);
		tmpGo.transform.SetParent(loadingCanvas.transform,false);
		// The loading view is given the target scene and plays its animation, which handles the
		// scene switch.
		SampleLoadingViewCtrl tmpCtrl = tmpGo.GetComponent<SampleLoadingViewCtrl>();
		if(tmpCtrl){
			tmpCtrl.sceneName = "NiaCharSelection";
			tmpCtrl.playAnimation("sampleLoadingPanel2");
		}
	}
	
	//For SP field
	public void onClickSpecialButton(){
		GameObject tmpGo = (GameObject)Instantiate(spViewPre);
		tmpGo.transform.SetParent(topFunctionCanvas.transform,false);
		
		// The first visit to the SP view also shows an explanation panel above it. Closing it
		// clears FirstSP.
		if(SaveLoad.Instance.FirstSP){
			GameObject tmpMsgPanel = (GameObject)Instantiate(messagePanelPre);
			tmpMsgPanel.transform.SetParent(SuperTopFunctionCanvas.transform,false);
			MessagePanelCtrl tmpCtrl = tmpMsgPanel.GetComponent<MessagePanelCtrl>();
			if(tmpCtrl != null){
				tmpCtrl.setMsgThenPopPanel(LTLocalization.GetText("FirstSPMsg"),LTLocalization.GetText("FirstSPTitle"));
				tmpCtrl.onFinished = closeSPMsgPanel;
			}
		}
	}
	
	
	void closeSPMsgPanel(){
		SaveLoad.Instance.FirstSP = false;
		SaveLoad.Instance.save();
	}
	
	/// <summary>
	/// Stores the chosen world, then lets the black mask finish its show animation before
	/// setStageList swaps the world. Without the mask component, the swap happens at once.
	/// </summary>
	public void willChangeSP(int spIdx){
		spIndex = spIdx;
		
		SuperBlackPanelCtrl tmpScript = superBlackPanel.GetComponent<SuperBlackPanelCtrl>();
		if(tmpScript){
			tmpScript.showFinishAction = setStageList;
			tmpScript.showSelf();
		}
		else{
			setStageList();
		}
	}
	
	/// <summary>
	/// Loads the selected world. For an SP world it hides the go-to-SP button, shows that world's
	/// icon and applies its background colour plus a fixed tint. For -1 it restores the button and
	/// white colours. It ends by hiding the mask that willChangeSP showed.
	/// </summary>
	void setStageList(){
		stageListCtrl.loadWorld(spIndex);
		
		if(spIndex >= 0){
			gotoSPButtonObj.SetActive(false);
			spIconObj.SetActive(true);
			
			string path = "Data/SP";
			
			TextAsset tmpData = Resources.Load(path) as TextAsset;
			if (tmpData != null){
				JSONNode tmpArray = JSON.Parse(tmpData.text);
				int tmpCount = tmpArray.Count;
				if(spIndex < tmpCount){
					JSONNode tmpNode = tmpArray[spIndex];
					
					string tmpIconName = (string)tmpNode["icon"];
					string iconPath = "UI/Buttons/" + tmpIconName;
					Sprite tmpSprite = Resources.Load<Sprite>(iconPath);
					if(tmpSprite != null){
						spIconImage.sprite = tmpSprite;
					}
					
					// The JSON holds 0-255 channel values. When all three are below 0.01 after
					// scaling, which includes a missing or all-zero colour, white is used instead.
					float tBgR = tmpNode["BgR"].AsFloat / 255f;
					float tBgG = tmpNode["BgG"].AsFloat / 255f;
					float tBgB = tmpNode["BgB"].AsFloat / 255f;
					
					if(tBgR < 0.01f && tBgG < 0.01f && tBgB < 0.01f){
						tBgR = 1f;
						tBgG = 1f;
						tBgB = 1f;
					}
					
					spBGImage.color = new Color(tBgR,tBgG,tBgB,1f);
				}
			}
			
			//Set SP world color.
			cloudImg.color = new Color(0.99215686f,0.5294118f,1f,1f);
			bgImage.color = new Color(0.99215686f,0.5294118f,1f,1f);
			
		}
		else{
			gotoSPButtonObj.SetActive(canShowSPIcon);
			spIconObj.SetActive(false);
			
			//Set default color.
			cloudImg.color = new Color(1f,1f,1f,1f);
			bgImage.color = new Color(1f,1f,1f,1f);
		}
		
		//Hide black mask
		SuperBlackPanelCtrl tmpScript = superBlackPanel.GetComponent<SuperBlackPanelCtrl>();
		if(tmpScript){
			tmpScript.hideSelf();
		}
	}
	
	/// <summary>
	/// This flag blocks repeated taps while a panel is open. This class never sets it back to true;
	/// the flag is public.
	/// </summary>
	public void clickAddStaminaButton(){
		if(!enableStaminaAndTamaAction){
			return;
		}
		enableStaminaAndTamaAction = false;
		
		GameObject tmpGo = (GameObject)Instantiate(staminaNotEnoughPanelPre);
		StaminaNotEnoughCtrl tmpCtrl = tmpGo.GetComponent<StaminaNotEnoughCtrl>();
		if(tmpCtrl){
			// isPlusMaxStamina selects the panel mode that raises the maximum, unlike
			// popNotEnoughStamina, which refills.
			tmpCtrl.isPlusMaxStamina = true;
		}
		
		tmpGo.transform.SetParent(topFunctionCanvas.transform,false);
	}

	public void clickAddBallsButton(){
		if(!enableStaminaAndTamaAction){
			return;
		}
		enableStaminaAndTamaAction = false;
		
		RectTransform tmpRect = (RectTransform)Instantiate(IAPPanelPrefab);
		tmpRect.SetParent(SuperTopFunctionCanvas.transform,false);

		CanvasGroup tmpCanvasGroup = tmpRect.GetComponent<CanvasGroup>();
		// The IAP panel starts fully transparent before popIPAList is called to display the list.
		tmpCanvasGroup.alpha = 0;
		IAPPanelViewCtrl tmpCtrl = tmpRect.GetComponent<IAPPanelViewCtrl>();
		tmpCtrl.popIPAList();
	}
	
	public void popNotEnoughStamina(){
		GameObject tmpGo = (GameObject)Instantiate(staminaNotEnoughPanelPre);
		StaminaNotEnoughCtrl tmpCtrl = tmpGo.GetComponent<StaminaNotEnoughCtrl>();
		if(tmpCtrl){
			tmpCtrl.isPlusMaxStamina = false;
		}
		
		tmpGo.transform.SetParent(topFunctionCanvas.transform,false);
	}
	
	public void gotBall(int ballPlus){
		int ballCount = SaveLoad.Instance.UnusedLeafNumber;
		ballCount += ballPlus;
		ballCountLabel.text = ballCount.ToString();
		
		SaveLoad.Instance.UnusedLeafNumber = ballCount;
		SaveLoad.Instance.save();
	}
	
	
	/// <summary>
	/// With isPlusStamina true, the bonus grows by staminaPlusCount, the maximum is recomputed, and
	/// current stamina is raised to the new maximum. Otherwise a full maxStamina is added on top,
	/// so 3/10 becomes 13/10. Both paths spend the balls and mark stamina full.
	/// </summary>
	public void usedBallToStamina(bool isPlusStamina,int needBalls){
		if(isPlusStamina){
			int plusStamina = PlayerPrefs.GetInt(GlobalData.plusStaminaKey);
			plusStamina += GlobalData.staminaPlusCount;
			PlayerPrefs.SetInt(GlobalData.plusStaminaKey,plusStamina);
			maxStamina = GlobalData.defMaxSutamina + plusStamina;
			
			if(myStamina < maxStamina){
				myStamina = maxStamina;
				PlayerPrefs.SetInt(GlobalData.myStaminaKey, myStamina);
			}
			
			usedBalls(needBalls);
			
			GlobalData.resetPlusMaxNeedBalls();
		}
		else{//Stamina is not full
			myStamina += maxStamina;
			PlayerPrefs.SetInt(GlobalData.myStaminaKey, myStamina);
			usedBalls(needBalls);
		}
		PlayerPrefs.Save();
		leftTimeLabel.gameObject.SetActive(false);
		staminaFull = true;
	}
	
	public void popPlusStaminaByUnlockCat(){
		GameObject tmpGo = (GameObject)Instantiate(StaminaUpPanelPre);
		tmpGo.transform.SetParent(topFunctionCanvas.transform,false);
		StaminaUpPanelCtrl tmpCtrl = tmpGo.GetComponent<StaminaUpPanelCtrl>();
		if(tmpCtrl){
			tmpCtrl.showPanel();
		}
	}
	
	/// <summary>
	/// Raises the maximum permanently but leaves current stamina unchanged, so regeneration resumes
	/// on the next check.
	/// </summary>
	public void plusStaminaByUnlockCat(){
		int plusStamina = PlayerPrefs.GetInt(GlobalData.plusStaminaKey);
		plusStamina += GlobalData.unlockCatPlusStamina;
		maxStamina = GlobalData.defMaxSutamina + plusStamina;
		PlayerPrefs.SetInt(GlobalData.plusStaminaKey,plusStamina);
		
		PlayerPrefs.Save();
	}
	
	public void usedBallToSpeedStage(int ballCount){
		// Plays the ball area animation on the object named "BallArea", then deducts the balls.
		GameObject ballAreaObj = GameObject.Find("BallArea");
		Animator ballAreaAnimator = ballAreaObj.GetComponent<Animator>();
		if(ballAreaAnimator != null){
			ballAreaAnimator.Play("BallAreaAniCtrl");
		}
		else{
		}
		
		usedBalls(ballCount);
	}
	
	/// <summary>
	/// Subtracts from the saved ball count, updates the label and saves at once.
	/// </summary>
	void usedBalls(int ballCount){
		int myBallCount = SaveLoad.Instance.UnusedLeafNumber;
		myBallCount -= ballCount;
		
		ballCountLabel.text = myBallCount.ToString();
		
		SaveLoad.Instance.UnusedLeafNumber = myBallCount;
		SaveLoad.Instance.save();
	}

	/// <summary>
	/// A non-empty didGotCatNameKey means a character was just obtained. The per-character
	/// "&lt;name&gt;jump" key limits the reveal to once. The name key is deleted either way so this
	/// does not repeat.
	/// </summary>
	void checkGotCharacter(){
		string charName = PlayerPrefs.GetString(GlobalData.didGotCatNameKey);
		
		if(! charName.Equals(string.Empty)){
			string charJumped = charName + "jump";
			int value = PlayerPrefs.GetInt(charJumped);
			
			if(value < 1){
				PlayerPrefs.SetInt(charJumped,1);
				
				GameObject starsVFX = Instantiate(
					Resources.Load("prefab/dropItem/DropCapStar")
				) as GameObject;
				starsVFX.transform.SetParent(cloudCanvasObj.transform,false);
				
				//For showing new cat.
				gotCharCtrlCanvases(false);
				superBlackPanel.SetActive(false);

				GameObject gotCatPrefab = (GameObject)Resources.Load("prefab/UI/GetCharCanvas",typeof(GameObject));
				GameObject gotCatView = (GameObject)Instantiate(gotCatPrefab,Vector3.zero,Quaternion.identity);
				GotCharacterCtrl tmpCtrl = gotCatView.GetComponent<GotCharacterCtrl>();
				if(tmpCtrl){
					tmpCtrl.showCharName = charName;
					tmpCtrl.showCanvas();
				}
				else{
				}
			}
			
			PlayerPrefs.DeleteKey(GlobalData.didGotCatNameKey);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Called when the reveal ends: restores the canvases and sends a star effect toward the object
	/// named "Cap". On the first cat, the door message follows after 1 s, and its close leads to
	/// the stamina-up panel. Otherwise the stamina-up panel opens immediately.
	/// </summary>
	public void showCharacterCompleted(Vector2 fromPosition){
		gotCharCtrlCanvases(true);
		
		GameObject camStarsVFX = Instantiate(
			Resources.Load("prefab/dropItem/DropCapStar")
		) as GameObject;
		
		if(camStarsVFX != null){
			DropCatStar vfxCtrl = camStarsVFX.GetComponent<DropCatStar>();
			if(vfxCtrl != null){
				vfxCtrl.targetObjName = "Cap";
				camStarsVFX.transform.SetParent(loadingCanvas.transform,false);
			}
			else{
			}
		}
		
		
		if(SaveLoad.Instance.FirstGotCat){
			Invoke("popCatHomeDoorMsg",1f);
		}
		else{
			popPlusStaminaByUnlockCat();
		}
	}
	
	void gotCharCtrlCanvases(bool isShowCanvas){
		functionMenuCanvasObj.SetActive(isShowCanvas);
		if(adsBarCanvasObj != null){
			adsBarCanvasObj.SetActive(isShowCanvas);
		}
		characterRoot.SetActive(isShowCanvas);
		
		ScrollMaskObj.SetActive(isShowCanvas);
		SuperTopFunctionCanvas.SetActive(isShowCanvas);
		TopFunctionCanvas.SetActive(isShowCanvas);
		
		cloudCanvasObj.SetActive(isShowCanvas);
	}
	
	/// <summary>
	/// Places the character at its start position, shows it with its change button and asks
	/// NyaHomeShow to move it up to the shown position.
	/// </summary>
	public void upShowCat(){
		Vector3 tmpDefPos = new Vector3(-2.8f,-3.4f,0f);
		characterRoot.transform.position = tmpDefPos;
		characterRoot.SetActive(true);
		
		changeCButton.SetActive(true);
		NyaHomeShow tmpCat = characterRoot.GetComponent<NyaHomeShow>();
		if(tmpCat){
			tmpCat.willUpToShow(tmpDefPos,new Vector3(-2.8f,-1f,0f));
		}
	}
	
	void popCatHomeDoorMsg(){
		GameObject tmpGo = (GameObject)Instantiate(messagePanelPre);
		tmpGo.transform.SetParent(SuperTopFunctionCanvas.transform,false);
		MessagePanelCtrl tmpCtrl = tmpGo.GetComponent<MessagePanelCtrl>();
		if(tmpCtrl != null){
			tmpCtrl.setMsgThenPopPanel(LTLocalization.GetText("CatHomeDoorMsg"),LTLocalization.GetText("CatHomeDoorTitle"));
			tmpCtrl.onFinished = closeHomeDoorMsg;
		}
	}
	
	void closeHomeDoorMsg(){
		SaveLoad.Instance.FirstGotCat = false;
		SaveLoad.Instance.save();
		
		popPlusStaminaByUnlockCat();
	}
	
	//For SP area
	public void popFoundNewLand(JSONNode spInfo){
		GameObject tmpGo = (GameObject)Instantiate(FoundCatPanelPre);
		tmpGo.transform.SetParent(SuperTopFunctionCanvas.transform,false);
		FoundCatPanel tmpCtrl = tmpGo.GetComponent<FoundCatPanel>();
		if(tmpCtrl != null){
			tmpCtrl.popNewCat(spInfo);
		}
	}
	
	public void popFoundNewLands(int landCount){
		
	}
	
	public void completedfoundNewLand(){
		GameObject camStarsVFX = Instantiate(
			Resources.Load("prefab/dropItem/DropCapStar")
		) as GameObject;

		if(camStarsVFX != null){
			DropCatStar vfxCtrl = camStarsVFX.GetComponent<DropCatStar>();
			if(vfxCtrl != null){
				vfxCtrl.targetObjName = "specialButton";
				camStarsVFX.transform.SetParent(loadingCanvas.transform,false);
			}
		}
	}
}
