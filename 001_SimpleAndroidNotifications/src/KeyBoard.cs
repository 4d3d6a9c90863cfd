/*
 * Sets the flags from the arrow keys and space: each is raised on key-down and cleared on key-up,
 * so it stays true for every frame in between.
 */
using UnityEngine;

public class KeyBoard : BaseController {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	protected override void Update () {
		if(Input.GetKeyDown("left"))
			left = true;
		if (Input.GetKeyUp("left"))
			left = false;
		if(Input.GetKeyDown("right")) 
			right = true;
		if (Input.GetKeyUp("right"))
			right = false;
		if(Input.GetKeyDown("up")) 
			up = true;
		if (Input.GetKeyUp("up"))
			up = false;
		if(Input.GetKeyDown("down")) 
			down = true;
		if (Input.GetKeyUp("down"))
			down = false;
		if(Input.GetKeyDown("space")) 
			Attack = true;
		if (Input.GetKeyUp("space"))
			Attack = false;
	}
}
