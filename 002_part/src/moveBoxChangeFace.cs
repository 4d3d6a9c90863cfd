/*
 * Swaps the face texture of a box while the Animation on its parent plays, and restores it when
 * the animation stops. moveBoxType 1 selects the right-face textures and any other value the
 * left-face ones. faceType records whether the alternate texture is showing, so Update reassigns
 * materials only when play state changes.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;
[System.Serializable]
public class moveBoxChangeFace : MonoBehaviour
{
	public int moveBoxType;

	public Texture leftFaceTexture;

	public Texture leftFaceNoTexture;

	public Texture rightFaceTexture;

	public Texture rightFaceNoTexture;

	private bool faceType;

	private Animation myAnimation;

	public moveBoxChangeFace()
	{
		moveBoxType = 1;
	}

	public virtual void Start()
	{
		myAnimation = transform.parent.gameObject.GetComponent<Animation>();
		// The materials array must be assigned back to the renderer for the texture change to take
		// effect.
		Material[] materials = GetComponent<Renderer>().materials;
		if (moveBoxType == 1)
		{
			materials[0].mainTexture = rightFaceTexture;
		}
		else
		{
			materials[0].mainTexture = leftFaceTexture;
		}
		GetComponent<Renderer>().materials = materials;
		faceType = false;
	}

	public virtual void Update()
	{
		Material[] materials = GetComponent<Renderer>().materials;
		if (myAnimation.isPlaying && !faceType)
		{
			if (moveBoxType == 1)
			{
				materials[0].mainTexture = rightFaceNoTexture;
			}
			else
			{
				materials[0].mainTexture = leftFaceNoTexture;
			}
			GetComponent<Renderer>().materials = materials;
			faceType = true;
		}
		if (!myAnimation.isPlaying && faceType)
		{
			if (moveBoxType == 1)
			{
				materials[0].mainTexture = rightFaceTexture;
			}
			else
			{
				materials[0].mainTexture = leftFaceTexture;
			}
			GetComponent<Renderer>().materials = materials;
			faceType = false;
		}
	}

	public virtual void Main()
	{
	}
}
