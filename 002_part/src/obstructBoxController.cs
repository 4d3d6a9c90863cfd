/*
 * Moves one elevator box along a route set by direction points, which are its siblings, carrying
 * the stones and any object named "nimao" stacked on it. doSwitchAction starts a run and collects
 * riders by casting rays upward. Update steps the box by moveStep each frame, and each time it
 * reaches targetPosition it asks findTargetPosition for the next cell; it stops when that answer
 * equals the current position. At Start, setSpotPositionList runs the whole route once to record
 * each stop and every direction point's counter there, so returnSavePoint can jump to a stop and
 * restore those counters.
 */
using System;
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;

    [Serializable]
    public class obstructBoxController : baseObject
    {
        /// <summary>
        /// One tenth of a 0.8 cell along a single axis, so a move of one cell takes ten Update
        /// steps.
        /// </summary>
        private Vector3 moveStep;
        private Vector3 targetPosition;
        /// <summary>
        ///     to identify last move direct, for switch ending
        /// </summary>
        private ElevatorDirectData saveDirect;
        private Transform myTransform;
        private bool haveUpBox;
        private Array upBoxObjList;
        private nimaoMoveController nimaoController;
        /// <summary>
        /// Each entry is a Hashtable with "spotPosition" and "directCountList", the counter of
        /// every direction point at that stop; entry 0 is the starting position.
        /// </summary>
        private Array spotPositionList;
        private Array directPointList;
        private SwitchSetController switchSetCon;

        public virtual void Start()
        {
            isActioning = false;
            moveStep = Vector3.zero;
            myTransform = transform;
            haveUpBox = false;
            targetPosition = myTransform.position;
            // The box is expected two levels below the SwitchSetController: set, then its
            // "elevator" child, then the box.
            switchSetCon = (SwitchSetController)myTransform.parent.parent.GetComponent(typeof(SwitchSetController));
            directPointList = new Array();
            // Every other child of the same parent is treated as a direction point, and getDirect
            // and setSpotPositionList read elevatorDirectController from each one.
            foreach (Transform child in myTransform.parent)
            {
                if (child != myTransform)
                {
                    directPointList.Add(child);
                }
            }
            setSpotPositionList();
        }

        public virtual void Update()
        {
            if (Convert.ToBoolean(isActioning))
            {
                // Positions are compared in hundredths, which absorbs the float drift from adding
                // 0.08 ten times.
                if (Mathf.RoundToInt(targetPosition.x * 100) == Mathf.RoundToInt(myTransform.position.x * 100) &&
                    Mathf.RoundToInt(targetPosition.y * 100) == Mathf.RoundToInt(myTransform.position.y * 100) &&
                    Mathf.RoundToInt((targetPosition.z*100)) == Mathf.RoundToInt((myTransform.position.z * 100)))
                {
                    // The answer equals the current position when the last non-pass direction is
                    // not one of the six movement types, such as a spot entry.
                    targetPosition = findTargetPosition(myTransform.position);
                    if (targetPosition == myTransform.position)
                    {
                        isActioning = false;
                        // The stones that rode on it are let go, as the other moving parts do.
                        foreach (GameObject o in upBoxObjList)
                        {
                            stoneController stone = (stoneController)o.GetComponent(typeof(stoneController));
                            if (stone) stone.actionEnd();
                        }
                        if (nimaoController) nimaoController.doEndElevator();
                        nimaoController = null;
                        haveUpBox = false;
                        canOver = true;
                        // Lets the set clear its own isActioning once no elevator is still moving.
                        switchSetCon.doEndAction();
                    }
                }
                else
                {
                    // Translate uses the box's local axes by default, while the riders below are
                    // shifted in world coordinates.
                    myTransform.Translate(moveStep);
                    if (haveUpBox)
                    {
                        foreach (GameObject o in upBoxObjList)
                        {
                            o.transform.position += moveStep;
                        }
                    }
                }
            }
        }

        public override void doSwitchAction(bool switchStatus)
        {
            // Ignored during a run, so a repeated call does not rebuild the rider list mid-move.
            if (!Convert.ToBoolean(isActioning))
            {
                isActioning = true;
                canOver = false;
                upBoxObjList = new Array();
                findUpBox(myTransform.position);
            }
        }

        public virtual void findUpBox(Vector3 position)
        {
            RaycastHit[] hitinfo = null;
            // The ray is one cell long, so it only reaches what sits directly on top; the
            // recursion below then climbs a stack box by box.
            hitinfo = Physics.RaycastAll(position, Vector3.up, 0.8f);
            foreach (var hit in hitinfo)
            {
                if (hit.collider.gameObject.CompareTag("Box"))
                {
                    stoneController scontroller = (stoneController)hit.collider.gameObject.GetComponent("stoneController");
                    scontroller.isActioning = true;
                    scontroller.beCatched = true;
                    upBoxObjList.Add(hit.collider.gameObject);
                    haveUpBox = true;
                    findUpBox(hit.collider.transform.position);
                }
                if (hit.collider.gameObject.name == "nimao")
                {
                    // The parent of the "nimao" collider is what rides along, and its controller
                    // is told it is on the elevator until doEndElevator is called at the stop.
                    upBoxObjList.Add(hit.collider.transform.parent.gameObject);
                    haveUpBox = true;
                    nimaoController = (nimaoMoveController)hit.collider.transform.parent.GetComponent("nimaoMoveController");
                    nimaoController.nimaoStatus = NimaoStatus.onElevator;
                }
            }
        }

        /// <summary>
        /// This advances the matched point's counter through getDirect, so every call has that side
        /// effect. For example, at a point whose current entry is up, (0,0,0) returns (0,0.8,0) and
        /// sets moveStep to (0,0.08,0). A pass entry or no matching point keeps the previous
        /// saveDirect, so the box continues in the same direction.
        /// </summary>
        public virtual Vector3 findTargetPosition(Vector3 position)
        {
            ElevatorDirectData spotDirect = getDirect(position);
            Vector3 targetPosition = position;
            if (spotDirect != null)
            {
                if (spotDirect.directType != ElevatorDirect.pass)
                {
                    saveDirect = spotDirect;
                }
            }
            if (saveDirect.directType == ElevatorDirect.up)
            {
                targetPosition.y += 0.8f;
                moveStep = new Vector3(0, 0.08f, 0);
            }
            else if (saveDirect.directType == ElevatorDirect.down)
            {
                targetPosition.y -= 0.8f;
                moveStep = new Vector3(0, -0.08f, 0);
            }
            else if (saveDirect.directType == ElevatorDirect.forword)
            {
                targetPosition.x += 0.8f;
                moveStep = new Vector3(0.08f, 0, 0);
            }
            else if (saveDirect.directType == ElevatorDirect.back)
            {
                targetPosition.x -= 0.8f;
                moveStep = new Vector3(-0.08f, 0, 0);
            }
            else if (saveDirect.directType == ElevatorDirect.left)
            {
                targetPosition.z += 0.8f;
                moveStep = new Vector3(0, 0, 0.08f);
            }
            else if (saveDirect.directType == ElevatorDirect.right)
            {
                targetPosition.z -= 0.8f;
                moveStep = new Vector3(0, 0, -0.08f);
            }
            return targetPosition;
        }

        public virtual ElevatorDirectData getDirect(Vector3 position)
        {
            ElevatorDirectData spotDirect = null;
            foreach (Transform o in directPointList) 
            {
                // Direction points are matched to a position in tenths, which is coarser than the
                // arrival test.
                if (Mathf.RoundToInt(o.position.x*10) == Mathf.RoundToInt(position.x*10) &&
                    Mathf.RoundToInt(o.position.y*10) == Mathf.RoundToInt(position.y*10) &&
                    Mathf.RoundToInt(o.position.z * 10) == Mathf.RoundToInt(position.z * 10))
                {
                    var elevatorDirectInfo = (elevatorDirectController)o.GetComponent(typeof(elevatorDirectController));
                    var spotsDatas = elevatorDirectInfo.elevatorDirectDatas;
                    // Each point cycles through its entries: a visit uses entry count, then count
                    // advances modulo the length, so a point holding [up, down] sends the box up
                    // on the first visit and down on the next.
                    spotDirect = spotsDatas[elevatorDirectInfo.count];
                    elevatorDirectInfo.count = (elevatorDirectInfo.count + 1)%spotsDatas.Length;
                    break;
                }
            }
            return spotDirect;
        }

        /// <summary>
        /// Counts the spot entries across all points to set the number of stops, and records the
        /// start as stop 0. It then repeatedly follows findTargetPosition until the position stops
        /// changing, and records each such position with a snapshot of every counter, until there
        /// are totalSpot entries. The start counts as one entry, so two spot entries give stops 0
        /// and 1. Finally it resets all counters to zero for the real run.
        /// </summary>
        public virtual void setSpotPositionList()
        {
            spotPositionList = new Array();
            int totalSpot = 0;
            Array directCountList= new Array();
            elevatorDirectController elevatorController= null;
            foreach (Transform o in directPointList) 
            {
                // The start's counters are all zero, matching their state before the simulation.
                directCountList.Add(0);
                elevatorController = (elevatorDirectController)o.GetComponent(typeof (elevatorDirectController));
                foreach (ElevatorDirectData eData in elevatorController.elevatorDirectDatas)
                {
                    if (eData.directType == ElevatorDirect.spot)
                    {
                        totalSpot++;
                    }
                }
            }
            Hashtable spotPoint = new Hashtable();
            spotPoint.Add("spotPosition", myTransform.position);
            spotPoint.Add("directCountList", directCountList);
            spotPositionList.Add(spotPoint);
            Vector3 stepPosition = myTransform.position;
            Vector3 nextPosition = stepPosition;
            while (spotPositionList.length < totalSpot)
            {
                while (true)
                {
                    stepPosition = nextPosition;
                    nextPosition = findTargetPosition(stepPosition);
                    if (stepPosition == nextPosition)
                    {
                        break;
                    }
                }
                spotPoint = new Hashtable();
                spotPoint.Add("spotPosition", nextPosition);
                directCountList = new Array();
                foreach (Transform o in directPointList) 
                {
                    elevatorController = (elevatorDirectController)o.GetComponent(typeof (elevatorDirectController));
                    directCountList.Add(elevatorController.count);
                }
                spotPoint.Add("directCountList", directCountList);
                spotPositionList.Add(spotPoint);
            }
            foreach (Transform o in directPointList)
            {
                elevatorController = (elevatorDirectController)o.GetComponent(typeof(elevatorDirectController));
                // Undoes the counter advances made by the simulation so the first real run starts
                // at each point's first entry.
                elevatorController.count = 0;
            }
        }

        /// <summary>
        /// pointCount indexes spotPositionList. The box is placed at the stop and targetPosition is
        /// set equal to it, so the next switch computes a fresh target from there with the restored
        /// counters.
        /// </summary>
        public virtual void returnSavePoint(int pointCount)
        {
            isActioning = false;
            switchSetCon.doEndAction();
            var spotPointData =
                spotPositionList[pointCount] as Hashtable;
            var spotPosition = (Vector3) spotPointData["spotPosition"];
            var directCountList = spotPointData["directCountList"] as Array;
            myTransform.position = spotPosition;
            targetPosition = myTransform.position;
            for (var i = 0; i < directCountList.length; i++)
            {
                var point = (Transform)directPointList[i];
                elevatorDirectController elevatorController = (elevatorDirectController)point.GetComponent(typeof(elevatorDirectController));
                elevatorController.count = (int)directCountList[i];
            }
        }
    }
