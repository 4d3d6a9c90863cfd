/*
 * Plays sound if enabled, then destroys its object on the first frame its animation is not
 * playing.
 */
using UnityEngine;
[System.Serializable]
public class giftLightController : MonoBehaviour  {
	
	private Animation myAnimation;
	private GameObject myGameObject;
	public void Start (){
		myAnimation = GetComponent<Animation>();
		myGameObject = gameObject;
		
		// output if sound is on
		if(GetComponent<AudioSource>()) if(SaveLoadController.getSoundSetting()) GetComponent<AudioSource>().Play();
			
	}
	
	public void Update (){
		if(!myAnimation.isPlaying) Destroy(myGameObject);
	}	
}
