/*
 * A pad that switches its parent's BaseObject on when nimaoSet pushes it. A push by anything else
 * still removes its guide arrow child.
 */
using UnityEngine;
using System;

public class TouchPoint : BaseObject {
	private BaseObject switchSetObj;

	void Start () {
		switchSetObj = transform.parent.GetComponent<BaseObject>();
	}
	
	void Update () {
	}

	public override void bePushed(Transform pushTransform) {
		// The parent may lack a BaseObject, in which case the push does not switch anything.
		if (switchSetObj && pushTransform.gameObject.name == "nimaoSet") {
			switchSetObj.beSwitched(true);
		}
        foreach (Transform child in transform)
        {
            if (child.name.Equals("guideArrow"))
            {
                Destroy(child.gameObject);
                break;
            }
        }
    }

	public override void beAttacked(Vector3 attackDirect, Action finishAction)
	{
		if (finishAction != null) {
			finishAction();
		}
	}
}
