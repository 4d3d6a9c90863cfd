/*
 * Moves a box one 0.8-unit step up or down per switch, carrying whatever rests on it.
 * doSwitchAction fixes the target from direct, reverses direct and collects the load above; Update
 * then moves box and load each frame until the target is reached. checkCanMove lets a caller veto
 * a downward move blocked by another box, and returnSavePoint puts the box back at its height
 * before the last switch.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable]
public class moveBoxController : baseObject
{
	/// <summary>
	/// Multiplier of the next move: with 1 the box rises, with -1 it sinks.
	/// </summary>
	public int direct;

	private Vector3 moveStep;

	private Vector3 targetPosition;

	private Transform myTransform;

	private bool haveUpBox;

	private GameObject upBoxObj;

	private Array upBoxObjList;

	private gameUIController gameui;

	public virtual void Start()
	{
		isActioning = false;
		moveStep = Vector3.zero;
		myTransform = transform;
		haveUpBox = false;
		GameController gameController = (GameController)transform.root.GetComponent(typeof(GameController));
		gameui = gameController.uiController;
	}

	public virtual void Update()
	{
		if (RuntimeServices.ToBool(isActioning))
		{
			// Each axis is compared in rounded hundredths, so float drift from ten 0.08 steps
			// still counts as arrival.
			if (Mathf.RoundToInt(targetPosition.x * 100f) == Mathf.RoundToInt(myTransform.position.x * 100f) && Mathf.RoundToInt(targetPosition.y * 100f) == Mathf.RoundToInt(myTransform.position.y * 100f) && Mathf.RoundToInt(targetPosition.z * 100f) == Mathf.RoundToInt(myTransform.position.z * 100f))
			{
				GameObject upBoxObject = null;
				stoneController stone;
				IEnumerator upBoxEnumerator;
				isActioning = false;
				canOver = true;
				// Re-enables the UI and ends the action of each carried stone; carried objects
				// without a stoneController are skipped.
				if (haveUpBox)
				{
					gameui.enableAllButton();
					upBoxEnumerator = UnityRuntimeServices.GetEnumerator(upBoxObjList);
					while (upBoxEnumerator.MoveNext())
					{
						object item = upBoxEnumerator.Current;
						if (!(item is GameObject))
						{
							item = RuntimeServices.Coerce(item, typeof(GameObject));
						}
						upBoxObject = (GameObject)item;
						stone = (stoneController)upBoxObject.GetComponent(typeof(stoneController));
						UnityRuntimeServices.Update(upBoxEnumerator, upBoxObject);
						if (stone)
						{
							stone.actionEnd();
						}
					}
				}
				haveUpBox = false;
				return;
			}
			myTransform.Translate(moveStep);
			// Each carried object receives the same step as the box every frame.
			if (haveUpBox)
			{
				IEnumerator carriedEnumerator = UnityRuntimeServices.GetEnumerator(upBoxObjList);
				while (carriedEnumerator.MoveNext())
				{
					GameObject carriedObject;
					object item = carriedEnumerator.Current;
					if (!(item is GameObject))
					{
						item = RuntimeServices.Coerce(item, typeof(GameObject));
					}
					carriedObject = (GameObject)item;
					carriedObject.transform.Translate(moveStep);
					UnityRuntimeServices.Update(carriedEnumerator, carriedObject);
				}
			}
		}
	}

	public virtual bool checkCanMove()
	{
		// A box about to move down refuses, and plays its animation, when another box lies within
		// 0.8 below it.
		if (direct == -1 && findDownBox())
		{
			GetComponent<Animation>().Play();
			return false;
		}
		return true;
	}

	public override void doSwitchAction(bool switchStatus)
	{
		if (!RuntimeServices.ToBool(isActioning))
		{
			// The target uses direct before it is reversed: with direct 1 at y 0, the target is y
			// 0.8, the step 0.08 per frame, and direct then becomes -1.
			findTargetPosition();
			isActioning = true;
			canOver = false;
			direct *= -1;
			upBoxObjList = new Array();
			findUpBox(myTransform.position);
			if (SaveLoadController.getSoundSetting())
			{
				GetComponent<AudioSource>().Play();
			}
		}
	}

	public virtual void findUpBox(Vector3 position)
	{
		RaycastHit[] hits = null;
		hits = Physics.RaycastAll(position, Vector3.up, 0.8f);
		int index = 0;
		int count = hits.Length;
		while (index < count)
		{
			// A box found above is marked as caught and searched from in turn, so a whole stack is
			// carried.
			if (hits[index].collider.gameObject.CompareTag("Box"))
			{
				stoneController stone = (stoneController)hits[index].collider.gameObject.GetComponent("stoneController");
				stone.isActioning = true;
				stone.beCatched = true;
				upBoxObjList.Add(hits[index].collider.gameObject);
				haveUpBox = true;
				findUpBox(hits[index].collider.transform.position);
			}
			// For nimao, the parent object is carried and the UI buttons stay disabled until the
			// move ends.
			if (hits[index].collider.gameObject.name == "nimao")
			{
				upBoxObjList.Add(hits[index].collider.transform.parent.gameObject);
				haveUpBox = true;
				gameui.disableButton();
			}
			index++;
		}
	}

	public virtual bool findDownBox()
	{
		RaycastHit[] hits = null;
		hits = Physics.RaycastAll(myTransform.position, Vector3.down, 0.8f);
		bool result = false;
		int index = 0;
		int count = hits.Length;
		while (index < count)
		{
			if (hits[index].collider.gameObject.CompareTag("Box"))
			{
				result = true;
				break;
			}
			index++;
		}
		return result;
	}

	public virtual void findTargetPosition()
	{
		targetPosition = myTransform.position;
		Vector3 offset = new Vector3(0f, 0.8f * direct, 0f);
		targetPosition = targetPosition + offset;
		moveStep = new Vector3(0f, 0.8f / 10f * direct, 0f);
	}

	public override void returnSavePoint(Hashtable savePoint)
	{
		// targetPosition.y plus 0.8 times the already reversed direct gives the height before the
		// last move, e.g. target 0.8 with direct -1 gives 0, after which direct returns to 1.
		float savedY = targetPosition.y + 0.8f * direct;
		Vector3 position = myTransform.position;
		position.y = savedY;
		myTransform.position = position;
		isActioning = false;
		canOver = true;
		direct *= -1;
	}
}
