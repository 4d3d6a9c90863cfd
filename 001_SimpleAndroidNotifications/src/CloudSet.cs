/*
 * On its first switch, spawns one cloud at each child of createPointSet, colours it by that
 * point's colour and staggers their show animations. Later switches do nothing until a save point
 * from before the switch is restored, which destroys the spawned clouds.
 */
using UnityEngine;
using System;
using System.Collections;

public class CloudSet : BaseObject {
	public Material[] cloudMat;
	public GameObject UCCloudPre; 
    
	private Transform createPointSet;
	private GameObject cloudSet;
	
	
	/// <summary>
	/// Set by the first switch; while it is true, further switches are ignored.
	/// </summary>
	private bool isActioning = false;
	
	void Start () {
		createPointSet = transform.Find("createPointSet");
		cloudSet = new GameObject("cloudSet");
		cloudSet.transform.SetParent(transform, false);
	}
	
	void Update () {
	}
	
	public override void beSwitched(bool switchStatus)  {
		if (!isActioning) {
			isActioning = true;
			float delay = 0.00f;
			foreach (Transform child in createPointSet) {
				CloudColor cloudColor = child.GetComponent<CloudCreatePoint>().cloudColor;
				GameObject ucCloud = GameObject.Instantiate(UCCloudPre, child.position, child.rotation);
				UCCloud ucCloudCon = ucCloud.GetComponent<UCCloud>();
				// The colour enum value indexes cloudMat, so cloudMat needs a material for every
				// colour a create point uses.
				ucCloudCon.cloudRender.material = cloudMat[(int)cloudColor];
				ucCloudCon.showCloud(delay);
				ucCloud.transform.SetParent(cloudSet.transform);
				// Each cloud shows 0.02 s after the previous one, so the first starts at 0 and the
				// third at 0.04.
				delay += 0.02f;
			}
		}
	}

	public override System.Collections.Hashtable createSavePoint()
	{
		Hashtable hash = new Hashtable();
		hash.Add("isActioning", isActioning);
		hash.Add("name", gameObject.name);
		hash.Add("position", transform.position);
		return hash;
	}
	
	public override void returnSavePoint(Hashtable savePoint) {
        // Only a save taken before the switch undoes it. The parent holding the clouds is
        // destroyed and rebuilt, so the next switch spawns into an empty set.
        if (!(bool)savePoint["isActioning"]){
			if (isActioning) {
				isActioning = false;
				Destroy(cloudSet);
				cloudSet = new GameObject("cloudSet");
				cloudSet.transform.SetParent(transform, false);
			}
		}
	}
	

	public override void beAttacked(Vector3 attackDirect, Action finishAction)
	{
		if (finishAction != null) {
			finishAction();
		}
	}
}
