/*
 * Fades an explosion by lowering the first material's _TintColor alpha by alphaSpeed on this
 * transform and, recursively, on every descendant. Once a renderer's alpha drops below zero, the
 * effect object is destroyed and the main camera's MainGameCamera is told onGoal. The recursion
 * still finishes the rest of the hierarchy in that call.
 */
using UnityEngine;

public class ColorJellyExplode : Explode {

  protected override void fadeoutObj(Transform tran){

    if(tran.GetComponent<Renderer>()){
      Material[] materials = tran.GetComponent<Renderer>().materials;
      Color myColor = materials[0].GetColor("_TintColor");

      myColor.a -= alphaSpeed;
      if(myColor.a < 0.0f){ 
        Destroy(gameObject);
        Camera camera = Camera.main;
        MainGameCamera cameraCon = 
          camera.gameObject.GetComponent<MainGameCamera>();
        cameraCon.onGoal();
      }else{
        materials[0].SetColor("_TintColor" , myColor);
        tran.GetComponent<Renderer>().materials = materials;
      }
    }

    foreach(Transform child in tran){
      fadeoutObj(child);
    }
  }

}
