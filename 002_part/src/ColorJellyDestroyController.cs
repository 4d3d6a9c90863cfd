using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ColorJellyDestroyController : JellyDestory
{	
	
	public ColorJellyDestroyController()
	{
	}
	
	/// <summary>
	/// Fades the tint alpha of each child by alphaSpeed per call; once it goes below zero the whole
	/// jelly is destroyed and the camera's goal handler runs.
	/// </summary>
	public override void changeSubPartsColor()
	{
		foreach(Transform temObject in myTransform)
		{
			GameObject temObj = temObject.gameObject;
			if(temObj.GetComponent<Renderer>())
			{
				Material[]  tempMat = temObj.GetComponent<Renderer>().materials;
				Color temColor = tempMat[0].GetColor("_TintColor");
				temColor.a = temColor.a - alphaSpeed;
				// Can run for several children in one call, so onGoal may be called more than
				// once.
				if(temColor.a < 0)
				{
					Destroy(myGameObject);
					Camera tempCamera = Camera.main;
					cameraController tempCameraController = (cameraController)tempCamera.gameObject.GetComponent(typeof(cameraController));
					tempCameraController.onGoal();
				}
				else
				{
					tempMat[0].SetColor("_TintColor",temColor);
					temObj.GetComponent<Renderer>().materials = tempMat;
				}
			}
		}
	}
}
