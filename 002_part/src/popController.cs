using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;

[Serializable]
public class PopController : baseObject {
	public GameObject explodes;
	public GameObject beeObj;
	private bool beAttacked;
	private int delayCount;
	
	public virtual void  Start () {
	}
	
	public virtual void  Update () {
		// delayCount is always 0 after doAction, so the pop, bee escape and clear sequence run on
		// the next frame.
		if (beAttacked)
		{
			if (delayCount == 0)
			{
				// Destroy takes effect at frame end, so the remaining lines can still use this
				// object; the clear sequence runs on the GameController, as this object's own
				// coroutines end with it.
				Destroy(gameObject);
				var effect = (GameObject)(Instantiate(explodes, gameObject.transform.position, gameObject.transform.rotation));
				effect.transform.parent = transform.root;
				beeObj.GetComponent<Animation>().Play("escape");
				GameController gc = (GameController)(transform.root.GetComponent(typeof(GameController)));
				gc.StartCoroutine(gc.playClearGame());
			}
			else
			{
				delayCount--;
			}
		}
	}
	
	public override void  doAction () {
		delayCount = 0;
		GetComponent<Animation>().Play();
		beAttacked = true;
	}
}
