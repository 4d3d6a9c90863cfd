/*
 * Plays the object's default animation once every delay frames; delay must be nonzero for the
 * modulo.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;

[Serializable]
public class FragController : MonoBehaviour {
	public int delay;
	private int delayCount;
	
	public FragController () {
		// Starting at 1 makes the first play come one frame sooner than the later ones.
		delayCount = 1;
	}
	
	public virtual void  Update () {
		delayCount++;
		if (delayCount%delay == 0)
		{
			delayCount = 0;
			GetComponent<Animation>().Play();
		}
	}
}
