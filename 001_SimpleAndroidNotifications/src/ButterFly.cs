using UnityEngine;


/// <summary>
/// Floats up 0.01 per frame for 80 frames, 0.8 units in all, once attacked.
/// </summary>
public class ButterFly : CanBeAttackedObject {

	private int count;
	private bool beenAttacked;
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		if (beenAttacked && count < 80) {
			this.transform.position = this.transform.position + new Vector3(0,0.01f,0);
			count++;
		}
	}

	public override void beAttacked(Vector3 attackDirect,System.Action finishAction){
		// Only the first attack counts, so a repeated hit neither resets the rise nor replays the
		// effects.
		if (!beenAttacked) {
			beenAttacked = true;
			base.beAttacked (attackDirect, finishAction);



		}
	}
}
