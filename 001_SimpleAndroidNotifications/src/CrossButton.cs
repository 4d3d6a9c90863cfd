/*
 * Copies the held state of five on-screen RepeatButtons into the inherited flags each frame, so
 * every flag is true exactly while its button reports a touch.
 */
using UnityEngine;


public class CrossButton : BaseController {
	public RepeatButton upButton;
	public RepeatButton downButton;
	public RepeatButton leftButton;
	public RepeatButton rightButton;
	public RepeatButton actionButton;

	// Use this for initialization
	void Awake () {
		// Multi-touch is turned on so a direction button and the action button can be held at the
		// same time.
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

		if (upButton.isTouched)
			up = true;
		else
			up = false;

		if (downButton.isTouched)
			down = true;
		else
			down = false;

		if (leftButton.isTouched)
			left = true;
		else
			left = false;

		if (rightButton.isTouched)
			right = true;
		else
			right = false;

	}
}
