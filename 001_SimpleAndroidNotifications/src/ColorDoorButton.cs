/*
 * A button that, when attacked, asks the ColorDoorSet two levels up to try flipping the doors, and
 * removes its guide arrow child if it has one.
 */
using UnityEngine;
using System;

public class ColorDoorButton : BaseObject {
	void Start () {
	}
	
	void Update () {
	}

	public override void beAttacked(Vector3 attackDirect, Action finishAction)
	{
		if (finishAction != null) {
			finishAction();
		}
		ColorDoorSet colorDoorSetCon = transform.parent.parent.GetComponent<ColorDoorSet>();
		colorDoorSetCon.onButton();
        foreach (Transform child in transform)
        {
            if (child.name.Equals("guideArrow"))
            {
                Destroy(child.gameObject);
                break;
            }
        }
    }
}
