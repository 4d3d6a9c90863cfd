/*
 * Each frame turns 0.05 degrees about Y and steps 0.001 forward, tracing a slow circle.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;

[Serializable]
public class MoveDuckController : MonoBehaviour {
	public virtual void  Start () {
	}
	
	public virtual void  Update () {
		transform.Rotate(new Vector3(0, 0.05f, 0));
		transform.Translate(0, 0, 0.001f);
	}
}
