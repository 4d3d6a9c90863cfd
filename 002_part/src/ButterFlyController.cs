/*
 * Once acted on, runs the inherited tree effects a single time, then lifts the object 0.01 per
 * frame for 80 frames, 0.8 units in all.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;

[Serializable]
public class ButterFlyController : TreeController {
	private int count;
	
	public virtual void  Update () {
		if (RuntimeServices.ToBool(isActioning) && count < 80)
		{
			Vector3 pos = transform.position;
			pos.y = pos.y + 0.01f;
			transform.position = pos;
			count++;
		}
	}
	
	public override void doAction () {
		if (!RuntimeServices.ToBool(isActioning))
		{
			isActioning = true;
			base.doAction();
		}
	}
}
