/*
 * Runs the ending screen. Start sums the saved stage points, picks each stage's icon by its
 * points, starts the opening coroutine and colours the nimao model. The coroutine reveals stage
 * rows one by one, then the totals and an end object chosen by the point sum, and only then sets
 * uiStatus to normal so input is accepted. Leaving switches to endSceneFadeOut, which fades this
 * hierarchy each frame while a loading view takes over.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EndSceneController : ButtonDelegate{
	
	public GameObject nimaoSetObj;
	public GameObject nimaoObj;
	public GameObject loadingViewPre;
	public Transform endAcomIcons;
	public Transform endLands;
	public Transform endTimes;
	public GameObject endFrameObj;
	public GameObject endMenuButtonObj;
	public GameObject eggButton;
	public Texture[] acomIconTexture;
	public GameObject[] endAcorns;
	public Texture eggButtonBlueTexture;
	public Texture eggButtonBeeTexture;
	public Texture[] colorItems;
	
	/// <summary>
	/// Sum of all stage points. It is filled in Start before the coroutine starts, and
	/// playOpenAnime reads it to choose the end object.
	/// </summary>
	private int allPoint = 0;
	
	private GameObject beeObj;
	
	// ui flag
	[System.Serializable]
	public enum UIType{
		normal,
		endSceneFadeIn,
		endSceneFadeOut,
	}
	
	/// <summary>
	/// Gates input: only normal accepts the space key and buttons. endSceneFadeIn blocks them, and
	/// endSceneFadeOut keeps fading.
	/// </summary>
	private UIType uiStatus;
	
	// Use this for initialization
	virtual public void  Start () {
	
		int unlockedFlag = SaveLoadController.getGetAllJellyInfo();
		for (int i = 0; i < SaveLoadController.MAX_STAGE_IDX; i ++){
			int point = 0;
			
			point = SaveLoadController.pointByStageIdx(i + SaveLoadController.STAGE_OFFSET);
			allPoint += point;
			
			GameObject endAcomIcon = endAcomIcons.GetChild(i).gameObject;
			// The stage's point value indexes acomIconTexture directly, so the array needs an
			// entry for every possible point value.
			endAcomIcon.GetComponent<GUITexture>().texture = acomIconTexture[point];

		}
		
		StartCoroutine(playOpenAnime());
		setNimaoColor();
		
	}
	
	public IEnumerator playOpenAnime(){
		uiStatus = UIType.endSceneFadeIn;
		yield return new WaitForSeconds(0.3f);
		int totalPlayedTime = 0;
		for (int i = 0; i < SaveLoadController.MAX_STAGE_IDX; i ++){
			yield return new WaitForSeconds(0.5f);
			GameObject endAcomIcon = endAcomIcons.GetChild(i).gameObject;
			endAcomIcon.active = true;
			GameObject endLand = endLands.GetChild(i).gameObject;
			endLand.active = true;
			
			GameObject endTime = endTimes.GetChild(i).gameObject;
			endTime.SetActiveRecursively(true);
			int playedTime = SaveLoadController.getPlayedTime(i + SaveLoadController.STAGE_OFFSET);
			CountTimeController countTimeCon = (CountTimeController)endTime.GetComponent(typeof(CountTimeController));
			countTimeCon.setTargetTime(playedTime);
			totalPlayedTime += playedTime;
		}
		yield return new WaitForSeconds(0.5f);
		// total land
		GameObject totalLand = endLands.GetChild(SaveLoadController.MAX_STAGE_IDX).gameObject;
		totalLand.active = true;
		
		// total time
		GameObject totalTime = endTimes.GetChild(SaveLoadController.MAX_STAGE_IDX).gameObject;
		totalTime.SetActiveRecursively(true);
		CountTimeController totalTimeCon = (CountTimeController)totalTime.GetComponent(typeof(CountTimeController));
		totalTimeCon.setTargetTime(totalPlayedTime);
		
		// The point sum picks the end object: under 15 gives endAcorns[0], 15 to 24 gives [1], and
		// 25 or more gives [2].
		if (allPoint < 15){
			beeObj = Instantiate(endAcorns[0]) as GameObject;
			beeObj.GetComponent<Animation>().Play();
		}else if (allPoint >= 15 && allPoint < 25){

			beeObj = Instantiate(endAcorns[1]) as GameObject;
			beeObj.GetComponent<Animation>().Play();
		}else if (allPoint >= 25){

			beeObj = Instantiate(endAcorns[2]) as GameObject;
			beeObj.GetComponent<Animation>().Play();
		}
		
		SaveLoadController.unLockColorSetting();
		
		setEggButtonTexture();
		
		
		yield return new WaitForSeconds(1);
		endMenuButtonObj.GetComponent<Animation>().Play();
		if (SaveLoadController.isColorSettingUnlocked()) eggButton.GetComponent<Animation>().Play();
		uiStatus = UIType.normal;
	}
	
	virtual public void Update () {
		switch(uiStatus){
		case UIType.normal:
			if (Input.GetKeyUp("space")){
				returnMainStage();
			}
			break;
		case UIType.endSceneFadeIn:
			break;
		case UIType.endSceneFadeOut:
			// Alpha drops by 0.05 each frame, so a fully opaque texture reaches zero after 20
			// frames.
			fadeoutObj(gameObject);
			break;
		}
	}
	
	override public void onButtonPress(GameObject button){
		if (uiStatus == UIType.normal){
			if (button.name == "EndMenuButton"){
				returnMainStage();
			}else if (button.name == "eggButton"){
				changeNimaoColor();
			}
		}
	}
	
	public void setEggButtonTexture(){
		// Item setting 5 holds the nimao colour. A value of 0 puts the bee texture on the button;
		// any other value puts the blue one.
		if (SaveLoadController.getItemSetting(5) == 0){
			eggButton.GetComponent<GUITexture>().texture = eggButtonBeeTexture;
		}else{
			eggButton.GetComponent<GUITexture>().texture = eggButtonBlueTexture;
		}
	}
	
	public void changeNimaoColor(){
		// Toggles item setting 5 between 0 and 1, then refreshes the button and the model to
		// match.
		if (SaveLoadController.getItemSetting(5) == 0) SaveLoadController.setItemSetting(5,1);
		else SaveLoadController.setItemSetting(5,0);
		
		setEggButtonTexture();
		setNimaoColor();
		
	}
	
	
	public void setNimaoColor(){
		
		foreach (Transform child in nimaoObj.transform){
			GameObject obj = child.gameObject;
			if (obj.GetComponent<Renderer>()){
				Material[] mat  = obj.GetComponent<Renderer>().materials;
				// Only the first material of each direct child's renderer changes. Item setting 5
				// is the index into colorItems.
				mat[0].mainTexture = colorItems[SaveLoadController.getItemSetting(5)];
			}
		}
		
		
	}
	
	public void loadStage(string stageName){
		// Leaving normal blocks further input and starts the per-frame fade in Update.
		uiStatus = UIType.endSceneFadeOut;
		GameObject loadingView = Instantiate(loadingViewPre) as GameObject;
		LoadingViewController loadingViewCon = (LoadingViewController)loadingView.GetComponent(typeof(LoadingViewController));
		loadingViewCon.sceneName = stageName;
	}
	
	public void fadeoutObj(GameObject obj){
		GUITexture guitexture = obj.GetComponent<GUITexture>();
		if (guitexture){
			Color color = guitexture.color;
			color.a = color.a - .05f;
			guitexture.color = color;
		}
		foreach (Transform child in obj.transform){
			fadeoutObj(child.gameObject);
		}
	}
	
	public void returnMainStage(){
		// Saves first, then hides the model and the end object and gives the scene name to a new
		// loading view.
		SaveLoadController.setShowTopView(false);
		SaveLoadController.save();
		nimaoSetObj.SetActiveRecursively(false);
		beeObj.SetActiveRecursively(false);
		loadStage("stage_select_scene");
	}
}
