/*
 * Moves a box one square up or down over MAX_COLOR_BOX_MOVE_COUNT frames when switched, carrying
 * any stack of Jelly or a nimaoSet above it. A switch sets the step and frame count, flips direct
 * for the next time and catches the riders. Update then translates the box and its riders each
 * frame, and when the count reaches zero it makes the box passable again and releases them.
 * checkCanMove refuses a downward move when a Jelly is underneath.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ColorDoorBox : BaseObject{
	//1 - up; other - down;
	public int direct;
	private Vector3 moveStep;
	/// <summary>
	/// Remaining move frames: -1 means idle, and 0 means the move has just finished and the riders
	/// are released on the next Update.
	/// </summary>
	private int count = -1;
	private List<GameObject> upObjList ;
	private MainGameUI gameui;

	void Start () {
	}
	
	void Update () {
		if (count > 0) {
			count--;
			transform.Translate(moveStep);
			foreach (GameObject obj in upObjList) {
				obj.transform.Translate(moveStep);
			}
		} else if (count == 0) {
			count--;
			canOver = true;
			foreach (GameObject obj in upObjList) {
                if (obj.name.Contains ("Jelly")) {
					Jelly jellyCon = obj.GetComponent<Jelly>();
					jellyCon.beCatchedEnd(false);
                } else if (obj.name == "nimaoSet") {
					BrivirexMove brivirexCon = obj.GetComponent<BrivirexMove>();
					brivirexCon.doBeingCatchedEnd(false);
				}
			}
		}
	}

	public override void beSwitched(bool switchStatus)  {
		if (count <= 0) {
			// The step is one square split over the frames, so a SQUARE_SIZE of 1 and 10 frames
			// gives 0.1 per frame. direct is flipped afterwards, so the next switch moves the box
			// back.
			moveStep = new Vector3(0, direct*GlobalData.SQUARE_SIZE/GlobalData.MAX_COLOR_BOX_MOVE_COUNT, 0);
			count = GlobalData.MAX_COLOR_BOX_MOVE_COUNT;
			canOver = false;
			direct *= -1;
			upObjList = new List<GameObject>();
            findUpBox(transform.position);
			if(SaveLoad.Instance.SoundSetting){
				GetComponent<AudioSource>().Play();
			}
		}
	}

	public bool checkCanMove() {
		// Only a downward move (direct == -1) is checked. The animation plays as feedback, and the
		// false result lets the caller cancel the whole group.
		if (direct == -1 && findDownBox()) {
			GetComponent<Animation>().Play();
			return false;
		}
		return true;
	}

    private void findUpBox(Vector3 position) {
		RaycastHit[] hits = Physics.RaycastAll(position, Vector3.up, GlobalData.SQUARE_SIZE * 1);
		foreach (RaycastHit hit in hits) {
        	if (hit.collider.gameObject.name.Contains ("Jelly")) {
				GameObject targetObject = hit.collider.gameObject;
				Jelly jellyCon = targetObject.GetComponent<Jelly>();
				jellyCon.beCatched();
				upObjList.Add(targetObject);
				// Each Jelly hit restarts the ray from its own position, so jellies stacked square
				// on square all ride along. A nimaoSet is caught but ends the climb.
				findUpBox(targetObject.transform.position);
            } else if (hit.collider.gameObject.name == "nimaoSet") {
				BrivirexMove brivirexCon = hit.collider.gameObject.GetComponent<BrivirexMove>();
				brivirexCon.beCatched();
				upObjList.Add(hit.collider.gameObject);
			}
		}
	}

	private bool findDownBox() {
		RaycastHit[] hits = Physics.RaycastAll(transform.position, Vector3.down, GlobalData.SQUARE_SIZE * 1);
		bool haveObject = false;
		foreach (RaycastHit hit in hits) {
        	if (hit.collider.gameObject.name.Contains ("Jelly")) {
				haveObject = true;
				break;
			}
		}
		return haveObject;
	}
	
	public override void returnSavePoint(Hashtable savePoint) {
		// Reverses the last move without animating. It jumps one square along the already flipped
		// direct, then flips direct back.
		transform.position += new Vector3(0, GlobalData.SQUARE_SIZE * 1 * direct, 0);
		canOver = true;
		direct *= -1;
	}

	public override void beAttacked(Vector3 attackDirect, Action finishAction)
	{
		if (finishAction != null) {
			finishAction();
		}
	}
}
