/*
 * Moves elevator stones along a path of direction points when a push button is pressed, and snaps
 * them back to recorded stops when a save point is restored. Each sibling direction point holds a
 * list of ElevatorDirectData and a count index that steps through it cyclically, so the same point
 * can send the stone a different way on each visit. On a press or release, PushButtonController
 * calls doSwitchAction on every MoveStoneController it found. The stone collects whatever stands
 * on it, then steps 0.04 per frame toward a target 0.8 away, choosing the next leg at each point
 * until it reaches a stop. Start simulates the whole trip once to record each stop with a snapshot
 * of every counter, and returnSavePoint restores one of those snapshots.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;

public class MoveStoneController : baseObject{
	public GameObject allStopPre;
	public Texture[] textures;
	/// <summary>
	/// Starts at -1 and only changes sign on each doSwitchAction; nothing shown reads it.
	/// </summary>
	private int direct;
	private Vector3 moveStep;
	private Vector3 targetPosition;
	/// <summary>
	/// Last direction that was not pass, so a pass point keeps the stone moving the way it was
	/// already going; findReturnTargetPosition flips it when reversing.
	/// </summary>
	private ElevatorDirectData saveDirect;
	private Transform myTransform;
	private bool haveUpBox;
	/// <summary>
	/// Everything riding on the stone, as gathered by findUpBox: boxes, the nimao parent object and
	/// kettles.
	/// </summary>
	private Array upBoxObjList;
	private GameObject allStopObj;
	
	[System.NonSerialized]
	static private bool isGetDirecting;

	nimaoMoveController nimaoController;
	gameUIController gameui;

	/// <summary>
	/// Distance moved per Update frame: a 0.8 leg takes 0.8 / 0.04 = 20 frames.
	/// </summary>
	float stoneMoveSpeed=0.04f;

	/// <summary>
	/// One Hashtable per stop: "spotPosition" holds the position, and "directCountList" holds each
	/// point's count, in directPointList order.
	/// </summary>
	Array spotPositionList;
	Array directPointList;

	public virtual void Start () {
		isActioning=false;
		isGetDirecting=false;
		moveStep=Vector3.zero;
		direct=-1;
		myTransform=transform;
		targetPosition=myTransform.position;
		haveUpBox = false;

		GameController gc = transform.root.GetComponent(typeof(GameController)) as GameController;
		gameui=gc.uiController;

		//エレベータの各点を取得
		directPointList=new Array();
		// Every other child of the same parent is a direction point and must carry an
		// elevatorDirectController.
		foreach(Transform direct_T in myTransform.parent){
			if(direct_T!=myTransform){
				directPointList.Add(direct_T);
			}
		}

		//昇降機の停止点のリスト作成
		setSpotPositionList();

		// Uses the reading that does not advance a counter, so building the spot list afterward
		// starts from the same entry. The texture follows the axis of the first direction: x
		// (forword/back) uses 0, z (left/right) uses 1, y (up/down) uses 2, and any other type
		// keeps the current texture.
		ElevatorDirectData nowDirect=getDirect();
		if(nowDirect!=null){
			if(nowDirect.directType==ElevatorDirect.forword||nowDirect.directType==ElevatorDirect.back){
				GetComponent<Renderer>().materials[0].mainTexture=textures[0];
			}else if(nowDirect.directType==ElevatorDirect.left||nowDirect.directType==ElevatorDirect.right){
				GetComponent<Renderer>().materials[0].mainTexture=textures[1];
			}else if(nowDirect.directType==ElevatorDirect.up||nowDirect.directType==ElevatorDirect.down){
				GetComponent<Renderer>().materials[0].mainTexture=textures[2];
			}
		}
	}

	public virtual void Update () {
		if(RuntimeServices.ToBool(isActioning)){
			// Arrival is tested to hundredths on each axis, so float drift from adding 0.04 twenty
			// times does not hide an exact 0.8 landing.
			if(Mathf.RoundToInt(targetPosition.x*100)==Mathf.RoundToInt(myTransform.position.x*100)&&
			   Mathf.RoundToInt(targetPosition.y*100)==Mathf.RoundToInt(myTransform.position.y*100)&&
			   Mathf.RoundToInt(targetPosition.z*100)==Mathf.RoundToInt(myTransform.position.z*100)){
				// Reads the direction at the point just reached and advances that point's counter.
				// An unchanged position means the saved direction is not one of the six moving
				// types, such as spot, so the trip ends.
				targetPosition=findTargetPosition(myTransform.position);
				if(targetPosition==myTransform.position){
					isActioning=false;
					canOver=true;
					if(allStopObj)Destroy(allStopObj);
					// Riders are released only at the final stop; between legs they stay caught.
					if(haveUpBox){
						foreach(GameObject upBoxObj in upBoxObjList){
							if(upBoxObj){
								stoneController stone = upBoxObj.GetComponent(typeof(stoneController)) as stoneController;
								if(stone)stone.actionEnd();
							}
						}
						if(nimaoController){
							 gameui.enableAllButton();
							 nimaoController.doEndElevator();
							 nimaoController=null;
						}
					}
					haveUpBox=false;
				}else{
					if(allStopObj)Destroy(allStopObj);
					// Places a marker at the next target, replacing the previous one; it is
					// removed when the stone stops or is restored to a save point.
					allStopObj = Instantiate (allStopPre, targetPosition, new Quaternion(0, 0, 0, 0));
					allStopObj.transform.parent=transform.root;
				}
				return;
			}
			myTransform.Translate(moveStep);
			if(haveUpBox){
				foreach(GameObject upBoxObj in upBoxObjList){
					// Riders are shifted by the same step so they stay on top of the stone.
					upBoxObj.transform.position+=moveStep;
				}
			}
		}
	}

	/// <summary>
	/// switchStatus is not read, so press and release both toggle. When idle, targetPosition equals
	/// the current position, so the next Update takes the arrival branch and findTargetPosition
	/// picks the first leg. When already moving, the stone turns back toward the point it left.
	/// </summary>
	public override void doSwitchAction(bool switchStatus){
		isGetDirecting=true;
		if(!RuntimeServices.ToBool(isActioning)){
			canOver=false;
			direct=direct*-1;
			upBoxObjList = new Array();
			findUpBox(myTransform.position);
			isActioning=true;
		}else{
			direct=direct*-1;
			resetDirectCount();
			findReturnTargetPosition();
		}
		isGetDirecting=false;
		
	}
	
	/// <summary>
	/// Maps each counter to (Length - count) % Length; with 4 entries, 1 becomes 3 and 0 stays 0.
	/// </summary>
	public virtual void resetDirectCount(){
		foreach(Transform direct_T in directPointList){
			elevatorDirectController directDataController = direct_T.GetComponent(typeof(elevatorDirectController)) as elevatorDirectController;
			ElevatorDirectData[] directData=directDataController.elevatorDirectDatas;
			directDataController.count=(directData.Length-directDataController.count)%directData.Length;
		}
	}
	
	/// <summary>
	/// Casts 0.8 upward and recurses from each box hit, so a stack of boxes is caught one level at
	/// a time. Catching the nimao also disables the UI buttons until the stone's final stop
	/// re-enables them.
	/// </summary>
	public virtual void findUpBox(Vector3 position){
		RaycastHit[] hits = null;
		
		hits = Physics.RaycastAll (position, Vector3.up,0.8f);
		
		for(int i = 0; i < hits.Length; ++i){
			if(hits[i].collider.gameObject.CompareTag("Box")){
				stoneController stone = hits[i].collider.gameObject.GetComponent("stoneController") as stoneController;
				stone.isActioning=true;
				stone.beCatched=true;
				upBoxObjList.Add(hits[i].collider.gameObject);
				haveUpBox=true;
				findUpBox(hits[i].collider.transform.position);
			}
			if(hits[i].collider.gameObject.name=="nimao"){
				upBoxObjList.Add(hits[i].collider.transform.parent.gameObject);
				haveUpBox=true;
				nimaoController=hits[i].collider.transform.parent.GetComponent("nimaoMoveController") as nimaoMoveController;
				nimaoController.nimaoStatus=NimaoStatus.onElevator;
				gameui.disableButton();
			}
			if(hits[i].collider.gameObject.name=="kettle"){
				upBoxObjList.Add(hits[i].collider.gameObject);
				haveUpBox=true;
			}
		}
	}
	
	/// <summary>
	/// Advances the counter of the point at position through getDirect(position). The local
	/// targetPosition hides the field, so only the returned value and moveStep change the stone's
	/// state. Example: at (0,0,0) with up, it returns (0,0.8,0) and a step of (0,0.04,0). The sign
	/// map is forword +x, back -x, left +z and right -z.
	/// </summary>
	public virtual Vector3 findTargetPosition(Vector3 position){
		ElevatorDirectData nowDirect = getDirect(position);
		Vector3 targetPosition=position;
		if(nowDirect!=null&&nowDirect.directType!=ElevatorDirect.pass){
			saveDirect=new ElevatorDirectData();
			saveDirect.directType=nowDirect.directType;
		}

		// saveDirect must already be set here; a pass read before any other direction leaves it
		// unset.
		if(saveDirect.directType==ElevatorDirect.up){
			targetPosition.y+=0.8f;
			moveStep=new Vector3(0,stoneMoveSpeed,0);
		}else if(saveDirect.directType==ElevatorDirect.down){
			targetPosition.y-=0.8f;
			moveStep=new Vector3(0,-stoneMoveSpeed,0);
		}else if(saveDirect.directType==ElevatorDirect.forword){
			targetPosition.x+=0.8f;
			moveStep=new Vector3(stoneMoveSpeed,0,0);
		}else if(saveDirect.directType==ElevatorDirect.back){
			targetPosition.x-=0.8f;
			moveStep=new Vector3(-stoneMoveSpeed,0,0);
		}else if(saveDirect.directType==ElevatorDirect.left){
			targetPosition.z+=0.8f;
			moveStep=new Vector3(0,0,stoneMoveSpeed);
		}else if(saveDirect.directType==ElevatorDirect.right){
			targetPosition.z-=0.8f;
			moveStep=new Vector3(0,0,-stoneMoveSpeed);
		}
		return targetPosition;
	}
	
	/// <summary>
	/// Shifts the pending target 0.8 back toward the point just left. Example: moving up from y=0
	/// toward 0.8 and reversed at 0.4, the target becomes y=0 with a downward step, and saveDirect
	/// becomes down.
	/// </summary>
	public virtual void findReturnTargetPosition(){
		if(saveDirect.directType==ElevatorDirect.up){
			targetPosition.y-=0.8f;
			moveStep=new Vector3(0,-stoneMoveSpeed,0);
			saveDirect.directType=ElevatorDirect.down;
		}else if(saveDirect.directType==ElevatorDirect.down){
			targetPosition.y+=0.8f;
			moveStep=new Vector3(0,stoneMoveSpeed,0);
			saveDirect.directType=ElevatorDirect.up;
		}else if(saveDirect.directType==ElevatorDirect.forword){
			targetPosition.x-=0.8f;
			moveStep=new Vector3(-stoneMoveSpeed,0,0);
			saveDirect.directType=ElevatorDirect.back;
		}else if(saveDirect.directType==ElevatorDirect.back){
			targetPosition.x+=0.8f;
			moveStep=new Vector3(stoneMoveSpeed,0,0);
			saveDirect.directType=ElevatorDirect.forword;
		}else if(saveDirect.directType==ElevatorDirect.left){
			targetPosition.z-=0.8f;
			moveStep=new Vector3(0,0,-stoneMoveSpeed);
			saveDirect.directType=ElevatorDirect.right;
		}else if(saveDirect.directType==ElevatorDirect.right){
			targetPosition.z+=0.8f;
			moveStep=new Vector3(0,0,stoneMoveSpeed);
			saveDirect.directType=ElevatorDirect.left;
		}
	}
	
	/// <summary>
	/// Matches the stone's own position to tenths without changing any counter; if several points
	/// match, the last one wins.
	/// </summary>
	public virtual ElevatorDirectData getDirect(){
		ElevatorDirectData nowDirect = null;
		foreach(Transform direct_T in directPointList){
			if(Mathf.RoundToInt(direct_T.position.x*10)==Mathf.RoundToInt(myTransform.position.x*10)&&
			   Mathf.RoundToInt(direct_T.position.y*10)==Mathf.RoundToInt(myTransform.position.y*10)&&
			   Mathf.RoundToInt(direct_T.position.z*10)==Mathf.RoundToInt(myTransform.position.z*10)){
				elevatorDirectController directDataController = direct_T.GetComponent(typeof(elevatorDirectController)) as elevatorDirectController;
				ElevatorDirectData[] directData=directDataController.elevatorDirectDatas;
				nowDirect=directData[directDataController.count];
			}
		}
		return nowDirect;
	}
	
	public virtual ElevatorDirectData getDirect(Vector3 position){
		ElevatorDirectData nowDirect = null;
		foreach(Transform direct_T in directPointList){
			if(Mathf.RoundToInt(direct_T.position.x*10)==Mathf.RoundToInt(position.x*10)&&
			   Mathf.RoundToInt(direct_T.position.y*10)==Mathf.RoundToInt(position.y*10)&&
			   Mathf.RoundToInt(direct_T.position.z*10)==Mathf.RoundToInt(position.z*10)){
				elevatorDirectController directDataController = direct_T.GetComponent(typeof(elevatorDirectController)) as elevatorDirectController;
				ElevatorDirectData[] directData=directDataController.elevatorDirectDatas;
				nowDirect=directData[directDataController.count];
				// Cyclic advance; with 3 entries a count of 2 wraps to 0.
				directDataController.count=(directDataController.count+1)%directData.Length;
			}
		}
		return nowDirect;
	}

	/// <summary>
	/// Counts every spot entry across all points as the number of stops, including the start. Entry
	/// 0 is the start position with all counters at 0. Then it drives findTargetPosition leg by leg
	/// until a stop, recording its position and counters, and repeats. Example: 2 spot entries give
	/// the start plus one simulated trip. It leaves saveDirect and moveStep as set by the
	/// simulation.
	/// </summary>
	public virtual void setSpotPositionList(){
		spotPositionList=new Array();
		int spotCount=0;
		Array directCountList=new Array();
		elevatorDirectController ndController=null;
		foreach(Transform direct_T in directPointList){
			directCountList.Add(0);
			ndController = direct_T.GetComponent(typeof(elevatorDirectController)) as elevatorDirectController;
			foreach(ElevatorDirectData directData in ndController.elevatorDirectDatas){
				if(directData.directType==ElevatorDirect.spot)spotCount++;
			}
		}

		Hashtable hash_T=new Hashtable();
		hash_T.Add("spotPosition",myTransform.position);
		hash_T.Add("directCountList",directCountList);
		spotPositionList.Add(hash_T);

		//step進む方向
		Vector3 stepPosition=myTransform.position;
		Vector3 nextPosition=stepPosition;
		//ステップ
		while(spotPositionList.length < spotCount){
			//位置情報の決定
			while(true){
				// Keeps stepping until findTargetPosition returns its input, meaning a stop was
				// reached.
				stepPosition=nextPosition;
				nextPosition=findTargetPosition(stepPosition);
				if(stepPosition==nextPosition){
					break;
				}
			}
			//もう一周
			hash_T=new Hashtable();
			hash_T.Add("spotPosition",nextPosition);
			directCountList=new Array();
			foreach(Transform direct_T in directPointList){
				ndController = direct_T.GetComponent(typeof(elevatorDirectController)) as elevatorDirectController;
				directCountList.Add(ndController.count);
			}
			
			hash_T.Add("directCountList",directCountList);
			spotPositionList.Add(hash_T);
		}

		//カウントもとに戻す
		foreach(Transform direct_T in directPointList){
			ndController = direct_T.GetComponent(typeof(elevatorDirectController)) as elevatorDirectController;
			ndController.count=0;
		}
	}

	/// <summary>
	/// pointCount must index a recorded stop. Setting targetPosition to the new position with
	/// isActioning false leaves the stone idle until the next switch.
	/// </summary>
	public virtual void returnSavePoint(int pointCount){
		isActioning=false;
		Hashtable spotHash = spotPositionList[pointCount] as Hashtable;
		Vector3 savePosition=(Vector3)spotHash["spotPosition"];

		Array count_L = spotHash["directCountList"] as Array;

		myTransform.position=savePosition;
		targetPosition=myTransform.position;
		canOver=true;
		if(allStopObj)Destroy(allStopObj);

		// Counters are restored by index, relying on directPointList keeping the order it had when
		// the snapshot was taken.
		for(int countNo=0;countNo < count_L.length;countNo++){
			Transform direct_T = directPointList[countNo] as Transform;
			elevatorDirectController ndController = direct_T.GetComponent(typeof(elevatorDirectController)) as elevatorDirectController;
			ndController.count=(int)count_L[countNo];
		}
	}
}



/// <summary>
/// A floor button that presses when touched and releases once the presser leaves its square. It
/// drives every MoveStoneController found on a "boxStone" child of the objects sharing its parent.
/// </summary>
public class PushButtonController : baseObject{
	public GameObject pushLightPre;

	private Transform myTransform;
	private Transform pushTransform;
	private GameObject pushLight;

	Array moveStones;

	public virtual void Start () {
		myTransform=transform;
		moveStones=new Array();
		foreach(Transform allParent_T in myTransform.parent){
			Transform setStoneRoot=allParent_T.Find("boxStone");
			if(setStoneRoot)moveStones.Add(setStoneRoot.GetComponent(typeof(MoveStoneController)) as MoveStoneController);
		}

		StartCoroutine(checkButtonPushed());
	}

	public virtual void Update () {
		if(RuntimeServices.ToBool(isActioning)){
			// The button stays down while the presser is within 0.4 on x and z, rounded to tenths;
			// height is ignored. A presser that has been destroyed also releases it.
			if(pushTransform)if(
			   (Mathf.RoundToInt(pushTransform.position.x*10)<=Mathf.RoundToInt((myTransform.position.x+0.4f)*10)&&
			   Mathf.RoundToInt(pushTransform.position.x*10)>=Mathf.RoundToInt((myTransform.position.x-0.4f)*10)&&
			   Mathf.RoundToInt(pushTransform.position.z*10)<=Mathf.RoundToInt((myTransform.position.z+0.4f)*10)&&
			   Mathf.RoundToInt(pushTransform.position.z*10)>=Mathf.RoundToInt((myTransform.position.z-0.4f)*10)))return;
			doButtonUp();
		}
	}
	
	/// <summary>
	/// Sends false to each stone, but MoveStoneController ignores the flag, so a release also
	/// starts or reverses a trip.
	/// </summary>
	public virtual void doButtonUp(){
		Destroy(pushLight);
		GetComponent<Animation>().Play("up");
		if(SaveLoadController.getSoundSetting())GetComponent<AudioSource>().Play();
		isActioning=false;
		foreach(object s in moveStones){
			(s as baseObject).doSwitchAction(false);
		}
	}

	/// <summary>
	/// Pressing is ignored while already down, so a presser resting on the button does not
	/// retrigger the stones.
	/// </summary>
	public override void doTouchedAction(Transform _pushTransform){
		if(!RuntimeServices.ToBool(isActioning)){
			GetComponent<Animation>().Play("down");
			if(SaveLoadController.getSoundSetting())GetComponent<AudioSource>().Play();
			isActioning=true;
			pushLight = Instantiate (pushLightPre, gameObject.transform.position, gameObject.transform.rotation);
			pushLight.transform.parent=transform;
			pushTransform=_pushTransform;
			foreach(object s in moveStones){
				(s as baseObject).doSwitchAction(true);
			}
		}
	}

	/// <summary>
	/// Same press sequence as doTouchedAction, so a first touch and continued touching act the
	/// same.
	/// </summary>
	public override void doTouchingAction(Transform _pushTransform){
		if(!RuntimeServices.ToBool(isActioning)){
			GetComponent<Animation>().Play("down");
			if(SaveLoadController.getSoundSetting())GetComponent<AudioSource>().Play();
			isActioning=true;
			pushLight = Instantiate (pushLightPre, gameObject.transform.position, gameObject.transform.rotation);
			pushLight.transform.parent=transform;
			pushTransform=_pushTransform;
			foreach(object s in moveStones){
				(s as baseObject).doSwitchAction(true);
			}
		}
	}

	/// <summary>
	/// After 0.02 seconds, casts 0.5 upward from 0.8 below the button to find a stone or the nimao.
	/// It then sets the animation to the end of "down" or "up" and snaps every stone to stop 1 if
	/// something is found, or stop 0 if not. Stop 1 requires at least two recorded stops.
	/// </summary>
	public virtual IEnumerator checkButtonPushed(){
		yield return new WaitForSeconds(0.02f);
		RaycastHit[] hits = null;
		bool hasUpStone=false;
		Transform stoneTran=null;
		hits = Physics.RaycastAll (new Vector3(myTransform.position.x ,myTransform.position.y-0.8f , myTransform.position.z), Vector3.up,0.5f);
		for(int i = 0; i < hits.Length; ++i){
			stoneController stone = hits[i].collider.GetComponent(typeof(stoneController)) as stoneController;
			if(stone){
				stoneTran		=hits[i].transform;
				hasUpStone=true;
			}
			if(hits[i].collider.gameObject.name=="nimao"){
				hasUpStone=true;
				stoneTran=hits[i].transform;
			}
		}
		if(hasUpStone){
			// normalizedTime 1 jumps to the last frame, so the restored state shows at once
			// without playing the press.
			GetComponent<Animation>()["down"].normalizedTime=1;
			GetComponent<Animation>().Play("down");
			isActioning=true;
			if(!pushLight){
				pushLight = Instantiate (pushLightPre, gameObject.transform.position, gameObject.transform.rotation);
				pushLight.transform.parent=transform;
			}
			pushTransform=stoneTran;
			for(int i=0;i<moveStones.length;i++){
				(moveStones[i] as MoveStoneController).returnSavePoint(1);
			}
		}else{
			GetComponent<Animation>()["up"].normalizedTime=1;
			GetComponent<Animation>().Play("up");
			isActioning=false;
			Destroy(pushLight);
			for(int i=0;i<moveStones.length;i++){
				(moveStones[i] as MoveStoneController).returnSavePoint(0);
			}
		}
	}
}



/// <summary>
/// On a save-point restore, recomputes the child button's pressed state, and with it the stones'
/// stops; the savePoint data itself is not read.
/// </summary>
public class PushSwitchSetController : baseObject{
	public virtual void Start () {
	
	}

	public virtual void Update () {

	}

	//セーブポイントから戻すとき
	public override void returnSavePoint(Hashtable savePoint){
		Transform targetChild=transform.Find("pushButton");
		PushButtonController pushButton = targetChild.GetComponent(typeof(PushButtonController)) as PushButtonController;
		StartCoroutine(pushButton.checkButtonPushed());
	}
}
