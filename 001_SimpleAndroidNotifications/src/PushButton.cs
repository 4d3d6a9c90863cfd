/*
 * A floor button that drives the boxes gathered from its siblings while something stands on it.
 * bePushed or beingPushed presses it and switches every box forward. Update then probes above it
 * each frame and, once nothing is there, releases it and switches the boxes back.
 * checkButtonPushed sets the pressed or released state without animation, at scene start and when
 * a save point is reloaded.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PushButton : BaseObject {

    public GameObject pushLight;
    Transform pushTran = null;
    List<PushButtonBox> boxList;
    bool isActioning = false;

	// Use this for initialization
	void Start () {
        boxList = new List<PushButtonBox>();
        // Each sibling may own a child named boxStone; those boxes are collected so the button
        // switches all of them together.
        foreach (Transform t in this.transform.parent) {
            Transform box = t.Find("boxStone");
            if (box) {
                boxList.Add(box.GetComponent<PushButtonBox>());
            }
        }

        StartCoroutine ("checkButtonPushed");
	}

    void Update() {
        if (isActioning) {
            // The ray runs from one square below the button up to its own position; an empty
            // result counts as nothing standing on it.
            RaycastHit[] hits = Physics.RaycastAll(transform.position + Vector3.down * GlobalData.SQUARE_SIZE, Vector3.up, GlobalData.SQUARE_SIZE);
            Debug.DrawRay(transform.position + Vector3.down * GlobalData.SQUARE_SIZE, Vector3.up * GlobalData.SQUARE_SIZE, Color.green, 2);
            if (hits.Length == 0) {
                doButtonUp();
            }
        }
    }

    void doButtonUp() {
        Material[] materials = pushLight.GetComponent<Renderer>().materials;
        Color c = materials[0].GetColor("_TintColor");
        // Lowers the tint alpha of the light's first material by 1.0 to hide the glow.
        c -= new Color(0, 0, 0, 1.00f);
        materials[0].SetColor("_TintColor", c);

        GetComponent<Animation>().Play("up");
        if (SaveLoad.Instance.SoundSetting) GetComponent<AudioSource>().Play();
        isActioning = false;

        foreach (PushButtonBox b in boxList) {
            b.beSwitched(false);
        }
    }

    public override void bePushed(Transform pushTransform) {
        // While the button is already pressed, a push does nothing except the guide cleanup below.
        if (!isActioning) {
            GetComponent<Animation>().Play("down");
            if (SaveLoad.Instance.SoundSetting) GetComponent<AudioSource>().Play();
            isActioning = true;
            pushLight.GetComponent<Animation>().Play("alphaChange");
            pushTran = pushTransform;
            foreach (PushButtonBox b in boxList) {
                b.beSwitched(true);
            }
        }

        // Removes the guide arrow that SWGuide attaches as a child, so the hint disappears on the
        // first push.
        foreach (Transform item in transform)
            if (item.name.Equals("guideArrow")) {
                Destroy(item.gameObject);
                break;
            }
    }

    /// <summary>
    /// Same press as bePushed, but any guide arrow is left in place.
    /// </summary>
    public override void beingPushed(Transform pushTransform) {
        if (!isActioning) {
            GetComponent<Animation>().Play("down");
            if (SaveLoad.Instance.SoundSetting) GetComponent<AudioSource>().Play();
            isActioning = true;
            pushLight.GetComponent<Animation>().Play("alphaChange");
            pushTran = pushTransform;
            foreach (PushButtonBox b in boxList) {
                b.beSwitched(true);
            }
        }
    }

    public IEnumerator checkButtonPushed() {
        // After a 0.02 s wait, pushTran is cleared and rebuilt from what stands above the button;
        // only an object whose name contains Jelly or is exactly nimaoSet counts as pressing it.
        yield return new WaitForSeconds(0.02f);
        pushTran = null;
        RaycastHit[] hits = Physics.RaycastAll(this.transform.position + Vector3.down * GlobalData.SQUARE_SIZE, Vector3.up, GlobalData.SQUARE_SIZE);
        foreach (RaycastHit h in hits) {
            if (h.collider.gameObject.name.Contains("Jelly")) {
                pushTran = h.transform;
            }

            else if (h.collider.gameObject.name == "nimaoSet") {
                pushTran = h.transform;
            }
        }

        if (pushTran) {
            // Setting normalizedTime to 1 before Play shows the clip's final pose at once instead
            // of animating the press.
            this.GetComponent<Animation>()["down"].normalizedTime = 1.0f;
            this.GetComponent<Animation>().Play("down");
            isActioning = true;

            Material[] materials = pushLight.GetComponent<Renderer>().materials;
            Color c = materials[0].GetColor("_TintColor");
            c += new Color(0, 0, 0, 0.26f);
            materials[0].SetColor("_TintColor", c);

            foreach (PushButtonBox b in boxList) {
                // The boxes jump to the matching end of their route instead of travelling.
                b.returnSavePoint(true);
            }
        }
        else {
            this.GetComponent<Animation>()["up"].normalizedTime = 1.0f;
            this.GetComponent<Animation>().Play("up");
            isActioning = false;

            Material[] materials = pushLight.GetComponent<Renderer>().materials;
            Color c = materials[0].GetColor("_TintColor");
            c -= new Color(0, 0, 0, 1.00f);
            materials[0].SetColor("_TintColor", c);

            foreach (PushButtonBox b in boxList) {
                b.returnSavePoint(false);
            }
        }
    }
    public override void beAttacked(Vector3 attackDirect, Action finishAction) {
        if (finishAction != null) finishAction();
    }
}
