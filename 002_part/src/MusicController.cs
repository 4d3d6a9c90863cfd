/*
 * Plays or pauses the attached audio source according to the saved music setting; calling setMusic
 * again applies a changed setting.
 */
using UnityEngine;

[System.Serializable]
public class MusicController : MonoBehaviour
{
	public MusicController(){}
	
	public virtual void  Start (){
        setMusic();
    }
    
    public virtual void setMusic(){
        if (SaveLoadController.getMusicSetting()){
            GetComponent<AudioSource>().Play();
        }
        else{
            GetComponent<AudioSource>().Pause();
        }
    }
		
	public virtual void Update (){
	}
}
