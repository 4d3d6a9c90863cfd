/*
 * When attacked it plays its animation. On a later Update it spawns the explosion, plays escape on
 * beeObj, starts the root's playClearGame coroutine and destroys itself.
 */
using UnityEngine;


public class EndPop : BaseObject {

    public GameObject explodes;
	public GameObject beeObj;
	private bool isActioning = false;
	private  int delayCount;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if (isActioning) {
			if(delayCount == 0){
				//terminate
				GameObject explodeObj = Instantiate(explodes, this.gameObject.transform.position, this.gameObject.transform.rotation);
                // 別のパーティクル中に作る場合）親を指定 
                explodeObj.transform.SetParent(this.transform.root,false);

				beeObj.GetComponent<Animation> ().Play ("escape");
				MainGameRoot rootCon = this.transform.root.GetComponent<MainGameRoot>();
				rootCon.StartCoroutine("playClearGame");
				GameObject.Destroy(this.gameObject);
			}else{
				delayCount--;
			}
		}
	
	}
	/// <summary>
	/// finishAction runs before any effect. With delayCount set to 0, the finish sequence runs on
	/// the next Update.
	/// </summary>
	public override void beAttacked(Vector3 attackDirect,System.Action finishAction){
		if (finishAction != null) {
			finishAction ();
		}
		delayCount = 0;
		this.GetComponent<Animation> ().Play ();
		isActioning = true;
	}
}
