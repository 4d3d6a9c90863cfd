/*
 * Drives a group of switch models and the elevator boxes under its child named "elevator".
 * doSwitch, which is ignored while isActioning is set, plays "on" or "off" on each child of
 * "switches", flips isSwitchOn and starts an action. Update then waits ACTION_DELAY frames and
 * calls doSwitchAction once on every elevator. Each elevator reports back through doEndAction, and
 * the set stays busy while any elevator still moves. Save data holds only isSwitchOn; restoring it
 * snaps the switch clips to their final pose and moves each elevator to stop 1 or 0.
 */
using System;
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;

    [Serializable]
    public class SwitchSetController : baseObject
    {
        private Transform switches;
        private Array elevatorList;
        private bool isSwitchOn;
        private bool isDoSwitching;
        private GameController gc;
        /// <summary>
        /// Number of frames between starting the switch clips and starting the elevators.
        /// </summary>
        private int ACTION_DELAY = 10;
        private int delayCount;

        public virtual void Start()
        {
            gc = (GameController)transform.root.GetComponent(typeof(GameController));
            switches = transform.Find("switches");
            elevatorList = new Array();
            // Only obstructBoxController components on the children of a child named "elevator"
            // are collected.
            foreach (Transform child in transform)
            {
                if (child.name == "elevator")
                {
                    foreach (Transform o in child)
                    {
                        var box = (obstructBoxController)o.GetComponent(typeof(obstructBoxController));
                        if (box)
                        {
                            elevatorList.Add(box);
                        }
                    }
                }
            }
        }

        public virtual void Update()
        {
            if (Convert.ToBoolean(isActioning))
            {
                if (delayCount < ACTION_DELAY)
                {
                    delayCount++;
                }
                else
                {
                    // isDoSwitching makes the elevators start once per switch press; doSwitch
                    // clears it again.
                    if (!isDoSwitching)
                    {
                        foreach (obstructBoxController o in elevatorList)
                        {
                            o.doSwitchAction(isSwitchOn);    
                        }
                        isDoSwitching = true;
                    }
                }
            }
        }

        public virtual void doSwitch()
        {
            if (!Convert.ToBoolean(isActioning))
            {
                delayCount = 0;
                foreach (Transform o in switches)
                {
                    // Plays the clip for the state being switched to: a switch that is on now
                    // plays "off".
                    if (isSwitchOn)
                    {
                        o.GetComponent<Animation>().Play("off");
                    } else
                    {
                        o.GetComponent<Animation>().Play("on");
                    }
                }
                isSwitchOn = !isSwitchOn;
                isActioning = true;
                isDoSwitching = false;
            }
        }

        public override void doEndAction()
        {
            bool isActive = false;
            foreach (obstructBoxController o in elevatorList)
            {
                // A logical OR over all elevators. An empty list gives false, which ends the
                // action at once.
                isActive = isActive || Convert.ToBoolean(o.isActioning);
            }
            isActioning = isActive;
        }

        public override Hashtable createSavePoint()
        {
            Hashtable saveData = new Hashtable();
            saveData.Add("isSwitchOn", isSwitchOn);
            return saveData;
        }


        public override void returnSavePoint(Hashtable savePoint)
        {
            isSwitchOn = (bool)savePoint["isSwitchOn"];
            foreach (Transform o in switches)
            {
                if (isSwitchOn)
                {
                    // normalizedTime 1 moves the clip to its last frame, so Play shows the end
                    // pose without animating.
                    o.GetComponent<Animation>()["on"].normalizedTime = 1;
                    o.GetComponent<Animation>().Play("on");
                }
                else
                {
                    o.GetComponent<Animation>()["off"].normalizedTime = 1;
                    o.GetComponent<Animation>().Play("off");
                }
            }

            foreach (obstructBoxController elevator in elevatorList)
            {
                if (isSwitchOn)
                {
                    // Stop 1 is the first stop after the starting position in each elevator's
                    // recorded list, and stop 0 is the starting position.
                    elevator.returnSavePoint(1);
                }
                else
                {
                    elevator.returnSavePoint(0);
                }
            }
        }
    }
