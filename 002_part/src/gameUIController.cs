/*
 * In-game HUD that routes button presses to the game, camera and character controllers and gates
 * them with uiStatus. Start shows a help view on the first play and otherwise starts the opening
 * animations; helpEnd starts them after help. The menu and gift panels are spawned from prefabs
 * under this object, and uiStatus holds a fade state while they are up. Setting uiStatus to
 * uiFadeOut makes Update fade the whole HUD out.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class gameUIController : ButtonDelegate {
	public GameObject menuButton;
	public GameObject giftButton;
	public GameObject eggButton;
	public GameObject shareButton;
	public GameObject scoreDisplayObj;
	public GameObject uiMenuRetryViewPre;
	public GameObject uiGiftViewPre;
	public GameObject helpViewPre;
	public GameObject whitePicPre;
	public Texture menuTexture;
	public Texture giftMenuTexture;
	public Texture closeTexture;
	public Texture eggButtonBlueTexture;
	public Texture eggButtonBeeTexture;
	public UITitleController titleController;
	public NimaoChangeItemController nimaoChangeItemController;


	private GameController gc;
	private ScoreDisplayController scoreDisplayController;
	private GameObject menuObj;
	private GameObject giftObj;
	private GameObject whiteObj;
	private cameraController cameraCon;
	private nimaoMoveController nimaoCon;
	/// <summary>
	/// Most buttons act only while this is normal; the gift and share buttons check it together
	/// with the camera status.
	/// </summary>
	[HideInInspector]
	public UIType uiStatus;
	
	
	
	public virtual void Start () {
		Camera camera = Camera.main;
		cameraCon = (cameraController)(camera.gameObject.GetComponent(typeof(cameraController)));
		
		uiStatus = UIType.normal;
		// GameController is taken from the root of this transform and nimaoCon comes from it, so
		// the HUD must sit under that root.
		gc = (GameController)transform.root.GetComponent(typeof(GameController));
		nimaoCon = gc.nimaoCon;
		scoreDisplayController = (ScoreDisplayController)scoreDisplayObj.GetComponent(typeof(ScoreDisplayController));
		// On the first play the menu and gift buttons are disabled and the help view is shown;
		// helpEnd re-enables them and starts the same animations as the else branch. The flag is
		// cleared at once, so help shows only once.
		if(SaveLoadController.isFirstPlay()){
			disableButton();
			
			GameObject newObj = Instantiate(helpViewPre) as GameObject;
			newObj.transform.parent = transform;
			
			nimaoCon.nimaoStatus = NimaoStatus.onHelp;
			
			SaveLoadController.setNotFirstPlay();
		}else{
			StartCoroutine(titleController.playOpenAnime());
			StartCoroutine(nimaoCon.playOpenAnime());
		}
		
		// The egg button appears only once color setting is unlocked, and its texture matches the
		// saved choice.
		if(SaveLoadController.isColorSettingUnlocked()){
			eggButton.active = true;
			setEggButtonTexture();
		}else
			eggButton.active = false;
	}
	
	public virtual void Update () {
		switch(uiStatus){
			case UIType.normal:
				break;
			case UIType.reload:
				break;
			case UIType.reloadFade:
				break;
			case UIType.returnToMain:
				break;
			case UIType.returnToMainFade:
				break;
			case UIType.gameover:
				break;
			case UIType.gameoverFade:
				break;
			case UIType.unlockItem:
				break;
			case UIType.unlockItemFade:
				break;
			// Only this state does work: each frame lowers the alpha of every GUITexture in the
			// HUD by 0.05, so one at alpha 1 reaches 0 after 20 frames.
			case UIType.uiFadeOut:
				fadeoutObj(gameObject);
				break;
			default:
				break;
			
		}
	}
	
	public override void onButtonPress(GameObject button) {
		if(button.name == "backToStageButton"){
			if(uiStatus == UIType.normal)
				returnTopMenu();
		}else if(button.name == "reloadGameButton"){
			if(uiStatus == UIType.normal)
				reloadGame();
		}else if(button.name == "zoomButton"){
			if(uiStatus == UIType.normal)
				zoomGame();
		}else if(button.name == "UIMoreButton"){
			if(uiStatus == UIType.normal)
				displayMenu();
		}else if(button.name == "UIShowGiftButton"){
			// The gift button opens the panel from a normal camera and closes it while zoomed to
			// the character with uiStatus uiGift.
			if(uiStatus == UIType.normal && cameraCon.cameraStatus == CameraStatusType.normal){
				StartCoroutine(displayGift());
			}else if(uiStatus == UIType.uiGift && cameraCon.cameraStatus == CameraStatusType.zoomedToNimao){
				closeGiftMenu();
			}
		}else if(button.name == "returnButton"){
			if(uiStatus == UIType.normal)
				returnSavePoint();
		}else if(button.name == "eggButton"){
			if(uiStatus == UIType.normal)
				changeNimaoColor();
		}else if(button.name == "shareButton"){
			if(uiStatus == UIType.uiGift && cameraCon.cameraStatus == CameraStatusType.zoomedToNimao)
				StartCoroutine(doShare());
		}
	}
	
	public virtual void returnTopMenu() {
		gc.returnToMainMenu();
	}

	public virtual void reloadGame() {
		gc.reloadGame();
	}

	public virtual void gameover() {
	}

	public virtual void unlockItem() {
	}
	
	public virtual ScoreDisplayController getScoreDisplayController() {
		return (ScoreDisplayController)scoreDisplayObj.GetComponent(typeof(ScoreDisplayController));
	}
	
	/// <summary>
	/// Recurses through all descendants, so textures nested at any depth fade together; objects
	/// without a GUITexture are passed over.
	/// </summary>
	public virtual void fadeoutObj(GameObject obj) {
		GUITexture tex = obj.GetComponent<GUITexture>();
		if(tex){
			float nextAlpha = tex.color.a - 0.05f;
			Color nextColor = tex.color;
			nextColor.a = nextAlpha;
			tex.color = nextColor;
		}
		foreach(Transform child in obj.transform){
			fadeoutObj(child.gameObject);
		}
	}
	
	public virtual void zoomGame() {
		Camera camera = Camera.main;
		cameraController con = (cameraController)(camera.gameObject.GetComponent(typeof(cameraController)));
		con.onZoom();
	}
	
	/// <summary>
	/// Leaving uiStatus at uiMenuFade blocks the other buttons until closeMenu sets it back to
	/// normal and unmutes the music.
	/// </summary>
	public virtual void displayMenu() {
		uiStatus = UIType.uiMenuFade;
		
		menuButton.GetComponent<GUITexture>().texture = closeTexture;
		menuObj = (GameObject)Instantiate(uiMenuRetryViewPre);
		menuObj.transform.parent = transform;
		
		GameObject.Find("music").GetComponent<AudioSource>().mute = true;
	}
	
	public virtual IEnumerator displayGift() {
		uiStatus = UIType.uiGiftFade;
		
		giftButton.GetComponent<GUITexture>().texture = closeTexture;
		giftObj = (GameObject)Instantiate(uiGiftViewPre);
		giftObj.transform.parent = transform;
		// Game controls stay deactivated while the gift panel is up and are reactivated in
		// closeGiftMenu.
		gc.getGameControl().gameObject.SetActiveRecursively(false);
		
		cameraCon.onZoomToNimao();
		// The share button animation starts half a second after the zoom begins.
		yield return new WaitForSeconds(0.5f);
		shareButton.GetComponent<Animation>().Play();
	}
	
	public virtual void closeGiftMenu() {
		uiStatus = UIType.uiGiftFade;
		giftButton.GetComponent<GUITexture>().texture = giftMenuTexture;
		UIGiftMenuViewController con = (UIGiftMenuViewController)giftObj.GetComponent(typeof(UIGiftMenuViewController));
		gc.getGameControl().gameObject.SetActiveRecursively(true);
		con.closeMenu();
		
		// Calls the same camera method as displayGift, while the share button plays its
		// shareButtonOut clip.
		cameraCon.onZoomToNimao();
		shareButton.GetComponent<Animation>().Play("shareButtonOut");
	}
	
	public virtual void closeMenu() {
		uiStatus = UIType.normal;
		GameObject.Find("music").GetComponent<AudioSource>().mute = false;
		menuButton.GetComponent<GUITexture>().texture = menuTexture;
	}
	
	/// <summary>
	/// Only the menu and gift buttons are switched off; the other buttons keep their state.
	/// </summary>
	public virtual void disableButton() {
		ButtonController conM = (ButtonController)menuButton.GetComponent(typeof(ButtonController));
		conM.isActive = false;
		ButtonController conG = (ButtonController)giftButton.GetComponent(typeof(ButtonController));
		conG.isActive = false;
	}
	
	public virtual void enableAllButton() {
		ButtonController conM = (ButtonController)menuButton.GetComponent(typeof(ButtonController));
		conM.isActive = true;

		ButtonController conG = (ButtonController)giftButton.GetComponent(typeof(ButtonController));
		conG.isActive = true;
	}
	
	public virtual void helpEnd() {
		enableAllButton();
		StartCoroutine(titleController.playOpenAnime());
		StartCoroutine(nimaoCon.playOpenAnime());
	}
	
	public virtual void hideGUIText() {
	}
	
	public virtual void minusDiamond(int count, GameObject to) {
		scoreDisplayController.minusDiamond(count, to);
	}
	
	public virtual void returnSavePoint() {
		gc.returnSavePoint();
	}
	
	public virtual void setEggButtonTexture() {
		// Item setting 5 decides the texture: 0 shows the bee texture, any other value the blue
		// one.
		if(SaveLoadController.getItemSetting(5)==0)
			eggButton.GetComponent<GUITexture>().texture = eggButtonBeeTexture;
		else
			eggButton.GetComponent<GUITexture>().texture = eggButtonBlueTexture;
	}
	
	public virtual void changeNimaoColor() {
		// Flips setting 5 between 0 and 1, so any nonzero value becomes 0.
		if(SaveLoadController.getItemSetting(5)==0)
			SaveLoadController.setItemSetting(5,1);
		else
			SaveLoadController.setItemSetting(5,0);
		
		setEggButtonTexture();
		nimaoChangeItemController.setItem();
	}
	
	public virtual IEnumerator doShare() {
		// whiteObj guards the share, so a second press does nothing while the white overlay
		// exists; the screenshot is requested before the overlay is spawned 0.1 s later.
		if(!whiteObj){
			Application.CaptureScreenshot("Screenshot.png");
			yield return new WaitForSeconds(0.1f);
			whiteObj = (GameObject)Instantiate(whitePicPre);
			whiteObj.transform.parent = transform;
			yield return new WaitForSeconds(0.5f);
		}
	}
}
