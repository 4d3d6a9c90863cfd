/*
 * Clears groups of same-named jellies that are its direct children. Each settled jelly calls
 * docheckJelly; the check waits until every child is settled, then flood-fills from each flagged
 * jelly through the six axis neighbours one square away. Groups of three or more are marked
 * waitingForDestroy and blown up, and smaller groups have their flags cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JellyDestroyChecker : MonoBehaviour
{
    private List<Jelly> checkList;
    private Transform myTransform;
    private int count;
    /// <summary>
    /// count wraps at this value.
    /// </summary>
    private int checkRate = 10;

    void Start()
    {
        myTransform = transform;
    }

    void Update()
    {
    }

    /// <summary>
    /// Precondition: every direct child has a Jelly component. finishAction runs whether or not
    /// anything was destroyed.
    /// </summary>
    public void docheckJelly(Action finishAction)
    {
        count = ++count % checkRate;

        bool hasUnsettledJelly = false;
        // If any child is still moving, matching is postponed; the last jelly to settle triggers
        // it.
        foreach (Transform trans in myTransform)
        {
            var jelly = trans.GetComponent<Jelly>();
            if (jelly.canCheckDestroy() == false)
            {
                hasUnsettledJelly = true;
                break;
            }
        }
        if(hasUnsettledJelly == false)
        {
            var canDestroyJellys = check();
            foreach (var jelly in canDestroyJellys)
                jelly.playDestory();
        }
        if (finishAction != null)
            finishAction();
    }

    private List<Jelly> check()
    {
        List<Jelly> ret = new List<Jelly>();

        foreach (Transform trans in myTransform)
        {
            var jelly = trans.GetComponent<Jelly>();
            // Only a jelly that can be destroyed and has just settled starts a group; neighbours
            // join without either condition.
            if (jelly.canDestory && jelly.waitingForCheckDestroy)
            {
                checkList = new List<Jelly>();
                jelly.beenChecked = true;
                checkList.Add(jelly);
                checkDestory(trans);
                // Worked example: three same-named jellies in a row give a list of 3 and are all
                // removed; a pair gives 2, and both jellies are reset.
                if (checkList.Count > 2)
                {
                    foreach (var needDestory in checkList)
                    {
                        ret.Add(needDestory);
                        needDestory.waitingForDestroy = true;
                    }
                }
                else
                {
                    clearDestoryFlug(checkList);
                }
            }
        }

        return ret;
    }

    private void clearDestoryFlug(List<Jelly> list)
    {
        foreach (var jelly in list)
        {
            jelly.waitingForCheckDestroy = false;
            jelly.beenChecked = false;
        }
    }

    /// <summary>
    /// Depth-first search through all six axis directions; jellies are marked as they join, which
    /// prevents loops.
    /// </summary>
    private void checkDestory(Transform nowJellyTransform)
    {
        Jelly neededCheckJelly = checkJelly(nowJellyTransform, Vector3.up);
        if (neededCheckJelly != null)
        {
            checkList.Add(neededCheckJelly);
            checkDestory(neededCheckJelly.transform);
        }

        neededCheckJelly = checkJelly(nowJellyTransform, Vector3.down);
        if (neededCheckJelly != null)
        {
            checkList.Add(neededCheckJelly);
            checkDestory(neededCheckJelly.transform);
        }

        neededCheckJelly = checkJelly(nowJellyTransform, Vector3.left);
        if (neededCheckJelly != null)
        {
            checkList.Add(neededCheckJelly);
            checkDestory(neededCheckJelly.transform);
        }

        neededCheckJelly = checkJelly(nowJellyTransform, Vector3.right);
        if (neededCheckJelly != null)
        {
            checkList.Add(neededCheckJelly);
            checkDestory(neededCheckJelly.transform);
        }

        neededCheckJelly = checkJelly(nowJellyTransform, Vector3.forward);
        if (neededCheckJelly != null)
        {
            checkList.Add(neededCheckJelly);
            checkDestory(neededCheckJelly.transform);
        }

        neededCheckJelly = checkJelly(nowJellyTransform, Vector3.back);
        if (neededCheckJelly != null)
        {
            checkList.Add(neededCheckJelly);
            checkDestory(neededCheckJelly.transform);
        }
    }

    /// <summary>
    /// Returns the first unmarked collider within one square whose GameObject name is identical to
    /// this jelly's, so only jellies of the same kind match.
    /// </summary>
    private Jelly checkJelly(Transform jellyTran, Vector3 direction)
    {
        var cols = Physics.RaycastAll(jellyTran.position,
            direction, 1 * GlobalData.SQUARE_SIZE);
        foreach (var col in cols)
        {
            var obj = col.collider.gameObject;
            if (obj.name == jellyTran.gameObject.name)
            {
                var jelly = obj.GetComponent<Jelly>();
                if (!jelly.beenChecked)
                {
                    jelly.beenChecked = true;
                    return jelly;
                }

            }
        }

        return null;
    }
}
