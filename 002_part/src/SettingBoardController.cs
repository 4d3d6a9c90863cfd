/*
 * Settings board that toggles sound and music, picks one of two control types, and shows each
 * choice through button textures. Start marks a dialog as open on both stage screens and hides
 * every child except blackView; onFageinEnd shows them again. closeButton reverses the dialog
 * state on both screens and destroys the board.
 */
using UnityEngine;

[System.Serializable]
public class SettingBoardController : ButtonDelegate {
	/// <summary>
	/// Hidden from the Inspector, so both must be assigned in code before Start, which calls them
	/// at once.
	/// </summary>
	[HideInInspector]
	public StageSelectViewController stageViewCon;
	[HideInInspector]
	public StageListController stageListCon;
	public GameObject settingTextObj;
	public GameObject soundButtonObj;
	public GameObject musicButtonObj;
	public GameObject ctrlType1ButtonObj;
	public GameObject ctrlType2ButtonObj;
	public GameObject chooseCtrlCircleObj;
	public Texture soundOnTexture;
	public Texture soundOffTexture;
	public Texture musicOnTexture;
	public Texture musicOffTexture;
	
	private MusicController musicCon;

	public virtual void Start () {
		if(GetComponent<AudioSource>()){
			if(SaveLoadController.getSoundSetting())
				GetComponent<AudioSource>().Play();
		}
		
		stageViewCon.onDisplayDialogue();
		stageListCon.onDisplayDialogue();
		
		// Needs a scene object named music that carries a MusicController; musicButton uses it to
		// apply the new setting.
		musicCon = (MusicController)GameObject.Find("music").GetComponent(typeof(MusicController));
		
		setButtonTexture();
		
		// Children stay hidden until onFageinEnd, so the buttons cannot be pressed during the
		// fade.
		foreach(Transform child in transform){
			if(child.name != "blackView")
				child.gameObject.active = false;
		}
	}
	
	public virtual void Update () {
	}
	
	public override void onButtonPress(GameObject button) {
		if(button.name == "closeButton"){
			stageViewCon.onCloseDialogue();
			stageListCon.onCloseDialogue();
			
			Destroy(gameObject);
		}else if(button.name == "musicButton"){
			// Each toggle saves the inverted setting first, so setButtonTexture and setMusic read
			// the new value.
			SaveLoadController.setMusicSetting(!SaveLoadController.getMusicSetting());
			setButtonTexture();
			musicCon.setMusic();
		}else if(button.name == "soundButton"){
			SaveLoadController.setSoundSetting(!SaveLoadController.getSoundSetting());
			setButtonTexture();
		}else if(button.name == "ctrlType1"){
			SaveLoadController.setControlSetting(ControllerSettingType.simple);
			setButtonTexture();
		}else if(button.name == "ctrlType2"){
			SaveLoadController.setControlSetting(ControllerSettingType.checkCollide);
			setButtonTexture();
		}
	}
	
	public virtual void onFageinEnd() {
		foreach(Transform child in transform){
			if(child.name != "blackView"){
				child.gameObject.active = true;
			}
		}
	}
	
	public virtual void setButtonTexture() {
		if(SaveLoadController.getSoundSetting()){
			soundButtonObj.GetComponent<GUITexture>().texture = soundOnTexture;
		}else
			soundButtonObj.GetComponent<GUITexture>().texture = soundOffTexture;
		
		if(SaveLoadController.getMusicSetting()){
			musicButtonObj.GetComponent<GUITexture>().texture = musicOnTexture;
		}else
			musicButtonObj.GetComponent<GUITexture>().texture = musicOffTexture;
			
		// The selection circle moves by copying the chosen button's pixelInset; any other control
		// type leaves it where it was.
		if(SaveLoadController.getControlSetting() == ControllerSettingType.simple)
			chooseCtrlCircleObj.GetComponent<GUITexture>().pixelInset = ctrlType1ButtonObj.GetComponent<GUITexture>().pixelInset;
		else if(SaveLoadController.getControlSetting() == ControllerSettingType.checkCollide)
			chooseCtrlCircleObj.GetComponent<GUITexture>().pixelInset = ctrlType2ButtonObj.GetComponent<GUITexture>().pixelInset;
	}
}
