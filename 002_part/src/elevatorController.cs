/// <summary>
/// Moves a platform that carries the object named "nimaoSet" from stop to stop along a route set by
/// its sibling direct points. Start collects the siblings, then setSpotPositionList dry-runs the
/// route to record each stop's position and every direct point's entry counter. A touch by nimaoSet
/// starts a ride: Update steps the platform by moveStep, carries nimaoSet along and, at each
/// arrival, asks findTargetPosition for the next 0.8-unit leg until one comes back empty. getDirect
/// reads and advances each point's counter, so one point can send the platform different ways on
/// later visits; save points restore a stop and those counters.
/// </summary>
[System.Serializable]
public class elevatorController : baseObject
{
	/// <summary>
	/// Distance moved per Update call along the leg's axis; with no deltaTime it is per frame, so
	/// the default 0.02 covers a 0.8 leg in 40 frames.
	/// </summary>
	public float elevatorSpeed;
	
	[UnityEngine.HideInInspector]
	public UnityEngine.Vector3 moveStep;
	
	[UnityEngine.HideInInspector]
	public UnityEngine.Vector3 targetPosition;
	
	[UnityEngine.HideInInspector]
	public ElevatorDirectData saveDirect;
	
	[UnityEngine.HideInInspector]
	public UnityEngine.Transform myTransform;
	
	private UnityEngine.GameObject myGameObject;
	
	private UnityEngine.Transform nimaoTransform;
	
	private nimaoMoveController nimaoController;
	
	private gameUIController gameui;
	
	/// <summary>
	/// True during a ride; false while isActioning is still true means the ride has ended but
	/// nimaoSet has not stepped off yet.
	/// </summary>
	private bool isMoving;
	
	/// <summary>
	/// Index into spotPositionList of the stop the current or last ride ends at; it is the value
	/// save points store.
	/// </summary>
	private int pointCount;
	
	/// <summary>
	/// One Hashtable per stop in ride order: "spotPosition" holds the stop's position and
	/// "directCountList" the counter of each direct point, in directPointList order, on arrival
	/// there. Entry 0 is the starting position with every counter at 0.
	/// </summary>
	private UnityScript.Lang.Array spotPositionList;
	
	/// <summary>
	/// Every sibling transform under the same parent; each must carry an elevatorDirectController,
	/// since later loops fetch it without checking.
	/// </summary>
	private UnityScript.Lang.Array directPointList;
	
	public elevatorController()
	{
		this.elevatorSpeed = 0.02f;
	}
	
	public virtual void Start()
	{
		base.isActioning = false;
		this.isMoving = false;
		this.moveStep = UnityEngine.Vector3.zero;
		this.myTransform = this.transform;
		this.myGameObject = base.gameObject;
		this.targetPosition = this.myTransform.position;
		this.directPointList = new UnityScript.Lang.Array();
		{
			System.Collections.IEnumerator childEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.myTransform.parent);
			while (childEnumerator.MoveNext())
			{
				UnityEngine.Transform child = ((UnityEngine.Transform)(Boo.Lang.Runtime.RuntimeServices.Coerce(childEnumerator.Current, typeof(UnityEngine.Transform))));
				// Excluding itself leaves only the direct points; the order of this list is the
				// order the directCountList snapshots use.
				if (child != this.myTransform)
				{
					this.directPointList.Add(child);
				}
			}
		}
		// Must run after directPointList is filled; it also leaves every direct point's counter
		// back at 0.
		this.setSpotPositionList();
		this.pointCount = 0;
		// The root object must carry a GameController whose uiController disables and re-enables
		// buttons around a ride.
		GameController gameController = (GameController)this.transform.root.GetComponent(typeof(GameController));
		this.gameui = gameController.uiController;
	}
	
	public virtual void Update()
	{
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(base.isActioning))
		{
			if (this.isMoving)
			{
				// Arrival is checked per axis at hundredths, so float drift from 40 additions of
				// 0.02 still matches the target.
				if (UnityEngine.Mathf.RoundToInt(this.targetPosition.x * 100) == UnityEngine.Mathf.RoundToInt(this.myTransform.position.x * 100))
				{
					if (UnityEngine.Mathf.RoundToInt(this.targetPosition.y * 100) == UnityEngine.Mathf.RoundToInt(this.myTransform.position.y * 100))
					{
						if (UnityEngine.Mathf.RoundToInt(this.targetPosition.z * 100) == UnityEngine.Mathf.RoundToInt(this.myTransform.position.z * 100))
						{
							// getDirect inside findTargetPosition advances the counter of the
							// direct point at this spot, so every arrival consumes one entry.
							this.targetPosition = this.findTargetPosition(this.myTransform.position);
							// An unchanged target means the entry was a spot, or a type
							// findTargetPosition does not move on, which ends the ride.
							if (this.targetPosition == this.myTransform.position)
							{
								this.isMoving = false;
								// Hands nimaoSet back and re-enables the buttons disabled when the
								// ride began.
								this.nimaoController.doEndElevator();
								this.gameui.enableAllButton();
								if (this.GetComponent<UnityEngine.Animation>())
								{
									this.GetComponent<UnityEngine.Animation>().Stop();
								}
								if (this.GetComponent<UnityEngine.AudioSource>())
								{
									// Audio is stopped only when the sound setting is on, matching
									// doTouchedAction, which only starts it then.
									if (SaveLoadController.getSoundSetting())
									{
										this.GetComponent<UnityEngine.AudioSource>().Stop();
									}
								}
							}
						}
					}
				}
				// Runs in the same frame a new leg is chosen, so the platform does not pause a
				// frame at each intermediate point.
				if (UnityEngine.Mathf.RoundToInt(this.targetPosition.x * 100) != UnityEngine.Mathf.RoundToInt(this.myTransform.position.x * 100) || (UnityEngine.Mathf.RoundToInt(this.targetPosition.y * 100) != UnityEngine.Mathf.RoundToInt(this.myTransform.position.y * 100) || UnityEngine.Mathf.RoundToInt(this.targetPosition.z * 100) != UnityEngine.Mathf.RoundToInt(this.myTransform.position.z * 100)))
				{
					// Translate works in the elevator's local axes, so moveStep lines up with the
					// world-space targetPosition only while the platform is unrotated.
					this.myTransform.Translate(this.moveStep);
					// nimaoSet is placed 0.4 above the platform's origin on every step instead of
					// moving on its own.
					this.nimaoTransform.position = this.myTransform.position + new UnityEngine.Vector3(0, 0.4f, 0);
					this.callTouchingAction();
				}
			}
			else
			{
				// After a ride the platform stays busy while nimaoSet is within about 0.1 of it in
				// x and z; once nimaoSet leaves, isActioning clears so the next touch can start a
				// ride.
				if (UnityEngine.Mathf.RoundToInt(this.nimaoTransform.position.x * 10) == UnityEngine.Mathf.RoundToInt(this.myTransform.position.x * 10))
				{
					if (UnityEngine.Mathf.RoundToInt(this.nimaoTransform.position.z * 10) == UnityEngine.Mathf.RoundToInt(this.myTransform.position.z * 10))
					{
						return;
					}
				}
				base.isActioning = false;
			}
		}
	}
	
	public override void doTouchedAction(UnityEngine.Transform pushTransform)
	{
		// Ignored while busy, which includes the time after a ride until nimaoSet has stepped
		// away.
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(base.isActioning))
		{
			if (pushTransform)
			{
				if (pushTransform.name == "nimaoSet")
				{
					this.nimaoTransform = pushTransform;
					this.nimaoController = (nimaoMoveController)this.nimaoTransform.GetComponent("nimaoMoveController");
					base.isActioning = true;
					this.isMoving = true;
					// pointCount moves to the stop this ride will end at; with three stops it
					// cycles 0, 1, 2, 0. setSpotPositionList always adds the start entry, so the
					// length is never 0.
					this.pointCount = (this.pointCount + 1) % this.spotPositionList.length;
					this.gameui.disableButton();
					if (this.GetComponent<UnityEngine.Animation>())
					{
						this.GetComponent<UnityEngine.Animation>().Play();
					}
					if (this.GetComponent<UnityEngine.AudioSource>())
					{
						if (SaveLoadController.getSoundSetting())
						{
							this.GetComponent<UnityEngine.AudioSource>().Play();
						}
					}
					this.nimaoController.nimaoStatus = NimaoStatus.onElevator;
				}
			}
		}
	}
	
	public override void doEndAction()
	{
		base.isActioning = false;
	}
	
	public virtual UnityEngine.Vector3 findTargetPosition(UnityEngine.Vector3 position)
	{
		// Through getDirect this advances the counter of any direct point at position, so calling
		// it changes state.
		ElevatorDirectData direct = this.getDirect(position);
		UnityEngine.Vector3 targetPosition = position;
		if (direct != null)
		{
			if (direct.directType != ElevatorDirect.pass)
			{
				this.saveDirect = direct;
			}
		}
		// Reading saveDirect needs a non-pass entry to have been found already, so the start
		// position must have a direct point whose first entry is not pass.
		if (this.saveDirect.directType == ElevatorDirect.up)
		{
			targetPosition.y = targetPosition.y + 0.8f;
			this.moveStep = new UnityEngine.Vector3(0, this.elevatorSpeed, 0);
		}
		else
		{
			if (this.saveDirect.directType == ElevatorDirect.down)
			{
				targetPosition.y = targetPosition.y - 0.8f;
				this.moveStep = new UnityEngine.Vector3(0, -this.elevatorSpeed, 0);
			}
			else
			{
				if (this.saveDirect.directType == ElevatorDirect.forword)
				{
					targetPosition.x = targetPosition.x + 0.8f;
					this.moveStep = new UnityEngine.Vector3(this.elevatorSpeed, 0, 0);
				}
				else
				{
					if (this.saveDirect.directType == ElevatorDirect.back)
					{
						targetPosition.x = targetPosition.x - 0.8f;
						this.moveStep = new UnityEngine.Vector3(-this.elevatorSpeed, 0, 0);
					}
					else
					{
						// For example, position (2, 0, 1) with saveDirect left gives target (2, 0,
						// 1.8) and moveStep (0, 0, elevatorSpeed).
						if (this.saveDirect.directType == ElevatorDirect.left)
						{
							targetPosition.z = targetPosition.z + 0.8f;
							this.moveStep = new UnityEngine.Vector3(0, 0, this.elevatorSpeed);
						}
						else
						{
							if (this.saveDirect.directType == ElevatorDirect.right)
							{
								targetPosition.z = targetPosition.z - 0.8f;
								this.moveStep = new UnityEngine.Vector3(0, 0, -this.elevatorSpeed);
							}
						}
					}
				}
			}
		}
		// For spot, or any type not listed, neither targetPosition nor moveStep changes, and the
		// equal result tells callers the ride has stopped.
		return targetPosition;
	}
	
	public virtual ElevatorDirectData getDirect(UnityEngine.Vector3 position)
	{
		ElevatorDirectData nowDirectData = null;
		{
			System.Collections.IEnumerator pointEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.directPointList);
			while (pointEnumerator.MoveNext())
			{
				UnityEngine.Transform directPoint = ((UnityEngine.Transform)(Boo.Lang.Runtime.RuntimeServices.Coerce(pointEnumerator.Current, typeof(UnityEngine.Transform))));
				// Positions are matched at tenths on each axis, so a point 0.04 away still
				// matches; only the first matching direct point is used.
				if (UnityEngine.Mathf.RoundToInt(directPoint.position.x * 10) == UnityEngine.Mathf.RoundToInt(position.x * 10))
				{
					if (UnityEngine.Mathf.RoundToInt(directPoint.position.y * 10) == UnityEngine.Mathf.RoundToInt(position.y * 10))
					{
						if (UnityEngine.Mathf.RoundToInt(directPoint.position.z * 10) == UnityEngine.Mathf.RoundToInt(position.z * 10))
						{
							elevatorDirectController directController = (elevatorDirectController)directPoint.GetComponent("elevatorDirectController");
							ElevatorDirectData[] elevatorDirectDatas = directController.elevatorDirectDatas;
							// Entries are consumed in turn and wrap: a point holding [up, spot]
							// returns up, then spot, then up again.
							nowDirectData = elevatorDirectDatas[directController.count];
							directController.count = (directController.count + 1) % elevatorDirectDatas.Length;
							break;
						}
					}
				}
			}
		}
		// null means no direct point sits at position; findTargetPosition then keeps saveDirect.
		return nowDirectData;
	}
	
	public virtual void setSpotPositionList()
	{
		this.spotPositionList = new UnityScript.Lang.Array();
		// Spot entries over all direct points give the number of stops; the list grows to this
		// size including the start, so 3 spot entries mean the start plus two simulated stops.
		int spotCount = 0;
		UnityScript.Lang.Array directCountList = new UnityScript.Lang.Array();
		elevatorDirectController directController = null;
		{
			System.Collections.IEnumerator pointEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.directPointList);
			while (pointEnumerator.MoveNext())
			{
				UnityEngine.Transform directPoint = ((UnityEngine.Transform)(Boo.Lang.Runtime.RuntimeServices.Coerce(pointEnumerator.Current, typeof(UnityEngine.Transform))));
				// The start snapshot records 0 for each point, matching the counters before any
				// ride.
				directCountList.Add(0);
				directController = (elevatorDirectController)directPoint.GetComponent(typeof(elevatorDirectController));
				{
					ElevatorDirectData[] directDatas = directController.elevatorDirectDatas;
					for (int i = 0; i < directDatas.Length; ++i)
					{
						ElevatorDirectData elevatorDirectData = directDatas[i];
						if (elevatorDirectData.directType == ElevatorDirect.spot)
						{
							spotCount++;
						}
					}
				}
			}
		}
		System.Collections.Hashtable spotHash = new System.Collections.Hashtable();
		spotHash.Add("spotPosition", this.myTransform.position);
		spotHash.Add("directCountList", directCountList);
		this.spotPositionList.Add(spotHash);
		UnityEngine.Vector3 lastPosition = this.myTransform.position;
		UnityEngine.Vector3 nowPosition = lastPosition;
		while (this.spotPositionList.length < spotCount)
		{
			// Dry-runs one ride: findTargetPosition is applied until the position stops changing,
			// that is until a spot entry is read; each ride must end on one for this loop to
			// finish.
			do
			{
				lastPosition = nowPosition;
				nowPosition = this.findTargetPosition(lastPosition);
			}
			while (lastPosition != nowPosition);
			spotHash = new System.Collections.Hashtable();
			spotHash.Add("spotPosition", nowPosition);
			directCountList = new UnityScript.Lang.Array();
			{
				// Snapshot of every counter after the ride, in directPointList order, so
				// returnSavePoint can resume the route from this stop.
				System.Collections.IEnumerator countEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.directPointList);
				while (countEnumerator.MoveNext())
				{
					UnityEngine.Transform directPoint = ((UnityEngine.Transform)(Boo.Lang.Runtime.RuntimeServices.Coerce(countEnumerator.Current, typeof(UnityEngine.Transform))));
					directController = (elevatorDirectController)directPoint.GetComponent(typeof(elevatorDirectController));
					directCountList.Add(directController.count);
				}
			}
			spotHash.Add("directCountList", directCountList);
			this.spotPositionList.Add(spotHash);
		}
		{
			// The dry run advanced the live counters and saveDirect; counters go back to 0 so real
			// rides begin from the same state as entry 0.
			System.Collections.IEnumerator resetEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.directPointList);
			while (resetEnumerator.MoveNext())
			{
				UnityEngine.Transform directPoint = ((UnityEngine.Transform)(Boo.Lang.Runtime.RuntimeServices.Coerce(resetEnumerator.Current, typeof(UnityEngine.Transform))));
				directController = (elevatorDirectController)directPoint.GetComponent(typeof(elevatorDirectController));
				directController.count = 0;
			}
		}
	}
	
	public override System.Collections.Hashtable createSavePoint()
	{
		System.Collections.Hashtable savePoint = new System.Collections.Hashtable();
		// Only pointCount is stored; position and counters are rebuilt from spotPositionList when
		// restoring.
		savePoint.Add("pointCount", this.pointCount);
		return savePoint;
	}
	
	public override void returnSavePoint(System.Collections.Hashtable savePoint)
	{
		// Clears isActioning so the restored platform waits for a new touch; the saved pointCount
		// must be a valid index into spotPositionList.
		base.isActioning = false;
		this.pointCount = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(savePoint["pointCount"]);
		object spotInfoObject = this.spotPositionList[this.pointCount];
		System.Collections.Hashtable nowSpotInfo = ((System.Collections.Hashtable)(Boo.Lang.Runtime.RuntimeServices.Coerce(spotInfoObject, typeof(System.Collections.Hashtable))));
		UnityEngine.Vector3 nowSpotPosition = ((UnityEngine.Vector3)(nowSpotInfo["spotPosition"]));
		object directCountObject = nowSpotInfo["directCountList"];
		UnityScript.Lang.Array nowDirectCountList = ((UnityScript.Lang.Array)(Boo.Lang.Runtime.RuntimeServices.Coerce(directCountObject, typeof(UnityScript.Lang.Array))));
		// Moves to the stop and sets targetPosition equal, so the next ride's first Update picks a
		// fresh leg from here.
		this.myTransform.position = nowSpotPosition;
		this.targetPosition = this.myTransform.position;
		{
			int index = 0;
			while (index < nowDirectCountList.length)
			{
				// directCountList and directPointList share ordering, so index k restores the
				// counter of the k-th sibling.
				object directPointObject = this.directPointList[index];
				UnityEngine.Transform directPoint = ((UnityEngine.Transform)(Boo.Lang.Runtime.RuntimeServices.Coerce(directPointObject, typeof(UnityEngine.Transform))));
				elevatorDirectController directController = (elevatorDirectController)directPoint.GetComponent(typeof(elevatorDirectController));
				directController.count = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(nowDirectCountList[index]);
				index = index + 1;
			}
		}
	}
	
	public virtual void callTouchingAction()
	{
		UnityEngine.RaycastHit[] allHits = null;
		// The ray starts 0.05 above the platform origin and reaches 0.1 down, so it hits colliders
		// within 0.05 above or below that point.
		allHits = UnityEngine.Physics.RaycastAll(new UnityEngine.Vector3(this.myTransform.position.x, this.myTransform.position.y + 0.05f, this.myTransform.position.z), new UnityEngine.Vector3(0, -1, 0), 0.1f);
		{
			UnityEngine.RaycastHit[] hits = allHits;
			for (int i = 0; i < hits.Length; ++i)
			{
				UnityEngine.RaycastHit hit = hits[i];
				baseObject baseObjectController = (baseObject)hit.collider.GetComponent(typeof(baseObject));
				if (baseObjectController)
				{
					// Called on each moving frame, so touched objects get doTouchingAction
					// repeatedly; FlyCloudController, for one, only restarts its animation once it
					// has stopped playing.
					baseObjectController.doTouchingAction(this.myTransform);
				}
			}
		}
	}
}
