using UnityEngine;

public class HelpSceneCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void closeHelp() {
		// The scene name must match a scene added to the build settings.
		Application.LoadLevel("NiaStageLandMap");
	}
}
