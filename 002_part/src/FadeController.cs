/*
 * onFadeoutEnd destroys this object; onFadeinEnd and Start do nothing.
 */
using UnityEngine;

[System.Serializable]
public class FadeController : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	public void onFadeinEnd(){
		
	}
	
	public void onFadeoutEnd(){
		Destroy(gameObject);
	}
}
