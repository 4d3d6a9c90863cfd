/*
 * A pressed button that answers an attack only by calling the finish callback.
 */
using UnityEngine;
using System;

public class ColorDoorButtonOn : BaseObject {
	public override void beAttacked(Vector3 attackDirect, Action finishAction)
	{
		if (finishAction != null) {
			finishAction();
		}
	}
}
