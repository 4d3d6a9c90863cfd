/*
 * Drives the game camera as a state machine. In normal (and goal) state it handles pinch zoom and
 * touch or click begin and end. onGoal and onZoomToNimao each start the outward move from normal
 * and the return from their matching settled state, and calls in other states do nothing. Moves
 * step a fixed vector per frame rather than by time, so their duration depends on frame rate. The
 * goal sequence disables the UI buttons on the way in and re-enables them, and the root's
 * controls, on return.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainGameCamera : MonoBehaviour {
		public BrivirexMove brivirexCon;
		private Transform myTransform;
	
		/// <summary>
		/// Target in local space, because the close-up moves localPosition, so it is relative to
		/// the camera's parent.
		/// </summary>
		private Vector3 nimaoZoomPosition = new Vector3 (-3f, 2f, 2.2f);
		private CameraStatus cameraStatus;
		private GoalBox goalCon;
		private Vector3 goalPosition;
	  	private float speedRate = 0.4f;
		private enum CameraStatus
		{
				normal,
				zoomIning,
				zoomOuting,
				zoomed,
				goalIn,
				goalOut,
				goal,
				zoomInToNimao,
				zoomOutToNimao,
				zoomedToNimao
		};
		/// <summary>
		/// goalCount and zoomToNimaoCount count moving frames, and goalDelayCount counts pause
		/// frames. Each is reset to 0 when its sequence changes state, so the next run starts
		/// fresh.
		/// </summary>
		private int totalGoalCount = 0;
		private int goalCount = 0;
		private int goalDelayCount = 0;
		private int totalGoalInDelayCount = 20;
		public int totalGoalOutDelayCount = 40;
		private int zoomToNimaoCount = 0;
		private int totalZoomToNimaoCount = 30;
		
		private Vector3 stepSpeed;
		private MainGameUI gameui;
		private Vector3 oldPosition;
		public float perspectiveZoomSpeed = 0.02f;        // The rate of change of the field of view in perspective mode.
		public float orthoZoomSpeed = 0.02f;        // The rate of change of the orthographic size in orthographic mode.
		private Transform cameraRootTrans;
		private bool isDragCamera = false;
		private Vector2 mouseReference;
		// Use this for initialization
		void Start () {
				totalGoalOutDelayCount = 40;
				myTransform = this.transform;
				Transform GoalBoxTrans = GameObject.Find ("goalBox").transform;
				goalPosition = GoalBoxTrans.position + new Vector3 (-3.2f, 4.2f, 1.6f);
				goalCon = GoalBoxTrans.GetComponent<GoalBox> ();
		
				gameui = GameObject.Find ("mainUI").GetComponent<MainGameUI> ();
				cameraRootTrans = this.transform.parent;
		}

		public void onZoomToNimao(){
				if (cameraStatus == CameraStatus.normal) {
						// Saves the start point for the return trip. Each step is a thirtieth of
						// the distance, so 30 frames land exactly on nimaoZoomPosition.
						oldPosition = myTransform.localPosition;
						cameraStatus = CameraStatus.zoomInToNimao;
						stepSpeed = (nimaoZoomPosition - oldPosition) / totalZoomToNimaoCount;
				}
				// A call from normal has already switched to zoomInToNimao, which this check does
				// not match, so one call never starts both moves.
				if (cameraStatus == CameraStatus.zoomedToNimao) {
						cameraStatus = CameraStatus.zoomOutToNimao;
						stepSpeed = (oldPosition - nimaoZoomPosition) / totalZoomToNimaoCount;
				}	
		}
	
		public void onGoal(){
				if (cameraStatus == CameraStatus.normal) {
						oldPosition = myTransform.position;
						cameraStatus = CameraStatus.goalIn;
						// The move runs at speedRate units per frame for distance / 0.4 frames,
						// truncated. A distance of 5 gives 12 frames covering 4.8, and Update then
						// snaps to goalPosition.
						stepSpeed = (goalPosition - oldPosition).normalized * speedRate;
						totalGoalCount = (int)((goalPosition - oldPosition).magnitude / speedRate);
						gameui.disableButton();
				}
				if (cameraStatus == CameraStatus.goal) {
						cameraStatus = CameraStatus.goalOut;
						stepSpeed = (oldPosition - goalPosition).normalized * speedRate;
						totalGoalCount = (int)((oldPosition - goalPosition).magnitude / speedRate);
				}
		}

		// Update is called once per frame
		void Update () {
				switch (cameraStatus) {
				case CameraStatus.goalIn:
						if (goalCount < totalGoalCount) {
								goalCount++;
								myTransform.position += stepSpeed;
						} else {
								myTransform.position = goalPosition;
								// After arriving, holds for 20 frames, then settles in goal and
								// calls unlockGoalBox once.
								if (goalDelayCount < totalGoalInDelayCount) {					
										goalDelayCount++;
								} else {
										cameraStatus = CameraStatus.goal;
										goalCon.unlockGoalBox ();
										goalCount = 0;
										goalDelayCount = 0;
								}
								
						}
						break;
				case CameraStatus.goalOut:
						// Waits totalGoalOutDelayCount frames at the goal before stepping back,
						// then snaps to oldPosition to absorb the truncated remainder.
						if (goalDelayCount < totalGoalOutDelayCount) {
								goalDelayCount++;
						} else {
								if (goalCount < totalGoalCount) {
										goalCount++;
										myTransform.position += stepSpeed;
								} else {
					myTransform.position = oldPosition;
					cameraStatus =  CameraStatus.normal;
					gameui.enableAllButton();
					// Requires MainGameRoot on the root object to restore the controls.
					MainGameRoot main = transform.root.GetComponent <MainGameRoot> ();
					main.showControl(true);
										goalCount = 0;
										goalDelayCount = 0;
				}
				
						}
						break;
				case CameraStatus.zoomInToNimao:
						if (zoomToNimaoCount < totalZoomToNimaoCount) {
								zoomToNimaoCount++;
								myTransform.localPosition += stepSpeed;
								// Pitches by -15 / 30 = -0.5 degrees per frame, 15 degrees in all,
								// and zooming out applies the exact opposite.
								myTransform.Rotate (Vector3.right, -15.0f / totalZoomToNimaoCount);
						} else {
								cameraStatus = CameraStatus.zoomedToNimao;
								zoomToNimaoCount = 0;
						}
						break;
				case CameraStatus.zoomOutToNimao:
						if (zoomToNimaoCount < totalZoomToNimaoCount) {
								zoomToNimaoCount++;
								myTransform.localPosition += stepSpeed;
								myTransform.Rotate (Vector3.right, 15.0f / totalZoomToNimaoCount);
						} else {
								cameraStatus = CameraStatus.normal;
								zoomToNimaoCount = 0;
						}
						break;
				case CameraStatus.zoomedToNimao:
					break;
				// The goal state also falls through to here, so pinch and touch input stay live
				// while the camera is parked at the goal.
				default:
					if (Application.platform == RuntimePlatform.IPhonePlayer 
					    || Application.platform == RuntimePlatform.Android ) {
						if(Input.touchCount == 2){
								Touch touchOne = Input.GetTouch(0);
								Touch touchTwo = Input.GetTouch(1);

								// Find the position in the previous frame of each touch.
								Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
								Vector2 touchTwoPrevPos = touchTwo.position - touchTwo.deltaPosition;
								
								// Find the magnitude of the vector (the distance) between the touches in each frame.
								float prevTouchDeltaMag = (touchOnePrevPos - touchTwoPrevPos).magnitude;
								float touchDeltaMag = (touchOne.position - touchTwo.position).magnitude;

								// Find the difference in the distances between each frame.
								float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
					
								// Change the size or field of view based on the change in distance between the touches.
								GameObject camera = this.gameObject;
								// deltaMagnitudeDiff is positive when the fingers move closer, so
								// pinching in widens the view.
								if (camera.GetComponent<Camera>().orthographic)
								{
										camera.GetComponent<Camera>().orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
										
										// Make sure the orthographic size never drops below zero.
										camera.GetComponent<Camera>().orthographicSize = Mathf.Max(GetComponent<Camera>().orthographicSize, 0.1f);
								}
								else
								{
									// Example: fieldOfView 30 with the fingers 100 pixels closer
									// becomes 32. Results are held between 15.1 and 49.9.
									float cameraSize = camera.GetComponent<Camera> ().fieldOfView + deltaMagnitudeDiff * perspectiveZoomSpeed;
									camera.GetComponent<Camera> ().fieldOfView = Mathf.Clamp (cameraSize, 15.1f, 49.9f);
								}
						} else  if (Input.touchCount == 1) {
							Touch touch = Input.touches[0];
							int fingerId = touch.fingerId;
							// Touches over UI elements are ignored, and only the begin and end
							// phases of the single finger are used.
							if (!EventSystem.current.IsPointerOverGameObject(fingerId)) {
								if (touch.phase == TouchPhase.Began) {
									OnTouchBegan (touch.position);
								} else if (touch.phase == TouchPhase.Ended) {
									endTouch (touch.position);
								}
							}
						}
					} else {
						if (!EventSystem.current.IsPointerOverGameObject ()) {
							if (Input.GetMouseButtonDown (0)) {
								OnTouchBegan (Input.mousePosition);
							} else if (Input.GetMouseButtonUp (0)) {
								endTouch (Input.mousePosition);
							}
						}
					}
					break;
				}
		}
		
		
	private void OnTouchBegan (Vector2 screenPos)
	{
		mouseReference = screenPos;
		isDragCamera = true;
	}
	
	private void endTouch (Vector2 screenPos)
	{
		isDragCamera = false;
	}
	
	private void rotateCamera (Vector2 screenPos)
	{
		// Only horizontal movement counts: each pixel adds one degree of yaw to the parent, and
		// moving the baseline means the next call adds only new movement.
		Vector2 offset = screenPos - mouseReference;
		Vector3 angle = new Vector3 (0, offset.x, 0);
		
		cameraRootTrans.eulerAngles += angle;
		mouseReference = screenPos;
	}
}
