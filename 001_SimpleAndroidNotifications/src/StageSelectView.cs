/*
 * Root controller of the stage-select screen. It caps the frame rate at 60 and shows the top view
 * once while GlobalData.showTopView is set. It spawns the reset, settings and loading views as its
 * children. loadStage plays the out animation and passes the scene index to the loading view.
 */
using UnityEngine;

public class StageSelectView : MonoBehaviour {
	
	public GameObject loadingViewPre;
	public GameObject topViewPre;
	public GameObject newGameViewPre;
	public GameObject settingViewPre;


	public GameObject stageSelectObj;


	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;

		if(GlobalData.showTopView) {
			// show tops
			GameObject obj = Instantiate(topViewPre) as GameObject;
			obj.transform.SetParent(transform, false);
			// Clearing the flag stops the top view from showing again on later visits.
			GlobalData.showTopView = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void onClickResetButton() {
		GameObject obj = Instantiate(newGameViewPre) as GameObject;
		obj.transform.SetParent(transform, false);
		NewGameView ngv = obj.GetComponent<NewGameView>();
		// Gives the reset view a reference back to this controller.
		ngv.stageViewCon = this;
	}

	public void onClickSettingButton() {
		GameObject obj = Instantiate(settingViewPre) as GameObject;
		obj.transform.SetParent(transform, false);
	}

	public void onClickBrivirexDigButton(){
		Application.OpenURL ("market://details?id=com.example.digapp");
	}

	public void loadStage(int stageIdx) {
		Animator ani = stageSelectObj.GetComponent<Animator> ();
		if (ani != null) {
			ani.Play ("viewOut");
		}
		GameObject obj = Instantiate(loadingViewPre) as GameObject;
		obj.transform.SetParent(transform, false);
		LoadingView lv = obj.GetComponent<LoadingView>();
		// The loading view receives the index already shifted by STAGE_OFFSET in StageList.
		lv.sceneIdx = stageIdx;
	}
}
