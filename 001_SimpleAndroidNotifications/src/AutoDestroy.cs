using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	public float destroyDelay;

	// Use this for initialization
	void Start () {
		// Destroys this GameObject destroyDelay seconds after Start.
		Destroy (this.gameObject, destroyDelay);
	}
}
