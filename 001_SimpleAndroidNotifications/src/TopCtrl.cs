/*
 * Runs the title screen. The title image and start button animations begin 0.5 and 0.6 seconds
 * after start. startGame plays this object's sound if sound is enabled, fades out the music and
 * then plays the black panel animation. Without an Animator it loads the stage map at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TopCtrl : MonoBehaviour {

// Use this for initialization
void Start () {
	Invoke ("showTitle",0.5f);
	Invoke ("showStartButton", 0.6f);
}


void showTitle(){
	GameObject obj=GameObject.Find ("TitleImage");
	if ( obj ){
		Animator anime=obj.GetComponent<Animator>();
		if ( anime!=null ){
			anime.Play ("ShowTitleImage");
		}
	}
}

void showStartButton(){
	GameObject obj=GameObject.Find ("start_background");
	if ( obj ){
		Animator anime=obj.GetComponent<Animator>();
		if ( anime!=null ){
			anime.Play ("ShowStartButton");
		}
	}
}

public void startGame(){

	if ( GetComponent<AudioSource>() ){
		bool setting=SaveLoad.Instance.SoundSetting;
		if ( setting){
			GetComponent<AudioSource>().Play();
		}
	}

	GameObject music=GameObject.Find("music");
	if ( music ){
		BGM bgmCs=music.GetComponent<BGM>();
		if ( bgmCs ){
			bgmCs.fadeOutSpeed=0.005f;
			bgmCs.fadeOut=true;
		}
	}
	
	
	// The last sibling is drawn on top, so the black panel covers the rest of the UI.
	this.transform.SetAsLastSibling();

	Animator anim = GetComponent<Animator>();
	if (anim != null) {
		anim.Play ("ShowTopBlackPanel");
	}else{
		gotoStageList();
	}
}

public void gotoStageList(){
	Application.LoadLevel ("NiaStageLandMap");
}

}
