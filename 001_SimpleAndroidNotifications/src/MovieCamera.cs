using UnityEngine;

public class MovieCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Has no callers in this class, so it is invoked externally, e.g. an animation event.
	/// </summary>
	void endAnimation()
	{
		print("aa");
		// Looks up MainGameRoot on the hierarchy's top object, not on this camera.
		var root = transform.root.GetComponent<MainGameRoot>();
		root.goToEndScene();
	}
}
