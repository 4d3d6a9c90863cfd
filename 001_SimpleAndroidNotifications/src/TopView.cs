using UnityEngine;

public class TopView : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The short delay lets the view show for a moment before it animates out; an Animator is
		// required.
		Invoke("playOpenning", 0.3f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void playOpenning() {
		Animator ani = GetComponent<Animator>();
		ani.Play("viewOut");
	}
}
