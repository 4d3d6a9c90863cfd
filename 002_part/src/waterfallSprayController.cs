/*
 * Plays the attached audio once at start if the sound setting is on; Update does nothing.
 */
using UnityEngine;
[System.Serializable]
public class WaterfallSprayController : MonoBehaviour  {
	
	public void Start (){
		// output if sound is on
		if(GetComponent<AudioSource>()) if(SaveLoadController.getSoundSetting()) GetComponent<AudioSource>().Play();
			
	}
	
	public void Update (){
	}	
}
