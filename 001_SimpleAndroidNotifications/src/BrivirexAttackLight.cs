/*
 * Plays an attack light effect and forwards animation-side calls to the move and cat controllers.
 * onAttackBegin acts only when the Animator on this object is not in a transition on layer 0. It
 * then activates the light, triggers its animator and plays its AudioSource.
 */
using UnityEngine;

public class BrivirexAttackLight : MonoBehaviour {

  //攻撃時にライトが光る。
  //アニメーションの再生
  public GameObject attackLightObj;
  //NimaoSetのyobimove
  public BrivirexMove nimaoSetCon;

  private Animator attackLightAnimator;
  private Animator brivirexAnimator;

  // Use this for initialization
  void Start () {

    if(attackLightObj != null){
      attackLightAnimator = attackLightObj.GetComponent<Animator>();
      // brivirexAnimator is fetched only when attackLightObj is set, matching the guard in
      // onAttackBegin, which is its only reader.
      brivirexAnimator = GetComponent<Animator>();
    }
  }

  // Update is called once per frame
  void Update () {
  }

  public void onAttackBegin(){
    if(attackLightObj != null){
      if( !brivirexAnimator.IsInTransition(0) ){
        attackLightObj.SetActive(true);
        attackLightAnimator.SetTrigger("attack");
        attackLightObj.GetComponent<AudioSource>().Play();
      }
    }
  }

  public void doAttack(){
    if(nimaoSetCon){
      nimaoSetCon.doAttack();
    }
  }

  public void RocketStart(){
  }

  public void rocketReady(){
    GameObject nimaoObj = transform.parent.gameObject;
    if(nimaoObj){
      CatCubeCtrl catCon = nimaoObj.GetComponent<CatCubeCtrl>();
      if(catCon){
        catCon.rocketReady();
      }
    }
  }
}
