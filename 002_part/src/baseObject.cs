/*
 * Base for touchable level objects: collision flags plus empty virtual hooks that subclasses
 * override. Its checkpoint pair returns null and ignores restores unless overridden.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class baseObject : MonoBehaviour
{
    public bool isHitable;
    public bool isStoneHitable;
    public bool canOver;
    public bool canStoneOver;
    [HideInInspector()]
    public object isActioning;
    [HideInInspector()]
    public int objectTag;
    public baseObject() {
      // canOver and canStoneOver start true; isHitable and isStoneHitable start false.
      canOver = true;
      canStoneOver = true;
    }
    public virtual void doAction() { }
    public virtual void doTouchedAction(Transform pushTransform) { }
    public virtual void doTouchingAction(Transform pushTransform) { }
    public virtual void doEndAction() { }
    public virtual void doDownAction() { }
    public virtual void doSwitchAction(bool switchStatus) { }
    public virtual Hashtable createSavePoint() { return null; }
    public virtual void returnSavePoint(Hashtable savePoint) { }
}
