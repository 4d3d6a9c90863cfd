/*
 * Copies the touch state of a rocker and an action button into direction and attack flags each
 * frame, and reports them through the baseController queries.
 */
using System;
using UnityEngine;

[Serializable]
public class RockerAndActionController : baseController
{
	public RockerController rocker;
	public RepeatButtonController actionButton;

	private bool left, right, up, down, attack;

	/// <summary>
	/// Multi-touch lets the rocker and the button be held at the same time.
	/// </summary>
	public virtual void Awake() => Input.multiTouchEnabled = true;
	public virtual void Start() => actionButton.setTouchField();

	public virtual void Update()
	{
		// Every flag is overwritten each frame, so it follows the current touch state instead of
		// latching.
		if(actionButton.isTouched) attack = true;
		else attack = false;

		if(rocker.isTouchUp) up = true;
		else up = false;

		if(rocker.isTouchDown) down = true;
		else down = false;

		if(rocker.isTouchLeft) left = true;
		else left = false;

		if(rocker.isTouchRight) right = true;
		else right = false;
	}

	public override bool isMoveLeft() => left;
	public override bool isMoveRight() => right;
	public override bool isMoveUp() => up;
	public override bool isMoveDown() => down;
	public override bool isAttack() => attack;
}
