/*
 * Each frame, makes this object's GUITexture inset the size of the full screen, writing width and
 * height only when they differ. Objects without a GUITexture are left alone.
 */
using UnityEngine;

[System.Serializable]
public class BackgroundController : MonoBehaviour {
	
	// Use this for initialization
	void  Start (){
	}
	
	// Update is called once per frame
	void  Update (){
		if (GetComponent<GUITexture>()){
			if (GetComponent<GUITexture>().pixelInset.width != Screen.width){
				Rect widthInset = GetComponent<GUITexture>().pixelInset;
				widthInset.width = Screen.width;
				GetComponent<GUITexture>().pixelInset = widthInset;
			}
			if (GetComponent<GUITexture>().pixelInset.height != Screen.height){
				Rect heightInset = GetComponent<GUITexture>().pixelInset;
				heightInset.height = Screen.height;
				GetComponent<GUITexture>().pixelInset = heightInset;
			}
		}
	}
}
