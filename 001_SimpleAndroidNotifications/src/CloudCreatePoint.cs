/*
 * Marks a spawn spot and the cloud colour that CloudSet uses for the cloud it creates there.
 */
using UnityEngine;

public class CloudCreatePoint : MonoBehaviour {
	public CloudColor cloudColor;
	
	void Start () {
	}
	
	void Update () {
	}
}
