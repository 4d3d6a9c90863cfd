/*
 * Saves and restores the state of every direct child that carries a baseObject component.
 * createSavePoint rebuilds switchList from those children and stores each child's own save table,
 * in the same order, under "switchSavePointList". returnSavePoint walks switchList and gives each
 * entry the saved table at the same index, so createSavePoint must have run before it. A child
 * destroyed since the save is re-created from a Resources prefab named by its saved "name" and put
 * back into its slot.
 */
using System;
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;

    [Serializable]
    public class SwitchSavePointController : MonoBehaviour
    {
        private Array switchList;

        public virtual void Start()
        {
        }

        public virtual void Update()
        {
        }

        public virtual Hashtable createSavePoint()
        {
            // Rebuilt on every save, so switchList and dataList stay matched index for index.
            switchList = new Array();
            foreach (Transform child in transform)
            {
                if (child.GetComponent(typeof(baseObject))) switchList.Add(child.gameObject);
            }
            Array dataList = new Array();
            foreach (GameObject switchObject in switchList)
            {
                var savePointInfo = (baseObject)switchObject.GetComponent(typeof(baseObject));
                dataList.Add(savePointInfo.createSavePoint());
            }
            Hashtable saveData = new Hashtable();
            saveData.Add("switchSavePointList", dataList);
            
            return saveData;
        }

        public virtual void returnSavePoint(Hashtable savePoint)
        {
            int i = 0;
            Hashtable switchSave = null;
            var saveList = savePoint["switchSavePointList"] as Array;
            foreach (GameObject switchObject in switchList.ToBuiltin(typeof(GameObject)))
            {
                switchSave = (Hashtable)saveList[i++];
                // A destroyed GameObject tests false through Unity's bool conversion, which sends
                // it to the re-create branch.
                if (switchObject)
                {
                    var info = (baseObject)switchObject.GetComponent(typeof(baseObject));
                    info.returnSavePoint(switchSave);
                }
                else
                {
                    var rePrefab = (GameObject)Resources.Load(string.Format("prefab/switchAndElevator/{0}", switchSave["name"]), typeof (GameObject));
                    GameObject newObject = (GameObject)GameObject.Instantiate(rePrefab, (Vector3)switchSave["position"],Quaternion.identity);
                    newObject.transform.parent = transform;
                    newObject.name = (string)switchSave["name"];
                    // i was already advanced when the table was read, so i - 1 is the slot of the
                    // current entry.
                    switchList[i - 1] = newObject;
                }
            }
        }
    }
