/*
 * Moves a box along a route laid out by DirectPoint siblings and carries the objects standing on
 * it. Start builds the route and picks a texture. beSwitched sets the direction and gathers
 * riders. Update then advances one step per frame through findPath and doMove until an end of the
 * route, where doMoveEnd releases the riders. positionCount indexes the end of the current
 * segment, which always runs from path[positionCount - 1] to path[positionCount].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PushButtonBox : BaseObject {
    public Texture[] textures;

    // 路线点列表
    List<Vector3> path;
    // 被影响的物体
    List<GameObject> upObjList;
    /// <summary>
    /// Keyed by a rider's instance ID as a string; the value is its height above the box, times
    /// 1.25.
    /// </summary>
    Hashtable upObjDistance;
    // 正在动作
    bool isActioning = false;
    // 图片方向
    ElevatorDirect firstDirect = ElevatorDirect.none;
    // 移动方向
    int direct;
    int positionCount = 0;
    /// <summary>
    /// moveCount counts from 0 up to totalMoveCount going forward, and from totalMoveCount down to
    /// 0 in reverse.
    /// </summary>
    int totalMoveCount = 0;
    int moveCount = 0;
    // 开始点
    Vector3 startPosition = Vector3.zero;
    // 目标点
    Vector3 targetPosition = Vector3.zero;

    // Use this for initialization
    void Start() {
        direct = -1;
        // 获得路线，以及图片方向
        setSpotPositionList();

        if (firstDirect == ElevatorDirect.forward || firstDirect == ElevatorDirect.back) {
            // textures needs three entries: index 1 for forward or back routes, 0 for left or
            // right, 2 for up or down.
            this.GetComponent<Renderer>().materials[0].mainTexture = textures[1];
        }
        else if (firstDirect == ElevatorDirect.left || firstDirect == ElevatorDirect.right) {
            this.GetComponent<Renderer>().materials[0].mainTexture = textures[0];
        }
        else if (firstDirect == ElevatorDirect.up || firstDirect == ElevatorDirect.down) {
            this.GetComponent<Renderer>().materials[0].mainTexture = textures[2];
        }
    }

    // Update is called once per frame
    void Update() {
        if (isActioning) {
            if (direct > 0) {
                // At a segment's end the next segment is loaded, or the move stops if
                // positionCount already points at the last route point.
                if (moveCount == totalMoveCount) {
                    if (positionCount < path.Count - 1)
                        findPath(direct > 0);
                    else {
                        doMoveEnd();
                    }
                }
                if (moveCount < totalMoveCount) {
                    doMove();
                }
            }
            else {
                if (moveCount == 0) {
                    // In reverse, positionCount 1 means the current segment starts at path[0], so
                    // reaching moveCount 0 there means the box is back at the start.
                    if (positionCount > 1)
                        findPath(direct > 0);
                    else {
                        doMoveEnd();
                    }
                }
                if (moveCount > 0) {
                    doMove();
                }
            }
        }
    }

    void doMoveEnd() {
        isActioning = false;
        canOver = true;
        foreach (GameObject o in upObjList) {
            if (o.name.Contains("Jelly")) {
                Jelly a = o.GetComponent<Jelly>();
                a.beCatchedEnd(false);
            }

            else if (o.name == "nimaoSet") {
                BrivirexMove brivirex = o.GetComponent<BrivirexMove>();
                brivirex.doBeingCatchedEnd(false);
            }
        }
    }

    void doMove() {
        moveCount += direct;
        // Each call moves one step: with totalMoveCount 20, a moveCount of 5 puts the box a
        // quarter of the way along the segment.
        transform.position = Vector3.Lerp(startPosition, targetPosition, (float) moveCount / totalMoveCount);
        Vector3 tempPos = transform.position;
        foreach (GameObject o in upObjList) {

            if (o.name == "kettle") {
                o.transform.position = this.transform.position;
            }
            else {
                int key = o.GetInstanceID();
                string k = key.ToString();
                object v = upObjDistance[k];
                float oDistance = 1.0f;

                if (v != null) {
                    oDistance = (float) v;
                }
                // A rider missing from the table goes one square up; a stored 1.25 puts it 1.25
                // squares above the box.
                Vector3 tempPos1 = tempPos + new Vector3(0.00f, oDistance, 0.00f) * GlobalData.SQUARE_SIZE;
                o.transform.position = tempPos1;
            }
        }
    }

    void findPath(bool switchStatus) {
        if (switchStatus) {
            startPosition = path[positionCount];
            targetPosition = path[positionCount + 1];
            // The result is truncated to whole frames: a distance of 2 at a speed value of 0.1
            // gives 20 frames.
            totalMoveCount = (int) (Vector3.Distance(startPosition, targetPosition) / GlobalData.PUSH_BUTTON_BOX_SPEED); 							//计算起始位置和目标位置的相隔距离 
            moveCount = 0;
            positionCount++;
        }
        else {
            // Stepping back first makes the new segment the one that ends where the box now
            // stands, and moveCount starts at that end.
            positionCount--;
            startPosition = path[positionCount - 1];
            targetPosition = path[positionCount];
            totalMoveCount = (int) (Vector3.Distance(startPosition, targetPosition) / GlobalData.PUSH_BUTTON_BOX_SPEED); 							//计算起始位置和目标位置的相隔距离
            moveCount = totalMoveCount;
        }
    }

    public override void beSwitched(bool switchStatus) {
        canOver = false;
        direct *= -1;
        if (switchStatus) {
            direct = 1;
        }
        else {
            direct = -1;
        }

        upObjList = new List<GameObject>();
        upObjDistance = new Hashtable();
        findUpBox(transform.position);

        isActioning = true;
    }

    void findUpBox(Vector3 position) {
        // Stacks are followed upward: each Jelly hit starts a new probe from its own position, so
        // a column of them rides together. Every hit gets a height entry, including hits that are
        // not added as riders.
        RaycastHit[] hits = Physics.RaycastAll(position, Vector3.up, GlobalData.SQUARE_SIZE * 1.0f);
        foreach (RaycastHit h in hits) {
            GameObject j = h.collider.gameObject;
            int key = j.GetInstanceID();
            string k = key.ToString();
            if (h.collider.gameObject.name.Contains("Jelly")) {
                Jelly a = j.GetComponent<Jelly>();
                a.beCatched();
                upObjList.Add(j);
                findUpBox(j.transform.position);
            }

            else if (h.collider.gameObject.name == "nimaoSet") {
                BrivirexMove brivirex = h.collider.gameObject.GetComponent<BrivirexMove>();
                brivirex.beCatched();
                upObjList.Add(h.collider.gameObject);
            }
            else if (h.collider.gameObject.name == "kettle") {
                upObjList.Add(h.collider.gameObject);
            }
            upObjDistance.Add(k, (j.transform.position.y - gameObject.transform.position.y) * 1.25f);
        }
    }

    /// <summary>
    /// Overloads rather than overrides the base returnSavePoint and is called by PushButton. When
    /// pushed, the box sits on the last point with the final segment loaded at its end; otherwise
    /// it sits on path[0] with the first segment loaded at its start, so a later switch continues
    /// from a consistent state. The route needs at least two points.
    /// </summary>
    public void returnSavePoint(bool pushed) {
        isActioning = false;
        if (pushed) {
            this.transform.position = path[path.Count - 1];
            positionCount = path.Count;
        }
        else {
            this.transform.position = path[0];
            positionCount = 0;
        }

        findPath(!pushed);
    }

    void setSpotPositionList() {
        List<DirectPoint> DirectPointList = new List<DirectPoint>();
        foreach (Transform t in transform.parent) {
            if (t != this.transform) {
                DirectPoint a = t.GetComponent<DirectPoint>();
                DirectPointList.Add(a);
            }
        }

        Vector3 currentPosition = this.transform.position;
        // 生成路线
        path = new List<Vector3>();

        ElevatorDirect currentDirect = ElevatorDirect.none;

        while (true) {
            ElevatorDirect nextDirect = ElevatorDirect.none;
            foreach (DirectPoint a in DirectPointList) {
                // Points match by Unity's approximate Vector3 equality, so each route point has to
                // lie on the square grid reached from the box.
                if (a.transform.position == currentPosition) {
                    nextDirect = a.directs[a.count];
                    if (path.Count == 0)
                        firstDirect = nextDirect;

                    // The cursor is stored on the DirectPoint, so a point passed more than once
                    // gives its next direction each time, wrapping around.
                    a.count = (a.count + 1) % a.directs.Length;
                    path.Add(a.transform.position);
                    break;
                }
            }
            // A spot entry ends the route. none, pass, or a square with no point keeps the current
            // heading, and only matched points are added to the path.
            if (nextDirect == ElevatorDirect.spot) {
                break;
            }
            else if (nextDirect != ElevatorDirect.none && nextDirect != ElevatorDirect.pass) {
                currentDirect = nextDirect;
            }

            if (currentDirect == ElevatorDirect.up) {
                currentPosition += Vector3.up * GlobalData.SQUARE_SIZE;
            }
            else if (currentDirect == ElevatorDirect.down) {
                currentPosition += Vector3.down * GlobalData.SQUARE_SIZE;
            }
            else if (currentDirect == ElevatorDirect.forward) {
                currentPosition += Vector3.forward * GlobalData.SQUARE_SIZE;
            }
            else if (currentDirect == ElevatorDirect.back) {
                currentPosition += Vector3.back * GlobalData.SQUARE_SIZE;
            }
            else if (currentDirect == ElevatorDirect.left) {
                currentPosition += Vector3.left * GlobalData.SQUARE_SIZE;
            }
            else if (currentDirect == ElevatorDirect.right) {
                currentPosition += Vector3.right * GlobalData.SQUARE_SIZE;
            }
        }
    }

    public override void beAttacked(Vector3 attackDirect, Action finishAction) {
        if (finishAction != null) finishAction();
    }
}
