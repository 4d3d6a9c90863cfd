/*
 * Swaps the box face texture while the parent's animation plays: the "No" texture shows during
 * playback and the normal one otherwise. A moveBoxType of 1 picks the right-side textures, and any
 * other value picks the left-side ones.
 */
using UnityEngine;

public class ColorDoorBoxChangeFace : MonoBehaviour {
	public Texture leftFaceTexture;
	public Texture leftFaceNoTexture;
	public Texture rightFaceTexture;
	public Texture rightFaceNoTexture;
	
	//0-leftside; other - rightside;
	public int moveBoxType = 1;
	
	/// <summary>
	/// True while the "No" texture shows, so the materials are reassigned only when the playback
	/// state changes, not on every frame.
	/// </summary>
	private bool faceType;
	private Animation myAnimation;

	void Start () {
		myAnimation = transform.parent.GetComponent<Animation>();
		Material[] mats = GetComponent<Renderer>().materials;
		if (moveBoxType == 1) {
			mats[0].mainTexture = rightFaceTexture;		
		}
		else {
			mats[0].mainTexture = leftFaceTexture;		
		}
		GetComponent<Renderer>().materials = mats;
		
		faceType = false;
	}
	
	void Update () {
		Material[] mats = GetComponent<Renderer>().materials;
		
		if (myAnimation.isPlaying && faceType == false) {
			if (moveBoxType == 1) {
				mats[0].mainTexture = rightFaceNoTexture;		
			}
			else {
				mats[0].mainTexture = leftFaceNoTexture;		
			}
			GetComponent<Renderer>().materials = mats;			
			faceType = true;
		}
		
		if (!myAnimation.isPlaying && faceType == true) {
			if (moveBoxType == 1) {
				mats[0].mainTexture = rightFaceTexture;		
			}
			else {
				mats[0].mainTexture = leftFaceTexture;		
			}
			GetComponent<Renderer>().materials = mats;			
			faceType = false;		
		}
	}
}
