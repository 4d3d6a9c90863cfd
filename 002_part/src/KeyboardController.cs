/*
 * Tracks the arrow keys and space as held flags and reports them through the baseController
 * queries, so movement code can read the keyboard.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyboardController : baseController
{
	private bool left, right, up, down, attack;

	public virtual void Start() {}

	public virtual void Update()
	{
		// Flags change only on press or release events, so a key already held when this starts
		// counts only after it is pressed again.
		if(Input.GetKeyDown("left")) left = true;
		if(Input.GetKeyUp("left")) left = false;
		if(Input.GetKeyDown("right")) right = true;
		if(Input.GetKeyUp("right")) right = false;
		if(Input.GetKeyDown("up")) up = true;
		if(Input.GetKeyUp("up")) up = false;
		if(Input.GetKeyDown("down")) down = true;
		if(Input.GetKeyUp("down")) down = false;
		if(Input.GetKeyDown("space")) attack = true;
		if(Input.GetKeyUp("space")) attack = false;
	}

	public override bool isMoveLeft() => left;
	public override bool isMoveRight() => right;
	public override bool isMoveUp() => up;
	public override bool isMoveDown() => down;
	public override bool isAttack() => attack;
}
