/*
 * Snapshots and restores the jellies held as children of this object. createSavePoint gathers each
 * child's Jelly.createSavePoint table into a list. returnSavePoint destroys the current children,
 * then instantiates one replacement per stored entry from Resources at prefab/jelly/<name>. It
 * restores each name and, when one was stored, the drop item type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JellySavePoint : MonoBehaviour {

  private List<GameObject> jellyList;

  // Use this for initialization
  void Start () {
  
  }

  // Update is called once per frame
  void Update () {
  
  }

  public Hashtable createSavePoint()
  {
    jellyList = new List<GameObject>();

    // Every child needs a Jelly component.
    foreach(Transform child in transform){
      jellyList.Add( child.gameObject );
    }

    List<Hashtable> jellySavePointList = new List<Hashtable>();
    foreach(GameObject obj in jellyList ){
      Jelly jellyCon = obj.GetComponent<Jelly>();
      jellySavePointList.Add( jellyCon.createSavePoint() );
    }

    Hashtable jellySavePoints = new Hashtable();
    jellySavePoints.Add("jellySavePointList", jellySavePointList);
    return jellySavePoints;
  }

  public void  returnSavePoint(Hashtable savePoint){
    List<Hashtable> jellySavePointList =
      (List<Hashtable>) savePoint["jellySavePointList"];

    jellyList = new List<GameObject>();
    foreach(Transform child in transform){
      jellyList.Add( child.gameObject );
    }

    // Destroy is deferred, so the old children stay under this transform until the frame ends,
    // alongside the new ones created below.
    for(int i=jellyList.Count-1;i>-1;i--){
      GameObject targetObj = jellyList[i];
      Destroy(targetObj);
    }

    //create jelly
    foreach( Hashtable jellySavePoint in jellySavePointList){
      // load jelly prefab
      string prefab_path = string.Format("prefab/jelly/{0}" , jellySavePoint["name"]);
      // The stored position is the jelly's local one, and SetParent with false keeps it as a
      // local offset.
      Vector3 position = (Vector3)jellySavePoint["position"];
      GameObject jelly_obj = Instantiate( Resources.Load(prefab_path) , position, Quaternion.identity)
        as GameObject;
      jelly_obj.transform.SetParent( transform , false);
      // Instantiate appends (Clone) to the name, so the stored name is put back. The next restore
      // builds its prefab path from it.
      jelly_obj.name = (string) jellySavePoint["name"];
      Jelly jelly_con = jelly_obj.GetComponent<Jelly>();

      // set dropitem
      if(jellySavePoint.ContainsKey("dropObject") ){
        jelly_con.dropItem1_type1 = (DropItemType)jellySavePoint["dropObject"];
      }else{
      }
    }
  }
}
