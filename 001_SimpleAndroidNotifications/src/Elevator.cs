/*
 * Carries a nimaoSet along paths built from the sibling DirectPoint markers. Start walks the
 * markers once and splits the route into paths, each ending where a spot direction is read. A push
 * by nimaoSet catches it and starts the current path. Update moves from point to point by
 * interpolation, keeping the rider one square above, then at the path's end releases the rider and
 * advances cyclically to the next path. Movement pauses while MainGameRoot's gameControl disables
 * moves, and only pathCount goes into a save point.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Elevator : BaseObject {

	/// <summary>
	/// Distance moved per frame. A segment takes distance/elevatorSpeed frames, truncated, so 1
	/// unit at 0.02 takes 50 frames.
	/// </summary>
	public float elevatorSpeed = 0.02f;
	
	private List<List<Vector3>> pathList;

	private bool isActioning = false;
	/// <summary>
	/// pathCount selects the path, positionCount the current segment's start point, and
	/// moveCount/totalMoveCount the frame progress within that segment.
	/// </summary>
	private int pathCount = 0;
	private int positionCount = 0;
	private int totalMoveCount = 0;
	private int moveCount = 0;
	Vector3 startPosition;
	Vector3 targetPosition;
	private BrivirexMove brivirexCon;
    void Start () {
		setSpotPositionList();
	}
	
	void Update () {
		if (isActioning) {
			bool disableMove = false;
			GameObject maingameObj = GameObject.Find("MainGameRoot");
			if (maingameObj){
				MainGameRoot mgRoot  = maingameObj.GetComponent<MainGameRoot> ();
				if ( mgRoot) {
					disableMove = mgRoot.gameControl.disableMove;
				}
			}			if (disableMove) {
				return;
			}
			// The two counters are equal both at rest (0 and 0) and when a segment finishes.
			// Either case starts the next segment or, past the last point, ends the path.
			if (moveCount == totalMoveCount) {
				List<Vector3> path = pathList[pathCount];
				if (positionCount < path.Count-1) {
					startPosition = path[positionCount];
					targetPosition = path[positionCount+1];
					totalMoveCount = (int)(Vector3.Distance(startPosition, targetPosition)/elevatorSpeed);
					moveCount = 0;
					positionCount++;
				} else {
					doMoveEnd();
				}
			}
			if (moveCount < totalMoveCount) {
				doMove();
			}
		}
	}

	protected virtual void doMove() {
		moveCount++;
		// The ratio of frames done places the elevator, so 25 of 50 frames puts it halfway between
		// the two points.
		transform.position = Vector3.Lerp(startPosition, targetPosition, (float)moveCount/totalMoveCount);
        brivirexCon.transform.position = transform.position + Vector3.up * GlobalData.SQUARE_SIZE;

    }
	
	protected virtual void doMoveEnd() {
        isActioning = false;
        brivirexCon.doBeingCatchedEnd(false);
        // Wraps to 0 after the last path, so the elevator rides its paths in order, again and
        // again.
        pathCount = (pathCount + 1) % pathList.Count;
		if (GetComponent<Animation>()) {
			GetComponent<Animation>().Stop();
		}
		if (GetComponent<AudioSource>()) {
			GetComponent<AudioSource>().Stop();
		}
	}
	
	public override void bePushed(Transform pushTransform) {
        if (pushTransform && (pushTransform.name == "nimaoSet")) {
            isActioning = true;
            brivirexCon = pushTransform.GetComponent<BrivirexMove>();
			brivirexCon.beCatched();
			// Restarts at the first point of the current path; pathCount stays as the last
			// doMoveEnd left it.
			positionCount = 0;
			if (GetComponent<Animation>()) {
				GetComponent<Animation>().Play();
			}
			if (GetComponent<AudioSource>() && SaveLoad.Instance.SoundSetting) {
				GetComponent<AudioSource>().Play();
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
    }
	
	private void setSpotPositionList() {
		pathList = new List<List<Vector3>>();
		List<DirectPoint> allPoints = new List<DirectPoint>();
		int pathNum = 0;
		// Every sibling except the elevator itself needs a DirectPoint. Each spot entry in any
		// marker's directs adds one path.
		foreach (Transform child in transform.parent) {
			if (child != transform) {
				DirectPoint targetPoint = child.GetComponent<DirectPoint>();
				allPoints.Add(targetPoint);
				foreach (ElevatorDirect direct in targetPoint.directs) {
					if (direct == ElevatorDirect.spot) {
						pathNum++;
					}
				}
			}
		}
		
		Vector3 curVect = transform.position;
		// Walks square by square from the elevator's position. At each marker it reads that
		// marker's next directs entry and advances its count, so a marker visited again gives its
		// following entry. It records the marker and ends the path on spot. A pass entry, or a
		// square without a marker, keeps the last direction.
		while (pathList.Count < pathNum) {
			List<Vector3> path = new List<Vector3>();
			ElevatorDirect lastDirect = ElevatorDirect.none;
			while (true) {
				ElevatorDirect direct = ElevatorDirect.none;
				foreach (DirectPoint point in allPoints) {
					if (point.transform.position == curVect) {
						direct = point.directs[point.count];
						point.count = (point.count + 1)%point.directs.Length;
						path.Add(point.transform.position);
						break;
					}
				}
				if (direct == ElevatorDirect.spot){
					break;
				}
				else if (direct != ElevatorDirect.none && direct != ElevatorDirect.pass) {
					lastDirect = direct;
				}
				if (lastDirect == ElevatorDirect.up) {
					curVect += Vector3.up * GlobalData.SQUARE_SIZE;
				} else if (lastDirect == ElevatorDirect.down) {
					curVect += Vector3.down * GlobalData.SQUARE_SIZE;
				} else if (lastDirect == ElevatorDirect.forward) {
					curVect += Vector3.forward * GlobalData.SQUARE_SIZE;
				} else if (lastDirect == ElevatorDirect.back) {
					curVect += Vector3.back * GlobalData.SQUARE_SIZE;
				} else if (lastDirect == ElevatorDirect.left) {
					curVect += Vector3.left * GlobalData.SQUARE_SIZE;
				} else if (lastDirect == ElevatorDirect.right) {
					curVect += Vector3.right * GlobalData.SQUARE_SIZE;
				}
			}
			pathList.Add(path);
		}
	}
	
	public override Hashtable createSavePoint()
	{
		Hashtable hash = new Hashtable();
		hash.Add("pathCount", pathCount);
		return hash;
	}

	/// <summary>
	/// Returns the elevator to the start of the path it will ride next; a ride under way ends as at
	/// its last point (its rider let go), and the next push starts a new segment.
	/// </summary>
	public override void returnSavePoint(Hashtable savePoint) {
		if (isActioning) {
			doMoveEnd();
		}
		isActioning = false;
		// Setting both counters equal lets the first Update after the next push begin a fresh
		// segment.
		moveCount = totalMoveCount = 0;
        pathCount = (int)savePoint["pathCount"];
		List<Vector3> path = pathList[pathCount];
		transform.position = path[0];
	}

	public override void beAttacked(Vector3 attackDirect, Action finishAction)
	{
		if (finishAction != null) {
			finishAction();
		}
	}

}
