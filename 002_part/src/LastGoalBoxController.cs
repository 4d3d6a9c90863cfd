/*
 * Unlocking this goal box spawns a star on the score display at the box's screen position and
 * starts fading a material's alpha upward each frame in Update. Once the alpha reaches 1, it
 * destroys colored jelly children, hides gray ones and resets the alpha. createSavePoint records
 * each child's position and active flag and caches the children in jellyList. returnSavePoint
 * replays that list, so createSavePoint must run first.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class LastGoalBoxController : GoalBoxController {

	public Material colorMaterial;
	private Array jellyList;
	
	// Use this for initialization
	public override void Start () {
	
	}

	public override void unlockGoalBox(){
		isActioning = true;
		GameController gameController = (GameController)transform.root.GetComponent(typeof(GameController));
		var uiController = gameController.uiController;
		var scoreDisplayController = uiController.getScoreDisplayController();
		// Converts the box's world position to screen pixels so the star appears over the box in
		// the UI.
		var screenPos = Camera.main.WorldToScreenPoint(transform.position);
		scoreDisplayController.createStar(new Vector2(screenPos.x, screenPos.y));
	}
	
	public override void onActiveInEnd(){
	
	}
	
	public override void Update () {
		if(System.Convert.ToBoolean(isActioning)){
			Color colorCopy = colorMaterial.GetColor("_Color");
			// Adds 0.02 per frame, so a fade from 0 reaches 1 after about 50 frames.
			colorCopy.a += 0.02f;
			colorMaterial.SetColor("_Color",colorCopy);
			if(colorCopy.a >= 1){
				foreach(Transform jelly in transform){
					if(jelly.name == "colorJelly"){
						stoneController jellyController = (stoneController)jelly.GetComponent(typeof(stoneController));
						jellyController.playDestory();
					}else if(jelly.name == "grayJelly"){
						jelly.gameObject.SetActiveRecursively(false);
					}
				}
				// Resetting the alpha to 0 makes the next unlock start its fade from transparent.
				colorCopy.a = 0;
				colorMaterial.SetColor("_Color",colorCopy);
				isActioning = false;
			}
		}
	}

	public override void doTouchedAction(Transform _pushTransform){
	
	}
	
	//場景rebuild函數
	public override Hashtable createSavePoint(){
		// The cached list pairs each child with its table by index, and returnSavePoint needs it.
		this.jellyList = new Array();
		foreach(Transform obj in transform){
			jellyList.Add(obj);
		}
		
		Array jellySavePointList = new Array();  //果凍塊的資訊
		foreach(Transform jellyObj in jellyList){
			Hashtable jellyTable = new Hashtable();
			jellyTable.Add("position",jellyObj.position);
			jellyTable.Add("active",jellyObj.gameObject.active);
			jellySavePointList.Add(jellyTable);
		}
		
		Hashtable savePoint = new Hashtable();
		savePoint.Add("jellySavePointList",jellySavePointList);
		
		return savePoint;
	}
	
	//場景rebuild函數
	public override void returnSavePoint(Hashtable savePoint){
	
		int i = 0;
		Hashtable jellyTable = null;
		Array jellySavePointList = (Array)savePoint["jellySavePointList"]; //果凍塊的資訊
		
		foreach(Transform jellyObj in jellyList.ToBuiltin(typeof(Transform))){
			// Relies on jellyList keeping the same order in which the tables were saved.
			jellyTable = (Hashtable)jellySavePointList[i];
			i++;
			// A destroyed Transform evaluates as false under Unity's object comparison, so this
			// branch handles jellies removed by playDestory.
			if(!jellyObj){   //原本消掉的石頭再生成回來
				GameObject jelly = (GameObject)Instantiate(Resources.Load("prefab/jelly/colorJelly",typeof(GameObject)),(Vector3)jellyTable["position"],Quaternion.identity);
				jelly.transform.parent = transform;
				jelly.name = "colorJelly";
				// Stores the new instance so a later restore finds a live object here.
				jellyList[i - 1] = jelly.transform;
			}else{
				jellyObj.gameObject.SetActiveRecursively((bool)jellyTable["active"]);
			}
		}
		
		
	}
}
