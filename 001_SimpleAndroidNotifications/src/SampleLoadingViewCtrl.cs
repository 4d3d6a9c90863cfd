/*
 * Controls a loading overlay. playAnimation shows or hides the panel and label and plays the named
 * Animator state. loadingCompleted starts loading sceneName, or destroys the overlay when
 * sceneName is empty.
 */
using UnityEngine;
using System.Collections;

public class SampleLoadingViewCtrl : MonoBehaviour {

	public GameObject loadingPanel;
	public GameObject loadingLabel;
	[HideInInspector]
	public string sceneName = string.Empty;

	private void showParts(bool willshowParts)
	{
		loadingPanel.SetActive (willshowParts);
		loadingLabel.SetActive (willshowParts);
	}

	public void setBGColor(Color bgColor)
	{
		UnityEngine.UI.Image bgImage = gameObject.GetComponent<UnityEngine.UI.Image> ();
		if (bgImage != null) {
			bgImage.color = bgColor;
		}
	}

	public void playAnimation(string animationName)
	{
		if (animationName == "showSampleLoadingPanel") {
			showParts (true);	
		} else {
			showParts (false);
			setBGColor(new Color (0,0,0,1));
		}
	
		Animator animator = gameObject.GetComponent<Animator> ();
		if (animator != null) {
			animator.Play (animationName);
		}
		else{
			Debug.Log ("ani is null");
			loadingCompleted ();
		}
	}

	public void loadingCompleted()
	{
		StartCoroutine ("loadStage");
	}
	
	IEnumerator loadStage() {
		if (sceneName != string.Empty) {
			AsyncOperation async = Application.LoadLevelAsync (sceneName);
			yield return async;
		}else{
			Destroy(gameObject);
		}
	}

	public void hideCompleted()
	{
		Destroy (gameObject);
	}
}
