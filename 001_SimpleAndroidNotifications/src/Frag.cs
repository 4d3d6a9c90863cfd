using UnityEngine;


public class Frag : MonoBehaviour {
	public int delay;

	/// <summary>
	/// Starting at 1 and resetting to 0 after each play makes the first play come one frame sooner
	/// than the rest; delay must not be 0.
	/// </summary>
	private int delayCount = 1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		delayCount++;
		if (delayCount % delay == 0) {
			delayCount = 0;
			this.GetComponent<Animation>().Play();
		}
	}

}
