/*
 * Scenery that is removed when hit. It spawns its explosion prefabs and an optional particle under
 * the scene root, then destroys itself.
 */
using UnityEngine;
using System.Collections;


public class DestroyableObject : BaseObject {
	public GameObject[] explodes;
	public GameObject particle;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// For a name containing badTree with FirstRuleBadTree set, the guide is shown and the flag is
	/// cleared and saved, so this happens once; the attack waits for closeGuide. If mainUI or its
	/// MainGameUI is missing, nothing happens to the object. finishAction always runs right away.
	/// </summary>
	public override void beAttacked(Vector3 attackDirect,System.Action finishAction){
        bool firstBadTree = SaveLoad.Instance.FirstRuleBadTree;
        if (firstBadTree)
        {
            if (this.gameObject.name.Contains("badTree"))
            {
                GameObject mainUIObj = GameObject.Find("mainUI");
                if (mainUIObj != null)
                {
                    MainGameUI mainUICon = mainUIObj.GetComponent<MainGameUI>();
                    if (mainUICon != null)
                    {
                        mainUICon.popGuideBoard ("FirstRuleBadTree", closeGuide);
						SaveLoad.Instance.FirstRuleBadTree = false;
						SaveLoad.Instance.save ();
                    }
                }
            }
            else
            {
                doAttack();
            }
        }
        else
        {
            doAttack();
        }
        if (finishAction!=null)
		{
			finishAction();
		}
	
	}

	void closeGuide()
	{
		doAttack ();
	}

	void doAttack()
	{
		// The effects are parented to the root rather than to this object, so destroying it at the
		// end of the frame leaves them in place.
		foreach (GameObject go in explodes) {
			GameObject explodeObj = Instantiate (go, this.gameObject.transform.position, Quaternion.identity);
			// （ 別のパーティクル中に作る場合）親を指定 
			explodeObj.transform.SetParent(this.transform.root);
		}

		if (particle) {
			GameObject particleObj = Instantiate (particle, this.transform.position + new Vector3 (0f, 0.3f,0f), Quaternion.identity);
			// （ 別のパーティクル中に作る場合）親を指定 
			particleObj.transform.SetParent (this.transform.root);
		}
		GameObject.Destroy (this.gameObject);
	}

	/// <summary>
	/// A save point holds the name and position, and restoring only moves the object back.
	/// </summary>
	public override Hashtable createSavePoint(){		
		Hashtable savePoint = new Hashtable ();
		savePoint.Add ("name", this.gameObject.name);
		savePoint.Add ("position", this.transform.position);
		return savePoint;
	}

	public override void returnSavePoint(Hashtable savePoint){
		this.transform.position = (Vector3)savePoint["position"];

	}


}
