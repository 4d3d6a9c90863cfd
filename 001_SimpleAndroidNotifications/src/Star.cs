/*
 * Moves a collected-star icon in a straight line from its spawn point to to over totalFrameCount
 * frames, playing its sound if enabled, then destroys it.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
	[HideInInspector]
	public Vector3 to;
	
	private Vector3 from;

	public int totalFrameCount = 5;
	
	private int count;
	// Use this for initialization
	void Start ()
	{
		from = transform.position;
		
		if (GetComponent<AudioSource> () && SaveLoad.Instance.SoundSetting) {
			GetComponent<AudioSource> ().Play ();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (count < totalFrameCount) {
			count++;
			// With 5 frames it sits at 20%, 40%, and so on up to 100% of the way, and it is
			// destroyed on the following frame.
			transform.position = Vector3.Lerp (from, to, (float)count / totalFrameCount);
		} else {
			Destroy (gameObject);
		}
	}

}
