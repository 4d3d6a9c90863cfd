/*
 * Forwards a press on one button to the ButtonDoorSetController two levels up, which swaps every
 * button in the set, this one included.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable]
public class DoorButtonController : baseObject
{
	private ButtonDoorSetController buttonDoorSetCon;

	private nimaoMoveController nimaoCon;

	private MouseController mouseController;

	public virtual void Start()
	{
		isActioning = false;
		// The button sits inside redButtonSet or blueButtonSet, whose parent holds the set
		// controller.
		buttonDoorSetCon = (ButtonDoorSetController)transform.parent.parent.GetComponent(typeof(ButtonDoorSetController));
		GameObject mouseObject = GameObject.Find("MouseController(Clone)");
		if ((bool)mouseObject)
		{
			mouseController = (MouseController)mouseObject.GetComponent(typeof(MouseController));
		}
	}

	public virtual void Update()
	{
	}

	public override void doAction()
	{
		// Presses are ignored while isActioning is true.
		if (!RuntimeServices.ToBool(isActioning))
		{
			buttonDoorSetCon.onButton();
		}
	}
}
