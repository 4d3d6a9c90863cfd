/*
 * Controls the stage select screen. At start it sizes the background, may show the title view and
 * hides the system cursor if asked. It handles the reset, settings and link buttons while idle.
 * uiStatus gates these buttons, and loadStage switches it to a fade-out that Update applies to
 * stageSelectObj's hierarchy.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StageSelectViewController : ButtonDelegate {
    public GameObject loadingViewPre;
    public GameObject topViewPre;
    public GameObject newGameViewPre;
    public GameObject settingViewPre;
    
    public GameObject stageSelectObj;
    public GameObject openningBGObj;

    //UI
    public GameObject leftButtonObj;
    public GameObject rightButtonObj;

    //Manager
    public StageListController stageListCon;

    //Mouse
	public Texture2D originalCursor;
    /// <summary>
    /// True when the saved setting asks for the drawn cursor; the system cursor is then hidden and
    /// OnGUI draws originalCursor.
    /// </summary>
    bool showOriginal;

    public enum UIType{normal, stageSelectViewFadeIn, stageSelectViewFadeOut, dialogue, playClearStage}
    UIType uiStatus;

    public virtual void Start(){
        Application.targetFrameRate = 60;

		showOriginal = SaveLoadController.getShowCursor();
		if(showOriginal)
			Cursor.visible = false;

        int pixelWidth = Screen.width;
        // Stretches the background's pixel inset to the screen's pixel width so it spans any
        // resolution.
        Rect pixelInset = openningBGObj.GetComponent<GUITexture>().pixelInset;
        pixelInset.width = pixelWidth;
        openningBGObj.GetComponent<GUITexture>().pixelInset = pixelInset;

        // When the saved flag says to skip the title view, it is skipped this once and
        // setShowTopView(true) is stored; otherwise the title view is created as a child.
        if(SaveLoadController.notShowTopView())
            SaveLoadController.setShowTopView(true);
        else{
            GameObject obj = Instantiate(topViewPre) as GameObject;
            obj.transform.parent = transform;
        }

        StartCoroutine(playOpenAnime());
    }
    public virtual void Update () {
        if(uiStatus == UIType.normal)
            return;
        if(uiStatus == UIType.stageSelectViewFadeIn)
            return;
        // Lowers alpha by 0.05 per frame: an alpha of 1 reaches 0 after 20 frames, about a third
        // of a second at the 60 fps target.
        if(uiStatus == UIType.stageSelectViewFadeOut)
            fadeoutObj(stageSelectObj);
    }
    
    public override void onButtonPress(GameObject button) {
        // The reset and settings views get references to this controller and the stage list.
        if (uiStatus == UIType.normal) {
            if(button.name == "resetButton"){
                GameObject obj = Instantiate(newGameViewPre) as GameObject;
                obj.transform.parent = transform;

                NewGameViewController tmpCon = obj.GetComponent(typeof(NewGameViewController)) as NewGameViewController;
                tmpCon.stageViewCon = this;
                tmpCon.stageListCon = stageListCon;
            }else if(button.name == "settingButton"){
                GameObject obj = Instantiate(settingViewPre) as GameObject;
                obj.transform.parent = transform;

                SettingBoardController tmpCon = obj.GetComponent(typeof(SettingBoardController)) as SettingBoardController;
                tmpCon.stageViewCon = this;
                tmpCon.stageListCon = stageListCon;
            }else if(button.name == "yobidigButton"){
                Application.OpenURL("https://itunes.apple.com/app/brivirex-dig/id910396344?ls=1&mt=8");
            }
        }
    }

    /// <summary>
    /// Called by StageListController to block these buttons while the clear sequence runs.
    /// </summary>
    public virtual void playStageClear() {
        uiStatus = UIType.playClearStage;
    }

    public virtual void endStageClear() {
        uiStatus = UIType.normal;
    }
    
    public virtual void onDisplayDialogue() {
        uiStatus = UIType.dialogue;
    }
    
    public virtual void onCloseDialogue() {
        uiStatus = UIType.normal;
    }
    
    public virtual void fadeoutObj(GameObject obj) {
        GUITexture objTex = obj.GetComponent<GUITexture>();
        // Objects without a GUITexture are skipped, but their children are still faded,
        // depth-first.
        if(objTex) {
            Color objColor = objTex.color;
            objColor.a = objColor.a - 0.05f;
            objTex.color = objColor;
        }
        
        foreach(Transform child in obj.transform){
            fadeoutObj(child.gameObject);
        }
    }
    
    public virtual void loadStage(string stageName) {
        uiStatus = UIType.stageSelectViewFadeOut;
        GameObject obj = Instantiate(loadingViewPre) as GameObject;
        LoadingViewController tmpCon = obj.GetComponent(typeof(LoadingViewController)) as LoadingViewController;
        tmpCon.sceneName = stageName;
    }
    
    /// <summary>
    /// Both overloads start the fade-out and hand the scene, by name or index, to a new loading
    /// view; StageListController passes list index plus STAGE_OFFSET.
    /// </summary>
    public virtual void loadStage(int stageIdx) {
        uiStatus = UIType.stageSelectViewFadeOut;
        GameObject obj = Instantiate(loadingViewPre) as GameObject;
        LoadingViewController tmpCon = obj.GetComponent(typeof(LoadingViewController)) as LoadingViewController;
        tmpCon.sceneIdx = stageIdx;
    }

    public virtual IEnumerator playOpenAnime() {
        yield return new WaitForSeconds(0.3f);
    }
    
    public virtual void OnGUI() {
        bool showOriginalCursor = true;
        int cursorWidth = 32;
        int cursorHeight = 32;
        if(showOriginal == showOriginalCursor){
	        // The half-size terms cancel, so the texture's top-left sits at the pointer. GUI y
	        // runs downward: a pointer at y 100 on a 600-pixel screen draws at 500.
	        GUI.DrawTexture(new Rect(Input.mousePosition.x - cursorWidth / 2 + cursorWidth / 2, Screen.height - Input.mousePosition.y - cursorHeight / 2 + cursorHeight / 2, cursorWidth, cursorHeight), originalCursor);
		}
    }
}
