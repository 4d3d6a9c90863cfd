/*
 * A breakable board: doAction resets the mouse controller status, destroys the board, and spawns
 * every explode prefab plus an optional particle 0.3 below, all parented to the scene root. Its
 * save point records name and position, and restoring only moves it back.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;

[Serializable]
public class woodBoardController : baseObject {
	public GameObject[] explodes;
	public GameObject particle;
	private MouseController mouseController;
	
	public virtual void  Start () {
		var mObj = GameObject.Find("MouseController(Clone)");
		if (mObj)
			mouseController = (MouseController)(mObj.GetComponent(typeof(MouseController)));
	}
	
	public virtual void  Update () {
	}
	
	public override void  doAction () {
		if (mouseController) mouseController.mouseStatus = MouseStatus.normal;
		// Destroy takes effect at frame end, so the effects below can still read this object's
		// transform.
		Destroy(gameObject);
		foreach (GameObject explode in explodes) {
			var effect = (GameObject)(Instantiate(explode, gameObject.transform.position, gameObject.transform.rotation));
			effect.transform.parent = transform.root;
		}
		if (particle)
		{
			var pObj = (GameObject)(Instantiate(particle, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.3f, gameObject.transform.position.z), gameObject.transform.rotation));
			pObj.transform.parent = transform.root;
		}
	}
	
	public override Hashtable createSavePoint () {
		var sp = new Hashtable();
		sp.Add("name", gameObject.name);
		sp.Add("position", transform.position);
		return sp;
	}
	
	public override void  returnSavePoint (Hashtable savePoint) {
		transform.position = (Vector3)(savePoint["position"]);
	}
}
