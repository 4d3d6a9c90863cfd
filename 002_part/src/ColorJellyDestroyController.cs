/*
 * Fades out the jelly's rendered children each time changeSubPartsColor is called, lowering the
 * _TintColor alpha of each child's first material, and ends by destroying the jelly and calling
 * onGoal on the main camera's cameraController.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ColorJellyDestroyController : JellyDestory
{	
	
	public ColorJellyDestroyController()
	{
	}
	
	public override void changeSubPartsColor()
	{
		foreach(Transform subPart in myTransform)
		{
			GameObject subGameObject = subPart.gameObject;
			if(subGameObject.GetComponent<Renderer>())
			{
				Material[]  materials = subGameObject.GetComponent<Renderer>().materials;
				Color color = materials[0].GetColor("_TintColor");
				color.a = color.a - alphaSpeed;
				// Example: alpha 0.05 with alphaSpeed 0.1 gives -0.05, so the jelly is removed
				// instead of a negative alpha being written back.
				if(color.a < 0)
				{
					Destroy(myGameObject);
					Camera tempCamera = Camera.main;
					cameraController tempCameraController = (cameraController)tempCamera.gameObject.GetComponent(typeof(cameraController));
					tempCameraController.onGoal();
				}
				else
				{
					materials[0].SetColor("_TintColor",color);
					subGameObject.GetComponent<Renderer>().materials = materials;
				}
			}
		}
	}
}
