/*
 * A final goal variant whose unlock fades in a tint and then swaps jelly children. unlockGoalBox
 * sets isActioning and creates a star, without the base class visuals. Update raises
 * colorMaterial's _TintColor alpha by 0.01 per frame. At 1.0 it destroys colorJelly children
 * through playDestory, hides grayJelly children and resets the alpha to 0. Save points record each
 * child's position and active state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LastGoalBox : GoalBox {

  public Material colorMaterial;
  private List<Transform> jellyList;
  private bool isActioning;

  // Use this for initialization
  void Start () {
  
  }


  // Update is called once per frame
  void Update () {
    if(isActioning){
      Color color = colorMaterial.GetColor("_TintColor");
      color.a += 0.01f;
      colorMaterial.SetColor("_TintColor" , color);
      // Starting from alpha 0, this takes about 100 frames.
      if(color.a >= 1.0f){
        foreach(Transform child in transform){
          if(child.name == "colorJelly"){
            ColorJelly colorCon = child.GetComponent<ColorJelly>();
            colorCon.playDestory();
          }else if(child.name == "grayJelly"){
            child.gameObject.SetActive(false);
          }
        }
        color.a = 0.0f;
        colorMaterial.SetColor("_TintColor" , color);
        isActioning = false;
      }
    }
  }

  public override void unlockGoalBox(){

    isActioning = true;
    ScoreBoard scoreBoard = GameObject.Find("scoreBoard").GetComponent<ScoreBoard>();
    Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
    screenPos += new Vector3(25,50 , 0);
    scoreBoard.createStar(screenPos);
  }

  public override Hashtable createSavePoint() {
    //ここではJellyを保存する。
    jellyList = new List<Transform>(); 
    foreach(Transform jelly in transform ){
      jellyList.Add( jelly );
    }
    List<Hashtable> jellySavePointList = new List<Hashtable>();

    // Entries follow child order, and returnSavePoint matches them to jellyList by the same index.
    foreach(Transform jelly in jellyList ){
      Hashtable jellySavePoint = new Hashtable();
      jellySavePoint.Add("position" , jelly.position);
      jellySavePoint.Add("active" , jelly.gameObject.activeSelf);
      jellySavePointList.Add( jellySavePoint );    
    }

    Hashtable savePoint = new Hashtable(); 
    savePoint.Add("jellySavePointList" , jellySavePointList);
    return savePoint;
  }

  /// <summary>
  /// Relies on jellyList from the latest createSavePoint. A destroyed child compares false, so it
  /// is rebuilt as a colorJelly at the stored world position, which SetParent with true keeps.
  /// Children that still exist only get their active flag back.
  /// </summary>
  public override void returnSavePoint(Hashtable savePoint) {

    int count = 0;
    List<Hashtable> jellySavePointList = (List<Hashtable>)savePoint["jellySavePointList"];
    // ToArray iterates a copy, so jellyList can be written inside the loop.
    foreach(Transform jellyObj in jellyList.ToArray()){
      Hashtable jellySavePoint = 
        jellySavePointList[count];
      count++;
      if(!jellyObj){
        GameObject colorJelly = 
          Instantiate( Resources.Load("prefab/jelly/colorJelly") , 
              (Vector3)jellySavePoint["position"] , Quaternion.identity) as GameObject;
        colorJelly.transform.SetParent(transform , true);
        colorJelly.name = "colorJelly";
        // The rebuilt jelly takes the lost one's place, so a second restore does not build it again.
        jellyList[count - 1] = colorJelly.transform;
      }else{
        jellyObj.gameObject.SetActive((bool)jellySavePoint["active"]);
      }
    }
  }
}
