/*
 * Holds four direction flags and an attack flag that subclasses refresh in Update, and turns the
 * direction flags into one Direct value unless disableMove is set.
 */
using UnityEngine;

public abstract class BaseController : MonoBehaviour {
	public bool Attack{ get; protected set;}
	protected bool left;
	protected bool right;
	protected bool up;
	protected bool down;
	public bool disableMove;

	public Direct MoveDirect{
		get{
			if (disableMove)
				return Direct.none;
			// The first set flag wins, so left plus up gives forward; the mapping is left to
			// forward, right to back, up to right, down to left.
			if (left)
				return Direct.forward;
			else if (right)
				return Direct.back;
			else if (up)
				return Direct.right;
			else if (down)
				return Direct.left;
			else
				return Direct.none;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	protected abstract void Update ();

	public void freezeDir () {
		if (disableMove) {
			left = false;
			right = false;
			up = false;
			down = false;
		} else {
			
		}
	}
}
