/*
 * Finds groups of matching blocks among this object's children and destroys them. Update polls on
 * every tenth frame, and only while no child's stoneController reports isActioning does it call
 * check. check flood-fills from each eligible child through checkDestory and checkJelly. Those
 * methods share checkList and the isWaitingForDestory flag on each stoneController, which marks a
 * block as already claimed so no search visits it twice. Groups of three or more go into
 * destoryList and are played out, while smaller groups have their flags reset by clearDestoryFlug.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class JellyDestoryChecker : MonoBehaviour
{
    /// <summary>
    /// Rebuilt by every check call; holds the blocks of all groups big enough to clear, in the
    /// order they were found.
    /// </summary>
    private UnityScript.Lang.Array destoryList;
    /// <summary>
    /// The group being grown by the current flood fill; check replaces it for each new starting
    /// block.
    /// </summary>
    private UnityScript.Lang.Array checkList;
    private int actionCount;
    private Transform myTransform;
    /// <summary>
    /// Update runs the match test once every checkRate frames.
    /// </summary>
    private int checkRate = 10;
    private int count;
    /// <summary>
    /// Clearable children still left; set in Start and lowered by one for each block destroyed in
    /// Update.
    /// </summary>
    private int jellyCount;
    
    public JellyDestoryChecker() {}
    
    public virtual void Start()
    {
        myTransform = this.transform;
        count = 0;
        // Only children whose stoneController allows destruction are counted, so the total matches
        // what Update can remove.
        foreach (Transform nowJellyTransform in myTransform){
            GameObject nowJelly = nowJellyTransform.gameObject;
            stoneController jellyAction = (stoneController)nowJelly.GetComponent("stoneController");
            if (jellyAction && jellyAction.canDestory){
                jellyCount++;
            }
        }
    }
    
    public virtual void Update()
    {
        // count cycles 1 to 9 and then 0, so with checkRate 10 the body below runs on every tenth
        // frame.
        count = (count + 1) % checkRate;
        if (count == 0){
            bool hasJellyAction = false;
            // While any child reports isActioning, the whole test is skipped until a later tick.
            foreach (Transform nowJellyTransform in myTransform){
                GameObject nowJelly = nowJellyTransform.gameObject;
                stoneController jellyAction = (stoneController)nowJelly.GetComponent("stoneController");
                if (jellyAction && RuntimeServices.ToBool(jellyAction.isActioning)){
                    hasJellyAction = true;
                    break;
                }
            }
            if (!hasJellyAction){
                check();
                if (destoryList.length > 0){
                    for (int i = 0; i < destoryList.length; i++){
                        object destoryEntry = destoryList[i];
                        // Entries are untyped, so they are coerced to GameObject before the cast.
                        if (!(destoryEntry is GameObject)) destoryEntry = RuntimeServices.Coerce(destoryEntry, typeof(GameObject));
                        GameObject nowDestoryObj = (GameObject)destoryEntry;
                        // A block destroyed since the list was built tests false here and is
                        // skipped without being counted.
                        if (nowDestoryObj){
                            stoneController jellyAction = (stoneController)nowDestoryObj.GetComponent("stoneController");
                            jellyAction.playDestory();
                            jellyCount--;
                            // When the last clearable block goes, the current level index is
                            // passed to SaveLoadController.setGetAllJelly.
                            if (jellyCount == 0){
                                SaveLoadController.setGetAllJelly(Application.loadedLevel);
                            }
                        }
                    }
                }
            }
        }
    }
    
    public virtual void check()
    {
        destoryList = new UnityScript.Lang.Array();
        foreach (Transform nowJellyTransform in myTransform){
            GameObject nowJelly = nowJellyTransform.gameObject;
            stoneController jellyAction = (stoneController)nowJelly.GetComponent("stoneController");
            // Flagged blocks, including those already swept into a group earlier in this pass, are
            // not used as new starting points.
            if (jellyAction && jellyAction.canDestory && !jellyAction.isWaitingForDestory){
                checkList = new UnityScript.Lang.Array();
                // The start block is flagged before the search so checkJelly cannot return it as
                // its own neighbour.
                jellyAction.isWaitingForDestory = true;
                checkList.Add(nowJelly);
                checkDestory(nowJellyTransform);
                // A group needs at least three blocks. For example, three same-named blocks in a
                // row within ray reach of each other give a checkList of 3 and are cleared, while
                // a pair gives 2 and is released.
                if (checkList.length > 2){
                    foreach (GameObject addDestoryObj in checkList){
                        destoryList.Add(addDestoryObj);
                    }
                }else{
                    // Releasing the flags lets these blocks join a larger group on a later pass.
                    clearDestoryFlug(checkList);
                }
            }
        }
    }

    /// <summary>
    /// Depth-first search along the six axis directions, taking at most one neighbour per direction
    /// from each block. checkJelly flags each neighbour before the recursion, which stops the
    /// search from looping back and keeps every block in checkList only once.
    /// </summary>
    public virtual void checkDestory (Transform nowJellyTransform)
    {
        GameObject checkResult = null;
        checkResult = checkJelly(nowJellyTransform.gameObject, Vector3.up);
        if (checkResult){
            checkList.Add(checkResult);
            checkDestory(checkResult.transform);
        }
        checkResult = checkJelly(nowJellyTransform.gameObject, Vector3.down);
        if (checkResult){
            checkList.Add(checkResult);
            checkDestory(checkResult.transform);
        }
        checkResult = checkJelly(nowJellyTransform.gameObject, Vector3.left);
        if (checkResult){
            checkList.Add(checkResult);
            checkDestory(checkResult.transform);
        }
        checkResult = checkJelly(nowJellyTransform.gameObject, Vector3.right);
        if (checkResult){
            checkList.Add(checkResult);
            checkDestory(checkResult.transform);
        }
        checkResult = checkJelly(nowJellyTransform.gameObject, Vector3.forward);
        if (checkResult){
            checkList.Add(checkResult);
            checkDestory(checkResult.transform);
        }
        checkResult = checkJelly(nowJellyTransform.gameObject, Vector3.back);
        if (checkResult){
            checkList.Add(checkResult);
            checkDestory(checkResult.transform);
        }
    }

    /// <summary>
    /// Undoes the claim on each block of a too-small group and calls clearStopObj on its
    /// stoneController.
    /// </summary>
    public virtual void clearDestoryFlug (UnityScript.Lang.Array list)
    {
        System.Collections.IEnumerator listEnumerator = list.GetEnumerator();
        while (listEnumerator.MoveNext()) {
            GameObject nowCheckedObj = (UnityEngine.GameObject)listEnumerator.Current;
            stoneController jellyAction = (stoneController)nowCheckedObj.GetComponent("stoneController");
            jellyAction.isWaitingForDestory = false;
            jellyAction.clearStopObj();
        }
    }

    /// <summary>
    /// Casts 0.5 units from the block's position and returns the first unflagged hit with exactly
    /// the same name, flagging it on the way. Name equality is what makes two blocks match. Returns
    /// null when no hit qualifies.
    /// </summary>
    public virtual GameObject checkJelly (GameObject jellyObj, Vector3 direction)
    {
        RaycastHit[] crushObjs = Physics.RaycastAll(jellyObj.transform.position, direction, (0.5f));
        foreach (RaycastHit raycastHit in crushObjs){
            GameObject nowCrushObj = raycastHit.collider.gameObject;
            if (nowCrushObj.name == jellyObj.name){
                stoneController jellyAction = (stoneController)nowCrushObj.GetComponent("stoneController");
                if (!jellyAction.isWaitingForDestory){
                    jellyAction.isWaitingForDestory = true;
                    return nowCrushObj;
                }
            }
        }
        return null;
    }

    public virtual void Main()
    {
        
    }
    
}
