/*
 * A jelly that answers an attack only by calling the finish callback at once. playDestory spawns
 * explodePre at the jelly's position and rotation, under the scene root, then destroys the jelly.
 */
using UnityEngine;

public class ColorJelly : BaseObject {

  public GameObject explodePre;

  // Use this for initialization
  void Start () {
  
  }

  // Update is called once per frame
  void Update () {
  }

  public void playDestory(){
    GameObject explode = Instantiate(explodePre,
        transform.position , transform.rotation) as GameObject;
    explode.transform.SetParent(transform.root );
    Destroy(this.gameObject);
  }

  public override void beAttacked(Vector3 attackDirect, System.Action finishAction)
  {
    if(finishAction != null){
      finishAction();
    }
  }
}
