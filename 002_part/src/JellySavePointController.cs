/*
 * Snapshots and restores the state of the child blocks under this object. createSavePoint records
 * the current children in jellyList and gathers each one's stoneController save data into a
 * Hashtable. returnSavePoint pairs jellyList with that saved list by index, so it needs a prior
 * createSavePoint on the same instance, and both lists must keep the same order. Each saved entry
 * either restores a live block, destroys it, or rebuilds a destroyed one from a prefab.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class JellySavePointController : MonoBehaviour
{
	/// <summary>
	/// Child blocks captured by createSavePoint; its indices line up with the saved entries.
	/// </summary>
	private UnityScript.Lang.Array jellyList;
	
	public JellySavePointController() {}
	
	public virtual void Start ()
	{
	
	}
	
	public virtual Hashtable createSavePoint ()
	{
		jellyList = new UnityScript.Lang.Array();
		foreach (Transform child in transform) {
			jellyList.Add(child.gameObject);
		}
		UnityScript.Lang.Array jellySavePointList = new UnityScript.Lang.Array();
		System.Collections.IEnumerator jellyEnumerator = jellyList.GetEnumerator();
		while (jellyEnumerator.MoveNext()) {
			GameObject nowJellyObj = (UnityEngine.GameObject)jellyEnumerator.Current;
			stoneController nowJelly = (stoneController)nowJellyObj.GetComponent(typeof(stoneController));
			jellySavePointList.Add(nowJelly.createSavePoint());
		}
		Hashtable savePoint = new Hashtable();
		savePoint.Add("jellySavePointList", jellySavePointList);
		return savePoint;
	}
	
	public virtual void returnSavePoint (Hashtable savePoint)
	{
		// Advances in step with the enumeration so that saved entry i pairs with block i of
		// jellyList.
		int listCount = 0;
		object savedList = savePoint["jellySavePointList"];
		if (!(savedList is UnityScript.Lang.Array)) savedList = RuntimeServices.Coerce(savedList, typeof(UnityScript.Lang.Array));
		UnityScript.Lang.Array jellySavePointList = (UnityScript.Lang.Array)savedList;
		stoneController jellyAction = null;
		System.Collections.IEnumerator jellyEnumerator = jellyList.ToBuiltin(typeof(GameObject)).GetEnumerator();
		while (jellyEnumerator.MoveNext()) {
			GameObject nowJellyObj = (UnityEngine.GameObject)jellyEnumerator.Current;
			object savedEntry = jellySavePointList[listCount];
			if (!(savedEntry is Hashtable)) savedEntry = RuntimeServices.Coerce(savedEntry, typeof(Hashtable));
			Hashtable nowSavePoint = (Hashtable)savedEntry;
			listCount++;
			// A destroyed block compares false here, which selects the rebuild branch below.
			if (nowJellyObj){
				// An empty saved entry removes a live block, while a non-empty one hands its data
				// back to the block's stoneController.
				if (nowSavePoint.Count > 0){
					jellyAction = (stoneController)nowJellyObj.GetComponent(typeof(stoneController));
					jellyAction.returnSavePoint(nowSavePoint);
				}else{
					UnityEngine.Object.Destroy(nowJellyObj);
				}
			}else{
				// Only a non-empty entry rebuilds a destroyed block; with an empty entry nothing
				// is done.
				if (nowSavePoint.Count > 0){
					// The prefab is found by the saved name, so a name X loads prefab/jelly/X, and
					// it is placed at the saved position with no rotation.
					GameObject clone = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load(string.Format("prefab/jelly/{0}", nowSavePoint["name"]), typeof(GameObject)), ((Vector3)nowSavePoint["position"]), Quaternion.identity);
					// Reparenting keeps the clone under this object, so later walks over its
					// children include it.
					clone.transform.parent = this.transform;
					object savedName = nowSavePoint["name"];
					if (!(savedName is string)) savedName = RuntimeServices.Coerce(savedName, typeof(string));
					clone.name = (string)savedName;
					// The clone takes the lost block's place, so a second return does not build it
					// again.
					jellyList[listCount - 1] = clone;
					jellyAction = (stoneController)clone.GetComponent(typeof(stoneController));
					// A clone carrying a keyParts drop gets the material of each rendered child
					// swapped for Materials/<name>Star.
					if (nowSavePoint.ContainsKey("dropObject")){
						jellyAction.dropItem1_type1 = (DropItemType)nowSavePoint["dropObject"];
						if (jellyAction.dropItem1_type1 == DropItemType.keyParts){
							System.Collections.IEnumerator childEnumerator = clone.transform.GetEnumerator();
							while (childEnumerator.MoveNext()) {
								Transform child = (UnityEngine.Transform)childEnumerator.Current;
								if (child.GetComponent<Renderer>()){
									child.GetComponent<Renderer>().material = (Material)Resources.Load(string.Format("Materials/{0}Star", clone.name), typeof(Material));
								}
							}
						}
					}
				}
			}
		}
	}
	
	public virtual void Update ()
	{
	
	}
	
	public virtual void Main()
	{
		
	}
}
