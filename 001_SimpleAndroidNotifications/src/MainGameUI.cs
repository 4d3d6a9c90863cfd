/*
 * Runs the in-game HUD: Start sets up the redo board or, in a step-limited stage, reads that
 * stage's step limit and colour from Data/SP and animates the step board in. hitJelly counts those
 * steps down; at zero it either waits a second and offers extra steps through glayScreen and
 * popGameOver, or goes to checkGameOver. isShowedGameOver is shared by popGameOver and
 * showGameOver, so only one of their panels appears until addSteps clears it. Other handlers open
 * the menu, gift and guide panels and toggle the shared buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class MainGameUI : MonoBehaviour {

    [SerializeField]
    private GameObject GameOverPanelPre;
    [SerializeField]
    private GameObject GrayScreenImagePre;
    [SerializeField]
    private GameObject addStepViewPanelPre;

	public Button menuButton;
	public Button giftButton;
	
	public TitleBoard titleCon;
	public BrivirexMove brivirexCon;
	
	public GameObject menuViewPre;
	public GameObject giftViewPre;
	public GameObject helpViewPre;
	
	public GameObject redoBoard;
	[SerializeField]
	private Text redoCountText;
    public StarBoard starBoard;
    public GameObject tamaBoard;
	[HideInInspector]
	public int maxStep;
    /// <summary>
    /// Set only when Start finds a step limit for this stage; hitJelly and glayScreen do nothing
    /// without it.
    /// </summary>
    private bool willGetCard = false;
    [SerializeField]
    private GameObject stepBoard;
    [SerializeField]
    private Text stepLabel;
    [SerializeField]
    private Image spIconImage;
    [HideInInspector]
    public bool cardActived = false;

    [HideInInspector]
    public bool isShowedGameOver = false;

    private string currentGuideKey;

    /// <summary>
    /// Chooses what happens when steps run out: true offers more steps, false goes to
    /// checkGameOver.
    /// </summary>
    private bool enableBuyStep;
	
	// Use this for initialization
	void Start () {

        enableBuyStep = true;
		
		beginGame();
        // Both boards start hidden and are shown only by the branches below.
        stepBoard.SetActive(false);
		redoBoard.SetActive(false);
		// A negative world value takes the redo path, and the redo board appears only once the
		// FirstRedo guide flag has been cleared.
		if(PlayerPrefs.GetInt(GlobalData.currentWorldKey) < 0){
			bool isFirstRedo = SaveLoad.Instance.FirstRedo;
			if(!isFirstRedo){
				redoBoard.SetActive(true);
			}
		}else{
			int currentStage = PlayerPrefs.GetInt(GlobalData.currentStageKey);
			string pointKey = GlobalData.currentStageKey+"_"+currentStage;
			int pointCount = PlayerPrefs.GetInt(pointKey);
			// Stages with a point count of zero or less get a step limit read from the world's
			// entry in Data/SP.
			if(pointCount<=0) {
				string path = "Data/SP";
				TextAsset text = Resources.Load(path) as TextAsset;
				if(text!=null){
					JSONNode nodes = JSONNode.Parse(text.text);
					int world_count = nodes.Count;
				    int ws_id = PlayerPrefs.GetInt(GlobalData.currentWorldKey);
					// Worlds and stages past the end of the JSON arrays leave the stage without a
					// step limit.
					if(ws_id<world_count){
						JSONNode node = nodes[ws_id];
						string iconName = (string)node["icon"];
						string iconPath = "UI/Buttons/"+iconName;
						Sprite iconSP = Resources.Load<Sprite>(iconPath);
						if(iconSP!=null){
							spIconImage.sprite = iconSP;
						}else{
							spIconImage.gameObject.SetActive(false);
						}
						
						JSONNode worldNodes = node["world"].AsArray;
						if(currentStage<worldNodes.Count){
							JSONNode worldNode = worldNodes[currentStage];
							maxStep = worldNode["step"].AsInt;
							stepLabel.text = maxStep.ToString();
							willGetCard = true;
							// Colour channels are stored as 0 to 255 and scaled to 0 to 1.
							float r = node["BgR"].AsFloat/255;
							float g = node["BgG"].AsFloat/255;
							float b = node["BgB"].AsFloat/255;
							// Any colour whose raw channels are all 2 or less becomes white: 0,0,0
							// gives white, while 128,64,255 gives about 0.50,0.25,1.0.
							if(r<0.01f&&g<0.01f&&b<0.01f) {
								r = 1;
								g = 1;
								b = 1;
							}
							Color color = new Color(r,g,b,1);
                            var img = stepBoard.GetComponent<Image>();
                            if(img) {
                                img.color = color;
							}
							
							// The animated background goes first among this UI's children so it
							// draws behind the rest. Its controller reveals the real step board
							// through activeStepBoard when it finishes. Without the prefab or the
							// controller, the board is shown at once.
							GameObject inst = Instantiate(Resources.Load("prefab/UI/StepBoardBG")) as GameObject;
							if(inst!=null){
								inst.transform.SetParent(transform, false);
								inst.transform.SetAsFirstSibling();
								var ctrl = inst.GetComponent<StepBoardCtrl>();
								if(ctrl){
									ctrl.onFinished = activeStepBoard;
									ctrl.to = stepBoard.transform.position;
									ctrl.setBoard(maxStep, color);
								}else{
									stepBoard.SetActive(true);
								}
							}else{
								stepBoard.SetActive(true);
							}
						}
					}
				}
			}
		}
		
		string levelName = Application.loadedLevelName;
		// In this scene starBoard and tamaBoard stay hidden while their first-time guide flags are
		// still set; popGuideBoard clears those flags.
		if(levelName.Equals("testSceneA")){
            if(SaveLoad.Instance.FirstRuleStar) {
                starBoard.gameObject.SetActive(false);
            }
            if(SaveLoad.Instance.FirstRuleTsubo) {
                tamaBoard.SetActive(false);
            }
		}

	}

    /// <summary>
    /// Callback from StepBoardCtrl; it replays the card animation as the board appears.
    /// </summary>
    void activeStepBoard() {
        stepBoard.SetActive(true);
        Animator anima = stepBoard.GetComponent<Animator>();
        if(anima != null) {
            anima.Play("SPCardAni");
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void beginGame() {
		// Invoke calls by name, so both targets must keep a method called playOpenAnime.
		titleCon.Invoke("playOpenAnime", 0.1f);
		brivirexCon.Invoke("playOpenAnime", 0.1f);
	}	
	
	public void disableButton() {
		menuButton.interactable = false;
		giftButton.interactable = false;
		// redoBoard must carry a Button for this method and for enableAllButton.
		redoBoard.GetComponent<Button>().interactable = false;
	}
	public void enableAllButton() {
		menuButton.interactable = true;
		giftButton.interactable = true;
		redoBoard.GetComponent<Button>().interactable = true;
	}
	public void onClickMenuButton() {
		GameObject instObj = Instantiate(menuViewPre) as GameObject;
		instObj.transform.SetParent(transform, false);
		
		// The music is muted here and unmuted by the menu's close and retry buttons.
		GameObject.Find ("music").GetComponent<AudioSource>().mute = true;
	}

	public void onClickGiftButton() {
		GameObject instObj = Instantiate(giftViewPre) as GameObject;
		instObj.transform.SetParent(transform, false);
		
		
		// 鏡頭特效
		MainGameCamera cameraCon = Camera.main.GetComponent<MainGameCamera>();
		cameraCon.onZoomToNimao();
		
		// 隱藏ButtonBg
		MainGameRoot root = transform.root.GetComponent<MainGameRoot>();
		root.hideControl();
		
	}
	
	public void onClickBlueEggButton() {
		// This and the next handler write 0 or 1 into slot 5 of the saved item settings, save,
		// then have BrivirexItem reapply it.
		SaveLoad.Instance.ItemSetting[5] = 0;
		SaveLoad.Instance.save();
		setEggButton();
		BrivirexItem brivirexItem = GameObject.Find ("itemSet").GetComponent<BrivirexItem>();
		brivirexItem.setItem();
	}
	public void onClickBeeEggButton() {
		SaveLoad.Instance.ItemSetting[5] = 1;
		SaveLoad.Instance.save();
		setEggButton();
		BrivirexItem brivirexItem = GameObject.Find ("itemSet").GetComponent<BrivirexItem>();
		brivirexItem.setItem();
	}
	void setEggButton() {
		
	}
	
	public void onClickRedoButton() {
		MainGameRoot root = transform.root.GetComponent<MainGameRoot>();
		root.popRedoPanel();
	}
	
	public void setRedoLabel(int redoCount){
		redoCountText.text = redoCount.ToString();
	}
	
	public void showLoadingBG() {
		
	}

	public void hitJelly() {
		if(willGetCard) {
            // Once the goal is active, hits no longer cost steps.
            if(starBoard.activeGoal) {
                return;
            }
            maxStep--;
            // The last step, for example 1 to 0, clamps at zero and hides the controls before the
            // out-of-steps path starts.
            if(maxStep <= 0) {
                maxStep = 0;
                var root = transform.root.GetComponent<MainGameRoot>();
                root.hideControl();
                if(enableBuyStep) {
                    willGrayScreen();
                }else{
                    Invoke("checkGameOver", 2f);
                }
            }
            stepLabel.text = maxStep.ToString();
            // The card animation replays on every counted hit, including the last.
            Animator anima = stepBoard.GetComponent<Animator>();
            if(anima != null) {
                anima.Play("SPCardAni");
            }
		}
	}

    public void addSteps(int step) {
        maxStep += step;
        stepLabel.text = maxStep.ToString();
        // Clearing the flag lets popGameOver or showGameOver appear again when the new steps run
        // out.
        isShowedGameOver = false;
    }

    void checkGameOver() {
		Debug.Log ("check gameover = "+starBoard.activeGoal);
		// show game over!
		if(!starBoard.activeGoal) {
			Animator anima = stepBoard.GetComponent<Animator>();
			if(anima != null) {
				anima.Play("SPCardFadeOut");
				 
				Invoke("showGameOver", 2f);
			}else{
				showGameOver();
			}
			GameObject instObj = Instantiate(GrayScreenImagePre) as GameObject;
			instObj.transform.SetParent(transform, false);
			instObj.name = GrayScreenImagePre.name;
			GrayScreenCtrl instCon = instObj.GetComponent<GrayScreenCtrl>();
			if(instCon) {
				instCon.finishAction = showGameOver;
			}else{
				showGameOver();
			}
		}
	}

    void showGameOver() {
        if(isShowedGameOver) {
            return;
        }
        isShowedGameOver = true;
        GameObject instObj = Instantiate(GameOverPanelPre) as GameObject;
        instObj.transform.SetParent(transform, false);
        instObj.name = GameOverPanelPre.name;
		GameOverPanelCtrl ctrl = instObj.GetComponent<GameOverPanelCtrl>();
		if(ctrl) {
			ctrl.showGameOverPanel();
		}else{
			// Without a panel controller, the game moves on directly with goToNextGame(false).
			MainGameRoot root = transform.root.GetComponent<MainGameRoot>();
			root.goToNextGame(false);
		}
    }

    public void willGrayScreen() {
        // Restarting the one-second timer means rapid calls produce a single glayScreen.
        if(IsInvoking("glayScreen")) {
            CancelInvoke("glayScreen");
        }
        Invoke("glayScreen", 1f);
    }
	void glayScreen() {
		// Both conditions are checked again because steps may have been added during the
		// one-second wait.
		if(!willGetCard) {
			return;
		}
		// 再次確認1
		if(maxStep>0) {
			return;
		}
		// Looks under boxes for a star-dropping JellyAni that is not already waiting to be
		// destroyed; only then are extra steps offered, otherwise nothing happens here.
		bool hasJelly = false;
		var GOBoxes = GameObject.Find("boxes");
		if(GOBoxes) {
			foreach(Transform child in GOBoxes.transform) {
				if(child.name.Contains("JellyAni")) {
					var jelly = child.gameObject.GetComponent<Jelly>();
					if(jelly) {
						if(jelly.dropItem1_type1 == DropItemType.star) {
							bool willDestroy = jelly.waitingForDestroy;
							if(!willDestroy) {
								hasJelly = true;
								break;
							}
						}
					}
				}
			}
		}
		if(hasJelly) {
            popGameOver();
			// 再次確認2
			var root = transform.root.GetComponent<MainGameRoot>();
			// Puts the loading view last among its siblings so it draws above the new panel.
			root.loadingViewPanel.transform.SetAsLastSibling();
		}
	}
	
	public void popGameOver() {
		// Shares isShowedGameOver with showGameOver, so whichever panel comes first blocks the
		// other.
		if(isShowedGameOver) {
			return;
		}
		isShowedGameOver = true;
		GameObject instObj = Instantiate(addStepViewPanelPre) as GameObject;
		instObj.transform.SetParent(transform, false);
		instObj.name = addStepViewPanelPre.name;
		AddStepViewPanelCtrl instCon = instObj.GetComponent<AddStepViewPanelCtrl>();
		// With the add-step controller present, the panel is left to run itself; without it, the
		// game moves on.
		if(instCon) {
            
		}else{
			MainGameRoot root = transform.root.GetComponent<MainGameRoot>();
			root.goToNextGame(false);
		}
	}
	
	public void willRunGetCardAni() {
		Invoke("runGetCardAni", 1f);
	}
	
	void runGetCardAni() {
		// The SP board is hidden as the card flies from its position; if the board is missing, or
		// the fly prefab lacks DropItemCard, the card counts as received at once.
		GameObject board = GameObject.Find("SPBoard");
		if(board != null) {
			GameObject anima = Instantiate(Resources.Load("prefab/dropItem/cardFly")) as GameObject;
			if(anima!=null){
				var ctrl = anima.GetComponent<DropItemCard>();
				if(ctrl!=null){
					ctrl.onFinished = gotCardCompleted;
					
                    anima.transform.SetParent(transform, false);
					// The position is set after parenting so the card starts exactly on the board.
					anima.transform.position = board.transform.position;
				}else{
					gotCardCompleted();
				}
			}
			board.SetActive(false);
		}else{
			gotCardCompleted();
		}
	}
	void gotCardCompleted() {
		cardActived = true;
    }

    /// <summary>
    /// Opens a localized guide panel whose onFinished runs closeGuidePanel when it is dismissed.
    /// </summary>
    public void popGuideBoard(string guideKey, System.Action closeGuidePanel) {
        GameObject instObj = Instantiate(Resources.Load("UI/MessagePanel")) as GameObject;
        if(instObj != null) {
            instObj.transform.SetParent(transform, false);
            MessagePanelCtrl ctrl = instObj.GetComponent<MessagePanelCtrl>();
            if(ctrl) {
                ctrl.onFinished = closeGuidePanel;
                // Each known key clears its matching SaveLoad first-time flag and shows the texts
                // named key plus Msg and key plus Title.
                if(guideKey.Equals("FirstRuleJelly")) {
                    SaveLoad.Instance.FirstRuleJelly = false;
                    ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleJellyMsg"), LTLocalization.GetText("FirstRuleJellyTitle"));
                } else if(guideKey.Equals("FirstRuleStar")) {
                    SaveLoad.Instance.FirstRuleStar = false;
                    ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleStarMsg"), LTLocalization.GetText("FirstRuleStarTitle"));
				} else if(guideKey.Equals("FirstRuleGoal")) {
					SaveLoad.Instance.FirstRuleGoal = false;
					ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleGoalMsg"), LTLocalization.GetText("FirstRuleGoalTitle"));
                }else if(guideKey.Equals("FirstRuleTsubo")) {
                    SaveLoad.Instance.FirstRuleTsubo = false;
                    ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleTsuboMsg"), LTLocalization.GetText("FirstRuleTsuboTitle"));
                }else if(guideKey.Equals("FirstRuleCheese")) {
					SaveLoad.Instance.FirstRuleCheese = false;
					ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleCheeseMsg"), LTLocalization.GetText("FirstRuleCheeseTitle"));
				}else if(guideKey.Equals("FirstRuleTama")) {

					// This key clears no saved flag.
					ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleTamaMsg"), LTLocalization.GetText("FirstRuleTamaTitle"));
				}else if(guideKey.Equals("FirstRuleBadTree")) {
					SaveLoad.Instance.FirstRuleBadTree = false;
					ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleBadTreeMsg"), LTLocalization.GetText("FirstRuleBadTreeTitle"));
				}else if(guideKey.Equals("FirstRuleCloud")) {
					SaveLoad.Instance.FirstRuleCloud = false;
					ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleCloudMsg"), LTLocalization.GetText("FirstRuleCloudTitle"));
				}else if(guideKey.Equals("FirstRuleStoneSw")) {
					SaveLoad.Instance.FirstRuleStoneSw = false;
					ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleStoneSwMsg"), LTLocalization.GetText("FirstRuleStoneSwTitle"));
				}else if(guideKey.Equals("FirstRuleRedBlueSw")) {
					SaveLoad.Instance.FirstRuleRedBlueSw = false;
					ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleRedBlueSwMsg"), LTLocalization.GetText("FirstRuleRedBlueSwTitle"));
				}else if(guideKey.Equals("FirstRuleTakeFly")) {
					SaveLoad.Instance.FirstRuleTakeFly = false;
					ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleTakeFlyMsg"), LTLocalization.GetText("FirstRuleTakeFlyTitle"));
				}else if(guideKey.Equals("FirstRuleEleFly")) {
					SaveLoad.Instance.FirstRuleEleFly = false;
					ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleEleFlyMsg"), LTLocalization.GetText("FirstRuleEleFlyTitle"));
				}else if(guideKey.Equals("FirstRedo")) {
					SaveLoad.Instance.FirstRedo = false;
					ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRedoMsg"), LTLocalization.GetText("FirstRedoTitle"));
				}else if(guideKey.Equals("FirstRuleSP")) {
					SaveLoad.Instance.FirstRuleSP = false;
					ctrl.setMsgThenPopPanel(LTLocalization.GetText("FirstRuleSPMsg"), LTLocalization.GetText("FirstRuleSPTitle"));
					// Only the SP guide left-aligns its message.
					ctrl.setMsgAlignment(0);
				}

                // Saves after any key, matched or not.
                SaveLoad.Instance.save();
            }
        }
		
	}
}
