/*
 * Passes an action on this switch to the SwitchSetController two levels up, which toggles the
 * whole set. Start also looks up the "nimaoSet" object and, if present, the
 * "MouseController(Clone)" object, but doAction uses only the set.
 */
using System;
using UnityEngine;

    [Serializable]
    public class switchController : baseObject
    {
        private SwitchSetController switchSetCon;
        private nimaoMoveController nimaoCon;
        private MouseController mouseController;

        public virtual void Start()
        {
            switchSetCon = (SwitchSetController) transform.parent.parent.GetComponent(typeof (SwitchSetController));
            nimaoCon =
                (nimaoMoveController)
                  GameObject.Find("nimaoSet").GetComponent(typeof (nimaoMoveController));
            var mouseObj = GameObject.Find("MouseController(Clone)");
            // GameObject.Find returns null when nothing has that name, in which case
            // mouseController stays unset.
            if (mouseObj)
            {
                mouseController = (MouseController)mouseObj.GetComponent(typeof(MouseController));
            }
        }

        public virtual void Update()
        {
        }

        public override void doAction()
        {
            switchSetCon.doSwitch();
        }
    }
