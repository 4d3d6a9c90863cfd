/*
 * Copies four direction flags from a RockerButton stick and the attack state from one RepeatButton
 * into the inherited flags each frame.
 */
using UnityEngine;

public class RockerAndAction : BaseController {

	public RockerButton rocker;
	public RepeatButton actionButton;
	
	// Use this for initialization
	void Awake () {
		// Multi-touch lets the stick and the action button work at once.
		Input.multiTouchEnabled = true;
	}
	void Start () {
	}
	
	// Update is called once per frame
	protected override void Update () {
		if (actionButton.isTouched)
			Attack = true;
		else
			Attack = false;

		if (rocker.isTouchUp)
			up = true;
		else
			up = false;

		if (rocker.isTouchDown)
			down = true;
		else
			down = false;

		if (rocker.isTouchLeft)
			left = true;
		else
			left = false;
		
		if (rocker.isTouchRight)
			right = true;
		else
			right = false;
		
	}
}
