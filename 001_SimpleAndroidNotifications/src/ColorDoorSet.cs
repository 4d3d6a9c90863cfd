/*
 * Groups the move boxes under moveBoxList with the red and blue button sets. onButton moves every
 * box only if none refuses, then swaps the button prefabs so one colour shows as on and the other
 * as off, and toggles isRedButtonOff. A save point holds that flag. Restoring a different value
 * makes each box reverse its last move and swaps the buttons back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ColorDoorSet : BaseObject {
	//true:red; false:blue
	private bool isRedButtonOff = true;
	private Transform blueButtonSet;
	private Transform redButtonSet;
	private Transform boxList;

	void Start () {
		blueButtonSet = transform.Find("blueButtonSet");
		redButtonSet = transform.Find("redButtonSet");
		boxList = transform.Find("moveBoxList");
	}
	
	void Update () {
	}

	public void onButton() {
		// Every box is checked before any box moves, so one blocked box stops the whole group. The
		// loop does not stop at a refusal, so each blocked box plays its feedback animation.
		List<ColorDoorBox> colorBoxList = new List<ColorDoorBox>();
		bool canMove = true;
		foreach(Transform child in boxList) {
			colorBoxList.Add(child.GetComponent<ColorDoorBox>());
		}
		foreach (ColorDoorBox colorBoxCon in colorBoxList) {
			if (!colorBoxCon.checkCanMove()) {
				canMove = false;
			}
		}
		if (canMove) {
			foreach (ColorDoorBox colorBoxCon in colorBoxList) {
				colorBoxCon.beSwitched(true);
			}
			setButton();
			// Toggled only after setButton, which reads the old value to choose the prefabs.
			isRedButtonOff = !isRedButtonOff;
		}
	}
	
	/// <summary>
	/// Buttons are replaced, not changed: each one is destroyed and a prefab clone takes its
	/// position, rotation and parent. "(Clone)" is stripped so the name matches the prefab. When
	/// isRedButtonOff is true, red buttons become redButtonOn and blue ones become blueButtonOff.
	/// </summary>
	private void setButton() {
		// true-switch to blue a key, f-switch to red a key
		List<Transform> offButtons = new List<Transform>();
		List<Transform> onButtons = new List<Transform>();


		UnityEngine.Object buttonOffObj;
		UnityEngine.Object buttonOnObj;
		if (isRedButtonOff) {
			buttonOffObj = Resources.Load("prefab/switchAndElevator/buttonDoor/blueButtonOff");
			buttonOnObj = Resources.Load("prefab/switchAndElevator/buttonDoor/redButtonOn");
			foreach(Transform child in redButtonSet) {
				onButtons.Add(child);
			}
			foreach(Transform child in blueButtonSet) {
				offButtons.Add(child);
			}
		} else {
			buttonOffObj = Resources.Load("prefab/switchAndElevator/buttonDoor/redButtonOff");
			buttonOnObj = Resources.Load("prefab/switchAndElevator/buttonDoor/blueButtonOn");
			foreach(Transform child in blueButtonSet) {
				onButtons.Add(child);
			}
			foreach(Transform child in redButtonSet) {
				offButtons.Add(child);
			}
		}
		
		foreach(Transform child in onButtons) {
			GameObject obj = Instantiate(buttonOnObj, child.position, child.rotation) as GameObject;
			obj.name = obj.name.Replace("(Clone)", string.Empty);
			obj.transform.SetParent(child.parent);
			Destroy(child.gameObject);
		}
		
		foreach(Transform child in offButtons) {
			GameObject obj = Instantiate(buttonOffObj, child.position, child.rotation) as GameObject;
			obj.name = obj.name.Replace("(Clone)", string.Empty);
			obj.transform.SetParent(child.parent);
			Destroy(child.gameObject);
		}
	}

    public override Hashtable createSavePoint()
    {
		Hashtable hash = new Hashtable();
		hash.Add("isRedButtonOff", isRedButtonOff);
		hash.Add("name", gameObject.name);
		hash.Add("position", transform.position);
		return hash;
	}
	
	public override void returnSavePoint(Hashtable savePoint) {
        // A differing flag means the doors were flipped since the save. Each box steps back one
        // square, and the buttons swap back to match the flag.
        if ((bool)savePoint["isRedButtonOff"] != isRedButtonOff) {
			foreach (Transform child in boxList) {
				child.GetComponent<ColorDoorBox>().returnSavePoint(savePoint);
			}
			setButton();
			isRedButtonOff = !isRedButtonOff;
		}
	}
	
	
	public override void beAttacked(Vector3 attackDirect, Action finishAction)
	{
		if (finishAction != null) {
			finishAction();
		}
	}
}
