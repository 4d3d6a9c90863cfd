/*
 * Moves the player figure square by square on a grid. It turns the figure over a fixed number of
 * frames before each step and can drop it down a column of empty squares. Awake builds the visible
 * model and its light under nimaoSetObj, Start links the root controller, and each Update runs the
 * branch picked by the status field, which other components change through the public methods. The
 * counters rotateCount, moveCount and dropCount carry an action across frames, and checkRotate and
 * checkMove start a new action only when the other is idle. Obstacles are found with one-square
 * raycasts and HitChecker, and objects below or ahead are told through their BaseObject callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Grid mover for the cat: turns first, then steps one square, reads input from the game controller
/// and drives the pose through BrivirexAnime. Update dispatches on nimaoStatus.
/// </summary>
public class BrivirexMove : MonoBehaviour {

	public GameObject inCloudPre;
	public GameObject nimaoSetObj;

	/// <summary>
	/// Update does work only in normal, beingCatched and beingDrop. The gamePass branch and every
	/// other state, fadein included, leave the figure still until a public method changes the
	/// status.
	/// </summary>
	private enum NimaoStatus  {fadein, normal, beingCatched, gamePass, onZoom, 
		onUnlockGoal, onZoomToNimao, onHelp, pause, clearGame, beingDrop}
	private NimaoStatus nimaoStatus;

	private MainGameRoot rootCon;
	private BaseController control;

	/// <summary>
	/// rotateCount is the number of turn frames left and rotateSpeed is the degrees turned per
	/// frame. moveCount is above 0 while stepping, 0 for the one landing frame and -1 when idle.
	/// Because its default is 0, the first normal frame runs one landing action.
	/// </summary>
	private int  rotateSpeed;
	private int rotateCount ;
	private Vector3 moveSpeed;
	private int moveCount ;
	private int attackDelay;

	private Transform myTransform ;
	private Animator anima;
	private BrivirexAnime brivirexAnime;
	/// <summary>
	/// checkMove sets frontBlocks when neither crossing nor a bridge allows the step, and doNormal
	/// then picks the attack pose. topBlocks records that the square above the path is blocked and
	/// is passed to every setAnimation call.
	/// </summary>
	private bool frontBlocks = false;
	private bool topBlocks = false;

	/// <summary>
	/// Changes only direct children whose name is exactly NiaLight and that have a Light. The euler
	/// angles become that light's local rotation.
	/// </summary>
	public void changeLight(float intensity, Vector3 nRotation){
		foreach(Transform child in this.transform) {
			if(child.name=="NiaLight") {
				Light baseLight = child.gameObject.GetComponent<Light>();
				if(baseLight) {
					baseLight.intensity = intensity;
					Quaternion relativeRotation =  Quaternion.identity;
					relativeRotation.eulerAngles = nRotation;
					baseLight.transform.localRotation = relativeRotation;
				}
			}
		}
	}

	void Awake(){

		// Removes editSphere children before the model is built.
		foreach(Transform child in this.transform) {
			if(child.name=="editSphere") {
				GameObject.Destroy(child.gameObject);
			}
		}
			
		// Loads the model prefab from Resources by the stored cat name, or GlobalData.defCat when
		// none is stored, so the name must match a prefab under prefab/ucModels.
		string catName = PlayerPrefs.GetString (GlobalData.myCatNameKey, GlobalData.defCat);
		string path = "prefab/ucModels/" + catName;
		GameObject mycatObj = (GameObject)Resources.Load (path,typeof(GameObject));
		GameObject catObj = Instantiate(mycatObj,this.transform.position, Quaternion.identity) as GameObject;
		catObj.transform.parent = nimaoSetObj.transform;
		// Scale starts from the prefab's own scale. For a prefab scale of 1, KotoraAni becomes 1.2
		// on every axis, and any other model keeps x and z at 1 with y at 0.9.
		Vector3 vScale = mycatObj.transform.localScale;
		if (catName.Equals ("KotoraAni")) {
			vScale.x = vScale.x * 1.2f;
			vScale.y = vScale.y * 1.2f;
			vScale.z = vScale.z * 1.2f;
		} else {
			vScale.y = vScale.y * 0.9f;
		}
		catObj.transform.localScale = vScale;
		catObj.transform.localPosition = new Vector3(0f,-0.4f,0f);
		catObj.transform.rotation = Quaternion.Euler(0, -90f, 0);

		// The animation component and the attack light are wired to the new instance here, so
		// BrivirexAnime must be on nimaoSetObj and BrivirexAttackLight on the model prefab. The
		// break means only the first attackLight child is used.
		BrivirexAnime catAnime = nimaoSetObj.GetComponent<BrivirexAnime> ();
		catAnime.brivirexObj = catObj;

		foreach(Transform child in nimaoSetObj.transform) {
			if(child.name=="attackLight") {
				GameObject attackLightObj = child.gameObject;
				attackLightObj.SetActive(false);
				BrivirexAttackLight attackLight = catObj.GetComponent<BrivirexAttackLight>();
				attackLight.attackLightObj = attackLightObj;
				attackLight.nimaoSetCon = this.transform.gameObject.GetComponent<BrivirexMove>();
				break;
			}
		}

		// Scene style 1 puts a spotlight above the figure under nimaoSetObj. Any other value,
		// including the 0 GetInt returns for a missing key, adds NiaLight under this object
		// instead.
		int nSceneStyle = PlayerPrefs.GetInt(GlobalData.currentSceneStyleKey);
		if (nSceneStyle == 1) {
			{
				GameObject spotlightObj = (GameObject)Resources.Load("prefab/ucModels/NiaSpotlight", typeof(GameObject));
				GameObject spObj = Instantiate(spotlightObj,this.transform.position, Quaternion.identity) as GameObject;
				spObj.transform.parent = nimaoSetObj.transform;
				spObj.transform.localPosition = new Vector3(0f, 7.5f, 0f);
				spObj.transform.rotation = Quaternion.Euler(90, 0, 0);

			}

		} else {
			GameObject lightObj = (GameObject)Resources.Load("prefab/ucModels/NiaLight", typeof(GameObject));
			GameObject niaLightObj = Instantiate(lightObj,this.transform.position, Quaternion.identity) as GameObject;
			niaLightObj.transform.parent = this.transform;
			niaLightObj.transform.rotation = Quaternion.Euler(60, 152, 118);
		}

		// nimaoSetObj starts at 0.15 scale, and playOpenAnime later raises it to 0.85.
		nimaoSetObj.transform.localScale = new Vector3 (0.15f,0.15f,0.15f);
	}

	// Use this for initialization
	void Start () {
		myTransform = this.transform;
		nimaoStatus = NimaoStatus.fadein;
		// Needs a MainGameRoot on the root object. Its gameControl supplies the direction and
		// attack input read every later frame.
		rootCon = this.transform.root.GetComponent<MainGameRoot>();
		control = rootCon.gameControl;
		brivirexAnime = nimaoSetObj.GetComponent<BrivirexAnime>();
	}

	/// <summary>
	/// Shows the figure one square above its cell at 0.85 scale, plays nimaoFadein and adds the
	/// inCloudPre effect as a child that keeps its local placement. The status stays fadein until
	/// fadeinEnd is called.
	/// </summary>
	void playOpenAnime(){
		nimaoSetObj.SetActive (true);
		nimaoSetObj.transform.Translate(Vector3.up * GlobalData.SQUARE_SIZE);
		nimaoSetObj.transform.localScale = new Vector3 (0.85f,0.85f,0.85f);
		nimaoSetObj.GetComponent<Animation> ().Play ("nimaoFadein");

		GameObject inCloud = GameObject.Instantiate (inCloudPre) as GameObject; 
		inCloud.transform.SetParent (myTransform, false);
	}

	// Update is called once per frame
	void Update () {
		if (nimaoStatus == NimaoStatus.normal) {
			doNormal ();
		} else if (nimaoStatus == NimaoStatus.beingCatched) {
			doBeingCatched ();
		} else if (nimaoStatus == NimaoStatus.gamePass) {
		} else if (nimaoStatus == NimaoStatus.beingDrop){
			dropDown ();
		}
	}

	public void fadeinEnd(){
		nimaoStatus = NimaoStatus.normal;
	}
		
	public void doClearGame(){
		nimaoStatus = NimaoStatus.clearGame;
	}

	public void changeToGameover() {
		nimaoStatus = NimaoStatus.gamePass;

		nimaoSetObj.GetComponent<Animation>().Play ("nimaoFadeout");
	}

	/// <summary>
	/// While caught the figure can still turn toward the input, but checkMove is not run, so it
	/// never steps.
	/// </summary>
	void doBeingCatched(){

		checkRotate ();
		doRotate ();
		brivirexAnime.setAnimation (control.Attack, false, ActionType.jump, topBlocks);
	}

	public void beCatched(){
		nimaoStatus = NimaoStatus.beingCatched;
	}

	/// <summary>
	/// Leaving beingCatched returns to normal, and from any other state a pending drop path resumes
	/// the drop. A true dropEnd overrides both: it forces normal and plays the DropEnd pose.
	/// </summary>
	public void doBeingCatchedEnd(bool dropEnd){
		if (nimaoStatus == NimaoStatus.beingCatched) 
		{
			nimaoStatus = NimaoStatus.normal;
		} else if (pathList != null && pathList.Count > 0)
		{
			nimaoStatus = NimaoStatus.beingDrop;
		}
		if (dropEnd) {
			nimaoStatus = NimaoStatus.normal;
			brivirexAnime.playPose ("DropEnd");
		}
	}
		
	/// <summary>
	/// The order matters. The turn is started and advanced before checkMove, which will not start a
	/// step until rotateCount is back at 0. checkRotate in turn will not start a turn while a step
	/// is running.
	/// </summary>
	void doNormal(){
		checkRotate ();
		doRotate ();
		checkMove ();
		doMove ();

		// isMoving stays true while a step is still under way, so the walking state holds through
		// the last frames of a step after the input is released.
		bool isMoving = false;
		if (control.MoveDirect != Direct.none || moveCount > 0)
			isMoving = true;

		if (control.Attack) {	
			int eEulerAngle = Mathf.RoundToInt (nimaoSetObj.transform.eulerAngles.y);
			Vector3 eDirect = GlobalData.getDirectByAngle (eEulerAngle);
			// The probe reaches half a square plus 0.3 ahead in the facing direction. The debug
			// ray drawn beside it is shorter and only visual.
			RaycastHit[] eResults = Physics.RaycastAll(myTransform.position, eDirect, (GlobalData.SQUARE_SIZE/2) + 0.3f);
			Debug.DrawRay (myTransform.position, eDirect * (GlobalData.SQUARE_SIZE/2 + 0.1f), Color.green, 2);
			// setAnimation is called once for each hit that has a BaseObject, in the order
			// RaycastAll returns, which Unity does not sort. Hits with no BaseObject cause no call
			// at all that frame.
			if (eResults.Length > 0) {
                foreach (RaycastHit result in eResults)
                {
                    BaseObject baseObj = result.collider.GetComponent<BaseObject>();
                    if (baseObj)
                    {
                        // A Box pushes, unless it is named exactly WoodJelly, which attacks like
                        // expBox and TreeAndStone. Any other BaseObject gets the jump pose.
                        if (result.collider.tag == "Box")
                        {
                            //WoodJelly
                            if (result.collider.name == "WoodJelly")
                            {
                                brivirexAnime.setAnimation(true, isMoving, ActionType.attack, topBlocks);
                            }
                            else
                            {
                                brivirexAnime.setAnimation(true, isMoving, ActionType.push, topBlocks);
                            }
                        }
                        else if (result.collider.tag == "expBox" || result.collider.tag == "TreeAndStone")
                        {
                            brivirexAnime.setAnimation(true, isMoving, ActionType.attack, topBlocks);
                        }
                        else
                        {
                            brivirexAnime.setAnimation(true, isMoving, ActionType.jump, topBlocks);
                        }
                    }
                }
			}
			else if(frontBlocks){
				
				brivirexAnime.setAnimation (true, isMoving, ActionType.attack, topBlocks);
			}
			else {
				brivirexAnime.setAnimation (true, isMoving, ActionType.jump, topBlocks);
			}
		} else {
			brivirexAnime.setAnimation (false, isMoving, ActionType.jump, topBlocks);
		}
	}

	/// <summary>
	/// Moves only after a turn has finished (rotateCount 0) and after the last step's landing ran
	/// (moveCount -1).
	/// </summary>
	void checkMove(){
		// If the neighbour square can be crossed and has footing below it, the figure steps there,
		// and the square above decides topBlocks and the frame count. If it cannot be crossed but
		// a bridge is found, a PA-count step is allowed when there is footing and nothing in the
		// path has canCross false. Otherwise frontBlocks is set and moveCount stays -1.
		if (rotateCount == 0) {
			if (moveCount < 0){
				if (control.MoveDirect != Direct.none) {
					Vector3 oriPosition = myTransform.position;
					int eulerAngle = Mathf.RoundToInt (nimaoSetObj.transform.eulerAngles.y);
					Vector3 direct = GlobalData.getDirectByAngle (eulerAngle);
					bool bCross = checkCross (oriPosition, direct);
					if (bCross) {
						//跨えるか
						bool bOver = checkOver(oriPosition,direct);
						if(bOver){
							//跨える
							oriPosition = oriPosition + direct * GlobalData.SQUARE_SIZE;
							Vector3 topLevelPos = myTransform.position + Vector3.up * GlobalData.SQUARE_SIZE;
							bool canGo = checkCross(topLevelPos,direct);
							if(canGo){
								topBlocks = false;
								moveCount = GlobalData.MAX_BRIVIREX_N_MOVE_COUNT;
								// moveSpeed spreads the offset over the frame count: an offset d
								// with count N moves d/N each frame and lands after N frames.
								moveSpeed = (oriPosition - myTransform.position) / GlobalData.MAX_BRIVIREX_N_MOVE_COUNT;
							}else{
								bool bBridge = HitChecker.checkBridge(topLevelPos, direct);
								if (bBridge) {
									topBlocks = false;
									moveCount = GlobalData.MAX_BRIVIREX_N_MOVE_COUNT;
									moveSpeed = (oriPosition - myTransform.position) / GlobalData.MAX_BRIVIREX_N_MOVE_COUNT;
								} else {
									topBlocks = true;
									// With the square above blocked and no bridge there, the step
									// takes MAX_BRIVIREX_PA_MOVE_COUNT frames instead of the
									// normal count, and topBlocks is reported.
									moveCount = GlobalData.MAX_BRIVIREX_PA_MOVE_COUNT;
									moveSpeed = (oriPosition - myTransform.position) / GlobalData.MAX_BRIVIREX_PA_MOVE_COUNT;
								}
							}
						}
						// With no footing ahead, the figure stays put but frontBlocks is still
						// cleared.
						frontBlocks = false;
					} else { //跨えない
						bool bBridge = HitChecker.checkBridge(oriPosition, direct);
						if (bBridge) {
							bool canGo = checkOver(oriPosition,direct);
							if(canGo){
								bool bCanNotGo = false;
								RaycastHit[] jResults = Physics.RaycastAll(oriPosition, direct,  1 * GlobalData.SQUARE_SIZE);
								foreach (RaycastHit result in jResults)	{
									BaseObject baseObject = result.collider.GetComponent<BaseObject>();
									if(!baseObject.canCross){
										bCanNotGo = true;
										break;
									}
								}

								if(!bCanNotGo){
									topBlocks = true;
									oriPosition = oriPosition + direct * GlobalData.SQUARE_SIZE;
									moveCount = GlobalData.MAX_BRIVIREX_PA_MOVE_COUNT;
									moveSpeed = (oriPosition - myTransform.position) / GlobalData.MAX_BRIVIREX_PA_MOVE_COUNT;
								}
							}
							frontBlocks = false;
						} else {
							frontBlocks = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Each stepping frame calls beingPushed on the objects below. The frame after the last step
	/// calls bePushed once, and then moveCount rests at -1.
	/// </summary>
	void doMove(){
		if (moveCount > 0) {
			moveCount--;
			myTransform.Translate(moveSpeed);
			callTouchingAction();
		}else if(moveCount == 0){
			moveCount--;
			callTouchedAction();
		}
	}

	/// <summary>
	/// Turns nimaoSetObj rather than this transform. Raycasts start at myTransform while the facing
	/// comes from nimaoSetObj's yaw.
	/// </summary>
	void doRotate(){
		if (rotateCount > 0) {
			rotateCount--;
			nimaoSetObj.transform.Rotate(Vector3.up, rotateSpeed);
		}
	}

	void checkRotate(){
		if (rotateCount == 0 && moveCount <= 0) {
			int eulerAngle = Mathf.RoundToInt(nimaoSetObj.transform.eulerAngles.y);
			int targetAngle = 0;
			switch (control.MoveDirect) {
			case Direct.forward:
				targetAngle = 0;
				break;
			case Direct.right:
				targetAngle = 90;
				break;
			case Direct.back:
				targetAngle = 180;
				break;
			case Direct.left:
				targetAngle = 270;
				break;
			case Direct.none:
				targetAngle = eulerAngle;
				break;
			}

			// The difference is folded into -90..180. Facing 270 toward 0 gives -270, plus 360 =
			// 90. Facing 0 toward 270 gives 270, minus 360 = -90. Facing 180 toward 0 gives -180,
			// plus 360 = 180.
			int angleMinus = targetAngle - eulerAngle;
			if (angleMinus > 180) {
				angleMinus = angleMinus - 360;
			} else if (angleMinus < -90) {
				angleMinus = angleMinus + 360;
			}

			if (angleMinus != 0) {
				rotateCount = GlobalData.MAX_BRIVIREX_ROTATE_COUNT;
				// Integer division; the turn lands exactly only if the angle is a multiple of
				// MAX_BRIVIREX_ROTATE_COUNT.
				rotateSpeed = angleMinus / GlobalData.MAX_BRIVIREX_ROTATE_COUNT;
			} 
		} 
	}
	/// <summary>
	/// Works only in normal state, with a reach of half a square plus 0.1. A Box hit locks
	/// movement, and if an object named with Jelly lies below the figure it freezes the input
	/// direction. A Box or expBox hit saves a redo step and calls hitJelly when it is an expBox, is
	/// named with Wood, or its Jelly's checkMove agrees. Every BaseObject hit then gets beAttacked
	/// with enableMove as its callback.
	/// </summary>
	public void doAttack(){
		if (nimaoStatus == NimaoStatus.normal) {
			int tJulerAngle = Mathf.RoundToInt(nimaoSetObj.transform.eulerAngles.y);
			Vector3 tDirect = GlobalData.getDirectByAngle (tJulerAngle);
			RaycastHit[] hitResults = Physics.RaycastAll (myTransform.position, tDirect, (GlobalData.SQUARE_SIZE/2) + 0.1f);
			foreach (RaycastHit result in hitResults) {
				BaseObject baseObject = result.collider.GetComponent<BaseObject> ();
				if (baseObject) {					
					if (result.collider.tag == "Box") {
						control.disableMove = true;
						// 下を見て、ゼリーかチェック
						RaycastHit[] downHitResults = Physics.RaycastAll (myTransform.position, Vector3.down, 1 * GlobalData.SQUARE_SIZE);
						foreach (RaycastHit hitOb in downHitResults) {
							string sName = hitOb.collider.gameObject.name;
							// 凍る
							if (sName.Contains ("Jelly")) {
								control.freezeDir ();
								break;
							}
						}
					}

					if (result.collider.tag == "Box" || result.collider.tag == "expBox") {
						if (rootCon != null) {
							if(result.collider.tag == "expBox" || result.collider.name.Contains("Wood")){
								rootCon.saveRedoStep ();
                                rootCon.hitJelly();
                            } else {
								//Jelly手触り確認してます
								Jelly jellyCon = result.collider.GetComponent<Jelly> ();
								if (jellyCon != null) {
									bool bResult = jellyCon.checkMove (result.collider.gameObject.transform.localPosition, tDirect);
									if (bResult) {
										rootCon.saveRedoStep ();
                                        rootCon.hitJelly();
                                    }
								} else {
									UnityEngine.Debug.Log ("xxxxx outover expBox");
								}

							}

						}

					}
					                    
					baseObject.beAttacked (tDirect, enableMove);

				}
			}
		}
	}

	/// <summary>
	/// Callback that lifts the movement lock set in doAttack, then calls willCheckPerfect on the
	/// root.
	/// </summary>
	void enableMove(){
		control.disableMove = false;
		rootCon.willCheckPerfect ();
	}

	/// <summary>
	/// Returns false when HitChecker finds a box or a hit lacks canCross. A hit named GuideCube
	/// returns true at once and ignores later hits, and no hits at all means the way is open.
	/// </summary>
	bool checkCross(Vector3 position ,Vector3 direct){
		bool bBoxed = HitChecker.checkBox (position, direct);
		if (bBoxed) {
			return false;
		}


		RaycastHit[] results = Physics.RaycastAll(position, direct, 1 * GlobalData.SQUARE_SIZE);
		foreach (RaycastHit result in results)
		{
			if (result.collider.name.Contains ("GuideCube") == true) {
				//projection対応
				return true;
			}
			BaseObject baseObject = result.collider.GetComponent<BaseObject> ();
			if (!baseObject.canCross) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Looks one square down from the neighbour square, where a box counts as footing. Otherwise
	/// each hit whose BaseObject allows canOver sets canGo, so the last such hit decides, and a
	/// Jelly counts only if canCheckDestroy is true. With no such hit the result is false.
	/// </summary>
	bool checkOver(Vector3 position ,Vector3 direct){
		Vector3 newPosition = position;
		newPosition = newPosition + direct * GlobalData.SQUARE_SIZE;

		bool checkBox1 = HitChecker.checkBox (newPosition, Vector3.down);
		if (checkBox1) {
			return true;
		}

		RaycastHit[] results = Physics.RaycastAll (newPosition, Vector3.down, 1 * GlobalData.SQUARE_SIZE);
		bool canGo = false;
		foreach (RaycastHit result in results)
		{
			BaseObject baseObject = result.collider.GetComponent<BaseObject> ();
			if (baseObject && baseObject.canOver) {
				if (result.collider.gameObject.name.Contains("Jelly")) {
					Jelly jellyCon = result.collider.gameObject.GetComponent<Jelly> ();
					if (jellyCon.canCheckDestroy ()) {
						canGo = true;
					} else {
						canGo = false;
					}
					
				} else {
					canGo = true;
				}
			}
		}
		return canGo;
	}
		
    void callTouchedAction(){
        RaycastHit[] results = Physics.RaycastAll(myTransform.position, Vector3.down, 1 * GlobalData.SQUARE_SIZE);
        foreach (RaycastHit result in results)
        {
            BaseObject baseObject = result.collider.GetComponent<BaseObject>();
            if (baseObject)
            {
                baseObject.bePushed(myTransform);
            }
        }
    }

	void callTouchingAction(){
		RaycastHit[] results = Physics.RaycastAll (myTransform.position, Vector3.down, 1 * GlobalData.SQUARE_SIZE);
		foreach (RaycastHit result in results) {			
			BaseObject baseObject = result.collider.GetComponent<BaseObject> ();
			if (baseObject) {
				baseObject.beingPushed (myTransform);
			}
		}
	}

	/// <summary>
	/// The angle is stored as a boxed int, which the (int) cast in returnSavePoint requires to
	/// unbox.
	/// </summary>
	public Hashtable createSavePoint(){		
		Hashtable savePoint = new Hashtable ();
		savePoint.Add ("position", myTransform.position);
		int eulerAngle =Mathf.RoundToInt( nimaoSetObj.transform.eulerAngles.y);
		savePoint.Add ("angle", eulerAngle);
		return savePoint;
	}

	/// <summary>
	/// Parking the step counter (-1) and zeroing the turn stops a half-made step or turn from
	/// carrying over after the restore, and runs no landing action on what lies below.
	/// </summary>
	public void returnSavePoint(Hashtable savePoint){
		moveCount = -1;
		rotateCount = 0;
		myTransform.position = (Vector3)savePoint["position"];
		nimaoSetObj.transform.eulerAngles = new Vector3(0, (int)savePoint["angle"],0);
	}
		
	/// <summary>
	/// Builds the whole drop path at once. Starting from the current position it adds one square
	/// down per entry while checkDrop allows it and y is above WORLD_BOTTOM. With an empty path,
	/// the next dropDown ends the drop at once.
	/// </summary>
	public void dropNimao(){
		Vector3 tempPosition = myTransform.position;
		pathIdx = 0;
		pathList = new List<PathData> ();
		nimaoStatus = NimaoStatus.beingDrop;

		while (tempPosition.y > GlobalData.WORLD_BOTTOM) {
			if (checkDrop(tempPosition)) {
				tempPosition = tempPosition + Vector3.down * GlobalData.SQUARE_SIZE;
				pathList.Add (new PathData (Vector3.down, tempPosition));
			} else {
				break;
			}

		}

	}

	/// <summary>
	/// A box below, a Jelly not waiting for destroy, or any BaseObject without canStoneCross blocks
	/// the drop. Water-tagged objects and hits with no BaseObject are passed through.
	/// </summary>
	bool checkDrop(Vector3 position){
		bool checkBox1 = HitChecker.checkBox (position, Vector3.down);
		if (checkBox1) {
			return false;
		}
		RaycastHit[] results = Physics.RaycastAll (position, Vector3.down, 1 * GlobalData.SQUARE_SIZE);
		foreach (RaycastHit result in results)
		{
			if (result.collider.gameObject.name.Contains("Jelly")) {
				Jelly jellyCon = result.collider.gameObject.GetComponent<Jelly> ();
				if (jellyCon && !jellyCon.waitingForDestroy) {
					return false;
				}
			}
			else {
				BaseObject baseObject = result.collider.gameObject.GetComponent<BaseObject> ();
				if (baseObject) {
					if (result.collider.gameObject.tag == "Water") {
						continue;
					}
					if (!baseObject.canStoneCross) {
						return false;
					}
				}
			}

		}
		return true;
	}

	/// <summary>
	/// dropCount is the number of frames left in the current segment, and pathIdx is the next
	/// pathList entry to play.
	/// </summary>
	int dropCount;
	Vector3 dropSpeed;
	Vector3 moveDirect;
	int pathIdx;
	List<PathData> pathList;
	/// <summary>
	/// Segment speed is measured from the actual position to the stored target, which absorbs small
	/// drift from earlier segments. The next segment is loaded in the same frame dropCount reaches
	/// 0.
	/// </summary>
	void dropDown(){
		if (dropCount > 0) {
			dropCount--;
			myTransform.Translate (dropSpeed);
		}
		
		if (dropCount == 0) {
			if (pathIdx < pathList.Count) {
				PathData pData = pathList [pathIdx];
				dropSpeed = (pData.MovePosition - this.transform.position) / GlobalData.MAX_JELLY_MOVE_COUNT;
				dropCount = GlobalData.MAX_JELLY_MOVE_COUNT;
				moveDirect = pData.MoveDirect;
				pathIdx += 1;
			} else {
				beDropEnd ();
			}
		}
	}

	/// <summary>
	/// The list must be cleared here, because doBeingCatchedEnd treats a non-empty pathList as a
	/// drop still to resume.
	/// </summary>
	public void beDropEnd(){
		this.pathList.Clear ();
		nimaoStatus = NimaoStatus.normal;
		brivirexAnime.playPose ("DropEnd");
	}

	/// <summary>
	/// Direction and target position for one drop segment, fixed once the segment is built.
	/// </summary>
	class PathData{
		public PathData(Vector3 direct, Vector3 position){
			this.MoveDirect = direct;
			this.MovePosition = position;
		}
		public Vector3 MoveDirect{
			get;
			private set;
		}
		public Vector3 MovePosition{
			get;
			private set;
		}
	}

}
