/*
 * Runs one stage scene. At start it builds the input control chosen in the settings and takes a
 * first checkpoint. After that, other objects call it to save or restore checkpoints, clear the
 * stage, or leave for another scene. Every scene change goes through loadStage, which switches off
 * the level objects and hands the target to a spawned loading view. The clear and next-stage paths
 * also record the played time and post the stage times to a ranking service. The five Hashtable
 * fields hold the latest checkpoint: createSavePoint writes them and returnSavePoint reads them
 * back.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameController : MonoBehaviour
{
    public ScoreDisplayController scoreDisplayController;
    public gameUIController uiController;
    public GameObject objs;
    public nimaoMoveController nimaoCon;
    public JellySavePointController jellySaveCon;
    public SwitchSavePointController switchSaveCon;
    public ElevatorSavePointController elevatorSaveCon;
    public GameObject KeyPre;
    public GameObject buttonPre;
    public GameObject RockerPre;
    public GameObject MousePre;
    public GameObject loadingViewPre;
    public GameObject movieCam;
    public ParticleSystem[] goalParticles;
    /// <summary>
    /// Latest checkpoint of each part. These stay null until the first createSavePoint, which Start
    /// runs only after its 0.1 second wait.
    /// </summary>
    private Hashtable nimaoSavePoint;
    private Hashtable jellySavePoint;
    private Hashtable switchSavePoint;
    private Hashtable scoreSavePoint;
    private Hashtable elevatorSavePoint;
    private baseController baseControl;
    
    /// <summary>
    /// Runs as a coroutine. The control setting picks one of four prefabs: 0 keys, 1 buttons, 2
    /// rocker, 3 mouse. With nothing stored, getControlSetting yields 1.
    /// </summary>
    public virtual IEnumerator Start()
    {
        Application.targetFrameRate = 60;
        int controlSetting = SaveLoadController.getControlSetting();
        // In the macOS editor, keyboard controls are used whatever setting is saved.
        if (Application.platform == RuntimePlatform.OSXEditor)
            controlSetting = 0;
        // Stores the scene build index less the stage offset, so scene 4 is saved as stage 2.
        SaveLoadController.setLastPlayedStage(Application.loadedLevel);
        GameObject control = null;
        switch (controlSetting)
        {
            case 0: control = (GameObject) Instantiate(KeyPre); break;
            case 1: control = (GameObject) Instantiate(buttonPre); break;
            case 2: control = (GameObject) Instantiate(RockerPre); break;
            case 3:
                control = (GameObject) Instantiate(MousePre);
                // Only the mouse control is handed the hero object.
                MouseController mouseCon = (MouseController)control.GetComponent(typeof(MouseController));
                mouseCon.nimao = nimaoCon.gameObject;
                break;
        }
        // Parenting under the UI means that switching off the UI recursively, as playClearGame
        // does, also hides the control.
        control.transform.parent = uiController.transform;
        baseControl = (baseController)control.GetComponent(typeof(baseController));
        // The first checkpoint comes after this wait, so a returnSavePoint call before then passes
        // null checkpoints to every controller.
        yield return new WaitForSeconds(0.1f);
        createSavePoint();
    }
    
    public virtual baseController getGameControl(){
        return baseControl;
    }
    
    /// <summary>
    /// SetActiveRecursively switches off the control object and all its children.
    /// </summary>
    public virtual void hideControl(){
        baseControl.gameObject.SetActiveRecursively(false);
    }
    
    public virtual void  Update (){
    }
    
    public virtual void returnToMainMenu(){
        // Time.timeScale survives scene loads in Unity, so a paused game at scale 0 is set back to
        // normal speed before leaving. reloadGame, goToNextGame and goToEndScene do the same.
        Time.timeScale = 1.0f;
        loadStage("stage_select_scene");
    }
    
    public virtual void reloadGame(){
        Time.timeScale = 1.0f;
        loadStage(Application.loadedLevel);
    }
    
    public virtual void goToNextGame(){
        Time.timeScale = 1.0f;
        // savePlayedTime keeps only a new best time. setTargetStage gets the next scene index and
        // stores it less the offset. save then writes these changes to disk before the scene
        // change.
        SaveLoadController.savePlayedTime(Application.loadedLevel);
        SaveLoadController.setTargetStage(Application.loadedLevel + 1);
        SaveLoadController.setShowTopView(false);
        SaveLoadController.save();
        loadStage("stage_select_scene");
        StartCoroutine(sendToWeb());
    }
    
    /// <summary>
    /// Posts the device model, OS string, system language name, stored device id, each stage's time
    /// under playedTime_0 to playedTime_14, and their sum. The reply is awaited but not read. For
    /// example, stored times of 40 and 55 with all others 0 send playedTime 95.
    /// </summary>
    public virtual IEnumerator sendToWeb(){
        WWWForm form = new WWWForm();
        string played_time_url = "http://ranking.example/game/jellyRank.php";
        form.AddField("device", SystemInfo.deviceModel);
        form.AddField("version", SystemInfo.operatingSystem);
        form.AddField("country", Application.systemLanguage.ToString());
        form.AddField("uuid", SaveLoadController.GetUniqueID());
        int playedTime = 0;
        for (int i = 0; i < SaveLoadController.MAX_STAGE_IDX; i++) {
            string playedTimeKey = string.Format("playedTime_{0}", i);
            form.AddField(playedTimeKey, PlayerPrefs.GetInt(playedTimeKey));
            playedTime += PlayerPrefs.GetInt(playedTimeKey);
        }
        form.AddField("playedTime", playedTime);
        WWW www = new WWW(played_time_url, form);
        // wait until the download is done
        yield return www;
    }
    
    public virtual void equipItem(){
        NimaoChangeItemController nimaoCI = nimaoCon.nimaoChangeItemController;
        nimaoCI.setItem();
    }
    
    public virtual void setGoalActivity(){
        Camera mainCamera = Camera.main;
        cameraController mainCon = (cameraController)mainCamera.gameObject.GetComponent(typeof(cameraController));
        mainCon.onGoal();
    }
    
    /// <summary>
    /// Both overloads do the same work and differ only in whether the loading view gets a scene
    /// name or a build index. objs is switched off first, so the level stops while loading.
    /// </summary>
    public virtual void loadStage(string stageName){
        objs.SetActiveRecursively(false);
        uiController.uiStatus = UIType.uiFadeOut;
        uiController.hideGUIText();
        GameObject obj = (GameObject) Instantiate(loadingViewPre);
        LoadingViewController loadingView = (LoadingViewController)obj.GetComponent(typeof(LoadingViewController));
        loadingView.sceneName = stageName;
    }
    
    public virtual void loadStage(int stageIdx){
        objs.SetActiveRecursively(false);
        uiController.uiStatus = UIType.uiFadeOut;
        uiController.hideGUIText();
        GameObject obj = (GameObject) Instantiate(loadingViewPre);
        LoadingViewController loadingView = (LoadingViewController)obj.GetComponent(typeof(LoadingViewController));
        loadingView.sceneIdx = stageIdx;
    }
    
    /// <summary>
    /// Coroutine for the stage clear. It marks the hero as cleared, starts every goal particle
    /// system, saves the time and starts the upload right away. One second later it swaps the main
    /// camera for the movie camera, plays that camera's animation, and hides the whole UI, controls
    /// included.
    /// </summary>
    public virtual IEnumerator playClearGame(){
        nimaoCon.nimaoStatus = NimaoStatus.clearGame;
        foreach (ParticleSystem p in goalParticles) {
            p.Play();
        }
        SaveLoadController.savePlayedTime(Application.loadedLevel);
        SaveLoadController.save();
        StartCoroutine(sendToWeb());
        yield return new WaitForSeconds(1);
        Camera mainCamera = Camera.main;
        mainCamera.gameObject.active = false;
        movieCam.SetActiveRecursively(true);
        Animation animation = movieCam.GetComponent<Animation>();
        animation.Play();
        uiController.gameObject.SetActiveRecursively(false);
    }
    
    public virtual void goToEndScene(){
        Time.timeScale = 1.0f;
        loadStage("scene_end");
    }
    
    /// <summary>
    /// Takes the checkpoint: the hero, the jellies, the switches, the score and the elevators each
    /// keep their own state; returnSavePoint gives it back to them.
    /// </summary>
    public virtual void createSavePoint(){
        // Each controller builds its own Hashtable, and a new checkpoint replaces all five at
        // once, as RetryPointController triggers on activation.
        nimaoSavePoint = nimaoCon.createSavePoint();
        jellySavePoint = jellySaveCon.createSavePoint();
        switchSavePoint = switchSaveCon.createSavePoint();
        scoreSavePoint = scoreDisplayController.createSavePoint();
        elevatorSavePoint = elevatorSaveCon.createSavePoint();
    }
    
    /// <summary>
    /// Hands each stored Hashtable back to the controller that made it, in the same order as
    /// createSavePoint. The checkpoint itself is kept, so it can be restored any number of times.
    /// </summary>
    public virtual void returnSavePoint(){
        nimaoCon.returnSavePoint(nimaoSavePoint);
        jellySaveCon.returnSavePoint(jellySavePoint);
        switchSaveCon.returnSavePoint(switchSavePoint);
        scoreDisplayController.returnSavePoint(scoreSavePoint);
        elevatorSaveCon.returnSavePoint(elevatorSavePoint);
    }
}
