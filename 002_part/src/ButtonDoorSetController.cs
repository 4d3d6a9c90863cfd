/*
 * Toggles a set of red and blue buttons and the lifting boxes tied to them, and can rewind that
 * toggle from a save point. A press reaches onButton, which first asks every box under moveBoxList
 * whether it may move. Only if none refuses does it swap which colour is lit, start each box
 * moving, and rebuild every button from an on or off prefab. The one piece of shared state is
 * isRedButtonOff: it chooses the prefabs on each swap and is the only value createSavePoint
 * stores, and returnSavePoint repeats the swap, without the movement check, when the saved flag
 * differs from the current one.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class ButtonDoorSetController : baseObject
{
	/// <summary>
	/// Child named blueButtonSet; its direct children are the blue buttons that get replaced on
	/// every swap.
	/// </summary>
	private Transform blueButtonSet;

	/// <summary>
	/// Child named redButtonSet; its direct children are the red buttons that get replaced on every
	/// swap.
	/// </summary>
	private Transform redButtonSet;

	/// <summary>
	/// Child whose direct children each carry a moveBoxController; they are polled before a swap
	/// and started by it.
	/// </summary>
	private Transform moveBoxList;

	/// <summary>
	/// True while the red buttons show their off state, so the next swap lights red and darkens
	/// blue; flipped once per swap.
	/// </summary>
	private bool isRedButtonOff;

	private GameController gc;

	public ButtonDoorSetController()
	{
		isRedButtonOff = true;
	}

	public virtual void Start()
	{
		// Found by child name once here; onButton and returnSavePoint read these, so Start must
		// have run first.
		blueButtonSet = transform.Find("blueButtonSet");
		redButtonSet = transform.Find("redButtonSet");
		moveBoxList = transform.Find("moveBoxList");
		gc = (GameController)transform.root.GetComponent(typeof(GameController));
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Handles a button press; when any box refuses to move, the call ends with buttons, flag and
	/// boxes all unchanged.
	/// </summary>
	public virtual void onButton()
	{
		Array offButtons = new Array();
		Array onButtons = new Array();
		Array moveBoxes = new Array();
		Transform onButtonTransform = null;
		Transform offButtonTransform = null;
		int index = 0;
		bool canSwitch = true;
		// The box controllers are gathered once so the same list serves both the check and the
		// move.
		IEnumerator boxEnumerator = UnityRuntimeServices.GetEnumerator(moveBoxList);
		while (boxEnumerator.MoveNext())
		{
			object item = boxEnumerator.Current;
			if (!(item is Transform))
			{
				item = RuntimeServices.Coerce(item, typeof(Transform));
			}
			Transform boxTransform = (Transform)item;
			moveBoxes.Add((moveBoxController)boxTransform.gameObject.GetComponent(typeof(moveBoxController)));
			UnityRuntimeServices.Update(boxEnumerator, boxTransform);
		}
		// Every box is asked, with no early exit, so each blocked box plays its own refusal
		// animation; a single refusal is enough to cancel the swap.
		index = 0;
		while (index < moveBoxes.length)
		{
			if (!((moveBoxController)moveBoxes[index]).checkCanMove())
			{
				canSwitch = false;
			}
			index++;
		}
		if (canSwitch)
		{
			GameObject offPrefab = null;
			GameObject onPrefab = null;
			// With red off, red buttons form the on list and blue the off list; the else branch is
			// the mirror. Buttons are only collected here and replaced later, so the new buttons
			// parented under the same sets are not picked up by these enumerations.
			if (isRedButtonOff)
			{
				offPrefab = (GameObject)Resources.Load("prefab/switchAndElevator/buttonDoor/blueButtonOff");
				onPrefab = (GameObject)Resources.Load("prefab/switchAndElevator/buttonDoor/redButtonOn");
				IEnumerator redEnumerator = UnityRuntimeServices.GetEnumerator(redButtonSet);
				while (redEnumerator.MoveNext())
				{
					object item = redEnumerator.Current;
					if (!(item is Transform))
					{
						item = RuntimeServices.Coerce(item, typeof(Transform));
					}
					onButtonTransform = (Transform)item;
					onButtons.Add(onButtonTransform);
					UnityRuntimeServices.Update(redEnumerator, onButtonTransform);
				}
				IEnumerator blueEnumerator = UnityRuntimeServices.GetEnumerator(blueButtonSet);
				while (blueEnumerator.MoveNext())
				{
					object item = blueEnumerator.Current;
					if (!(item is Transform))
					{
						item = RuntimeServices.Coerce(item, typeof(Transform));
					}
					offButtonTransform = (Transform)item;
					offButtons.Add(offButtonTransform);
					UnityRuntimeServices.Update(blueEnumerator, offButtonTransform);
				}
			}
			else
			{
				offPrefab = (GameObject)Resources.Load("prefab/switchAndElevator/buttonDoor/redButtonOff");
				onPrefab = (GameObject)Resources.Load("prefab/switchAndElevator/buttonDoor/blueButtonOn");
				IEnumerator blueEnumerator = UnityRuntimeServices.GetEnumerator(blueButtonSet);
				while (blueEnumerator.MoveNext())
				{
					object item = blueEnumerator.Current;
					if (!(item is Transform))
					{
						item = RuntimeServices.Coerce(item, typeof(Transform));
					}
					onButtonTransform = (Transform)item;
					onButtons.Add(onButtonTransform);
					UnityRuntimeServices.Update(blueEnumerator, onButtonTransform);
				}
				IEnumerator redEnumerator = UnityRuntimeServices.GetEnumerator(redButtonSet);
				while (redEnumerator.MoveNext())
				{
					object item = redEnumerator.Current;
					if (!(item is Transform))
					{
						item = RuntimeServices.Coerce(item, typeof(Transform));
					}
					offButtonTransform = (Transform)item;
					offButtons.Add(offButtonTransform);
					UnityRuntimeServices.Update(redEnumerator, offButtonTransform);
				}
			}
			// Starting from true, the first press lights red and leaves the flag false, so the
			// next press loads blueButtonOn and redButtonOff.
			isRedButtonOff = !isRedButtonOff;
			index = 0;
			// Each box reverses its own direction inside doSwitchAction.
			while (index < moveBoxes.length)
			{
				((moveBoxController)moveBoxes[index]).doSwitchAction(true);
				index++;
			}
			IEnumerator onEnumerator = UnityRuntimeServices.GetEnumerator(onButtons);
			while (onEnumerator.MoveNext())
			{
				object item = onEnumerator.Current;
				if (!(item is Transform))
				{
					item = RuntimeServices.Coerce(item, typeof(Transform));
				}
				onButtonTransform = (Transform)item;
				Transform oldButton = onButtonTransform;
				UnityRuntimeServices.Update(onEnumerator, onButtonTransform);
				// The replacement copies the old button's position and rotation, and its parent on
				// the next line, so it lands in the same set and is found by the next swap.
				GameObject newButton = GameObject.Instantiate(onPrefab, oldButton.position, oldButton.rotation) as GameObject;
				// Unity appends (Clone) to instantiated copies; stripping it keeps the prefab
				// name, e.g. redButtonOn(Clone) becomes redButtonOn.
				newButton.name = newButton.name.Replace("(Clone)", string.Empty);
				newButton.transform.parent = oldButton.parent;
				// The old button is destroyed only after its position, rotation and parent have
				// been copied.
				Destroy(oldButton.gameObject);
			}
			// Same replacement for the buttons that go dark, using the off prefab.
			IEnumerator offEnumerator = UnityRuntimeServices.GetEnumerator(offButtons);
			while (offEnumerator.MoveNext())
			{
				object item = offEnumerator.Current;
				if (!(item is Transform))
				{
					item = RuntimeServices.Coerce(item, typeof(Transform));
				}
				offButtonTransform = (Transform)item;
				Transform oldButton = offButtonTransform;
				UnityRuntimeServices.Update(offEnumerator, offButtonTransform);
				GameObject newButton = GameObject.Instantiate(offPrefab, oldButton.position, oldButton.rotation) as GameObject;
				newButton.name = newButton.name.Replace("(Clone)", string.Empty);
				newButton.transform.parent = oldButton.parent;
				Destroy(oldButton.gameObject);
			}
		}
	}

	/// <summary>
	/// Only the colour flag is saved; boxes are rewound through their own returnSavePoint.
	/// </summary>
	public override Hashtable createSavePoint()
	{
		Hashtable savePoint = new Hashtable();
		savePoint.Add("isRedButtonOff", isRedButtonOff);
		return savePoint;
	}

	public override void returnSavePoint(Hashtable savePoint)
	{
		// Equal flags leave buttons and boxes untouched; because the flag has two values, a
		// mismatch means exactly one swap must be undone.
		if (!RuntimeServices.EqualityOperator(savePoint["isRedButtonOff"], isRedButtonOff))
		{
			// Each box steps back by itself and is handed this set's hashtable; no checkCanMove
			// veto runs on this path.
			IEnumerator boxEnumerator = UnityRuntimeServices.GetEnumerator(moveBoxList);
			while (boxEnumerator.MoveNext())
			{
				object item = boxEnumerator.Current;
				if (!(item is Transform))
				{
					item = RuntimeServices.Coerce(item, typeof(Transform));
				}
				Transform boxTransform = (Transform)item;
				((moveBoxController)boxTransform.GetComponent(typeof(moveBoxController))).returnSavePoint(savePoint);
				UnityRuntimeServices.Update(boxEnumerator, boxTransform);
			}
			GameObject offPrefab = null;
			GameObject onPrefab = null;
			Array offButtons = new Array();
			Array onButtons = new Array();
			Transform onButtonTransform = null;
			Transform offButtonTransform = null;
			IEnumerator redOnEnumerator;
			IEnumerator blueOffEnumerator;
			IEnumerator blueOnEnumerator;
			IEnumerator redOffEnumerator;
			// Chosen by the current flag as in onButton, so the swap done here is the reverse of
			// the one that led away from the saved state.
			if (isRedButtonOff)
			{
				offPrefab = (GameObject)Resources.Load("prefab/switchAndElevator/buttonDoor/blueButtonOff");
				onPrefab = (GameObject)Resources.Load("prefab/switchAndElevator/buttonDoor/redButtonOn");
				redOnEnumerator = UnityRuntimeServices.GetEnumerator(redButtonSet);
				while (redOnEnumerator.MoveNext())
				{
					object item = redOnEnumerator.Current;
					if (!(item is Transform))
					{
						item = RuntimeServices.Coerce(item, typeof(Transform));
					}
					onButtonTransform = (Transform)item;
					onButtons.Add(onButtonTransform);
					UnityRuntimeServices.Update(redOnEnumerator, onButtonTransform);
				}
				blueOffEnumerator = UnityRuntimeServices.GetEnumerator(blueButtonSet);
				while (blueOffEnumerator.MoveNext())
				{
					object item = blueOffEnumerator.Current;
					if (!(item is Transform))
					{
						item = RuntimeServices.Coerce(item, typeof(Transform));
					}
					offButtonTransform = (Transform)item;
					offButtons.Add(offButtonTransform);
					UnityRuntimeServices.Update(blueOffEnumerator, offButtonTransform);
				}
			}
			else
			{
				offPrefab = (GameObject)Resources.Load("prefab/switchAndElevator/buttonDoor/redButtonOff");
				onPrefab = (GameObject)Resources.Load("prefab/switchAndElevator/buttonDoor/blueButtonOn");
				blueOnEnumerator = UnityRuntimeServices.GetEnumerator(blueButtonSet);
				while (blueOnEnumerator.MoveNext())
				{
					object item = blueOnEnumerator.Current;
					if (!(item is Transform))
					{
						item = RuntimeServices.Coerce(item, typeof(Transform));
					}
					onButtonTransform = (Transform)item;
					onButtons.Add(onButtonTransform);
					UnityRuntimeServices.Update(blueOnEnumerator, onButtonTransform);
				}
				redOffEnumerator = UnityRuntimeServices.GetEnumerator(redButtonSet);
				while (redOffEnumerator.MoveNext())
				{
					object item = redOffEnumerator.Current;
					if (!(item is Transform))
					{
						item = RuntimeServices.Coerce(item, typeof(Transform));
					}
					offButtonTransform = (Transform)item;
					offButtons.Add(offButtonTransform);
					UnityRuntimeServices.Update(redOffEnumerator, offButtonTransform);
				}
			}
			// After this flip the flag equals the saved value again.
			isRedButtonOff = !isRedButtonOff;
			IEnumerator onEnumerator = UnityRuntimeServices.GetEnumerator(onButtons);
			while (onEnumerator.MoveNext())
			{
				object item = onEnumerator.Current;
				if (!(item is Transform))
				{
					item = RuntimeServices.Coerce(item, typeof(Transform));
				}
				onButtonTransform = (Transform)item;
				Transform oldButton = onButtonTransform;
				UnityRuntimeServices.Update(onEnumerator, onButtonTransform);
				GameObject newButton = GameObject.Instantiate(onPrefab, oldButton.position, oldButton.rotation) as GameObject;
				newButton.name = newButton.name.Replace("(Clone)", string.Empty);
				newButton.transform.parent = oldButton.parent;
				Destroy(oldButton.gameObject);
			}
			IEnumerator offEnumerator = UnityRuntimeServices.GetEnumerator(offButtons);
			while (offEnumerator.MoveNext())
			{
				object item = offEnumerator.Current;
				if (!(item is Transform))
				{
					item = RuntimeServices.Coerce(item, typeof(Transform));
				}
				offButtonTransform = (Transform)item;
				Transform oldButton = offButtonTransform;
				UnityRuntimeServices.Update(offEnumerator, offButtonTransform);
				GameObject newButton = GameObject.Instantiate(offPrefab, oldButton.position, oldButton.rotation) as GameObject;
				newButton.name = newButton.name.Replace("(Clone)", string.Empty);
				newButton.transform.parent = oldButton.parent;
				Destroy(oldButton.gameObject);
			}
		}
	}
}
