/*
 * A goal object that becomes active and then ends the level when the player set pushes into it.
 * unlockGoalBox shows the active visuals, plays goalboxIn and creates a star on the score board.
 * onActiveInEnd sets isActive and notifies the camera. Only after that does bePushed react to
 * nimaoSet, switching it to game over, playing the goal sound and effects and disabling the UI
 * buttons. Save points keep the active flag, which returnSavePoint restores through setGoalActive.
 */
using System.Collections;
using UnityEngine;

public class GoalBox : BaseObject {

  public GameObject  sendLightPre;
  public GameObject  goalActiveObj;
  public GameObject goalInactiveObj;
  public GameObject normalPartical;
  public GameObject goalPartical;
  public AudioClip goalAudio;
  public AudioClip activeAudio;
  private bool isActive;

  // for first goal check
  [HideInInspector] public bool showedGuide = false;

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }

  /// <summary>
  /// Restoring from a save toggles only the active object and the particle emission, not the
  /// animation, sound or star that unlockGoalBox produces.
  /// </summary>
  void setGoalActive(bool _isActive){
    isActive = _isActive;

    if(isActive){
      goalActiveObj.SetActive(true);
      ParticleEmitter emitter = normalPartical.GetComponent<ParticleEmitter>();
      emitter.emit = true;
      normalPartical.SetActive(true);
    }else{
      goalActiveObj.SetActive(false);
      ParticleEmitter emitter = normalPartical.GetComponent<ParticleEmitter>();
      emitter.emit = false;
      normalPartical.SetActive(false);
    }
  }

  public virtual void unlockGoalBox(){
    goalActiveObj.SetActive(true);
    ParticleEmitter emitter = normalPartical.GetComponent<ParticleEmitter>();
    emitter.emit = true;
    normalPartical.SetActive(true);
    Animator animator = GetComponent<Animator>();
    animator.Play("goalboxIn");
    if(SaveLoad.Instance.SoundSetting){
      GetComponent<AudioSource>().PlayOneShot(activeAudio);
    }
    ScoreBoard scoreBoard = GameObject.Find("scoreBoard").GetComponent<ScoreBoard>();
    Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
    // Places the star 25 pixels right of and 50 pixels above the box's screen position.
    screenPos += new Vector3(25,50 , 0);
    scoreBoard.createStar(screenPos);
  }

  void onActiveInEnd(){
    isActive = true;
    Camera camera = Camera.main;
    MainGameCamera cameraCon = 
      camera.gameObject.GetComponent<MainGameCamera>();
    cameraCon.onGoal();

    //fist check
    bool isFistCheck = SaveLoad.Instance.FirstRuleGoal;
    // The first-goal message is requested only while the saved FirstRuleGoal flag is still true.
    // bePushed clears that flag when it removes the guide arrow.
    if(isFistCheck){
      GameObject gameRootObj = GameObject.Find("MainGameRoot");
      if(gameRootObj != null){
        MainGameRoot rootCon = gameRootObj.GetComponent<MainGameRoot>();
        if(rootCon != null){
          rootCon.willPopFirstGoalMsg();
        }
      }
    }
  }

  public override void bePushed(Transform pushTransform){
    if( isActive ){
      // Only an object named exactly nimaoSet triggers the goal, and it must carry a BrivirexMove.
      if(pushTransform.gameObject.name.Equals("nimaoSet")){
        MainGameRoot rootCon = transform.root.GetComponent<MainGameRoot>();
        BrivirexMove brivirexCon = pushTransform.GetComponent<BrivirexMove>();
        brivirexCon.changeToGameover();
        if(SaveLoad.Instance.SoundSetting){
          GetComponent<AudioSource>().PlayOneShot(goalAudio);
        }
        GameObject sendlightObj = 
          Instantiate(sendLightPre ) as GameObject;
        sendlightObj.transform.SetParent(transform , false);
        normalPartical.SetActive(false);
        ParticleEmitter emitter = goalPartical.GetComponent<ParticleEmitter>();
        emitter.emit = true;

        rootCon.gameUICon.disableButton();
      }
    }


    // Runs on any push, from any pusher and whether or not the box is active. It removes the first
    // child named guideArrow and saves FirstRuleGoal as false.
    if(showedGuide){
      showedGuide = false;
      foreach(Transform child in transform){
        if(child.name.Equals("guideArrow")){
          SaveLoad.Instance.FirstRuleGoal = false;
          SaveLoad.Instance.save();
          Destroy(child.gameObject);
          break;
        }
      }
    }
  }

  /// <summary>
  /// Writes name and position as well, but returnSavePoint reads only isActive.
  /// </summary>
  public override Hashtable createSavePoint(){
    Hashtable savePoint = new Hashtable(); 
    savePoint.Add("isActive" , isActive);
    savePoint.Add("name" , this.gameObject.name);
    savePoint.Add("position" , transform.position);
    return savePoint;
  }

  public override void returnSavePoint(Hashtable savePoint){
    setGoalActive( (bool)savePoint["isActive"]);
  }

  public override void beAttacked(Vector3 attackDirect, System.Action finishAction){
    if(finishAction != null){
      finishAction();
    }
  }
}
