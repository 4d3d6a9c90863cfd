/*
 * Flies a leaf from where it spawned to its ItemBoard over totalFrameCount frames, then credits
 * that board through getLeaf and destroys itself; toCon must be set before Start runs.
 */
using UnityEngine;

public class Leaf : MonoBehaviour {

	[HideInInspector]
	public ItemBoard toCon;
	
	Vector3 from;
	Vector3 to;

	int count = 0;
	public int totalFrameCount = 5;
	
	// Use this for initialization
	void Start () {
		
		from = transform.position;
		to = toCon.transform.position;
		
	}
	
	// Update is called once per frame
	void Update () {
		if(count < totalFrameCount)
		{
			count++;
			
			transform.position = Vector3.Lerp(from, to, (float)count/(float)totalFrameCount);
			
		}else{
			
			toCon.getLeaf();
			
			Destroy(gameObject);
		}
		
	}
}
