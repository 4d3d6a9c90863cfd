/*
 * Confirmation dialog for a new game: it tells both stage screens a dialog is open, and on YES
 * erases all saved data except music, sound and ID before reloading the current level.
 */
using UnityEngine;

[System.Serializable]
public class NewGameViewController : ButtonDelegate {
	public StageSelectViewController stageViewCon;
	public StageListController stageListCon;

	public virtual void Start () {
		if(GetComponent<AudioSource>()){
			if(SaveLoadController.getSoundSetting())
				GetComponent<AudioSource>().Play();
		}
		stageViewCon.onDisplayDialogue();
		stageListCon.onDisplayDialogue();
	}
	
	public virtual void Update () {
	}
	
	public override void onButtonPress(GameObject button) {
		if(button.name == "closeButton"){
			stageViewCon.onCloseDialogue();
			stageListCon.onCloseDialogue();
			
			Destroy(gameObject);
		}else if(button.name == "newGameYES"){
			
			// These three values are read before PlayerPrefs.DeleteAll wipes them and are written
			// back right after it.
			bool musicSetting = SaveLoadController.getMusicSetting();
			bool soundSetting = SaveLoadController.getSoundSetting();
			string idNumber = SaveLoadController.GetUniqueID();
			PlayerPrefs.DeleteAll();
			SaveLoadController.setMusicSetting(musicSetting);
			SaveLoadController.setSoundSetting(soundSetting);
			SaveLoadController.saveId(idNumber);
			SaveLoadController.setShowTopView(false);
			
			// The dialog is destroyed before loadStage, so it is gone whether or not the stage
			// screen closes itself.
			Destroy(gameObject);
			stageViewCon.loadStage(Application.loadedLevel);
		}
	}
}
