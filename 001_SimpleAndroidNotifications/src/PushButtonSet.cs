/*
 * Save-point wrapper for a push button. It saves only its name and world position; on restore it
 * ignores the table and has the child pushButton work out its pressed state again by rerunning
 * checkButtonPushed.
 */
using UnityEngine;
using System.Collections;
using System;

public class PushButtonSet : BaseObject {
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public override Hashtable createSavePoint() {
        Hashtable h = new Hashtable();
        h.Add("name", gameObject.name);
        h.Add("position", transform.position);
        return h;
    }

    public override void returnSavePoint(Hashtable savePoint) {
        Transform t = transform.Find("pushButton");
        if (t != null) {
            PushButton p = t.GetComponent<PushButton>();
            if (p != null) {
                p.StartCoroutine("checkButtonPushed");
            }
        }
    }

    public override void beAttacked(Vector3 attackDirect, Action finishAction) {
        if (finishAction != null) finishAction();
    }
}
