/*
 * Spins the object each frame by (rx, ry, rz) times speed.
 */
using UnityEngine;

public class StarCtrl : MonoBehaviour {
	public float rx;
	public float ry;
	public float rz;
	public float speed=1.0f;

	void Update () {
		transform.Rotate(new Vector3(rx, ry, rz)*Time.deltaTime*speed);
	}
}
