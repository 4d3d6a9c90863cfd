/*
 * Spawns the player's chosen cat model under this object and animates it for a home screen. Start
 * loads the model and, if the rocketCat flag is set, places it 0.8 up with two flame effects and
 * clears the flag; otherwise it sets the model at the rest height of 0.173. The model is then
 * handed to BrivirexAnime. Update first runs the 20-frame rise started by willUpToShow, then the
 * rocket descent, and otherwise plays a random pose every animeCheckStep seconds of real time.
 */
using UnityEngine;

public class NyaHomeShow : MonoBehaviour {

  [SerializeField] private 
    GameObject RocketFlamePre;
  [SerializeField] private 
    GameObject RocketLightPre;

  float animeCheckStartTime;
  BrivirexAnime brivirexAnime;
  // 上に行くか
  public bool upToshow;
  // 上に行く残りフレーム
  int moveCount;
  // 上の移動スピード。
  Vector3 showSpeed;
  // アニメーションの判定スパン
  float animeCheckStep = 2.0f;
  /// <summary>
  /// Set only by a rocket start, and cleared on landing or by fallingDowncompleted.
  /// </summary>
  bool isFallingDown;

  float fallingDownSpeed = 0.01f;

  GameObject myCat;
  
  // Use this for initialization
  void Start () {
    // Falls back to GlobalData.defCat when no name is stored. The name must match a prefab under
    // Resources/prefab/ucModels.
    string selectCat = PlayerPrefs.GetString(GlobalData.myCatNameKey , 
        GlobalData.defCat);
    string prefabPath = "prefab/ucModels/" + selectCat;
    GameObject catObj = (GameObject)Resources.Load(prefabPath, typeof(GameObject));
    myCat = Instantiate(catObj , Vector3.zero , Quaternion.identity);
    myCat.transform.parent = this.transform;

    // GetInt returns 0 for a missing key, so the rocket entrance runs only when a positive value
    // was stored.
    int isSendRocket = PlayerPrefs.GetInt("rocketCat");
    if( isSendRocket > 0){
      float rocketStartHeight = 0.8f;
      myCat.transform.localPosition = new Vector3( 0 , rocketStartHeight, 0);
      isFallingDown = true;

      GameObject leftFlame = Instantiate(RocketFlamePre);
      GameObject rightFlame = Instantiate(RocketFlamePre);
      if(selectCat == "KotoraAni"){
        // Subtracting rocketStartHeight cancels the cat's height offset, so the flame's x stays
        // local to the cat once it is reparented with SetParent(false).
        leftFlame.transform.localPosition = 
          myCat.transform.localPosition + new Vector3( 0.052f , -rocketStartHeight , 0);
        rightFlame.transform.localPosition = 
          myCat.transform.localPosition + new Vector3( -0.052f , -rocketStartHeight , 0);
      }else{
        leftFlame.transform.localPosition = 
          myCat.transform.localPosition + new Vector3( 0.092f , -rocketStartHeight , 0);
        rightFlame.transform.localPosition = 
          myCat.transform.localPosition + new Vector3( -0.092f , -rocketStartHeight , 0);
      }
      leftFlame.transform.SetParent(myCat.transform , false);
      rightFlame.transform.SetParent(myCat.transform , false);
      leftFlame.gameObject.GetComponent<ParticleEmitter>().emit
        = true;
      rightFlame.gameObject.GetComponent<ParticleEmitter>().emit
        = true;
      // After 1 second, stopRocket turns off the flames and triples the descent step from 0.01 to
      // 0.03.
      Invoke("stopRocket" , 1.0f);

      // Deleting the key makes the rocket entrance happen on one Start only.
      PlayerPrefs.DeleteKey("rocketCat");
      PlayerPrefs.Save();
    }else{
      myCat.transform.localPosition = new Vector3(0 , 0.173f , 0);
    }
    myCat.transform.localRotation = Quaternion.identity;


    brivirexAnime = this.gameObject.GetComponent<BrivirexAnime>();
    brivirexAnime.brivirexObj = myCat;
    brivirexAnime.getAnimator();

    //初期化
    animeCheckStartTime = Time.realtimeSinceStartup;
  }

  void stopRocket(){
    foreach(Transform child in myCat.transform){
      if(child.name.Contains("RocketFlame")){
        child.gameObject.GetComponent<ParticleEmitter>().emit = false;
      }
    }
    fallingDownSpeed = 0.03f;
  }

  // Update is called once per frame
  void Update () {

    if(upToshow){
      if(moveCount >0  ){
        moveCount--;
        this.gameObject.transform.Translate( showSpeed );
        //ジャンプアニメーションをそれっぽく再生しておく。
        if(moveCount == 10){
          if(brivirexAnime != null){
            brivirexAnime.playPose("jump");
          }
        }
      }else{
        upToshow = false;
      }
    }else if(isFallingDown){
      float posY = myCat.transform.localPosition.y;
      posY -= fallingDownSpeed;

      // At 0.01 per frame, falling from 0.8 to 0.173 would take about 63 frames; the 0.03 step
      // after stopRocket shortens the rest. On landing, the height is clamped to exactly 0.173.
      if(posY <= 0.173f){
        posY = 0.173f;
        isFallingDown = false;
        brivirexAnime.playPose("DropEnd");

        foreach(Transform child in myCat.transform){
          // Any child whose name contains RocketFlame is removed, including the Instantiate
          // clones.
          if(child.name.Contains("RocketFlame")){
            Destroy(child.gameObject);
          }
        }
      }

      myCat.transform.localPosition = 
        new Vector3(myCat.transform.localPosition.x, posY , myCat.transform.localPosition.z);
    }else{

      float animCheckSpan = Time.realtimeSinceStartup - animeCheckStartTime;
      if(animCheckSpan > animeCheckStep){

        //判定する
        if(brivirexAnime != null){
          // Random.Range(0, 28) on ints yields 0 to 27. EdgeStop and shake each have a 2 in 28
          // chance, jump and attack 1 in 28, and the other 22 values play nothing.
          int randAnim = Random.Range(0 , 28);
          if(randAnim < 2){
            brivirexAnime.playPose("EdgeStop");
          }else if(randAnim < 4){
            brivirexAnime.playPose("shake");
          }else if(randAnim < 5){
            brivirexAnime.playPose("jump");
          }else if(randAnim < 6){
            brivirexAnime.playPose("attack");
          }
        }

        // The timer restarts even when no pose was chosen.
        animeCheckStartTime = Time.realtimeSinceStartup;
      }
    }
  }

  public void fallingDowncompleted(){
    isFallingDown = false;
  }

  /// <summary>
  /// Splits the move into 20 equal local-space steps. For example, from (0,0,0) to (0,2,0) gives
  /// 0.1 up per frame, and jump plays when 10 steps remain.
  /// </summary>
  public void willUpToShow(Vector3 fromPosition , Vector3 toPosition){

    moveCount = 20;
    showSpeed = (toPosition - fromPosition) / moveCount;
    upToshow = true;
  }
}
