/*
 * Plays its sound on start when sound is on. When onAnimeEnd runs, it spawns a leaf drop under the
 * game UI at the screen point 1.2 units above itself, then destroys itself.
 */
using UnityEngine;

public class GiftLeaf : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if (GetComponent<AudioSource> () &&  SaveLoad.Instance.SoundSetting) {
						GetComponent<AudioSource> ().Play ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void onAnimeEnd(){
		GameObject ball = Instantiate (Resources.Load ("prefab/dropItem/leaf")) as GameObject;
		MainGameRoot con = transform.root.GetComponent<MainGameRoot> ();
		ball.transform.SetParent (con.gameUICon.transform, false);
		ball.transform.position = Camera.main.WorldToScreenPoint (transform.position + new Vector3 (0, 1.2f, 0));
		Destroy (gameObject);
	}
}
