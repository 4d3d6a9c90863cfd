/*
 * A cloud that plays its "onPush" animation when pushed, unless that animation is already playing,
 * and answers attacks only by calling the finish callback.
 */
using UnityEngine;
using System;

public class Cloud : BaseObject {
	void Start () {
	}
	
	void Update () {
	}

	public override void beingPushed(Transform pushTransform)
	{
		if (!GetComponent<Animation>().isPlaying)
		{
			GetComponent<Animation>().Play("onPush");
		}
	}

	public override void beAttacked(Vector3 attackDirect, Action finishAction) {
		if (finishAction != null) {
			finishAction();
		}
	}
}
