using UnityEngine;

public class AnimeEnd : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Meant as an animation event. It hides the object instead of destroying it.
	/// </summary>
	public void onAnimeEnd(){
		this.gameObject.SetActive (false);
	}

	public void onAnimeBegin(){
		
	}
}
