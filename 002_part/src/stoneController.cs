/*
 * Moves a pushable stone on a grid of 0.8-unit cells, one cell per push, then lets it fall while
 * nothing below holds it. doAction picks a target from the nimaoSet object's facing through
 * findTargetPosition, checkMove and checkDown. Update then steps toward that target each frame,
 * horizontally first and then down, before actionEnd settles it. doDownAction starts the same fall
 * when the support beneath goes away, and playDestory removes the stone, lets a stone above drop
 * and spawns drop items.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class stoneController : baseObject
{
	/// <summary>
	/// When false, actionEnd removes the stop marker as soon as a move finishes.
	/// </summary>
	public bool canDestory;
	/// <summary>
	/// A drop type above zero makes playDestory spawn that drop item; the paired int is handed to
	/// the item's DropItemController as dropItemType2.
	/// </summary>
	public DropItemType dropItem1_type1;
	public int dropItem1_type2;
	
	public DropItemType dropItem2_type1;
	public int dropItem2_type2;
	public GameObject explode;
	public GameObject hitExplodePre;
	/// <summary>
	/// Prefab for the marker left at the cell the stone moves from or falls into; nimaoStopObj
	/// holds the live instance so later steps can destroy it.
	/// </summary>
	public GameObject nimaoStopPre;
	public AudioClip moveAudio;
	
	private GameObject nimaoObject;
	
	/// <summary>
	/// Facing of nimaoSet at push time; only 0, 90, 180 and 270 select a direction.
	/// </summary>
	private int nimaoAngle;
	
	private bool canMove;
	
	private Vector3 targetPosition;
	
	private Transform myTransform;
	
	private Animation myAnimation;
	
	private bool haveUpBox;
	
	private GameObject upBoxObj;
	
	/// <summary>
	/// Objects stacked above the stone, filled recursively by findUpBox(Vector3), moved along
	/// during a fall and cleared by actionEnd.
	/// </summary>
	private UnityScript.Lang.Array upBoxObjList;
	
	private bool isDown;
	
	private GameObject nimaoStopObj;
	
	[HideInInspector]
	public bool isWaitingForDestory;
	
	[HideInInspector]
	public bool beCatched;
	
	[HideInInspector]
	public int starDelay;
	
	private float stoneMoveSpeed;
	
	private Transform boxList;
	
	private GameController gc;

	private MouseController mouseController;
	
	public stoneController()
	{
		// Per-frame step; a 0.8 cell takes 8 frames, and the 0.1 step matches the tenth-of-a-unit
		// comparison in Update.
		stoneMoveSpeed = 0.1f;
	}
	
	public virtual void Start()
	{
		isActioning = false;
		isDown = false;
		isWaitingForDestory = false;
		canMove = true;
		beCatched = false;
		nimaoObject = GameObject.Find("nimaoSet");
		myTransform = transform;
		myAnimation = GetComponent<Animation>();
		upBoxObjList = new UnityScript.Lang.Array();
		gc = (GameController)transform.root.GetComponent(typeof(GameController));
		GameObject mouseControllerObj = GameObject.Find("MouseController(Clone)");

		if(mouseControllerObj)
			mouseController = (MouseController)mouseControllerObj.GetComponent(typeof(MouseController));
	}
	
	public virtual void Update()
	{
		if(RuntimeServices.ToBool(isActioning))
		{
			if(!beCatched)
			{
				Vector3 moveStep = new Vector3();
				// Coordinates are compared at tenth-unit precision, so float drift from repeated
				// 0.1 steps still matches, e.g. 1.5999 and 1.6 both round to 16.
				if(Mathf.RoundToInt(targetPosition.x * 10) == Mathf.RoundToInt(myTransform.position.x * 10))
				{
					if(Mathf.RoundToInt(targetPosition.z * 10) == Mathf.RoundToInt(myTransform.position.z * 10))
					{
						// Horizontal travel finishes first; only once x and z match does the stone
						// descend until y matches too, and then actionEnd runs.
						if(Mathf.RoundToInt(targetPosition.y * 10) != Mathf.RoundToInt(myTransform.position.y * 10))
						{
							moveStep = new Vector3(0,-stoneMoveSpeed,0);
							myTransform.Translate(moveStep);
							// A target below -5 lies past the lowest cell findTargetPosition and
							// doDownAction search, so the marker is removed while the stone is
							// still falling.
							if(targetPosition.y < -5)
							{
								if(nimaoStopObj)
								{
									Destroy(nimaoStopObj);
								}
							}
							
							foreach(GameObject temObject in upBoxObjList)
							{
								if(temObject)
								{
									temObject.transform.Translate(moveStep);
								}
							}
							
							// The single box found above at push time is told to fall on the first
							// descending frame, and haveUpBox is cleared so this happens once.
							if(haveUpBox)
							{
								baseObject temBoxObject = (baseObject)upBoxObj.GetComponent(typeof(baseObject));
								temBoxObject.doDownAction();
								haveUpBox = false;
							}
						}
						else
						{
							actionEnd();
						}
					}
					else
					{
						if(nimaoAngle == 0)
						{
							moveStep = new Vector3(0,0,stoneMoveSpeed);
						}
						else if(nimaoAngle == 90)
						{
							moveStep = new Vector3(stoneMoveSpeed,0,0);
						}
						else if(nimaoAngle == 180)
						{
							moveStep = new Vector3(0,0,-stoneMoveSpeed);
						}
						else if(nimaoAngle == 270)
						{
							moveStep = new Vector3(-stoneMoveSpeed,0,0);
						}
						
						myTransform.Translate(moveStep);
						callTouchingAction();
					}
				}
				else
				{
					if(nimaoAngle == 0)
					{
						moveStep = new Vector3(0,0,stoneMoveSpeed);
					}
					else if(nimaoAngle == 90)
					{
						moveStep = new Vector3(stoneMoveSpeed,0,0);
					}
					else if(nimaoAngle == 180)
					{
						moveStep = new Vector3(0,0,-stoneMoveSpeed);
					}
					else if(nimaoAngle == 270)
					{
						moveStep = new Vector3(-stoneMoveSpeed,0,0);
					}
					
					myTransform.Translate(moveStep);
					callTouchingAction();
				}
			}
		}
		else
		{
			// A blocked push sets canMove false in doAction; the next idle frame plays the refusal
			// animation once and resets the flag.
			if(!canMove)
			{
				myAnimation.Play("cantMove");
				canMove = true;
			}
		}
	}
	
	public override void doDownAction()
	{
		// Starts a fall of at least one cell from the current position; the marker goes into the
		// cell below.
		targetPosition = myTransform.position;
		targetPosition.y = targetPosition.y - 0.8f;
		isActioning = true;
		isDown = true;
		nimaoStopObj = (GameObject)GameObject.Instantiate(nimaoStopPre,new Vector3(myTransform.position.x,myTransform.position.y - 0.8f,myTransform.position.z),myTransform.rotation);
		nimaoStopObj.transform.parent = myTransform.root;
		
		// Extends the fall cell by cell while checkDown allows it; from y 0.4 with nothing
		// beneath, the target ends at -5.2, the first value not above -5.
		while(targetPosition.y > -5)
		{
			if(checkDown(targetPosition))
			{
				targetPosition.y = targetPosition.y - 0.8f;
			}
			else
			{
				break;
			}
		}
		
		upBoxObjList = new UnityScript.Lang.Array();
		findUpBox(myTransform.position);
		canMove = true;
	}
	
	public override void doAction()
	{
		if(!RuntimeServices.ToBool(isActioning))
		{
			myAnimation.Stop();
			if(hitExplodePre){
				GameObject expPreObj = (GameObject)GameObject.Instantiate(hitExplodePre,myTransform.position,myTransform.rotation);
				expPreObj.transform.parent = this.gc.objs.transform;
			}
			targetPosition = myTransform.position;
			// Rounding before the modulo folds values just under a full turn to 0, e.g. 359.7
			// rounds to 360 and becomes 0.
			nimaoAngle = Mathf.RoundToInt(nimaoObject.transform.rotation.eulerAngles.y) % 360;
			targetPosition = findTargetPosition(myTransform.position,nimaoAngle);
			// An unchanged target means the push was refused, so no move starts and Update plays
			// cantMove on the next frame.
			if(targetPosition != myTransform.position)
			{
				isActioning = true;
				findUpBox();
				canMove = true;
				nimaoStopObj = (GameObject)GameObject.Instantiate(nimaoStopPre,myTransform.position,myTransform.rotation);
				nimaoStopObj.transform.parent = myTransform.root;
				if(moveAudio){
					if(SaveLoadController.getSoundSetting()){GetComponent<AudioSource>().PlayOneShot(moveAudio);}
				}
				if(nimaoAngle == 0)
				{
					myAnimation.Play("right");
				}
				else if(nimaoAngle == 90)
				{
					myAnimation.Play("back");
				}
				else if(nimaoAngle == 180)
				{
					myAnimation.Play("left");
				}
				else if(nimaoAngle == 270)
				{
					myAnimation.Play("forward");
				}
			}
			else
			{
				canMove = false;
			}
		}
	}
	
	/// <summary>
	/// Returns one cell beyond oldPosition in the given direction, lowered while checkDown allows,
	/// or oldPosition unchanged when checkMove refuses; sets isDown when a fall is included.
	/// </summary>
	public virtual Vector3 findTargetPosition(Vector3 oldPosition,int angle)
	{
		Vector3 newPosition = oldPosition;
		if(checkMove(oldPosition,angle))
		{
			if(angle == 0)
			{
				newPosition.z = newPosition.z + 0.8f;
			}
			else if(angle == 90)
			{
				newPosition.x = newPosition.x + 0.8f;
			}
			else if(angle == 180)
			{
				newPosition.z = newPosition.z - 0.8f;
			}
			else if(angle == 270)
			{
				newPosition.x = newPosition.x - 0.8f;
			}
			
			while(newPosition.y > -5)
			{
				if(checkDown(newPosition))
				{
					isDown = true;
					newPosition.y = newPosition.y - 0.8f;
				}
				else
				{
					break;
				}
			}
		}
		return newPosition;
	}
	
	/// <summary>
	/// Records a Box-tagged object directly above within one cell; with several hits the last one
	/// wins.
	/// </summary>
	public virtual void findUpBox()
	{
		RaycastHit[] hits = null;
		hits = Physics.RaycastAll(myTransform.position,Vector3.up,0.8f);
		foreach(RaycastHit uah in hits)
		{
			if((uah.collider.gameObject).CompareTag("Box"))
			{
				upBoxObj = uah.collider.gameObject;
				haveUpBox = true;
			}
		}
	}
	
	/// <summary>
	/// Walks up the stack: each Box-tagged object with a baseObject is appended and then searched
	/// above in turn.
	/// </summary>
	public virtual void findUpBox(Vector3 position)
	{
		RaycastHit[] hits = null;
		hits = Physics.RaycastAll(position,Vector3.up,0.8f);
		foreach(RaycastHit uah in hits)
		{
			if((uah.collider.gameObject).CompareTag("Box"))
			{
				baseObject tempObj = uah.collider.gameObject.GetComponent(typeof(baseObject)) as baseObject;
				if(tempObj)
				{
					upBoxObjList.Add(uah.collider.gameObject);
					findUpBox(uah.collider.transform.position);
				}
			}
		}
	}
	
	/// <summary>
	/// Refuses when a stone-hitable object lies within one cell in the push direction, then
	/// inspects what is under the destination cell.
	/// </summary>
	public virtual bool checkMove(Vector3 position,int angle)
	{
		RaycastHit[] hits = null;
		if(angle == 0)
		{
			hits = Physics.RaycastAll(position,Vector3.forward,0.8f);
		}
		else if(angle == 90)
		{
			hits = Physics.RaycastAll(position,Vector3.right,0.8f);
		}
		else if(angle == 180)
		{
			hits = Physics.RaycastAll(position,Vector3.back,0.8f);
		}
		else if(angle == 270)
		{
			hits = Physics.RaycastAll(position,Vector3.left,0.8f);
		}
		foreach(RaycastHit ah in hits)
		{
			baseObject tempObj = ah.collider.gameObject.GetComponent("baseObject") as baseObject;
			if(tempObj.isStoneHitable)
			{
				return false;
			}
		}
		
		Vector3 tempPosition = position;
		if(angle == 0)
		{
			tempPosition.z = tempPosition.z + 0.8f;
		}
		else if(angle == 90)
		{
			tempPosition.x = tempPosition.x + 0.8f;
		}
		else if(angle == 180)
		{
			tempPosition.z = tempPosition.z - 0.8f;
		}
		else if(angle == 270)
		{
			tempPosition.x = tempPosition.x - 0.8f;
		}
		// Under the destination, a goalBox refuses the move, a canStoneOver object allows it,
		// anything else refuses, and nothing at all allows it so the stone can fall.
		hits = Physics.RaycastAll(tempPosition,Vector3.down,0.5f);
		bool goalBoxBelow = false;
		bool stoneOverBelow = false;
		foreach(RaycastHit ah in hits)
		{
			baseObject tempObj = ah.collider.gameObject.GetComponent("baseObject") as baseObject;
			if(tempObj && tempObj.canStoneOver)
			{
				stoneOverBelow = true;
			}
			if((ah.collider.gameObject).name == "goalBox")
			{
				goalBoxBelow = true;
			}
		}
		if(goalBoxBelow)
		{
			return false;
		}
		else if(stoneOverBelow)
		{
			return true;
		}
		else
		{
			if(hits.Length > 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}
	
	/// <summary>
	/// Returns true when nothing within half a cell beneath blocks a fall; a stone blocks unless
	/// flagged isWaitingForDestory, and any other object blocks when isStoneHitable.
	/// </summary>
	public virtual bool checkDown(Vector3 nowPosition)
	{
		RaycastHit[] hits = null;
		hits = Physics.RaycastAll(nowPosition,Vector3.down,0.5f);
		foreach(RaycastHit ah in hits)
		{
			stoneController tempStone = ah.collider.gameObject.GetComponent(typeof(stoneController)) as stoneController;
			if(tempStone)
			{
				if(!tempStone.isWaitingForDestory)
				{
					return false;
				}
			}
			else
			{
				baseObject tempObj = ah.collider.gameObject.GetComponent("baseObject") as baseObject;
				if(tempObj.isStoneHitable)
				{
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Called on stones carried in another stone's stack when that stone's move ends; removes them
	/// below y -4 or plays their landing animation.
	/// </summary>
	public virtual void noDownStoneDropActionEnd()
	{
		if(myTransform.position.y < -4)
		{
			Destroy(gameObject);
		}
		myAnimation.Play("drop");
	}
	
	/// <summary>
	/// Finishes a move: clears the movement flags, notifies objects beneath, removes the stone if
	/// it ended below y -4, and lets stacked stones and a box above settle.
	/// </summary>
	public virtual void actionEnd()
	{
		isActioning = false;
		beCatched = false;
		callTouchedAction();
		if(myTransform.position.y < -4)
		{
			Destroy(gameObject);
			if(nimaoStopObj)
			{
				Destroy(nimaoStopObj);
			}
		}
		
		if(!canDestory)
		{
			if(nimaoStopObj)
			{
				Destroy(nimaoStopObj);
			}
		}
		
		foreach(GameObject temObject in upBoxObjList)
		{
			if(temObject)
			{
				stoneController tempStone = (stoneController)temObject.GetComponent(typeof(stoneController));
				
				if(tempStone)
				{
					tempStone.noDownStoneDropActionEnd();
				}
			}
		}
		
		if(haveUpBox)
		{
			baseObject temBoxObject = (baseObject)upBoxObj.GetComponent(typeof(baseObject));
			temBoxObject.doDownAction();
			haveUpBox = false;
		}
		upBoxObjList.Clear();
		if(isDown)
		{
			myAnimation.Play("drop");
			isDown = false;
		}
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, so the transform stays valid for findUpBox and
	/// the screen-position lookups that follow.
	/// </summary>
	public virtual void playDestory()
	{
		GameObject explodeObject = (GameObject)GameObject.Instantiate(explode,myTransform.position,myTransform.rotation);
		explodeObject.transform.parent = myTransform.root;
		if(nimaoStopObj)
		{
			Destroy(nimaoStopObj);
		}
		Destroy(gameObject);
		findUpBox();
		if(haveUpBox)
		{
			stoneController tempStone = (stoneController)upBoxObj.GetComponent(typeof(stoneController));
			if(tempStone)
			{
				// A stone above that is not itself being destroyed falls into the freed cell.
				if(!tempStone.isWaitingForDestory)
				{
					tempStone.doDownAction();
					haveUpBox = false;
				}
			}
		}
		if(dropItem1_type1 > 0)
		{
			GameObject tempObj = ((GameObject)GameObject.Instantiate(Resources.Load("prefab/dropItem/"+SaveLoadController.getDropItemNameByDropItemType(dropItem1_type1),typeof(GameObject))));
			Rect tempRect = tempObj.GetComponent<GUITexture>().pixelInset;
			tempObj.transform.parent = gc.objs.transform;
			Vector3 tempPos = Camera.main.WorldToScreenPoint(myTransform.position);
			// Centres the item's pixel inset on the stone's screen position; a 64 by 64 inset at
			// screen point (400, 300) gives (368, 268).
			tempPos.x = (tempPos.x - tempRect.width/2);
			tempPos.y = (tempPos.y - tempRect.height/2);
			tempObj.GetComponent<GUITexture>().pixelInset = new Rect(tempPos.x,tempObj.GetComponent<GUITexture>().pixelInset.y,tempObj.GetComponent<GUITexture>().pixelInset.width,tempObj.GetComponent<GUITexture>().pixelInset.height);
			tempObj.GetComponent<GUITexture>().pixelInset = new Rect(tempObj.GetComponent<GUITexture>().pixelInset.x,tempPos.y,tempObj.GetComponent<GUITexture>().pixelInset.width,tempObj.GetComponent<GUITexture>().pixelInset.height);
			DropItemController tempDrop = (DropItemController)(tempObj.GetComponent(typeof(DropItemController)));
			tempDrop.starDelay = starDelay;
			tempDrop.dropItemType2 = dropItem1_type2;
			
			gc.uiController.disableButton();
		}
		if(dropItem2_type1 > 0)
		{
			GameObject tempObj2 = ((GameObject)GameObject.Instantiate(Resources.Load("prefab/dropItem/"+SaveLoadController.getDropItemNameByDropItemType(dropItem2_type1),typeof(GameObject))));
			Rect tempRect2 = tempObj2.GetComponent<GUITexture>().pixelInset;
			tempObj2.transform.parent = gc.objs.transform;
			Vector3 tempPos2 = Camera.main.WorldToScreenPoint(myTransform.position);
			tempPos2.x = (tempPos2.x - tempRect2.width/2);
			tempPos2.y = (tempPos2.y - tempRect2.height/2);
			tempObj2.GetComponent<GUITexture>().pixelInset = new Rect(tempPos2.x,tempObj2.GetComponent<GUITexture>().pixelInset.y,tempObj2.GetComponent<GUITexture>().pixelInset.width,tempObj2.GetComponent<GUITexture>().pixelInset.height);
			tempObj2.GetComponent<GUITexture>().pixelInset = new Rect(tempObj2.GetComponent<GUITexture>().pixelInset.x,tempPos2.y,tempObj2.GetComponent<GUITexture>().pixelInset.width,tempObj2.GetComponent<GUITexture>().pixelInset.height);
			DropItemController tempDrop2 = (DropItemController)(tempObj2.GetComponent(typeof(DropItemController)));
			tempDrop2.dropItemType2 = dropItem2_type2;
		}
	}
	
	public virtual void clearStopObj()
	{
		if(nimaoStopObj)
		{
			Destroy(nimaoStopObj);
		}
	}
	
	public virtual void doPush()
	{
		myAnimation.Play("push");
	}
	
	/// <summary>
	/// Passes this stone's transform to each baseObject within half a cell beneath; runs once when
	/// a move ends, while callTouchingAction runs every sliding frame.
	/// </summary>
	public virtual void callTouchedAction()
	{
		RaycastHit[] hits = null;
		hits = Physics.RaycastAll(myTransform.position,Vector3.down,0.5f);
		foreach(RaycastHit ah in hits)
		{
			baseObject tempObj = ah.collider.GetComponent(typeof(baseObject)) as baseObject;
			if(tempObj)
			{
				tempObj.doTouchedAction(myTransform);
			}
		}
	}
	
	public virtual void callTouchingAction()
	{
		RaycastHit[] hits = null;
		hits = Physics.RaycastAll(myTransform.position,Vector3.down,0.5f);
		foreach(RaycastHit ah in hits)
		{
			baseObject tempObj = ah.collider.GetComponent(typeof(baseObject)) as baseObject;
			if(tempObj)
			{
				tempObj.doTouchingAction(myTransform);
			}
		}
	}
	
	/// <summary>
	/// Stores name, objectTag and position, plus the first drop type only when one is set;
	/// returnSavePoint reads back just the position.
	/// </summary>
	public override Hashtable createSavePoint()
	{
		Hashtable returnPoint = new Hashtable();
		returnPoint.Add("name",this.gameObject.name);
		returnPoint.Add("tag",this.objectTag);
		returnPoint.Add("position",this.transform.position);
		if(dropItem1_type1>0)
		returnPoint.Add("dropObject",dropItem1_type1);
		return returnPoint;
	}
	
	public override void returnSavePoint(Hashtable savePoint)
	{
		isActioning = false;
		myTransform.position = (Vector3)savePoint["position"];
	}
	
	public virtual void OnDrawGizmos()
	{
	}
}
