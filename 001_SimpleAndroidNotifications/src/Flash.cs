using UnityEngine;

public class Flash : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void onFlashEnd(){
		// The object stays hidden until something reactivates it.
		this.gameObject.SetActive (false);
	}
}
