/*
 * A breakable kettle that may drop a TamaBall when attacked, placed under the MainGameRoot at the
 * scene root. A dropGiftIdx of 1 drops a ball on every attack. Higher values index LeafUnlocked
 * and drop a ball only while that entry is locked, then unlock and save it. If showedGuide is set
 * and FirstRuleTsubo is still on, the guide arrow is removed and the flag is cleared and saved.
 * The base class then handles the attack itself.
 */
using UnityEngine;
using System;

public class Kettle : DestroyableObject {
	//0-no gift; 1-opetambo; other-leaf tama; 其余见LeafTama，
	public int dropGiftIdx = 0;
    [HideInInspector]
    public bool showedGuide = false;

	void Start () {
	}
	
	void Update () {
	}

    public override void beAttacked(Vector3 attackDirect, Action finishAction)
    {
        if (dropGiftIdx > 0)
        {
			if (dropGiftIdx > 1) 
			{
				if (!SaveLoad.Instance.LeafUnlocked[dropGiftIdx])
				{
					GameObject dropPre = Instantiate(Resources.Load("prefab/dropItem/TamaBall"), transform.position + new Vector3(0, 0.3f, 0), Quaternion.identity) as GameObject; 
					MainGameRoot gameManager = transform.root.GetComponent<MainGameRoot>();
					dropPre.transform.SetParent(gameManager.transform, true);
                    // Unlocking and saving at once means this gift drops only once per save data,
                    // not on every attack.
                    SaveLoad.Instance.LeafUnlocked[dropGiftIdx] = true;
                    SaveLoad.Instance.save();
				}
			}
			else 
			{
				GameObject dropPre = Instantiate(Resources.Load("prefab/dropItem/TamaBall"), transform.position + new Vector3(0, 0.3f, 0), Quaternion.identity) as GameObject;
				MainGameRoot gameManager = transform.root.GetComponent<MainGameRoot>();
				dropPre.transform.SetParent(gameManager.transform, true);
			}

            if (showedGuide)
            {
                showedGuide = false;
                bool checkFirst = SaveLoad.Instance.FirstRuleTsubo;
                if (checkFirst)
                {
                    foreach (Transform child in transform)
                    {
                        if (child.name.Equals("guideArrow"))
                        {
                            // The flag is cleared only when a guide arrow child is actually found.
                            SaveLoad.Instance.FirstRuleTsubo = false;
                            SaveLoad.Instance.save();
                            Destroy(child.gameObject);
                            break;
                        }
                    }
                }
            }
        }
		base.beAttacked(attackDirect, finishAction);
    }
	
	void OnDrawGizmos()
	{
        if (dropGiftIdx > 0)
        {
            // The modulo keeps the editor icon number in 0–59, so an index of 61 shows
            // number1.png.
            Gizmos.DrawIcon(transform.position + new Vector3(0, 0.8f, 0), string.Format("number{0}.png", dropGiftIdx % 60), true);
        }
	}
}
