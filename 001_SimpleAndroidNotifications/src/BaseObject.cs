/*
 * Base class for level objects that react to attacks, pushes, switches and save points. Every hook
 * here does nothing and createSavePoint returns an empty table, so a subclass overrides only the
 * calls it handles.
 */
using UnityEngine;
using System.Collections;
using System;

public class BaseObject : MonoBehaviour {
    public bool canOver = true;
    public bool canStoneOver = true;
    public bool canCross;
    public bool canStoneCross;
    public bool shine;
    public string guideKey;

    // Use this for initialization
    void Start() {
	}

    // Update is called once per frame
    void Update() {
	}

    public virtual void beAttacked(Vector3 attackDirect, Action finishAction) {
        
    }

    public virtual void bePushed(Transform pushTransform) { }

    public virtual void beingPushed(Transform pushTransform) { }

    public virtual void beSwitched(bool switchStatus) { }

    public virtual Hashtable createSavePoint() { return new Hashtable(); }

    public virtual void returnSavePoint(Hashtable savePoint) { }
}
