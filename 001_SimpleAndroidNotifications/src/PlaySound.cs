/*
 * On start, plays the attached AudioSource if there is one and the saved sound setting is on.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		if (GetComponent<AudioSource> () && null != GetComponent<AudioSource> ()) {
			bool status = SaveLoad.Instance.SoundSetting;
			if (status) {
				GetComponent<AudioSource> ().Play ();	
			}
		}
	}
	
}
