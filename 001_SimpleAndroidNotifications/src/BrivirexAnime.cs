/*
 * Drives the Animator of a separately assigned model through boolean parameters, and fades out
 * that model's materials. Start caches the MainGameRoot on the root transform, looks up the
 * Animator on brivirexObj and collects a material from every Renderer under this transform.
 * setAnimation and playPose write Animator bools, and playPose schedules stopAllPose to clear them
 * 0.4 seconds later. fadeoutBegin swaps the collected materials to another shader. Once setFadeout
 * raises isFadeout, Update lowers each material's _TintColor alpha every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrivirexAnime : MonoBehaviour {

  public GameObject brivirexObj;
  public BrivirexItem brivirexItem;
  private Animator brivirexAnimator;
  /// <summary>
  /// Holds materials[0] of each Renderer found under this transform, filled once in Start. The fade
  /// methods change these material instances.
  /// </summary>
  private List<Material> materialList;
  private bool isFadeout;

  private MainGameRoot rootCon;
  bool isDropingAni;

  // Use this for initialization
  void Start () {
      rootCon = transform.root.GetComponent<MainGameRoot>();
      getAnimator();
      // The list must exist before setMaterialList runs, because that method only appends to it.
      materialList = new List<Material>();
      setMaterialList(transform);
  }

  public void getAnimator(){
    // Called again by NyaHomeShow after brivirexObj is assigned, because Start may have run with no
    // target.
    if(brivirexObj != null){
      brivirexAnimator = brivirexObj.GetComponent<Animator>();
      if(brivirexAnimator == null){
      }
    }else{
    }
  }

  
  // Update is called once per frame
  void Update () {
    if( isFadeout ){
      doFadeout();
    }
  }

  /// <summary>
  /// Walks depth-first, so every descendant with a Renderer adds its first material, not only the
  /// direct children. The transform passed in is never checked itself.
  /// </summary>
  void setMaterialList( Transform tran){
    foreach(Transform child in tran){
      if(child.GetComponent<Renderer>()){
        materialList.Add(child.GetComponent<Renderer>().materials[0]);
      }
      setMaterialList(child);
    }
  }

  /// <summary>
  /// With paAction, only the PaMove/PaStop pair follows move, and all four action bools are
  /// cleared. Otherwise the Pa bools are cleared, and when attack is true at most one action bool
  /// is set from aType. For example, attack true, aType jump and move true sets none, so all four
  /// go false. The move bool is written only when attack is false, so during an attack it keeps its
  /// last value.
  /// </summary>
  public void setAnimation(bool attack , bool move , ActionType aType , bool paAction){
    if(paAction){
      brivirexAnimator.SetBool("PaCompleted" , false);
      if(move){
        brivirexAnimator.SetBool("PaMove" , true);
        brivirexAnimator.SetBool("PaStop" , false);
      }else{
        brivirexAnimator.SetBool("PaStop" , true);
        brivirexAnimator.SetBool("PaMove" , false);
      }
      brivirexAnimator.SetBool("attack" , false);
      brivirexAnimator.SetBool("push" , false);
      brivirexAnimator.SetBool("jump" , false);
      brivirexAnimator.SetBool("shake" , false);
    }else{
      brivirexAnimator.SetBool("PaMove" , false);
      brivirexAnimator.SetBool("PaStop" , false);
      brivirexAnimator.SetBool("PaCompleted" , true);
      bool isAttack = false;
      bool isPush = false;
      bool isJump = false;
      bool isShake = false;
      if( attack ){
        if(aType == ActionType.attack){
          isAttack = true;
        }else if(aType == ActionType.push){
          isPush = true;
        }else if(aType == ActionType.jump && !move ){
          isJump = true;
        }else if(aType == ActionType.shake ){
          isShake = true;
        }else{
        }
      }else{
        brivirexAnimator.SetBool("move" , move);
      }
      brivirexAnimator.SetBool("attack" , isAttack);
      brivirexAnimator.SetBool("push" , isPush);
      brivirexAnimator.SetBool("jump" , isJump);
      brivirexAnimator.SetBool("shake" , isShake);
    }
  }

  public void playOpen(){
  }
  public void playGameClear(){
  }

  /// <summary>
  /// Expects a BrivirexMove on the parent transform.
  /// </summary>
  void fadeinEnd(){
    BrivirexMove brivirexMove = transform.parent.GetComponent<BrivirexMove>();
    brivirexMove.fadeinEnd();
  }

  /// <summary>
  /// Subtracts 0.02 per frame with no floor, so an alpha of 1 reaches 0 after 50 frames and keeps
  /// falling for as long as isFadeout stays set.
  /// </summary>
  void doFadeout(){
    foreach(Material material in materialList){
      Color color = material.GetColor("_TintColor");
      color.a -= 0.02f;
      material.SetColor("_TintColor" , color);
    }
  }

  void fadeoutBegin(){
    foreach(Material material in materialList){
      material.shader = Shader.Find("Unlit/Subshader");
    }
  }

  void setFadeout(){
    isFadeout = true;
  }

  void gameClear(){
    rootCon.goToNextGame(true);
  }

  /// <summary>
  /// Each call schedules its own stopAllPose. That method clears a fixed set of bools: attack,
  /// push, jump, shake, DropEnd, EdgeStop, PaMove and PaStop. Any other poseName stays true.
  /// </summary>
  public void playPose(string poseName){
    brivirexAnimator.SetBool(poseName , true);
    Invoke("stopAllPose" , 0.4f);
  }

  public void stopPose(string poseName){
    brivirexAnimator.SetBool(poseName , false);
  }

  void stopAllPose(){

    brivirexAnimator.SetBool("PaMove" , false);
    brivirexAnimator.SetBool("PaStop" , false);
    brivirexAnimator.SetBool("PaCompleted" , true);
    brivirexAnimator.SetBool("attack" , false);
    brivirexAnimator.SetBool("push" , false);
    brivirexAnimator.SetBool("jump" , false);
    brivirexAnimator.SetBool("shake" , false);
    brivirexAnimator.SetBool("DropEnd" , false);
    brivirexAnimator.SetBool("EdgeStop" , false);
  }

}
