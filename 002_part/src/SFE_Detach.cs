/*
 * Unparents its object at Start, then destroys it half a second later.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class SFE_Detach : MonoBehaviour {
	public virtual void Start () {
		transform.parent = null;
		Destroy(gameObject,.5f);
	}
	
	public virtual void Update () {
	}
}
