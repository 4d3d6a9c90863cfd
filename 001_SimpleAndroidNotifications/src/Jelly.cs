/*
 * Moves one jelly block across a grid of squares: it steps when attacked, falls when its support
 * goes, carries whatever sits on it, and is removed in groups. beAttacked tests the target cell
 * with raycasts and HitChecker, then builds a list of PathData segments (one sideways step plus
 * any straight drops), and Update plays each segment back over a fixed number of frames. drop does
 * the same for a jelly whose support went away, and it also moves the stack resting on it. When
 * the motion ends, beAttackedEnd or beDropEnd sets the jelly back to normal, flags it for matching
 * and calls checkDestroy, which passes the finish callback to the parent JellyDestroyChecker.
 * Removal goes from playDestory or playDestoryDelay into checkUpBox, which drops what was above,
 * spawns drop items and destroys the jelly; status decides which of these paths Update runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Jelly : BaseObject
{
    /// <summary>
    /// Callback supplied by beAttacked; it is invoked when a move is refused, when motion ends, and
    /// it is also handed on to the destroy checker.
    /// </summary>
    private Action onFinished;
    public bool canDestory;
    public DropItemType dropItem1_type1;
    public int dropItem1_type2;
    public DropItemType dropItem2_type1;
    public int dropItem2_type2;
    /// <summary>
    /// Flood-fill mark used by JellyDestroyChecker so that one jelly is not counted twice within a
    /// group.
    /// </summary>
    [HideInInspector]
    public bool beenChecked;
    public GameObject explodePre;
    public GameObject nimaoStopPre;
    public AudioClip moveAudio;
    /// <summary>
    /// Frames left in the current path segment; when it reaches 0, Update loads the next segment or
    /// ends the move.
    /// </summary>
    private int moveCount;
    /// <summary>
    /// Per-frame offset: the segment's full displacement divided by
    /// GlobalData.MAX_JELLY_MOVE_COUNT.
    /// </summary>
    private Vector3 speed;
    private Vector3 moveDirect;
    /// <summary>
    /// Index of the next PathData to load, so the value is 1 while the first segment is playing.
    /// </summary>
    private int pathIdx;
    private Vector3 targetPosition;
    private Transform myTransform;
    private Animation myAnimation;
    private bool haveUpBox;
    private GameObject upBoxObj;
    /// <summary>
    /// Stack carried during drop(), in the order findUpBox(Vector3) found it, from the lowest
    /// object to the highest.
    /// </summary>
    private List<GameObject> upBoxObjList;
    private List<PathData> pathList;
    /// <summary>
    /// Set once the jelly is matched or is a WoodJelly; checkDrop then lets jellies above fall
    /// through it, and checkUpBox will not drop a jelly flagged this way.
    /// </summary>
    [HideInInspector]
    public bool waitingForDestroy;
    /// <summary>
    /// Set when the jelly settles, so the checker may test it; the checker clears it again if the
    /// group is smaller than three.
    /// </summary>
    [HideInInspector]
    public bool waitingForCheckDestroy;
    private bool isDown;
    [HideInInspector]
    public int starDelay;
    private GameObject nimaoStopObj;
    [SerializeField]
    private GameObject starRootBone;
    [SerializeField]
    private string starName;
    [SerializeField]
    private GameObject jellyLight;
    /// <summary>
    /// Picks the branch Update runs; only normal accepts a new attack, and beingCatched makes
    /// Update do nothing because the carrier moves the object.
    /// </summary>
    private JellyStatus status;
    private MainGameRoot rootCon;
    /// <summary>
    /// Set when the target square has nothing below it and no floor tile, so canCheckDestroy
    /// reports true even while the jelly is moving.
    /// </summary>
    private bool willDropToEnd;

    /// <summary>
    /// Gift marker: values above 0 spawn a TamaBall when a WoodJelly is hit; values above 1 spawn
    /// it only once, tracked in SaveLoad.LeafUnlocked; -1 means no gift.
    /// </summary>
    public int dropGiftIdx = -1;

    /// <summary>
    /// setStar runs before myTransform is cached, so it uses transform directly.
    /// </summary>
    void Start()
    {
        setStar();

        status = JellyStatus.normal;
        myTransform = transform;
        myAnimation = GetComponent<Animation>();
        upBoxObjList = new List<GameObject>();
        rootCon = transform.root.GetComponent<MainGameRoot>();

        // Objects named exactly WoodJelly or cylinderButterJelly never get the idle jump.
        if(gameObject.name != "WoodJelly" && gameObject.name != "cylinderButterJelly")
        {
            // The integer Range excludes its upper bound, so the first jump comes after 4 to 8
            // whole seconds.
            var jumpTime = UnityEngine.Random.Range(4, 9);
            Invoke("jumpMe", jumpTime);
        }
    }

    void Update()
    {
        switch (status)
        {
            case JellyStatus.beingAttacked:
                // Carried objects are not moved here; only drop() moves a stack.
                if (moveCount > 0)
                {
                    moveCount--;
                    myTransform.Translate(speed);
                    // Objects below are told they are being pushed only during sideways steps, not
                    // during falls.
                    if (moveDirect != Vector3.down)
                        callTouchingAction();
                }
                if (moveCount == 0)
                {
                    // pathIdx is 1 only when the first (sideways) segment has just finished, so
                    // whatever sat on the jelly at the start falls at that moment, not before.
                    if (pathIdx == 1 && upBoxObj != null)
                    {
                        var jelly = upBoxObj.GetComponent<Jelly>();
                        jelly.drop();

                        upBoxObj = null;
                    }

                    // On the first frame moveCount is still 0, so this loads segment 0 at once and
                    // sets pathIdx to 1.
                    if (pathIdx < pathList.Count)
                    {
                        var pathData = pathList[pathIdx];
                        // Worked example: if the count were 10 and the target were one square
                        // ahead, each frame would move a tenth of SQUARE_SIZE.
                        speed = (pathData.MovePosition - transform.position)
                            / GlobalData.MAX_JELLY_MOVE_COUNT;
                        moveCount = GlobalData.MAX_JELLY_MOVE_COUNT;
                        moveDirect = pathData.MoveDirect;

                        // Each downward segment moves the stop object to the cell above the
                        // jelly's current position.
                        if(moveDirect == Vector3.down)
                        {
                            clearStopObj();
                            createStopObj(myTransform.position + Vector3.up * GlobalData.SQUARE_SIZE);
                        }

                        pathIdx++;
                    }
                    else
                        beAttackedEnd();
                }
                break;
            case JellyStatus.beingDrop:
                if (moveCount > 0)
                {
                    moveCount--;
                    myTransform.Translate(speed);
                    // Each object found by drop() moves by the same offset, so the stack stays in
                    // line; destroyed entries are skipped.
                    foreach (var upBox in upBoxObjList)
                    {
                        if (upBox)
                            upBox.transform.Translate(speed);
                    }
                }
                if (moveCount == 0)
                {
                    if (pathIdx < pathList.Count)
                    {
                        var pathData = pathList[pathIdx];
                        speed = (pathData.MovePosition - transform.position)
                            / GlobalData.MAX_JELLY_MOVE_COUNT;
                        moveCount = GlobalData.MAX_JELLY_MOVE_COUNT;
                        moveDirect = pathData.MoveDirect;
                        pathIdx++;
                    }
                    else
                        beDropEnd();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Handles a hit from attackDirect; finishAction is stored and must be called exactly when the
    /// move is refused or ends.
    /// </summary>
    public override void beAttacked(Vector3 attackDirect, Action finishAction)
    {
        if(showedGuide)
        {
            foreach(Transform trans in transform)
            {
                if(trans.name.Equals("guideArrow"))
                {
                    Destroy(trans.gameObject);
                    break;
                }
            }
            showedGuide = false;
        }

        this.onFinished = finishAction;
        // A WoodJelly never moves: it is marked for destruction, the callback fires at once, and
        // it is removed.
        if (gameObject.name == "WoodJelly")
        {
            waitingForDestroy = true;
            if (onFinished != null)
                onFinished();
            if (dropGiftIdx > 0)
            {
                // When the gift index is above 1 and has already been unlocked, no ball spawns,
                // but the delayed destroy still runs.
                if(dropGiftIdx>1)
                {
                    if (SaveLoad.Instance.LeafUnlocked[dropGiftIdx] == false)
                    {
                        var ball = Instantiate(Resources.Load("prefab/dropItem/TamaBall"),
                                transform.position + new Vector3(0, -0.5f, 0), Quaternion.identity) as GameObject;
                        MainGameRoot root = transform.root.GetComponent<MainGameRoot>();
                        ball.transform.SetParent(root.transform, false);

                        SaveLoad.Instance.LeafUnlocked[dropGiftIdx] = true;
                        SaveLoad.Instance.save();
                    }
                }
                else
                {
                    var ball = Instantiate(Resources.Load("prefab/dropItem/TamaBall"),
                                transform.position + new Vector3(0, -0.5f, 0), Quaternion.identity) as GameObject;
                    MainGameRoot root = transform.root.GetComponent<MainGameRoot>();
                    ball.transform.SetParent(root.transform, false);
                }
                
                playDestoryDelay();
            }
            else
                playDestory();
        }
        else if (status == JellyStatus.normal)
        {
            myAnimation.Stop();
            // Path positions are absolute world targets, starting one square along attackDirect.
            pathList = new List<PathData>();
            var position = myTransform.position;
            if (checkMove(position, attackDirect))
            {
                position += attackDirect * GlobalData.SQUARE_SIZE;
                pathList.Add(new PathData(attackDirect, position));

                // A ray 20 squares long that hits nothing below means the jelly would fall out of
                // the level, unless a child of the floors object lies within 0.1 on the x/z plane.
                var cols = Physics.RaycastAll(position,
                    Vector3.down, 20 * GlobalData.SQUARE_SIZE);
                if (cols.Length == 0)
                {
                    bool haveFloor = false;
                    var floors = GameObject.Find("floors");
                    if (floors != null)
                    {
                        Vector2 nowPosition = new Vector2(
                                    position.x,
                                    position.z);

                        foreach (Transform t in floors.transform)
                        {
                            Vector2 targetPosi = new Vector2(t.position.x, t.position.z);
                            var dis = Vector2.Distance(nowPosition, targetPosi);
                            if (dis < 0.1f)
                            {
                                haveFloor = true;
                                break;
                            }
                        }
                    }

                    // checkDestroy runs now, before the move starts, because willDropToEnd already
                    // lets canCheckDestroy pass.
                    if (!haveFloor)
                    {
                        willDropToEnd = true;
                        checkDestroy();
                    }
                }

                // Adds one downward segment for each free square under the target, stopping at
                // GlobalData.WORLD_BOTTOM or at the first square checkDrop rejects.
                while (position.y > GlobalData.WORLD_BOTTOM)
                {
                    if (checkDrop(position))
                    {
                        isDown = true;
                        position += Vector3.down * GlobalData.SQUARE_SIZE;
                        pathList.Add(new PathData(Vector3.down, position));
                    }
                    else
                        break;
                }

                if (isDown && jellyLight != null)
                    jellyLight.SetActive(false);

                status = JellyStatus.beingAttacked;
                pathIdx = 0;
                // The object above is captured from the starting cell, before the jelly leaves,
                // and Update drops it after the first segment.
                upBoxObj = findUpBox();

                createStopObj(myTransform.position);

                if (moveAudio && SaveLoad.Instance.SoundSetting)
                    GetComponent<AudioSource>().PlayOneShot(moveAudio);

                // oldAttackDirect stores the direction as 0 forward, 1 right, 2 back, 3 left, and
                // the matching animation clip plays.
                if (attackDirect == Vector3.forward)
                {
                    oldAttackDirect = 0;
                    myAnimation.Stop();
                    myAnimation.Play("forward");
                }
                else if (attackDirect == Vector3.right)
                {
                    oldAttackDirect = 1;
                    myAnimation.Stop();
                    myAnimation.Play("right");
                }
                else if (attackDirect == Vector3.back)
                {
                    oldAttackDirect = 2; 
                    myAnimation.Stop();
                    myAnimation.Play("back");
                }
                else if (attackDirect == Vector3.left)
                {
                    oldAttackDirect = 3; 
                    myAnimation.Stop();
                    myAnimation.Play("left");
                }
            }
            else
            {
                // A refused move still fires the callback, so the caller is not left waiting.
                if (onFinished != null)
                    onFinished();
                myAnimation.Play("cantMove");
            }
        }
    }
    private int oldAttackDirect;

    /// <summary>
    /// Starts a fall for a jelly whose support left, and catches the whole stack above it so the
    /// stack rides along.
    /// </summary>
    public void drop()
    {
        var position = myTransform.position;
        pathIdx = 0;

        pathList = new List<PathData>();

        status = JellyStatus.beingDrop;
        // The stop object is placed one square below, in the first cell the fall enters.
        createStopObj(myTransform.position + Vector3.down * GlobalData.SQUARE_SIZE);

        while (position.y > GlobalData.WORLD_BOTTOM)
        {
            if (checkDrop(position))
            {
                position += Vector3.down * GlobalData.SQUARE_SIZE;
                pathList.Add(new PathData(Vector3.down, position));
            }
            else
                break;
        }

        // The list is cleared before findUpBox(Vector3) refills it recursively from the jelly's
        // current cell.
        upBoxObjList.Clear();

        findUpBox(myTransform.position);
    }

    public void beCatched()
    {
        status = JellyStatus.beingCatched;
    }

    /// <summary>
    /// A sideways step is allowed only if HitChecker.checkBox finds no box and every object the ray
    /// hits within one square allows canStoneCross.
    /// </summary>
    private bool checkCross(Vector3 position, Vector3 direct)
    {
        if (HitChecker.checkBox(position, direct))
            return false;

        var cols = Physics.RaycastAll(position,
            direct, 1 * GlobalData.SQUARE_SIZE);

        foreach (var col in cols)
        {
            var baseOb = col.collider.GetComponent<BaseObject>();
            if (!baseOb.canStoneCross)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Looks straight down from the target cell: any canStoneOver object counts as a bridge and
    /// allows the step.
    /// </summary>
    private bool checkOver(Vector3 position, Vector3 direct)
    {
        var nextPosition = position;
        nextPosition += direct * GlobalData.SQUARE_SIZE;

        var cols = Physics.RaycastAll(nextPosition,
            Vector3.down, 1 * GlobalData.SQUARE_SIZE);

        bool haveBridge = false;
        foreach (var col in cols)
        {
            var baseOb = col.collider.GetComponent<BaseObject>();
            if (baseOb != null && baseOb.canStoneOver)
                haveBridge = true;
        }
        if (haveBridge)
            return true;

        // Other hits below allow the step only if HitChecker.checkBox finds a box there.
        if (cols.Length > 0)
        {
            if (HitChecker.checkBox(nextPosition, Vector3.down))
                return true;
            return false;
        }

        // Nothing below also allows the step; the fall is then worked out by the drop loop in
        // beAttacked.
        return true;
    }

    /// <summary>
    /// A step needs checkOver, and then either checkCross or HitChecker.checkBridge.
    /// </summary>
    public bool checkMove(Vector3 position, Vector3 direct)
    {
        if (checkOver(position, direct))
        {
            if (checkCross(position, direct))
                return true;
            if (HitChecker.checkBridge(position, direct))
                return true;
        }

        return false;
    }

    /// <summary>
    /// A square below is free unless there is a box, a jelly that is not waitingForDestroy, or a
    /// BaseObject without canStoneCross; objects tagged Water and colliders without a BaseObject
    /// never block.
    /// </summary>
    private bool checkDrop(Vector3 position)
    {
        if (HitChecker.checkBox(position, Vector3.down))
            return false;

        var cols = Physics.RaycastAll(position,
            Vector3.down, 1 * GlobalData.SQUARE_SIZE);
        foreach (var col in cols)
        {
            var jelly = col.collider.gameObject.GetComponent<Jelly>();
            if (jelly)
            {
                if (!jelly.waitingForDestroy)
                    return false;
            }
            else
            {
                var baseObject = col.collider.gameObject.GetComponent<BaseObject>();
                if (baseObject)
                {
                    if (col.collider.gameObject.tag == "Water")
                        continue;
                    if (!baseObject.canStoneCross)
                        return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the last Jelly or nimaoSet hit within one square above, or null when there is none.
    /// </summary>
    private GameObject findUpBox()
    {
        GameObject ret = null;

        var cols = Physics.RaycastAll(myTransform.position,
            Vector3.up, 1 * GlobalData.SQUARE_SIZE);
        foreach (var col in cols)
        {
            if (col.collider.gameObject.name.Contains("Jelly"))
                ret = col.collider.gameObject;
            else if (col.collider.gameObject.name.Contains("nimaoSet"))
                ret = col.collider.gameObject;                
        }

        return ret;
    }

    /// <summary>
    /// Recurses upward through jellies, so a whole column is caught; a nimaoSet is caught but the
    /// search goes no higher than it.
    /// </summary>
    private void findUpBox(Vector3 position)
    {
        var cols = Physics.RaycastAll(position,
            Vector3.up, 1 * GlobalData.SQUARE_SIZE);
        foreach (var col in cols)
        {
            if (col.collider.gameObject.name.Contains("Jelly"))
            {
                var jelly = col.collider.gameObject.GetComponent<Jelly>();
                jelly.beCatched();
                upBoxObjList.Add(col.collider.gameObject);
                findUpBox(col.collider.transform.position);
            }
            else if (col.collider.gameObject.name.Contains("nimaoSet"))
            {
                var nimao = col.collider.gameObject.GetComponent<BrivirexMove>();
                nimao.beCatched();
                upBoxObjList.Add(col.collider.gameObject);
            }
        }
    }

    /// <summary>
    /// Called by the carrier when its fall ends; the carried jelly settles where it was moved and
    /// joins the matching check.
    /// </summary>
    public void beCatchedEnd(bool doDropAnime)
    {
        status = JellyStatus.normal;
        waitingForCheckDestroy = true;

        if (doDropAnime == true && gameObject.name != "WoodJelly")
            myAnimation.Play("drop");

        checkDestroy();
    }

    /// <summary>
    /// Ends a fall: the stack is released, objects below get bePushed, and the callback and the
    /// match check run.
    /// </summary>
    public void beDropEnd()
    {
        status = JellyStatus.normal;
        waitingForCheckDestroy = true;
        clearStopObj();

        // Walks backward, from the last caught object to the first, so the highest pieces settle
        // before the ones below them.
        for (int idx = upBoxObjList.Count - 1; idx > -1; idx--)
        {
            var upBox = upBoxObjList[idx];
            if (upBox != null)
            {
                if (upBox.name.Contains("Jelly"))
                {
                    var jelly = upBox.GetComponent<Jelly>();
                    if (jelly != null)
                        jelly.beCatchedEnd(true);
                }
                else if (upBox.name.Contains("nimaoSet"))
                {
                    var nimao = upBox.GetComponent<BrivirexMove>();
                    if (nimao != null)
                        nimao.doBeingCatchedEnd(true);
                }
            }
        }

        callTouchedAction();

        if (gameObject.name != "WoodJelly")
            myAnimation.Play("drop");

        if (onFinished != null)
            onFinished();

        checkDestroy();
    }

    /// <summary>
    /// Ends an attack move; a move that included a fall plays the drop animation instead of calling
    /// the callback here.
    /// </summary>
    public void beAttackedEnd()
    {
        status = JellyStatus.normal;
        waitingForCheckDestroy = true;
        callTouchedAction();
        clearStopObj();

        if (isDown)
        {
            if (gameObject.name != "WoodJelly")
                myAnimation.Play("drop");
            isDown = false;
        }
        else if (onFinished != null)
            onFinished();

        if (jellyLight != null)
            jellyLight.SetActive(true);

        // Below y -4 the jelly counts as fallen out: the callback fires and the object is
        // destroyed. Unity destroys it only at the end of the frame, so checkDestroy still sees
        // it.
        if (myTransform.position.y < -4)
        {
            if (onFinished != null)
                onFinished();
            Destroy(gameObject);
            checkDestroy();
        }
        else
            checkDestroy();
    }

    /// <summary>
    /// Requires a parent transform; the checker there runs the group match and then invokes the
    /// callback it is given.
    /// </summary>
    private void checkDestroy()
    {
        var parent = transform.parent.gameObject;
        var destroyChecker = parent.GetComponent<JellyDestroyChecker>();
        if (destroyChecker)
            destroyChecker.docheckJelly(onFinished);

        bool isFirstRuleStar = SaveLoad.Instance.FirstRuleStar;

        if(isFirstRuleStar)
        {
            GameObject go = GameObject.Find("MainGameRoot");
            if (go != null)
            {
                MainGameRoot mg = go.GetComponent<MainGameRoot>();
                if (mg != null)
                {
                    mg.willPopFirstStarMsg();                    
                }
            }
        }


        bool firstRedo = SaveLoad.Instance.FirstRedo;

        // guideKey is inherited; the redo tip is shown only for the jelly whose key is FirstRedo.
        if (firstRedo && guideKey.Equals("FirstRedo"))
        {
            GameObject go = GameObject.Find("MainGameRoot");
            if (go != null)
            {
                MainGameRoot mg = go.GetComponent<MainGameRoot>();
                if (mg != null)
                {
                    mg.willPopFirstRedoMsg();
                }
            }
        }
    }

    /// <summary>
    /// Destroys the jelly at once: explosion, stop object removed, then checkUpBox drops what was
    /// above and destroys the jelly.
    /// </summary>
    public void playDestory()
    {
        var explodeObj = Instantiate(explodePre, myTransform.position, myTransform.rotation);
        explodeObj.transform.SetParent(transform.root);

        clearStopObj();
        
        checkUpBox();
    }

    /// <summary>
    /// The jelly is hidden now, and checkUpBox runs one second later so the gift ball and explosion
    /// can show first.
    /// </summary>
    private void playDestoryDelay()
    {
        var explodeObj = Instantiate(explodePre, myTransform.position, myTransform.rotation);
        explodeObj.transform.SetParent(transform.root);

        clearStopObj();

        Invoke("checkUpBox", 1);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only a jelly that is not itself waitingForDestroy is dropped and dims the screen; a nimaoSet
    /// above is dropped through BrivirexMove.
    /// </summary>
    private void checkUpBox()
    {
        bool doGrayScreen = false;
        upBoxObj = findUpBox();
        if (upBoxObj != null)
        {
            if (upBoxObj.name.Contains("Jelly"))
            {
                var jelly = upBoxObj.GetComponent<Jelly>();
                if (jelly.waitingForDestroy == false)
                {
                    doGrayScreen = true;
                    jelly.drop();
                }
            }
            else if (upBoxObj.name.Contains("nimaoSet"))
            {
                var nimao = upBoxObj.GetComponent<BrivirexMove>();
                if (nimao != null)
                    nimao.dropNimao();
            }
        }

        // Either drop slot spawns an item when its type is above 0; both can fire.
        if (dropItem1_type1 > 0)
            dropItem(dropItem1_type1, dropItem1_type2);
        if (dropItem2_type1 > 0)
            dropItem(dropItem2_type1, dropItem2_type2);

        if (doGrayScreen)
        {
            var mainUI = GameObject.Find("mainUI");

            if (mainUI != null)
            {
                MainGameUI mgUI = mainUI.GetComponent<MainGameUI>();
                if (mgUI != null)
                    mgUI.willGrayScreen();
            }
        }
      
        Destroy(gameObject);
    }

    /// <summary>
    /// Loads the prefab named after the enum value from prefab/dropItem, puts it under the game UI,
    /// and sets its screen position from the jelly's world position.
    /// </summary>
    private void dropItem(DropItemType type, int type2)
    {
        var dropItem = Instantiate(Resources.Load(string.Format("prefab/dropItem/{0}", type.ToString()))) as GameObject;
        dropItem.transform.SetParent(rootCon.gameUICon.transform, false);
        dropItem.transform.position = Camera.main.WorldToScreenPoint(transform.position);
        var dropScrip = dropItem.GetComponent<DropItem>();
        dropScrip.dropItemType2 = type2;
    }

    private void clearStopObj()
    {
        if (nimaoStopObj != null)
        {
            Destroy(nimaoStopObj);
            nimaoStopObj = null;
        }
    }

    /// <summary>
    /// Keeps at most one stop object: it is created once and later moved by setting localPosition.
    /// </summary>
    private void createStopObj(Vector3 position)
    {
        if (nimaoStopObj == null)
        {
            nimaoStopObj = Instantiate(nimaoStopPre, position, Quaternion.identity);
            nimaoStopObj.transform.SetParent(myTransform.root);
        }
        else
        {
            nimaoStopObj.transform.localPosition = position;
        }
    }
    
    /// <summary>
    /// The push animation plays only when the pusher is named exactly nimaoSet, and never for
    /// WoodJelly.
    /// </summary>
    public override void beingPushed(Transform pushTransform)
    {
        if (pushTransform.gameObject.name == "nimaoSet"
            && gameObject.name != "WoodJelly")
            myAnimation.Play("push");
    }

    /// <summary>
    /// Calls bePushed once on each BaseObject within one square below, after a move ends.
    /// </summary>
    private void callTouchedAction()
    {
        var cols = Physics.RaycastAll(myTransform.position,
            Vector3.down, 1 * GlobalData.SQUARE_SIZE);
        foreach (var col in cols)
        {
            var baseObject = col.collider.GetComponent<BaseObject>();
            if (baseObject)
                baseObject.bePushed(myTransform);
        }
    }

    /// <summary>
    /// Calls beingPushed on each BaseObject below, every frame of a sideways step.
    /// </summary>
    private void callTouchingAction()
    {
        var cols = Physics.RaycastAll(myTransform.position,
            Vector3.down, 1 * GlobalData.SQUARE_SIZE);
        foreach (var col in cols)
        {
            var baseObject = col.collider.GetComponent<BaseObject>();
            if (baseObject)
                baseObject.beingPushed(myTransform);
        }
    }

    /// <summary>
    /// Can run before Start, so the transform cache is filled here when it is still empty.
    /// </summary>
    public override Hashtable createSavePoint()
    {
        Hashtable table = new Hashtable();
        table.Add("name", gameObject.name);
        if (myTransform == null)
            myTransform = transform;
        table.Add("position", myTransform.localPosition);
        if(dropItem1_type1 > 0)
            table.Add("dropObject", dropItem1_type1);
        return table;
    }

    /// <summary>
    /// Restores only the status and the local position; paths, flags and carried objects are left
    /// as they are.
    /// </summary>
    public override void returnSavePoint(Hashtable savePoint)
    {
        status = JellyStatus.normal;
        myTransform.localPosition = (Vector3)savePoint["position"];
    }

    /// <summary>
    /// A jelly is settled when it is idle, or when it will fall out of the level anyway.
    /// </summary>
    public bool canCheckDestroy()
    {
        return status == JellyStatus.normal || willDropToEnd;
    }

    /// <summary>
    /// Draws editor icons: the gift number at the jelly, and a star 0.4 above it when the jelly has
    /// a drop item.
    /// </summary>
    void OnDrawGizmos()
    {
        if (dropGiftIdx > 0)
        {
            Gizmos.DrawIcon(transform.position + new Vector3(0.0f, 0, 0),string.Format("number{0}.png",dropGiftIdx), true);
        }

        if (dropItem1_type1 > 0)
        {
            Gizmos.DrawIcon(transform.position + new Vector3(0.0f, 0.4f, 0), "GizmosStar.png", true);
        }
    }

    /// <summary>
    /// Runs only for jellies with a drop item and a starName; the prefab is loaded from
    /// prefab/jelly, attached under starRootBone and placed at the jelly.
    /// </summary>
    public void setStar()
    {
        if (dropItem1_type1 > 0)
        {
            if (!string.IsNullOrEmpty(starName))
            {
                GameObject go = Resources.Load("prefab/jelly/" + starName) as GameObject;
                if (go != null)
                {
                    GameObject star = Instantiate(go, Vector3.zero, Quaternion.identity) as GameObject;
                    star.transform.parent = starRootBone.transform;
                    star.transform.position = this.gameObject.transform.position + new Vector3(0, 0, 0);

                    Quaternion quat = transform.rotation;
                    // 378 degrees about Y is a full turn plus 18 degrees relative to the jelly.
                    quat *= Quaternion.Euler(0, 378, 0);
                    star.transform.rotation = quat;
                }
            }
        }
    }

    /// <summary>
    /// The idle hop repeats every 5 seconds; anything within one square above ends the loop for
    /// good, because the return comes before the next Invoke.
    /// </summary>
    private void jumpMe()
    {
        var cols = Physics.RaycastAll(myTransform.position,
                    Vector3.up, 1 * GlobalData.SQUARE_SIZE);
        if (cols.Length > 0) return;

        // Range(0, 9) gives 0 to 8, so the hop plays with chance 2 in 9, and only while the jelly
        // is settled.
        var isPlay = UnityEngine.Random.Range(0, 9);
        if (isPlay < 2 && canCheckDestroy())
            myAnimation.Play("cantMove");

        Invoke("jumpMe", 5f);
    }

    private enum JellyStatus
    {
        normal,
        beingAttacked,
        beingDrop,
        /// <summary>
        /// Set on carried objects; Update ignores this state because the carrier translates them.
        /// </summary>
        beingCatched,
    }

    /// <summary>
    /// One path segment: the direction moved and the absolute world position reached at its end.
    /// </summary>
    private class PathData
    {
        public Vector3 MoveDirect { get; private set; }
        public Vector3 MovePosition { get; private set; }

        public PathData(Vector3 direct, Vector3 position)
        {
            MoveDirect = direct;
            MovePosition = position;
        }
    }

    [HideInInspector]
    public bool showedGuide;
}
