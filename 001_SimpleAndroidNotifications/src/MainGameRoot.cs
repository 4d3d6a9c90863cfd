/*
 * Runs one stage scene from load to exit. Awake builds the control prefab picked by the saved
 * setting and an ad banner canvas. Start restyles the scene when sceneStyle is 1, scatters
 * flowers, picks which Wood boxes and kettles get dropGiftIdx 1, and queues first-time guide
 * boards and a snapshot. During play, saveRedoStep keeps up to three snapshots of five controllers
 * in allSavePoint, and redoOneStep restores the newest one. Progress lives in PlayerPrefs and
 * SaveLoad.Instance. Finishing runs goToNextGame, then doGotoNextScene, then showFullAds, and
 * every exit path ends in loadStage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainGameRoot : MonoBehaviour {
	public MainGameUI gameUICon;

	[SerializeField] private GameObject redoPanelPre = null;
	[SerializeField] private GameObject AdsWideNativeBarPre = null;
	[SerializeField] private GameObject AdsNormalBarPre = null;
	/// <summary>
	/// Chosen in Awake by screen width. hideAdsBar and loadStage both look for a GamePlayAdsBar on
	/// it.
	/// </summary>
	private GameObject AdsBarCanvas;

	/// <summary>
	/// Indexed directly by SaveLoad.Instance.ControlSetting in Awake, so every stored setting value
	/// must be a valid index into this array.
	/// </summary>
	public GameObject[] gameControlPres;
	public GameObject loadingViewPanel;
	public GameObject loadingView;
	public ScoreBoard scoreDisplayController;
	public BrivirexMove nimaoCon;
	public JellySavePoint jellySaveCon;
	public SwitchSavePoint switchSaveCon;
	public ElevatorSavePoint elevatorSaveCon;
	/// <summary>
	/// playClearGame activates it and plays its Animation, so it must hold an object with an
	/// Animation component by then.
	/// </summary>
	[HideInInspector] public GameObject movieCam;
	public ParticleSystem[] goalParticles;
	public Image backgroundImg;

	/// <summary>
	/// Together with the next four tables, this holds the single snapshot taken by createSavePoint
	/// 0.5 s after Start, which returnSavePoint restores.
	/// </summary>
	private Hashtable nimaoSavePoint;
	private Hashtable jellySavePoint;
	private Hashtable switchSavePoint;
	private Hashtable scoreSavePoint;
	private Hashtable elevatorSavePoint;
	/// <summary>
	/// A list of Hashtables, each keyed by the five snapshot names used in saveRedoStep. The newest
	/// entry is last, and there are never more than three after saveRedoStep.
	/// </summary>
	private ArrayList allSavePoint;

	private AdInfo adInfo;
	/// <summary>
	/// The full-screen ad spot id from accessFullADs. showFullAds shows it, and the close handler
	/// acts only on events carrying this id.
	/// </summary>
	private string sid;
	private bool isInGoalPoint;
	/// <summary>
	/// Set only on the non-editor finish path. It lets a failed ad move the player to the map scene
	/// instead of stranding them on the finished stage.
	/// </summary>
	private bool gameCompleted;
	/// <summary>
	/// Set by the ready handler. showFullAds uses it to choose between showing the ad and leaving
	/// at once.
	/// </summary>
	private bool adIsReady;

	/// <summary>
	/// The guide currently shown. addFArrow reads it after the board closes, so each pop method
	/// sets it before calling popGuideBoard.
	/// </summary>
	private string currentGuideKey;
	/// <summary>
	/// The count handed to the redo panel as needBalls. Each saved step lowers it with a floor of
	/// 1, and each undo raises it by 1.
	/// </summary>
	private int redoTama = 1;
	/// <summary>
	/// Once any undo happens it stays true for the scene, and checkPerfect returns early from then
	/// on.
	/// </summary>
	private bool usedRedo;
	/// <summary>
	/// Makes the perfect text appear at most once per scene.
	/// </summary>
	private bool popedPerfect;
	/// <summary>
	/// Set only when the perfect text is the stage's first. goToNextGame then writes the "_pfk" key
	/// instead of the "_done" key.
	/// </summary>
	private bool willPerfect;
	/// <summary>
	/// Set by setGoalActivity when currentWorld is negative. It keeps showRedoBoard from reopening
	/// the redo board after the goal.
	/// </summary>
	private bool goalIsActive;
	
	/// <summary>
	/// The BaseController on the instantiated control prefab. hideControl, showControl and every
	/// scene exit path drive it.
	/// </summary>
	public BaseController gameControl {
		get;
		private set;
	}

	private void Awake() {
		Application.targetFrameRate = 60;
		// The OSX editor always uses the first prefab, whatever setting is saved.
		int controlSetting = SaveLoad.Instance.ControlSetting;
		if(Application.platform == RuntimePlatform.OSXEditor) {
			controlSetting = 0;
		}
		GameObject go = Instantiate(gameControlPres[controlSetting]) as GameObject;
		go.transform.SetParent(gameUICon.transform, false);
		// After SetParent the new control is the last child. Moving it two slots earlier keeps the
		// last two existing UI children drawn above it; with five children it goes from index 4 to
		// 2.
		go.transform.SetSiblingIndex(go.transform.GetSiblingIndex()-2);
		gameControl = go.GetComponent<BaseController>();

		loadingViewPanel.SetActive(false);
		loadingView.SetActive(false);

		// Widths above 1136 get the normal bar, so 1334 picks AdsNormalBarPre while exactly 1136
		// still gets the wide native bar.
		if(Screen.width > 1136) {
			AdsBarCanvas = Instantiate(AdsNormalBarPre) as GameObject;
			AdsBarCanvas.transform.SetParent(this.transform, false);
		} else {
			AdsBarCanvas = Instantiate(AdsWideNativeBarPre) as GameObject;
			AdsBarCanvas.transform.SetParent(this.transform, false);
		}
		// Instantiates a wood box explosion and a TamaBall under this object at local x = -100.
		// Their resources are then already loaded when gameplay first needs them.
		preLoad();
	}
	
	private void preLoad() {

		GameObject prefab = (GameObject)Resources.Load( "Particles/WoodBoxExplosion" , typeof(GameObject) );
		GameObject woodBoxExplosion = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
		woodBoxExplosion.transform.parent = this.transform;
		woodBoxExplosion.transform.localPosition = new Vector3(-100.0f , 0 , 0);
		
		prefab = (GameObject)Resources.Load( "prefab/dropItem/TamaBall" , typeof(GameObject) );
		GameObject tamaBallPre = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
		tamaBallPre.transform.parent = this.transform;
		tamaBallPre.transform.localPosition = new Vector3(-100.0f , 0 , 0);

		// The flag marks this copy as the preload instance rather than a gameplay drop.
		TamaBall tb = tamaBallPre.GetComponent<TamaBall>();
		if(tb) {
			tb.isPreObj = true;
		}
	}

	private void Start() {
		// A missing key reads as 0. Style 1 swaps models and materials and gets its own flower
		// set, and 0 uses the default flowers.
		int sceneStyle = PlayerPrefs.GetInt(GlobalData.currentSceneStyleKey);
		if(sceneStyle == 1) {
			changeParts();
		}

		addFlowers(sceneStyle);
		setTamaBalls(sceneStyle);

		// Must exist before saveRedoStep, popRedoPanel or redoOneStep run. Those methods index it
		// without a null check.
		allSavePoint = new ArrayList();
		// Invoke calls the method by its name, so renaming createSavePoint silently stops the
		// delayed snapshot. The 0.5 s delay lets other objects finish their own setup first.
		Invoke("createSavePoint" , 0.5f);

		// At most one guide from this chain is queued. The jelly guide wins first, then the Tsubo
		// guide if any switch child has "kettle" in its name, then the redo guide once
		// "secondTrainCompleted" is 1.
		bool firstJelly = SaveLoad.Instance.FirstRuleJelly;
		if(firstJelly) {
			Invoke("popFirstJellyMsg" , 0.5f);
		} else {
			bool firstSwitch = SaveLoad.Instance.FirstRuleTsubo;
			if(firstSwitch) {
				bool haveKettle = false;
				GameObject switchs = switchSaveCon.gameObject;
				foreach(Transform ori in switchs.transform) {
					if(ori.name.Contains("kettle")) {
						haveKettle = true;
					}
				}
				if(haveKettle) {
					Invoke("popFirstTsuboMsg" , 0.5f);
				}
			} else {
				int level2 = PlayerPrefs.GetInt("secondTrainCompleted");
				if(level2 == 1) {
					bool firstRedo = SaveLoad.Instance.FirstRedo;
					if(firstRedo) {
						Invoke("popFirstRedoMsg" , 0.5f);
					}
				}
			}
		}

		// The SP guide is checked separately from the chain above and can be queued for the same
		// 0.5 s. Each pop overwrites currentGuideKey, which the guide callback reads later.
		int currentWorld = PlayerPrefs.GetInt(GlobalData.currentWorldKey);
		if(currentWorld < 0) {
			
		} else {
			bool firstSP = SaveLoad.Instance.FirstRuleSP;
			if(firstSP) {
				Invoke("popFirstRuleSPMsg" , 0.5f);
			}
			
		}


		GameObject notifyPrefab = (GameObject)Resources.Load("UI/NotificationManager", typeof(GameObject));
		GameObject notiCanvas = Instantiate(notifyPrefab, Vector3.zero, Quaternion.identity) as GameObject;


		accessFullADs();
	}

	/// <summary>
	/// Only "FirstRuleCheese" is handled. Any other key does nothing, and the board pops only while
	/// SaveLoad.Instance.FirstRuleCheese is true.
	/// </summary>
	public void popGuide(string guideKey) {
		if(guideKey.Equals("FirstRuleCheese")) {
			bool isFirstCheese = SaveLoad.Instance.FirstRuleCheese;
			if(isFirstCheese) {
				popFirstCheeseMsg();
			}
		}
	}

	private void popFirstJellyMsg() {
		currentGuideKey = "FirstRuleJelly";
		// popGuideBoard receives the callback to run when the board closes. Here addFArrow
		// restores control and places the arrow, and hideControl freezes input while the board is
		// up.
		gameUICon.popGuideBoard(currentGuideKey , addFArrow);
		hideControl();
	}
	public void willPopFirstStarMsg() {
		Invoke("popFirstStarMsg" , 0.2f);
	}
	private void popFirstStarMsg() {
		currentGuideKey = "FirstRuleStar";
		gameUICon.popGuideBoard(currentGuideKey , addFArrow);
		hideControl();
	}

	public void willPopFirstGoalMsg() {
		Invoke("popFirstGoalMsg" , 0.2f);
	}
	private void popFirstGoalMsg() {
		currentGuideKey = "FirstRuleGoal";
		gameUICon.popGuideBoard(currentGuideKey , addFArrow);
		hideControl();
	}

	public void willPopFirstRedoMsg() {
		Invoke("popFirstRedoMsg" , 0.2f);
	}
	private void popFirstRedoMsg() {
		currentGuideKey = "FirstRedo";
		// This guide does not use addFArrow. Its callback, showRedoBoard, opens the redo board
		// unless the goal is already active.
		gameUICon.popGuideBoard(currentGuideKey , showRedoBoard);
		hideControl();
	}
	private void popFirstTsuboMsg() {
		currentGuideKey = "FirstRuleTsubo";
		gameUICon.popGuideBoard(currentGuideKey , addFArrow);
		hideControl();
	}

	private void popFirstCheeseMsg() {
		currentGuideKey = "FirstRuleCheese";
		gameUICon.popGuideBoard(currentGuideKey , addFArrow);
		hideControl();
	}

	/// <summary>
	/// Control comes back before the board shows. Once setGoalActivity has set goalIsActive, the
	/// board stays hidden.
	/// </summary>
	private void showRedoBoard() {
		showControl(false);
		
		if(!goalIsActive) {
			gameUICon.redoBoard.SetActive(true);
		}
	}

	private void popFirstRuleSPMsg() {
		currentGuideKey = "FirstRuleSP";
		gameUICon.popGuideBoard(currentGuideKey , addFArrow);
		hideControl();
	}

	private void firstRuleSPCompleted() {
		showControl(false);
	}

	/// <summary>
	/// Puts one guideArrow prefab on the first object whose guideKey equals currentGuideKey and
	/// sets its showedGuide. The search stops at the first match, so a second object with the same
	/// key gets no arrow.
	/// </summary>
	private void addFArrow() {
		showControl(false);

		// Goal and Tsubo guides search the children of the switch root. Every other key searches
		// the jelly root, looking only at children with "Jelly" in their name.
		if(currentGuideKey.Equals("FirstRuleGoal") || currentGuideKey.Equals("FirstRuleTsubo")) {
			GameObject switchs = switchSaveCon.gameObject;
			foreach(Transform ori in switchs.transform) {
				if(ori.name.Contains("goalBox")) {
					GoalBox gb = ori.gameObject.GetComponent<GoalBox>();
					if(gb != null) {
						string gk = gb.guideKey;
						if(gk.Equals(currentGuideKey)) {
							GameObject prefab = (GameObject)Resources.Load( "prefab/ucModels/guideArrow" , typeof(GameObject) );
							GameObject guideArrow = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
							guideArrow.name = prefab.name;
							guideArrow.transform.parent = ori;
							// The goal box arrow sits half a square above it, the kettle arrow one
							// full square up, and the jelly arrow at the jelly's own position.
							guideArrow.transform.position = ori.position+Vector3.up*GlobalData.SQUARE_SIZE/2.0f;
							gb.showedGuide = true;
							break;
						}
					}
				} else if(ori.name.Contains("kettle")) {
					Kettle ke = ori.gameObject.GetComponent<Kettle>();
					if(ke != null) {
						string gk = ke.guideKey;
						if(gk.Equals(currentGuideKey)) {
							GameObject prefab = (GameObject)Resources.Load( "prefab/ucModels/guideArrow" , typeof(GameObject) );
							GameObject guideArrow = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
							guideArrow.name = prefab.name;
							guideArrow.transform.parent = ori;
							guideArrow.transform.position = ori.position+Vector3.up*GlobalData.SQUARE_SIZE;
							ke.showedGuide = true;
							break;
						}
					}
				}
			}
		} else {
			GameObject jellys = jellySaveCon.gameObject;
			foreach(Transform ori in jellys.transform) {
				if(ori.name.Contains("Jelly")) {
					Jelly jy = ori.gameObject.GetComponent<Jelly>();
					if(jy != null) {
						string gk = jy.guideKey;
						if(gk.Equals(currentGuideKey)) {
							GameObject prefab = (GameObject)Resources.Load( "prefab/ucModels/guideArrow" , typeof(GameObject) );
							GameObject guideArrow = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
							guideArrow.name = prefab.name;
							guideArrow.transform.parent = ori;
							guideArrow.transform.position = ori.position;
							jy.showedGuide = true;
							break;
						}
					}
				}
			}
		}

		// These guides also reveal the UI board they explain, which stays hidden until the guide
		// closes.
		if(currentGuideKey.Equals("FirstRuleStar")) {
			gameUICon.starBoard.gameObject.SetActive(true);
		} else if(currentGuideKey.Equals("FirstRuleTsubo")) {
			gameUICon.tamaBoard.SetActive(true);
		}
	}

	public void hitJelly() {
		gameUICon.hitJelly();
	}
	
	void Update() {
		
	}

	/// <summary>
	/// Starts the camera goal move found through Camera.main and freezes control. The redo board is
	/// shut and locked only when currentWorld is negative.
	/// </summary>
	public void setGoalActivity() {
		Camera mainCam = Camera.main;
		MainGameCamera mgCam = mainCam.gameObject.GetComponent<MainGameCamera>();
		mgCam.onGoal();
		
		hideControl();
		
		int currentWorld = PlayerPrefs.GetInt(GlobalData.currentWorldKey);
		if(currentWorld < 0) {
			goalIsActive = true;
			gameUICon.redoBoard.SetActive(false);
		}
	}

	/// <summary>
	/// When the goal was reached, the next stage is unlocked only if it is past the stored one. For
	/// example, current stage 3 with stored unlock 3 writes 4, while a stored 5 is left as it is.
	/// </summary>
	public void loadStage(string stageName) {
		if(isInGoalPoint) {
			int currentWorld = PlayerPrefs.GetInt(GlobalData.currentWorldKey);

			string worldStageKey = GlobalData.stageUnlockKeyF+currentWorld;
			int lastUnlockStage = PlayerPrefs.GetInt(worldStageKey);
			int currentStage = PlayerPrefs.GetInt(GlobalData.currentStageKey);
			currentStage++;
			if(lastUnlockStage < currentStage) {
				if(currentWorld < 0) {
					PlayerPrefs.SetInt(worldStageKey , currentStage);
				} else {
					PlayerPrefs.SetInt(worldStageKey , currentStage);
				}
				PlayerPrefs.Save();
			}
		}

		// The banner stops and the ad observer is removed before the scene changes, so no ad
		// callbacks reach this object while it is being unloaded.
		GamePlayAdsBar adCon = AdsBarCanvas.GetComponent<GamePlayAdsBar>();
		if(adCon != null) {
			adCon.stopBanner();
		}
		IMobileSdkAdsUnityPlugin.removeObserver(gameObject.name);
		IMobileSdkAdsUnityPlugin.stop();
		loadingView.SetActive(true);
		// The loading view is activated first and then told which scene to load. It reads
		// sceneName after this method returns.
		loadingView.GetComponent<LoadingView>().sceneName = stageName;
	}

	/// <summary>
	/// Clearing the cat name keys drops any pending reward before going to the map. isInGoalPoint
	/// stays as it was, so unlocking depends on an earlier goToNextGame.
	/// </summary>
	public void returnToMainMenu() {
		hideAdsBar();
		loadingViewPanel.SetActive(true);
		
		gameControl.gameObject.SetActive(false);
		PlayerPrefs.DeleteKey(GlobalData.willGetCatNameKey);
		PlayerPrefs.DeleteKey(GlobalData.didGotCatNameKey);
		PlayerPrefs.Save();
		loadStage("NiaStageLandMap");
	}
	
	/// <summary>
	/// Sets isInGoalPoint for loadStage and writes stage results: "_pfk" when a first perfect was
	/// marked, otherwise "_done". Either is written only if "_pfk" is still below 1, so a stage
	/// that is already perfect keeps its record.
	/// </summary>
	public void goToNextGame(bool isGoal) {
		isInGoalPoint = isGoal;
		if(isGoal) {
			GameObject scoreBoardObj = GameObject.Find("scoreBoard");
			ScoreBoard sb = scoreBoardObj.GetComponent<ScoreBoard>();
			if(sb != null) {
				sb.saveTamaBall();
			}

			string pfkKey = Application.loadedLevelName+"_pfk";
			int pfkCount = PlayerPrefs.GetInt(pfkKey);
			if(pfkCount < 1) {
				if(willPerfect) {
					PlayerPrefs.SetInt(pfkKey , 1);
				} else {
					string doneKey = Application.loadedLevelName+"_done";
					PlayerPrefs.SetInt(doneKey , 1);
				}
			}

			string currentStageName = Application.loadedLevelName;
			// These two scene names record their completion once. "secondTrainCompleted" later
			// decides in Start whether the redo guide may show.
			if(currentStageName.Equals("testSceneB")) {
				int st2Com = PlayerPrefs.GetInt("secondTrainCompleted");
				if(st2Com < 1) {
					PlayerPrefs.SetInt("secondTrainCompleted" , 1);
				}
			} else if(currentStageName.Equals("testSceneC")) {
				int st3Com = PlayerPrefs.GetInt("thirdTrainCompleted");
				if(st3Com < 1) {
					PlayerPrefs.SetInt("thirdTrainCompleted" , 1);
				}
			}
		}

		// Cat name keys survive only for a goal on the last stage in style 1, where the pending
		// name is copied into the got key. Every other exit deletes both keys.
		int lastStage = PlayerPrefs.GetInt(GlobalData.lastStageKey);
		if(isGoal && lastStage == 1) {
			int sceneStyle = PlayerPrefs.GetInt(GlobalData.currentSceneStyleKey);
			if(sceneStyle == 1) {
				string c = PlayerPrefs.GetString(GlobalData.willGetCatNameKey);
				PlayerPrefs.SetString(GlobalData.didGotCatNameKey , c);
			} else {
				if (SaveLoad.Instance.EndGame) {
                    PlayerPrefs.SetInt(GlobalData.completeKey, 1);
                } else {
				}
			}
		} else {
			PlayerPrefs.DeleteKey(GlobalData.willGetCatNameKey);
			PlayerPrefs.DeleteKey(GlobalData.didGotCatNameKey);
		}

		PlayerPrefs.Save();
		
		doGotoNextScene();
	}

	/// <summary>
	/// Sets the static stage clear flag and hides control. In the OSX editor it skips ads and loads
	/// the map directly; elsewhere the full-screen ad path decides when to leave.
	/// </summary>
	private void doGotoNextScene() {
		GlobalData.playStageClear = true;
		loadingViewPanel.SetActive(true);
		gameControl.gameObject.SetActive(false);
		if(Application.platform ==RuntimePlatform.OSXEditor) {
			hideAdsBar();
			loadStage("NiaStageLandMap");
		} else {
			gameCompleted = true;
			showFullAds();
		}
	}

	private void hideAdsBar() {
		if(AdsBarCanvas) {
			GamePlayAdsBar adCon = AdsBarCanvas.GetComponent<GamePlayAdsBar>();
			if(adCon != null) {
				adCon.hideAds();
			}
		}
	}

	/// <summary>
	/// A coroutine, so it must be started with StartCoroutine. It plays the clear animation and the
	/// goal particles, waits one second, then swaps the main camera for movieCam and hides the game
	/// UI.
	/// </summary>
	public IEnumerator playClearGame() {
		nimaoCon.doClearGame();
		foreach(ParticleSystem ps in goalParticles) {
			ps.Play();
		}
		yield return new WaitForSeconds(1);
		Camera mainCamera = Camera.main;
		mainCamera.gameObject.SetActive(false);
		movieCam.SetActive(true);
		
		movieCam.GetComponent<Animation>().Play();
		gameUICon.gameObject.SetActive(false);
	}
	/// <summary>
	/// Goes to the "scene_end" scene through loadStage, which also stops ads and unlocks the next
	/// stage if isInGoalPoint is set.
	/// </summary>
	public void goToEndScene() {
		loadingViewPanel.SetActive(true);
		gameControl.gameObject.SetActive(false);
		loadStage("scene_end");
	}

	/// <summary>
	/// Sets disableMove and freezes direction but keeps the control object active. showControl
	/// undoes this.
	/// </summary>
	public void hideControl() {
		gameControl.disableMove = true;
		gameControl.freezeDir();
	}

	/// <summary>
	/// Freezes direction before enabling movement again, so a direction held earlier does not carry
	/// over. With isGoal true it also starts the get-card animation.
	/// </summary>
	public void showControl(bool isGoal) {
		gameControl.freezeDir();
		gameControl.disableMove = false;
		gameControl.gameObject.SetActive(true);
		if(isGoal) {
			gameUICon.willRunGetCardAni();
		}
	}

	/// <summary>
	/// Each controller returns its own Hashtable. The five results are kept only as the single
	/// snapshot that returnSavePoint uses.
	/// </summary>
	public void createSavePoint() {
		nimaoSavePoint = nimaoCon.createSavePoint();
		jellySavePoint = jellySaveCon.createSavePoint();
		switchSavePoint = switchSaveCon.createSavePoint();
		elevatorSavePoint = elevatorSaveCon.createSavePoint();
		scoreSavePoint = scoreDisplayController.createSavePoint();
	}

	public void returnSavePoint() {
		nimaoCon.returnSavePoint(nimaoSavePoint);
		jellySaveCon.returnSavePoint(jellySavePoint);
		switchSaveCon.returnSavePoint(switchSavePoint);
		elevatorSaveCon.returnSavePoint(elevatorSavePoint);
		scoreDisplayController.returnSavePoint(scoreSavePoint);
	}

	/// <summary>
	/// Takes a fresh snapshot of the same five controllers and appends it as the newest redo entry.
	/// </summary>
	public void saveRedoStep() {
		Hashtable nSavePoint = nimaoCon.createSavePoint();
		Hashtable jSavePoint = jellySaveCon.createSavePoint();
		Hashtable swSavePoint = switchSaveCon.createSavePoint();
		Hashtable eSavePoint = elevatorSaveCon.createSavePoint();
		Hashtable sSavePoint = scoreDisplayController.createSavePoint();

		Hashtable table = new Hashtable();
		table.Add("nimaoSavePoint" , nSavePoint);
		table.Add("jellySavePoint" , jSavePoint);
		table.Add("switchSavePoint" , swSavePoint);
		table.Add("elevatorSavePoint" , eSavePoint);
		table.Add("scoreSavePoint" , sSavePoint);

		allSavePoint.Add(table);
		// The list keeps its last three entries. With four entries, RemoveRange(0, 1) drops the
		// oldest, and the label shows 3.
		if(allSavePoint.Count > 0) {
			if(allSavePoint.Count > 3) {
				allSavePoint.RemoveRange(0 , allSavePoint.Count-3);
			}
			gameUICon.setRedoLabel(allSavePoint.Count);
		} else {
			gameUICon.setRedoLabel(0);
		}

		// redoTama never goes below 1. Starting at 1 it drops to 0 and is set back to 1; after two
		// undos it is 3, and the next step makes it 2.
		redoTama--;
		if(redoTama < 1) {
			redoTama = 1;
		}

		// Every saved step restarts the perfect check, so it only runs one second after the last
		// step.
		willCheckPerfect();
	}

	/// <summary>
	/// The panel is built only when there is a step to undo, and it is told how many balls the undo
	/// costs.
	/// </summary>
	public void popRedoPanel() {
		if(allSavePoint.Count > 0) {
			GameObject redoPanel = Instantiate(redoPanelPre);
			redoPanel.transform.SetParent(gameUICon.transform , false);
			RedoViewPanelCtrl rpc = redoPanel.GetComponent<RedoViewPanelCtrl>();
			rpc.needBalls = redoTama;
		}
	}

	/// <summary>
	/// Restores the five controllers from the newest entry, in the same order they were saved, then
	/// removes that entry. An empty list does nothing.
	/// </summary>
	public void redoOneStep() {
		if(allSavePoint.Count > 0) {
			int last = allSavePoint.Count-1;
			Hashtable oneTable = (Hashtable)allSavePoint[last];
			
			Hashtable nSavePoint = (Hashtable)oneTable["nimaoSavePoint"];
			nimaoCon.returnSavePoint(nSavePoint);
			Hashtable jSavePoint = (Hashtable)oneTable["jellySavePoint"];
			jellySaveCon.returnSavePoint(jSavePoint);
			Hashtable swSavePoint = (Hashtable)oneTable["switchSavePoint"];
			switchSaveCon.returnSavePoint(swSavePoint);
			Hashtable eSavePoint = (Hashtable)oneTable["elevatorSavePoint"];
			elevatorSaveCon.returnSavePoint(eSavePoint);
			Hashtable sSavePoint = (Hashtable)oneTable["scoreSavePoint"];
			scoreDisplayController.returnSavePoint(sSavePoint);

			allSavePoint.RemoveAt(last);
			
			if(allSavePoint.Count > 0) {
				gameUICon.setRedoLabel(allSavePoint.Count);
			} else {
				gameUICon.setRedoLabel(0);
			}
			// Undoing raises the cost of the next undo and disables perfect detection for the rest
			// of the scene.
			redoTama++;
			usedRedo = true;
		}
	}
	
	/// <summary>
	/// Runs only when currentWorld is negative. CancelInvoke followed by Invoke restarts the
	/// one-second timer, so rapid steps lead to a single check.
	/// </summary>
	public void willCheckPerfect() {
		int currentWorld = PlayerPrefs.GetInt(GlobalData.currentWorldKey);
		if(currentWorld < 0) {
			CancelInvoke("checkPerfect");
			Invoke("checkPerfect", 1);
		}
	}
	/// <summary>
	/// A stage counts as perfect when no Jelly remains under "boxes" other than cylinderButterJelly
	/// children or ones waiting for destroy, and no child named "kettle" remains under "switchs". A
	/// missing root counts as empty.
	/// </summary>
	private void checkPerfect() {
		if(usedRedo) {
			Debug.Log("have used redo");
			return;
		}
		
		if(popedPerfect) {
			return;
		}
		
		if(SaveLoad.Instance.FirstSPIcon) {
		}
		
		int perfect = 0;
		GameObject boxRoot = GameObject.Find("boxes");
		if(boxRoot != null && boxRoot.transform.childCount > 0) {
			foreach(Transform obj in boxRoot.transform) {
				if(!obj.name.Contains("cylinderButterJelly")) {
					Jelly jl = obj.gameObject.GetComponent<Jelly>();
					if(jl && !jl.waitingForDestroy) {
						perfect++;
						break;
					}
				}
			}
		}
		if(perfect == 0) {
			GameObject switchRoot = GameObject.Find("switchs");
			if(switchRoot != null && switchRoot.transform.childCount > 0) {
				foreach(Transform sw in switchRoot.transform) {
					if(sw.name.Contains("kettle")) {
						perfect++;
						break;
					}
				}
			}
		}
		
		// The perfect text goes first among the UI's children, so it is drawn behind the rest of
		// the UI.
		if(perfect == 0) {
			popedPerfect = true;
			GameObject perfectObj = (GameObject)Instantiate(Resources.Load("UI/PerfectText"));
			if(perfectObj != null) {
				perfectObj.transform.SetParent(gameUICon.transform , false);
				perfectObj.transform.SetAsFirstSibling();
			}
			PerfectCtrl pc = perfectObj.GetComponent<PerfectCtrl>();
			if(pc) {
				string pfkKey = Application.loadedLevelName+"_pfk";
				int pfkCount = PlayerPrefs.GetInt(pfkKey);
				// If the stage already has a "_pfk" value it is not a first perfect, and
				// willPerfect stays false.
				if(pfkCount > 0) {
					pc.isFirstPerfect = false;
				} else {
					pc.isFirstPerfect = true;
					willPerfect = true;
				}
			}
		} else {
		}
	}


	/// <summary>
	/// Each child of mainUI whose name contains "GrayScreenImage" either plays its dismiss
	/// animation or, with no Animator, is destroyed after one second. The step count then grows by
	/// GlobalData.addStep.
	/// </summary>
	public void addStep() {
		GameObject mainUI = GameObject.Find("mainUI");
		foreach(Transform ori in mainUI.transform) {
			if(ori.name.Contains("GrayScreenImage")) {
				Animator ani = ori.gameObject.GetComponent<Animator>();
				if(ani != null) {
					ani.Play("DismissGrayScreen");
				} else {
					Destroy(ori.gameObject , 1.0f);
				}
			}
		}

		gameUICon.addSteps(GlobalData.addStep);
	}

	/// <summary>
	/// Restyles the loaded scene for sceneStyle 1. It changes the light, the background sprite, the
	/// floor, water and waterfall materials, and swaps bridges, wind sticks and named stones or
	/// trees for other prefabs.
	/// </summary>
	private void changeParts() {
		nimaoCon.changeLight(0.4f , new Vector3(64.0f , 140.0f , 108.0f));

		if(backgroundImg != null) {
			Sprite bgImg = Resources.Load<Sprite>("Textures/ucBG");
			if(bgImg) {
				backgroundImg.sprite = bgImg;
			} else {
			}
		}

		GameObject floorRoot = GameObject.Find("floors");
		if(floorRoot != null) {
			List<GameObject> bridges = new List<GameObject>();
			Hashtable materialDic = new Hashtable();
			Material sI3 = Resources.Load("Materials/new_sixFaceBlock3") as Material;  
			materialDic.Add("sixFaceBlock3" , sI3);
            Material gD = Resources.Load("Materials/new_groundDown") as Material;  
			materialDic.Add("groundDown" , gD);
            Material fuj = Resources.Load("Materials/new_fuji") as Material;  
			materialDic.Add("fuji" , fuj);

			foreach(Transform block in floorRoot.transform) {
				MeshRenderer mr = block.gameObject.GetComponent<MeshRenderer>();
				Material curMat = mr.material;
				// Runtime material names carry an " (Instance)" suffix. Stripping it and all
				// spaces turns "sixFaceBlock3 (Instance)" into "sixFaceBlock3" for the lookup, and
				// a name that is not in the table reads null and keeps its material.
				string curName = curMat.name.Replace("(Instance)", string.Empty).Replace(" ", string.Empty);
				Material oldMat = (Material)materialDic[curName];
				if(oldMat) {
					mr.material = oldMat;
				}

				// Bridges are only collected here and replaced after the loop, so the floor
				// hierarchy does not change while it is being walked.
				if(block.name == "bridge1" || block.name == "bridge2") {
					bridges.Add(block.gameObject);
				}
				if(block.childCount > 0) {
					foreach(Transform ch in block) {
						if(ch.gameObject.name == "BlockLight") {
							Destroy(ch.gameObject);
							break;
						}
					}
				}
			}

			if(bridges.Count > 0) {
				GameObject prefab = (GameObject)Resources.Load( "prefab/ucModels/ucBridge" , typeof(GameObject) );
				// Each replacement takes the old bridge's position and parent with no rotation.
				// Destroy takes effect at the end of the frame.
				for(int i = bridges.Count-1 ; i > -1 ; i--) {
					GameObject bri = bridges[i];
					GameObject newBridge = (GameObject)Instantiate(prefab, bri.transform.position, Quaternion.identity);
					newBridge.transform.parent = bri.transform.parent;
					Destroy(bri);
				}
			}
		}

		GameObject waterRoot = GameObject.Find("water");
		if(waterRoot != null) {
			Material mh = Resources.Load("Materials/new_water") as Material;  
			foreach(Transform ori in waterRoot.transform) {
				MeshRenderer mr = ori.gameObject.GetComponent<MeshRenderer>();
				mr.material = mh;
			}
		}


		// Children named "waterfall" get the new material. "windStick" children are replaced with
		// the windStickSP prefab, keeping their scale and parent.
		GameObject windRoot = GameObject.Find("winds");
		if(windRoot && windRoot.transform.childCount > 0) {
			Material mh = Resources.Load("Materials/new_waterfall") as Material;  
			List<GameObject> windStickList = new List<GameObject>();
			foreach(Transform wd in windRoot.transform) {
				if(wd.gameObject.name.Contains("waterfall")) {
					MeshRenderer mr = wd.gameObject.GetComponent<MeshRenderer>();
					mr.material = mh;
				} else if(wd.gameObject.name.Contains("windStick")) {
					windStickList.Add(wd.gameObject);
				}
			}

			if(windStickList.Count > 0) {
				GameObject prefab = (GameObject)Resources.Load( "prefab/ucModels/windStickSP" , typeof(GameObject) );
				for(int i = windStickList.Count-1 ; i > -1 ; i--) {
					GameObject ws = windStickList[i];
					GameObject windStick = (GameObject)Instantiate(prefab, ws.transform.position, Quaternion.identity);
					windStick.transform.localScale = ws.transform.localScale;
					windStick.transform.parent = ws.transform.parent;
					Destroy(ws);
				}
			}
		}

		
		GameObject stoneRoot = GameObject.Find("stones");
		if(stoneRoot != null && stoneRoot.transform.childCount > 0) {
			GameObject tree01 = (GameObject)Resources.Load( "prefab/ucModels/tree5B" , typeof(GameObject) );
			GameObject tree02 = (GameObject)Resources.Load( "prefab/ucModels/ucTree5C" , typeof(GameObject) );
			GameObject tree03 = (GameObject)Resources.Load( "prefab/ucModels/ucTree5B" , typeof(GameObject) );
			GameObject tree04 = (GameObject)Resources.Load( "prefab/ucModels/tree5" , typeof(GameObject) );
			GameObject tree05 = (GameObject)Resources.Load( "prefab/ucModels/ucTree5" , typeof(GameObject) );
			GameObject tree06 = (GameObject)Resources.Load( "prefab/ucModels/ucKinoko4" , typeof(GameObject) );
			GameObject tree07 = (GameObject)Resources.Load( "prefab/ucModels/ucTree7" , typeof(GameObject) );
			GameObject tree08 = (GameObject)Resources.Load( "prefab/ucModels/ucKinoko0" , typeof(GameObject) );
			GameObject tree09 = (GameObject)Resources.Load( "prefab/ucModels/ucBlueDiamond" , typeof(GameObject) );
			GameObject tree10 = (GameObject)Resources.Load( "prefab/ucModels/ucRedDiamond" , typeof(GameObject) );
			GameObject tree11 = (GameObject)Resources.Load( "prefab/ucModels/tree8" , typeof(GameObject) );
			GameObject tree12 = (GameObject)Resources.Load( "prefab/ucModels/ucKinoko2" , typeof(GameObject) );
			
			List<GameObject> treeList = new List<GameObject>();
			foreach(Transform tr in stoneRoot.transform) {
				treeList.Add(tr.gameObject);
			}
			// Any child of the stones root is destroyed, whether or not its name matched. Names
			// with no branch are removed without a replacement.
			for(int i = treeList.Count-1 ; i > -1 ; i--) {
				GameObject obj = treeList[i];
				if(obj.name == "tree3") {
					GameObject newTr = (GameObject)Instantiate(tree01, obj.transform.position, Quaternion.identity);
					newTr.transform.parent = obj.transform.parent;
				} else if(obj.name == "BigMatsuTree") {
					GameObject newTr = (GameObject)Instantiate(tree02, obj.transform.position, Quaternion.identity);
					newTr.transform.parent = obj.transform.parent;
				} else if(obj.name == "tree2") {
					GameObject newTr = (GameObject)Instantiate(tree03, obj.transform.position, Quaternion.identity);
					newTr.transform.parent = obj.transform.parent;
				} else if(obj.name == "tree1") {
					GameObject newTr = (GameObject)Instantiate(tree04, obj.transform.position, Quaternion.identity);
					newTr.transform.parent = obj.transform.parent;
				} else if(obj.name == "tree9") {
					GameObject newTr = (GameObject)Instantiate(tree06, obj.transform.position, Quaternion.identity);
					newTr.transform.parent = obj.transform.parent;
				} else if(obj.name == "tree7") {
					GameObject newTr = (GameObject)Instantiate(tree07, obj.transform.position, Quaternion.identity);
					newTr.transform.parent = obj.transform.parent;
				} else if(obj.name == "tree10") {
					GameObject newTr = (GameObject)Instantiate(tree08, obj.transform.position, Quaternion.identity);
					newTr.transform.parent = obj.transform.parent;
				} else if(obj.name == "stone2") {
					GameObject newTr = (GameObject)Instantiate(tree09, obj.transform.position, Quaternion.identity);
					newTr.transform.parent = obj.transform.parent;
				} else if(obj.name == "tree21C") {
					GameObject newTr = (GameObject)Instantiate(tree11, obj.transform.position, Quaternion.identity);
					newTr.transform.parent = obj.transform.parent;
					// Range(0, 4) yields 0 to 3, so this tree faces 0, 90, 180 or 270 degrees.
					int rnd = UnityEngine.Random.Range(0, 4);
					Quaternion qf = Quaternion.Euler(0 , rnd*90 , 0);
					newTr.transform.rotation = qf;
				} else if(obj.name == "tree21A") {
					GameObject newTr = (GameObject)Instantiate(tree12, obj.transform.position, Quaternion.identity);
					newTr.transform.parent = obj.transform.parent;
				} else if(obj.name == "tree21B") {
					GameObject newTr = (GameObject)Instantiate(tree10, obj.transform.position, Quaternion.identity);
					newTr.transform.parent = obj.transform.parent;
				}
				Destroy(obj);
			}
		}
	}

	/// <summary>
	/// Picks which Wood boxes and kettles will drop a gift, capped by the per-stage count stored
	/// under the scene name plus "_" plus sceneStyle.
	/// </summary>
	private void setTamaBalls(int sceneStyle) {
		string tmbKey = Application.loadedLevelName+"_"+sceneStyle.ToString();
		int getTama = PlayerPrefs.GetInt(tmbKey);
		if(getTama >= GlobalData.stageMaxTamaBall) {
			Debug.Log("xxxxx stageMaxTamaBall over : "+tmbKey);
		}

		List<GameObject> tamaObjs = new List<GameObject>();
		GameObject boxRoot = GameObject.Find("boxes");
		if(boxRoot != null && boxRoot.transform.childCount > 0) {
			foreach(Transform ori in boxRoot.transform) {
				string objName = ori.gameObject.name;
				if(objName.Contains("Wood")) {
					Jelly jella = ori.gameObject.GetComponent<Jelly>();
					if(jella != null) {
						int jgi = jella.dropGiftIdx;
						// Index 0 never drops. An index above 1 counts only once its LeafUnlocked
						// entry is true, and it is then cleared to -1; a still-locked index keeps
						// its value. Index 1 and negative values are candidates as they are.
						if(jgi != 0) {
							if(jgi > 1) {
								if(SaveLoad.Instance.LeafUnlocked[jgi]) {
									jella.dropGiftIdx = -1;
									tamaObjs.Add(ori.gameObject);
								}
							} else {
								tamaObjs.Add(ori.gameObject);
							}
						}
					}
				}
			}
		}
		GameObject switchRoot = GameObject.Find("switchs");
		if(switchRoot != null && switchRoot.transform.childCount > 0) {
			foreach(Transform ori in switchRoot.transform) {
				string objName = ori.gameObject.name;
				if(objName.Contains("kettle")) {
					Kettle kl = ori.gameObject.GetComponent<Kettle>();
					if(kl != null) {
						int jgi = kl.dropGiftIdx;
						if(jgi != 0) {
							if(jgi > 1) {
								if(SaveLoad.Instance.LeafUnlocked[jgi]) {
									kl.dropGiftIdx = -1;
									tamaObjs.Add(ori.gameObject);
								}
							} else {
								tamaObjs.Add(ori.gameObject);
							}
						}
					}
				}
			}
		}
		
		if(tamaObjs.Count > 0) {
			// One gift per four candidates plus one, so 9 candidates give 3. With 4 stored and a
			// maximum of 5 this drops to 1, and a stored count at or above the maximum makes the
			// loop run zero times.
			int giftCount = tamaObjs.Count/4+1;
			if(getTama+giftCount > GlobalData.stageMaxTamaBall) {
				giftCount = GlobalData.stageMaxTamaBall-getTama;
				Debug.Log("reset giftCount="+giftCount);
			}
			for(int i = 0 ; i < giftCount ; i++) {
				// count/4+1 never exceeds count when count is at least 1, so the list is never
				// empty here. Removing each pick keeps the same object from being chosen twice.
				int rnd = UnityEngine.Random.Range(0, tamaObjs.Count);
				GameObject tg = tamaObjs[rnd];
				if(tg.name.Contains("Wood")) {
					Jelly tl = tg.GetComponent<Jelly>();
					if(tl != null) {
						tl.dropGiftIdx = 1;
					}
				} else if(tg.name.Contains("kettle")) {
					Kettle tl = tg.GetComponent<Kettle>();
					if(tl != null) {
						tl.dropGiftIdx = 1;
					}
				}
				tamaObjs.RemoveAt(rnd);
			}
		}
	}

	/// <summary>
	/// Places random flower prefabs on top of floorBox floors whose square directly above holds no
	/// floorBox. Style 1 gets no flowers.
	/// </summary>
	private void addFlowers(int sceneStyle) {
		if(sceneStyle == 1) {
			return;
		}
		
		List<GameObject> flowers = new List<GameObject>();
		if(sceneStyle == 0) {
			GameObject fl1 = (GameObject)Resources.Load( "prefab/flowers/flowerLeft1" , typeof(GameObject) );
			GameObject fl2 = (GameObject)Resources.Load( "prefab/flowers/flowerLeft2" , typeof(GameObject) );
			GameObject fl3 = (GameObject)Resources.Load( "prefab/flowers/flowerLeft3" , typeof(GameObject) );
			GameObject fm1 = (GameObject)Resources.Load( "prefab/flowers/flowerMiddle1" , typeof(GameObject) );
			GameObject fm2 = (GameObject)Resources.Load( "prefab/flowers/flowerMiddle2" , typeof(GameObject) );
			GameObject fm3 = (GameObject)Resources.Load( "prefab/flowers/flowerMiddle3" , typeof(GameObject) );
			GameObject fr1 = (GameObject)Resources.Load( "prefab/flowers/flowerRight1" , typeof(GameObject) );
			GameObject fr2 = (GameObject)Resources.Load( "prefab/flowers/flowerRight2" , typeof(GameObject) );
			GameObject fr3 = (GameObject)Resources.Load( "prefab/flowers/flowerRight3" , typeof(GameObject) );
			GameObject fu1 = (GameObject)Resources.Load( "prefab/flowers/flowerUp1" , typeof(GameObject) );
			GameObject fu2 = (GameObject)Resources.Load( "prefab/flowers/flowerUp2" , typeof(GameObject) );
			GameObject fu3 = (GameObject)Resources.Load( "prefab/flowers/flowerUp3" , typeof(GameObject) );
			flowers.Add(fl1);
			flowers.Add(fl2);
			flowers.Add(fl3);
			flowers.Add(fm1);
			flowers.Add(fm2);
			flowers.Add(fm3);
			flowers.Add(fr1);
			flowers.Add(fr2);
			flowers.Add(fr3);
			flowers.Add(fu1);
			flowers.Add(fu2);
			flowers.Add(fu3);
		} else {
			GameObject fl1 = (GameObject)Resources.Load( "prefab/flowers/ucFlowerLeft1" , typeof(GameObject) );
			GameObject fl2 = (GameObject)Resources.Load( "prefab/flowers/ucFlowerLeft2" , typeof(GameObject) );
			GameObject fl3 = (GameObject)Resources.Load( "prefab/flowers/ucFlowerLeft3" , typeof(GameObject) );
			GameObject fm1 = (GameObject)Resources.Load( "prefab/flowers/ucFlowerMiddle1" , typeof(GameObject) );
			GameObject fm2 = (GameObject)Resources.Load( "prefab/flowers/ucFlowerMiddle2" , typeof(GameObject) );
			GameObject fm3 = (GameObject)Resources.Load( "prefab/flowers/ucFlowerMiddle3" , typeof(GameObject) );
			GameObject fr1 = (GameObject)Resources.Load( "prefab/flowers/ucFlowerRight1" , typeof(GameObject) );
			GameObject fr2 = (GameObject)Resources.Load( "prefab/flowers/ucFlowerRight2" , typeof(GameObject) );
			GameObject fr3 = (GameObject)Resources.Load( "prefab/flowers/ucFlowerRight3" , typeof(GameObject) );
			GameObject fu1 = (GameObject)Resources.Load( "prefab/flowers/ucFlowerUp1" , typeof(GameObject) );
			GameObject fu2 = (GameObject)Resources.Load( "prefab/flowers/ucFlowerUp2" , typeof(GameObject) );
			GameObject fu3 = (GameObject)Resources.Load( "prefab/flowers/ucFlowerUp3" , typeof(GameObject) );
			flowers.Add(fl1);
			flowers.Add(fl2);
			flowers.Add(fl3);
			flowers.Add(fm1);
			flowers.Add(fm2);
			flowers.Add(fm3);
			flowers.Add(fr1);
			flowers.Add(fr2);
			flowers.Add(fr3);
			flowers.Add(fu1);
			flowers.Add(fu2);
			flowers.Add(fu3);
		}
		
		// Flowers are parented here, so a scene with floors but no "flowers" object fails on the
		// first placement.
		GameObject flowerRoot = GameObject.Find("flowers");
		GameObject floorRoot = GameObject.Find("floors");
		if(floorRoot != null) {
			int[,,] dmArray;
			int minX = 0 , minY = 0 , minZ = 0;
			int maxX = 0 , maxY = 0 , maxZ = 0;

			int x, y, z;
			// The bounds start at 0, so min never exceeds 0 and max is never below 0. Floors at x
			// 2 to 5 give minX 0 and maxX 5, and the next step makes the width 6.
			foreach(Transform floor in floorRoot.transform) {
				x = Mathf.RoundToInt(floor.position.x/GlobalData.SQUARE_SIZE);
				y = Mathf.RoundToInt(floor.position.y/GlobalData.SQUARE_SIZE);
				z = Mathf.RoundToInt(floor.position.z/GlobalData.SQUARE_SIZE);
				maxX = Mathf.Max(maxX,x);
				maxY = Mathf.Max(maxY,y);
				maxZ = Mathf.Max(maxZ,z);
				minX = Mathf.Min(minX,x);
				minY = Mathf.Min(minY,y);
				minZ = Mathf.Min(minZ,z);
			}
			maxX = maxX+1-minX;
			maxY = maxY+1-minY;
			maxZ = maxZ+1-minZ;
			
			dmArray = new int[maxX,maxY,maxZ];
			foreach(Transform floor in floorRoot.transform) {
				x = Mathf.RoundToInt(floor.position.x/GlobalData.SQUARE_SIZE);
				y = Mathf.RoundToInt(floor.position.y/GlobalData.SQUARE_SIZE);
				z = Mathf.RoundToInt(floor.position.z/GlobalData.SQUARE_SIZE);
				// Floors are converted to grid cells by rounding their position divided by
				// SQUARE_SIZE. If two floors round to the same cell, the later one in child order
				// sets its value.
				if(floor.tag == "floorBox") {
					dmArray[x-minX,y-minY,z-minZ] = 1;
				} else {
					dmArray[x-minX,y-minY,z-minZ] = 0;
				}
			}
			
			foreach(Transform floor in floorRoot.transform) {
				if(floor.tag == "floorBox") {
					bool upLeft = false , upRight = false;
					bool downLeft = false , downRight = false;
					bool topUp = false;
					
					x = Mathf.RoundToInt(floor.position.x/GlobalData.SQUARE_SIZE);
					y = Mathf.RoundToInt(floor.position.y/GlobalData.SQUARE_SIZE);
					z = Mathf.RoundToInt(floor.position.z/GlobalData.SQUARE_SIZE);

					// The bounds test keeps the look-up inside the array. A box on the top layer
					// counts as open.
					if(y-minY+1 < maxY && dmArray[x-minX,y-minY+1,z-minZ] == 1) { //top
						topUp = true;
					}
					
					if(!topUp) { // can place
						// Range(0, 10) gives 0 to 9, so an open floor box gets a flower with a
						// chance of 2 in 10.
						int temp = UnityEngine.Random.Range(0 , 10);
						if(temp < 2) {
							int randomFlower = UnityEngine.Random.Range(0, flowers.Count);
							GameObject flowerPre = flowers[randomFlower];
							GameObject newFlower = (GameObject)Instantiate(flowerPre, Vector3.zero, Quaternion.identity);
							newFlower.transform.parent = flowerRoot.transform;
							newFlower.transform.position = floor.position+Vector3.up*GlobalData.SQUARE_SIZE;
							if(sceneStyle == 0) {
								int randomRotation = UnityEngine.Random.Range(0 , 360);
								Quaternion qf = Quaternion.Euler(0 , randomRotation , 0);
								newFlower.transform.rotation = qf;
							}
						}
					}
				}
			}
		} else {
			Debug.Log("floor Root is null");
		}
	}

	/// <summary>
	/// Reads the full-screen entry and uses its Test ids. Registration runs only while AdViewId has
	/// no value, and setting it to 0 marks that entry as registered. Both branches add the observer
	/// by GameObject name and start the spot.
	/// </summary>
	private void accessFullADs() {
		adInfo = AdInfos.SPAdInfos["FullScreenAd"];

		string pid = adInfo.TestPID;
		string mid = adInfo.TestMID;
		sid = adInfo.TestSID;
		
		if(!adInfo.AdViewId.HasValue) {
			IMobileSdkAdsUnityPlugin.registerFullScreen(pid , mid , sid);
			IMobileSdkAdsUnityPlugin.addObserver(gameObject.name);
			
			IMobileSdkAdsUnityPlugin.setTestMode(GlobalData.adsTestMode);
		
			IMobileSdkAdsUnityPlugin.start(sid);
			
			// store assigned spot id
			adInfo.AdViewId = 0;
		} else {
			IMobileSdkAdsUnityPlugin.addObserver(gameObject.name);
			IMobileSdkAdsUnityPlugin.start(sid);
		}
	}

	/// <summary>
	/// The banner is always hidden. Without a ready ad the map scene loads at once; otherwise
	/// leaving waits for the close, fail or click handler.
	/// </summary>
	private void showFullAds() {
		Debug.Log("showFullAds");
		
		hideAdsBar();
		if(adIsReady) {
			IMobileSdkAdsUnityPlugin.show(sid);
			Debug.Log("stopFullAds＝"+sid);
		} else {
			loadStage("NiaStageLandMap");
		}
	}
	
	/// <summary>
	/// Not called within this class. These handlers respond to ad spot events for the observer
	/// added under gameObject.name, and several of them end in loadStage.
	/// </summary>
	private void imobileSdkAdsSpotIsNotReady(string spotId) {
		Debug.Log("....imobileSdkAdsSpotIsNotReady");
	}
	private void imobileSdkAdsSpotDidClose(string spotId) {
		Debug.Log("....imobileSdkAdsSpotDidClose");
		Debug.Log("---------------imobileSdkAdsSpotDidClose");
		// Only the full-screen spot's close hides the gray screen and game over panel and then
		// returns to the map.
		if(spotId == sid) {
			GameObject grayScreen = GameObject.Find("GrayScreenImage");
			if(grayScreen != null) {
				grayScreen.SetActive(false);
			}
			GameObject goPanel = GameObject.Find("GameOverPanel");
			if(goPanel != null) {
				goPanel.SetActive(false);
			}
			
			loadStage("NiaStageLandMap");
		}
	}
	private void imobileSdkAdsSpotDidReady(string value) {
		Debug.Log("....imobileSdkAdsSpotDidReady");
		Debug.Log("---------------imobileSdkAdsSpotDidReady:"+value);
		adIsReady = true;
	}
	private void imobileSdkAdsSpotDidFail(string value) {
		Debug.Log("....imobileSdkAdsSpotDidFail");
		Debug.Log("---------------imobileSdkAdsSpotDidFail:"+value);
		// A failure during play only logs. After the stage is finished, it moves the player on to
		// the map.
		if(gameCompleted) {
			loadStage("NiaStageLandMap");
		}
	}
	private void imobileSdkAdsSpotDidShow(string value) {
		Debug.Log("....imobileSdkAdsSpotDidShow");
		Debug.Log("---------------imobileSdkAdsSpotDidShow:"+value);
	}
	/// <summary>
	/// Clicking the ad leaves for the map scene immediately.
	/// </summary>
	private void imobileSdkAdsSpotDidClick(string value) {
		Debug.Log("....imobileSdkAdsSpotDidClick");
		Debug.Log("---------------imobileSdkAdsSpotDidClick:"+value);
		loadStage("NiaStageLandMap");
	}
}
