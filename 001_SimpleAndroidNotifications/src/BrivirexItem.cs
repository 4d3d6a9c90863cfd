/*
 * Rebuilds equipped accessory objects under this transform from SaveLoad.Instance.ItemSetting, and
 * textures the model in nimaoObj. setItem destroys the existing children and instantiates one
 * prefab for each slot whose setting is above zero. It then sets the chosen texture on the
 * Renderer children of nimaoObj and forces the accessories and the model into idle.
 */
using UnityEngine;

public class BrivirexItem : MonoBehaviour {

  public GameObject[] headItems;
  public GameObject[] frontTopItems;
  public GameObject[] frontMidItems;
  public GameObject[] handItems;
  public GameObject[] behindItems;
  public Texture[] colorItems;

  public GameObject nimaoObj;
  private Transform myTransform;

  // Use this for initialization
  void Start () {
    myTransform = transform;
    setItem();
  }

  // Update is called once per frame
  void Update () {
  }

  public void playAnimation(bool attack , bool move){
    //子オブジェクトのアニメーションを
    foreach(Transform child in myTransform){
      // Every child needs an Animator, since the result is used without a null check.
      Animator childAnime =  child.GetComponent<Animator>();
      childAnime.SetBool("attack" , attack);
      childAnime.SetBool("move" , move);
    }
  }

  void stopAnimation(){
    foreach(Transform child in myTransform){
      Animator childAnime =  child.GetComponent<Animator>();
      childAnime.Play("idle");
    }
    Animator nimaoAnim = nimaoObj.GetComponent<Animator>();
    nimaoAnim.Play("idle");
  }

  /// <summary>
  /// Destroy takes effect at the end of the frame, so stopAnimation, later in the same setItem
  /// call, still iterates the old children alongside the new ones.
  /// </summary>
  private void clearItem(){
    foreach(Transform child in myTransform){
      Destroy(child.gameObject);
    }
  }

  public void setItem(){
    clearItem();
    //head
    if( SaveLoad.Instance.ItemSetting[0] > 0){
      // Slots 0 to 4 hold a one-based index in which 0 means empty. For example, a head setting of
      // 2 picks headItems[1].
      GameObject headObj = Instantiate(headItems[SaveLoad.Instance.ItemSetting[0]-1]);
      headObj.transform.SetParent(myTransform , false);
    }
    //frontTop
    if(SaveLoad.Instance.ItemSetting[1] > 0){
      GameObject frontTop = Instantiate(frontTopItems[SaveLoad.Instance.ItemSetting[1]-1]);
      frontTop.transform.SetParent(myTransform , false);
    }
    //frontMid
    if(SaveLoad.Instance.ItemSetting[2] > 0){
      GameObject frontMid = Instantiate(frontMidItems[SaveLoad.Instance.ItemSetting[2]-1]);
      frontMid.transform.SetParent(myTransform , false);
    }
    //hand
    if(SaveLoad.Instance.ItemSetting[3] > 0){
      GameObject handItem = Instantiate(handItems[SaveLoad.Instance.ItemSetting[3]-1]);
      handItem.transform.SetParent(myTransform , false);
    }
    //behind
    if(SaveLoad.Instance.ItemSetting[4] > 0){
      GameObject behindItem = Instantiate(behindItems[SaveLoad.Instance.ItemSetting[4]-1]);
      behindItem.transform.SetParent(myTransform , false);
    }
    //color
    foreach(Transform child in nimaoObj.transform){
      if( child.GetComponent<Renderer>()){
        Material[] materials = 
          child.GetComponent<Renderer>().materials;
        materials[0].mainTexture= 
          colorItems[SaveLoad.Instance.ItemSetting[5]];
      }
    }

    stopAnimation();
  }
}
