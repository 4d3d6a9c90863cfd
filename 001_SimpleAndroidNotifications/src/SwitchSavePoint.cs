/*
 * Saves and restores the switch objects under this transform as a group. createSavePoint collects
 * each child's own save table in child order. returnSavePoint rebuilds four kinds of object from
 * prefabs and hands the matching saved table to every other child.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SwitchSavePoint : MonoBehaviour {
    List<GameObject> switchList;
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public Hashtable createSavePoint() {
        switchList = new List<GameObject>();
        // Every child needs a BaseObject component, because each one's save table is added to the
        // list.
        foreach (Transform t in transform) {
            switchList.Add(t.gameObject);
        }
        List<Hashtable> savePointList = new List<Hashtable>();
        foreach (GameObject g in switchList) {
            BaseObject switchObj = g.GetComponent<BaseObject>();
            savePointList.Add(switchObj.createSavePoint());
        }
        Hashtable h = new Hashtable();
        h.Add("switchSavePointList", savePointList);

        return h;
    }

    public void returnSavePoint(Hashtable savePoint) {
        List<Hashtable> savePointList = (List<Hashtable>) savePoint["switchSavePointList"];

        switchList = new List<GameObject>();
        foreach (Transform t in transform) {
            switchList.Add(t.gameObject);
        }

        // These four kinds are replaced rather than restored: the live object is destroyed, which
        // Unity defers to the end of the frame, and a fresh copy is built below.
        for (int i = switchList.Count - 1; i > -1; i--) {
            GameObject g = switchList[i];
            if (g.name == "badTree" ||
            g.name == "kettle" ||
            g.name == "woodBoard" ||
            g.name == "WoodBox") Destroy(g);
            else {
                Debug.Log("g.name=" + g.name);
                BaseObject switchObj = g.GetComponent<BaseObject>();
                foreach (Hashtable h in savePointList) {
                    string hName = (string) h["name"];
                    Debug.Log("hName=" + hName);
                    // A child is matched by name and by lying within 0.1 of the saved position,
                    // which tells apart children that share a name. The first match wins, and a
                    // child with no match is left as it is.
                    if (g.name == hName) {
                        Vector3 localPosition = g.transform.localPosition;
                        Vector3 savedPosition = (Vector3) h["position"];
                        float distance = Vector3.Distance(localPosition, savedPosition);
                        if (distance < 0.10f) {
                            switchObj.returnSavePoint(h);
                            break;
                        }
                    }
                }
            }
        }

        foreach (Hashtable h in savePointList) {
            string hName = (string) h["name"];
            if (hName == "badTree" ||
            hName == "kettle" ||
            hName == "woodBoard" ||
            hName == "WoodBox") {
                // SetParent keeps the world position, and the rename drops the "(Clone)" suffix so
                // a later restore matches the name again.
                GameObject rebuilt = Instantiate(Resources.Load("prefab/switchAndElevator/" + hName), (Vector3) h["position"], Quaternion.identity) as GameObject;
                rebuilt.transform.SetParent(transform);
                rebuilt.name = hName;
            }
        }
    }
}
