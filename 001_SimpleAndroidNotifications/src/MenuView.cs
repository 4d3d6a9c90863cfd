/*
 * Pause menu: onViewIn stops game time, and each button restores the time scale before playing the
 * viewOut animation, after which onViewOut destroys the view. Retry and exit also hand control to
 * MainGameRoot's save-point or main-menu return.
 */
using UnityEngine;

public class MenuView : MonoBehaviour {
	
	public AudioClip buttonSound;
	
	MainGameRoot rootCon;
	
	// Use this for initialization
	void Start () {
		if(GetComponent<AudioSource>() != null && SaveLoad.Instance.SoundSetting){
			GetComponent<AudioSource>().Play();
		}
		
		rootCon = transform.root.GetComponent<MainGameRoot>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void onViewIn(){
		Time.timeScale = 0;
	}
	void onViewOut(){
		Destroy(gameObject);
	}
	
	public void onClickCloseButton()
	{
		// Time is restored before viewOut plays, since an Animator on scaled time does not advance
		// while timeScale is 0.
		Time.timeScale = 1;
		GameObject soundManager = GameObject.Find("music");
		soundManager.GetComponent<AudioSource>().mute = false;
		
		Animator anima = GetComponent<Animator>();
		anima.Play("viewOut");
	}
	
	public void onClickRetryButton()
	{
		// 音效
		if(GetComponent<AudioSource>() != null && SaveLoad.Instance.SoundSetting){
			GetComponent<AudioSource>().PlayOneShot(buttonSound);
		}
		Time.timeScale = 1;
		
		Animator anima = GetComponent<Animator>();
		anima.Play("viewOut");
		rootCon.returnSavePoint();
		
		GameObject soundManager = GameObject.Find("music");
		soundManager.GetComponent<AudioSource>().mute = false;
	}
	
	public void onClickExitButton()
	{
		// 音效
		if(GetComponent<AudioSource>() != null && SaveLoad.Instance.SoundSetting){
			GetComponent<AudioSource>().PlayOneShot(buttonSound);
		}
		Time.timeScale = 1;
		
		Animator anima = GetComponent<Animator>();
		anima.Play("viewOut");
		// Exit does not unmute the music object, unlike close and retry.
		rootCon.returnToMainMenu();
	}
	
}
