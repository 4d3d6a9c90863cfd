/*
 * Takes a screenshot of the scene without its UI. It hides the "mainUI" canvas, the "nimao" object
 * and this object's own canvas, captures a PNG named after the loaded level, and then restores all
 * three.
 */
using UnityEngine;
using System.Collections;

public class CaptureScene : MonoBehaviour
{
	public void captureGame()
	{
		StartCoroutine ("screenShotCoroutine");
	}

	IEnumerator screenShotCoroutine()
	{
		string modelName = Application.loadedLevelName + ".png";
	
		GameObject mainUI = GameObject.Find ("mainUI");
		if (mainUI) {
			mainUI.GetComponent<Canvas> ().enabled = false;
		}

		GameObject nimao = GameObject.Find ("nimao");
		if (nimao) {
			nimao.SetActive (false);
		}
	
		GetComponent<Canvas> ().enabled = false;
		// Waiting for the end of the frame lets one frame render with the UI hidden, so that frame
		// is the one captured.
		yield return new WaitForEndOfFrame ();
	
		Application.CaptureScreenshot (modelName);
		// Fifteen frames pass before the UI is shown again, so the UI does not come back while the
		// capture is still pending.
		for (int i = 0; i < 15; i++)
			yield return null;
	
		string path = string.Empty;

		// On iOS and Android the path is under persistentDataPath, and elsewhere it is just the
		// file name; the path is only logged.
		switch (Application.platform) {
		case RuntimePlatform.IPhonePlayer:
			path = Application.persistentDataPath + "/" + modelName;
			break;

		case RuntimePlatform.Android:
			path = Application.persistentDataPath + "/" + modelName;
			break;
		default:
			path = modelName;
			break;
		}	
	
		Debug.Log ("path:" + path);
	
		if (mainUI) {
			mainUI.GetComponent<Canvas> ().enabled = true;
		}

		if (nimao) {
			nimao.SetActive (true);
		}
		
		GetComponent<Canvas> ().enabled = true;
		yield return null;
	}
}
