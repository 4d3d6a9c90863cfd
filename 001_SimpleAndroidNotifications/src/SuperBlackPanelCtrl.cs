/*
 * Full-screen fade overlay. showSelf fades it in, and showCompleted makes it opaque and then runs
 * showFinishAction. hideSelf and hideCompleted reverse this and deactivate the object. With no
 * Animator, each show or hide completes at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperBlackPanelCtrl : MonoBehaviour {

	[HideInInspector]
	public System.Action showFinishAction;

	CanvasGroup cg;

	void Awake() {
		cg = gameObject.GetComponent <CanvasGroup> ();
	}


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void showSelf() {
		if (cg != null) {
			// Starts transparent so that the show animation fades it in from zero.
			cg.alpha = 0;
		}

		gameObject.SetActive (true);
		Animator ani = gameObject.GetComponent<Animator>();
		if(ani != null){
			ani.Play("superBlackViewShowAni");
			
		} else {
			Debug.Log("ani is null");
			showCompleted();
		}
	}

	public void showCompleted() {
		if (cg != null) {
			cg.alpha = 1f;
		}
		if (showFinishAction != null) {
			showFinishAction();
		}
	}

	public void hideSelf() {
		
		// Activated first so that a hidden overlay can still play its hide animation.
		gameObject.SetActive (true);
		if (cg != null) {
			cg.alpha = 1f;
		}

		Animator ani = gameObject.GetComponent<Animator>();
		if(ani != null){
			ani.Play("superBlackViewHideAni");
		} else {
			Debug.Log("ani is null");
			hideCompleted();
		}
	}

	public void hideCompleted() {
		// normal view
		if (cg != null) {
			cg.alpha = 0f;
		}
		gameObject.SetActive (false);
	}
}
