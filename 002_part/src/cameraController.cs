/*
 * Moves the camera as a per-frame state machine: in the normal state it follows the nimao
 * transform at the offset captured in Start. onZoom, onGoal and onZoomToNimao each save
 * oldPosition, compute a per-frame stepSpeed and set a moving state. Update then adds stepSpeed
 * each frame until a counter reaches its total, and settles in a resting state. Calling the same
 * method again from that resting state reverses the move back to oldPosition. The player's
 * NimaoStatus and the UI buttons are switched at the start and end of these moves.
 */
using UnityEngine;
[System.Serializable]
public class cameraController : MonoBehaviour  {
	
	public Transform nimaoTransform;
	public GoalBoxController goalController;
	public Vector3 zoomPosition;												//放大景色时摄影机的位置
	public Vector3 goalPosition;												//过关时摄影机的位置
	public Vector3 nimaoZoomPosition;											//近距离看ニマ时摄影机的位置

	private Vector3 offset;
	private Transform myTransform;
	[HideInInspector]
		public CameraStatusType cameraStatus = CameraStatusType.normal;		//摄影机的状态

	/// <summary>
	/// Zoom moves take exactly this many frames, because stepSpeed is the whole distance divided by
	/// it.
	/// </summary>
	private int totalZoomCount = 10;				//放大景色时，摄影机的动作的步骤数
	private int zoomCount = 0;
	/// <summary>
	/// Set by onGoal from the distance, so the frame count depends on how far the goal view is.
	/// </summary>
	private int totalGoalCount = 0;				//过关时，摄影机的动作的步骤数
	private int goalCount = 0;				
	
	private float speedRate = 0.3f;				//摄影机的移动速度
	private int totalGoalInDelayCount = 20;		//摄影机在过关场景延迟的步数(移动到过关场景之后延迟的时间）
	public int totalGoalOutDelayCount = 120;	//摄影机在从过关场景回到游戏场景的延迟步数（延迟的时间）
	private int goalDelayCount = 0;


	private int totalZoomToNimaoCount = 30;		//摄影机从正常动作变为近距离看屛幕时的步骤数
	private int zoomToNimaoCount = 0;
	private Vector3 stepSpeed;
	private nimaoMoveController nimaoController;

	private gameUIController gameui;											//游戏场景界面

	private Vector3 oldPosition;

	public void Start (){
		zoomCount = 0;
		myTransform = transform;
		// Captured once, so the normal state keeps this same relative placement for the whole
		// scene.
		offset = (myTransform.position - nimaoTransform.position);
		nimaoController = (nimaoMoveController)nimaoTransform.GetComponent ("nimaoMoveController");

		/*摄影机的位置*/
		Transform tf = goalController.transform;
		// Rebuilt from the goal box every Start, so any inspector value for goalPosition is
		// replaced.
		goalPosition = new Vector3 (tf.position.x - 3.2f, tf.position.y + 4.2f, tf.position.z + 1.6f);
		GameController gameController = (GameController)transform.root.GetComponent (typeof(GameController));
		gameui = gameController.uiController;
	}
	public void Update (){
		switch (cameraStatus) {												//摄影机的状态有：
		case CameraStatusType.normal:											//平常状态：计算当前步骤位置
				myTransform.position = nimaoTransform.position + offset;
				break;
			case CameraStatusType.zoomOuting:									//调近时：计算当前步骤位置
			// After 10 steps the camera sits at oldPosition plus ten stepSpeeds, which is the
			// target; the following frame only switches state.
			if (zoomCount < totalZoomCount) {
					zoomCount++;
					myTransform.position += stepSpeed;
				} else {												//调近步骤结束，状态变换为近状态
					cameraStatus = CameraStatusType.zoomed;
					zoomCount = 0;
				}
				break;
			case CameraStatusType.zoomIning:										//调远时：计算当前步骤位置
			if (zoomCount < totalZoomCount) {
					zoomCount++;
					myTransform.position += stepSpeed;
				} else {												//调远步骤结束，状态变换为平常状态
					cameraStatus = CameraStatusType.normal;
					zoomCount = 0;
				}
				break;
			case CameraStatusType.zoomed:							//近状态时无处理
				break;
			case CameraStatusType.goalIn:										//过关程序调用时：计算当前步骤位置
			if (goalCount < totalGoalCount) {
					goalCount++;
					myTransform.position += stepSpeed;
				} else {												//摄影机在过关场景延迟停住状态结束，状态变为过关场景状态
					// Snaps to the target because totalGoalCount was truncated, so the steps fall
					// short. A distance of 10 at speed 0.3 gives 33 steps covering 9.9, and the
					// last 0.1 comes from this snap. The camera then holds for 20 frames before
					// unlocking the goal box.
					myTransform.position = goalPosition;
				
					if (goalDelayCount < totalGoalInDelayCount) {
						goalDelayCount++;
					} else {
						cameraStatus = CameraStatusType.goal;
						goalController.unlockGoalBox ();				//调用过光箱的过关程序
						goalCount = 0;
						goalDelayCount = 0; 
					}
				}
				break;
			case CameraStatusType.goalOut:										//过关延时结束，执行计算摄影机此次步骤的移动位置
			// The camera stays at the goal view for totalGoalOutDelayCount frames before it starts
			// back.
			if (goalDelayCount < totalGoalOutDelayCount) {
					goalDelayCount++;
				} else {
					if (goalCount < totalGoalCount) {
						goalCount++;
						myTransform.position += stepSpeed;
					} else {												//回到游戏场景状态结束，摄影机回到过关前的初始位置
						// Snapping to oldPosition also absorbs the truncated remainder on the way
						// back.
						myTransform.position = oldPosition;
						cameraStatus = CameraStatusType.normal;	
						nimaoController.nimaoStatus = NimaoStatus.normal;
						gameui.enableAllButton();
						goalCount = 0;
						goalDelayCount = 0; 
					}
				}
				break;
			case CameraStatusType.goal:											//过关场景状态无动作
				break;
			case CameraStatusType.zoomInToNimao:								//特别近距离观察ニマ状态（调近），摄影机移动
			if (zoomToNimaoCount < totalZoomToNimaoCount) {
					zoomToNimaoCount++;
					myTransform.position += stepSpeed;
					// Tilts -15/30 = -0.5 degrees per frame about the local x axis, so -15 degrees
					// in total; the zoom-out case undoes this with +0.5.
					myTransform.Rotate(Vector3.right,-15f/totalZoomToNimaoCount);
				} else {												//调近结束
					cameraStatus = CameraStatusType.zoomedToNimao;
					zoomToNimaoCount = 0;
				}
				break;
			case CameraStatusType.zoomOutToNimao:								//特别近距离观察ニマ状态（调远），摄影机移动
			if (zoomToNimaoCount < totalZoomToNimaoCount) {
					zoomToNimaoCount++;
					myTransform.position += stepSpeed;
				myTransform.Rotate(Vector3.right,15f/totalZoomToNimaoCount);
				} else {												//调近结束,view状态为normal
					cameraStatus = CameraStatusType.normal;
					nimaoController.nimaoStatus = NimaoStatus.normal;
					zoomToNimaoCount = 0;
				}
				break;
			case CameraStatusType.zoomedToNimao:
				break;
			
		}
	}
	public void onZoomToNimao(){
		if (cameraStatus == CameraStatusType.normal) {
			// The close-up target is taken relative to the player's position at the moment of the
			// call.
			nimaoZoomPosition = new Vector3(nimaoTransform.position.x - 3, nimaoTransform.position.y + 2.4f, nimaoTransform.position.z + 2.2f);
			oldPosition = myTransform.position;
			
			cameraStatus = CameraStatusType.zoomInToNimao;
			stepSpeed = (nimaoZoomPosition - oldPosition) / totalZoomToNimaoCount;
			nimaoController.nimaoStatus = NimaoStatus.onZoomToNimao;
		}
		// This is a separate if, not else, but the first branch leaves the state at zoomInToNimao,
		// so one call never runs both branches.
		if (cameraStatus == CameraStatusType.zoomedToNimao) {
			cameraStatus = CameraStatusType.zoomOutToNimao;
			stepSpeed = (oldPosition - nimaoZoomPosition) / totalZoomToNimaoCount;
		}
	} 
	public void onGoal(){							//外部调用：过关状态时间调用
		if (cameraStatus == CameraStatusType.normal) {
			oldPosition = myTransform.position;
			cameraStatus = CameraStatusType.goalIn;
			// Goal moves run at a constant speed rather than a fixed frame count: the direction is
			// scaled to speedRate, and the count is distance / speedRate, truncated.
			stepSpeed = ((goalPosition - oldPosition).normalized) * speedRate;
			totalGoalCount = (int)((goalPosition - oldPosition).magnitude / speedRate);
			nimaoController.nimaoStatus = NimaoStatus.onUnlockGoal;
			gameui.disableButton();
		}
		if (cameraStatus == CameraStatusType.goal) {
			cameraStatus = CameraStatusType.goalOut;
			stepSpeed = ((oldPosition - goalPosition).normalized) * speedRate;
			totalGoalCount = (int)((oldPosition - goalPosition).magnitude / speedRate);
		}
	} 
	public void onZoom(){						//外部调用：远近状态时间调用
		// Calls made while a move is in progress match neither branch and are ignored.
		if (cameraStatus == CameraStatusType.normal) {
			oldPosition = myTransform.position;
			cameraStatus = CameraStatusType.zoomOuting;
			stepSpeed = (zoomPosition - oldPosition) / totalZoomCount;
			nimaoController.nimaoStatus = NimaoStatus.onZoom;
		}
		if (cameraStatus == CameraStatusType.zoomed) {
			cameraStatus = CameraStatusType.zoomIning;
			stepSpeed =  (oldPosition - zoomPosition) / totalZoomCount;
			nimaoController.nimaoStatus = NimaoStatus.normal;
		}
	}
}
