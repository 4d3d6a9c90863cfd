using UnityEngine;

public class WaterfallSpray : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Spray sound starts only when sound is enabled in the saved settings and an AudioSource
		// is present.
		if ( GetComponent<AudioSource>() && SaveLoad.Instance.SoundSetting ){
			GetComponent<AudioSource>().Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
