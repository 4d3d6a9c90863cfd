/*
 * Drives the player character on a grid of 0.8-unit tiles. Update dispatches on nimaoStatus:
 * normal walks, turns and attacks, onElevator only turns and attacks, gameOver fades the
 * materials, and fadein does nothing until fadeinEnd. At rest the character reads input, turns in
 * fixed steps until it faces the chosen way, then picks the next tile with checkMove and
 * checkGround and walks to it. Short raycasts against baseObject components find obstacles,
 * walkable ground, things to hit and tiles stood on or crossed.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;

[Serializable]
public class nimaoMoveController : MonoBehaviour {
	public GameObject attackLight;
	public GameObject inCloudPre;
	public GameObject nimaoObj;
	public NimaoChangeItemController nimaoChangeItemController;

	/// <summary>
	/// Set to fadein by Start; nothing in this class sets onElevator, and fadeinEnd or
	/// doEndElevator return it to normal.
	/// </summary>
	[HideInInspector]
	public NimaoStatus nimaoStatus;
	[HideInInspector]
	public GameObject blockedObj;

	private GameController gc;
	private baseController control;
	/// <summary>
	/// Forward step per frame; a 0.8 tile takes 20 frames.
	/// </summary>
	private float nimaoSpeed;
	private float nimaoIceSpeed = 0.08f;
	/// <summary>
	/// Degrees per frame when turning: a quarter turn takes 5 frames, and a half turn uses twice
	/// this and also takes 5.
	/// </summary>
	private int nimaoRotateSpeed;
	/// <summary>
	/// Signed yaw step chosen by the turn tables; 0 means already facing the pressed way, which
	/// doNormal requires before picking a new tile.
	/// </summary>
	private int rotateAngle;
	private int targetAngle;
	/// <summary>
	/// Tile being walked to; the character counts as at rest when its x and z match this to the
	/// hundredth.
	/// </summary>
	private Vector3 targetPosition;
	private int actionDelay;
	private GameObject elevator;
	private Transform myTransform;
	private GameObject attackLightObj;
	/// <summary>
	/// First material of each renderer below the root, collected once in Start for the game-over
	/// shader swap and fade.
	/// </summary>
	private List<Material> materialList;
	private bool isFadeout;

	public nimaoMoveController () {
		nimaoSpeed = 0.04f;
		nimaoRotateSpeed = 18;
	}
	
	public virtual void  Start () {
		myTransform = transform;
		// Starting with the target at the current spot makes the first doNormal see the character
		// at rest.
		targetPosition = myTransform.position;
		rotateAngle = 0;
		actionDelay = 0;
		targetAngle = ((int)(myTransform.rotation.eulerAngles.y));
		nimaoStatus = NimaoStatus.fadein;
		gc = (GameController)(transform.root.GetComponent(typeof(GameController)));
		control = gc.getGameControl();
		materialList = new List<Material>();
		setMaterialList(myTransform);
	}
	
	/// <summary>
	/// Coroutine, run through StartCoroutine. After 0.1 s it activates the whole hierarchy, waits
	/// 0.01 s, then lifts the model and the change item 0.8 up, plays nimaoFadein and spawns the
	/// cloud effect 0.4 below the root under gc.objs; that last part uses myTransform and gc, which
	/// Start sets.
	/// </summary>
	public virtual IEnumerator  playOpenAnime () {
		yield return new WaitForSeconds(0.1f);
		gameObject.SetActiveRecursively(true);
		yield return new WaitForSeconds(0.01f);
		Vector3 nimaoPosition = nimaoObj.transform.position;
		nimaoPosition.y = nimaoPosition.y + 0.8f;
		nimaoObj.transform.position = nimaoPosition;
		Vector3 itemPosition = nimaoChangeItemController.transform.position;
		itemPosition.y = itemPosition.y + 0.8f;
		nimaoChangeItemController.transform.position = itemPosition;
		GetComponent<Animation>().Play("nimaoFadein");
		GameObject obj = (GameObject)Instantiate(inCloudPre,new Vector3(myTransform.position.x,myTransform.position.y - 0.4f,myTransform.position.z),Quaternion.identity);
		obj.transform.parent = gc.objs.transform;
	}
	
	/// <summary>
	/// Within this class only this and doEndElevator set normal; until then Update ignores input.
	/// </summary>
	public virtual void  fadeinEnd () {
		nimaoStatus = NimaoStatus.normal;
	}
	
	public virtual void  Update () {
		if (nimaoStatus == NimaoStatus.normal) this.doNormal(); else if (nimaoStatus == NimaoStatus.onElevator) this.doElevator(); else if (nimaoStatus == NimaoStatus.gameOver) this.doGameOver();
	}
	
	/// <summary>
	/// Switches every collected material to Unlit/Subshader, whose _TintColor alpha doGameOver then
	/// lowers once setFadeout is called.
	/// </summary>
	public virtual void  changeToGameover () {
		nimaoChangeItemController.stopAnimation();
		nimaoStatus = NimaoStatus.gameOver;
		GetComponent<Animation>().Play("nimaoFadeout");
		foreach (var mate in materialList)
		{
			mate.shader = Shader.Find("Unlit/Subshader");
		}
	}
	
	public virtual void  doGameOver () {
		if (isFadeout)
		{
			foreach (var mate in materialList)
			{
				var color = mate.GetColor("_TintColor");
				// From an alpha of 1, 0.02 per frame reaches 0 in 50 frames.
				color.a-=0.02f;
				mate.SetColor("_TintColor",color);
			}
		}
	}
	
	public virtual void  doEndElevator () {
		nimaoStatus = NimaoStatus.normal;
		// Resetting the target to the current spot stops doNormal walking back to the tile held
		// before the elevator.
		targetPosition = myTransform.position;
	}
	
	public virtual void  playAnimation (string animation) {
		nimaoChangeItemController.playAnimation(animation);
		nimaoObj.GetComponent<Animation>().Play(animation);
	}
	
	public virtual void  doElevator () {
		int moveV = 0;//1前後，-1後退
		int moveH = 0;//1往左，-1往右
		// Left and right win over up and down: moveH is read only when neither is pressed.
		moveV = control.isMoveLeft() ? 1 : (control.isMoveRight() ? -1 : 0);
		if (moveV == 0) moveH = control.isMoveUp() ? 1 : (control.isMoveDown() ? -1 : 0);
		// Rounding then % 360 turns a yaw of 359.6 into 0. Mid-turn the yaw is none of the four
		// table values, so rotateAngle and targetAngle keep what was last set and the turn goes on
		// even if input is released.
		int nowAngle = Mathf.RoundToInt(myTransform.rotation.eulerAngles.y) % 360;
		if (moveV != 0 || moveH != 0)
		{
			if(!nimaoObj.GetComponent<Animation>().IsPlaying("attack")) playAnimation("move");
		}
		else
		{
			if(!nimaoObj.GetComponent<Animation>().IsPlaying("attack")) playAnimation("stop");
		}	
		// The tables map facing and input to a target and a signed step. Example: facing 0 with up
		// held gives moveH 1, step +18, target 90; yaws 18, 36, 54 and 72 match no row, so the
		// same step repeats until the yaw reaches 90.
		if (nowAngle == 0)
		{
			if (moveV == 1)
			{
				rotateAngle = 0;
				targetAngle = 0;
			}
			else if (moveV == -1)
			{
				rotateAngle = nimaoRotateSpeed * 2;
				targetAngle = 180;
			}
			else if (moveH == 1)
			{
				rotateAngle = nimaoRotateSpeed;
				targetAngle = 90;
			}
			else if (moveH == -1)
			{
				rotateAngle = -nimaoRotateSpeed;
				targetAngle = 270;
			}
		}
		else if (nowAngle == 90)
		{
			if (moveV == 1)
			{
				rotateAngle = -nimaoRotateSpeed;
				targetAngle = 0;
			}
			else if (moveV == -1)
			{
				rotateAngle = nimaoRotateSpeed;
				targetAngle = 180;
			}
			else if (moveH == 1)
			{
				rotateAngle = 0;
				targetAngle = 90;
			}
			else if (moveH == -1)
			{
				rotateAngle = nimaoRotateSpeed * 2;
				targetAngle = 270;
			}
		}
		else if (nowAngle == 180)
		{
			if (moveV == 1)
			{
				rotateAngle = nimaoRotateSpeed * 2;
				targetAngle = 0;
			}
			else if (moveV == -1)
			{
				rotateAngle = 0;
				targetAngle = 180;
			}
			else if (moveH == 1)
			{
				rotateAngle = -nimaoRotateSpeed;
				targetAngle = 90;
			}
			else if (moveH == -1)
			{
				rotateAngle = nimaoRotateSpeed;
				targetAngle = 270;
			}
		}
		else if (nowAngle == 270)
		{
			if (moveV == 1)
			{
				rotateAngle = nimaoRotateSpeed;
				targetAngle = 0;
			}
			else if (moveV == -1)
			{
				rotateAngle = -nimaoRotateSpeed;
				targetAngle = 180;
			}
			else if (moveH == 1)
			{
				rotateAngle = nimaoRotateSpeed * 2;
				targetAngle = 90;
			}
			else if (moveH == -1)
			{
				rotateAngle = 0;
				targetAngle = 270;
			}
		}
		if (nowAngle != targetAngle) myTransform.Rotate(Vector3.up,rotateAngle);
		// Unlike doNormal, no hit raycast follows an elevator attack.
		if (control.isAttack() && !nimaoObj.GetComponent<Animation>().IsPlaying("attack"))
		{
			playAnimation("attack");
			attackLightObj = (GameObject)Instantiate(attackLight, new Vector3(myTransform.position.x, myTransform.position.y - 0.2f, myTransform.position.z), myTransform.rotation);
			attackLightObj.transform.parent = myTransform;
		}
	}
	
	/// <summary>
	/// At rest it runs the touched actions, sets the animation, turns, and when already facing the
	/// input picks the next tile; away from the target it steps forward and runs push and touching
	/// actions; then it handles attacks and refreshes blockedObj.
	/// </summary>
	public virtual void  doNormal () {
		int moveV = 0;//1前後，-1後退
		Vector3 vectorV = new Vector3();
		RaycastHit[] hits = null;
		RaycastHit hit;
		int moveH = 0;//1往左，-1往右
		moveV = control.isMoveLeft() ? 1 : (control.isMoveRight() ? -1 : 0);
		if (moveV == 0) moveH = control.isMoveUp() ? 1 : (control.isMoveDown() ? -1 : 0);
		int nowAngle = Mathf.RoundToInt(myTransform.rotation.eulerAngles.y) % 360;
		// Only x and z are compared, in hundredths, so height changes and float drift under 0.005
		// do not matter.
		if ((Mathf.RoundToInt(targetPosition.x * 100) == Mathf.RoundToInt(myTransform.position.x * 100)) && (Mathf.RoundToInt(targetPosition.z * 100) == Mathf.RoundToInt(myTransform.position.z * 100)))
		{
			// Runs on every frame spent at rest, not once on arrival.
			callTouchedAction();
			if (moveV == 0 && moveH == 0)
			{
				if(!nimaoObj.GetComponent<Animation>().IsPlaying("attack")) playAnimation("stop");
			}
			else
			{
				if(!nimaoObj.GetComponent<Animation>().IsPlaying("attack")) playAnimation("move");
			}
			if (nowAngle == 0)
			{
				if (moveV == 1)
				{
					rotateAngle = 0;
					targetAngle = 0;
				}
				else if (moveV == -1)
				{
					rotateAngle = nimaoRotateSpeed * 2;
					targetAngle = 180;
				}
				else if (moveH == 1)
				{
					rotateAngle = nimaoRotateSpeed;
					targetAngle = 90;
				}
				else if (moveH == -1)
				{
					rotateAngle = -nimaoRotateSpeed;
					targetAngle = 270;
				}
			}
			else if (nowAngle == 90)
			{
				if (moveV == 1)
				{
					rotateAngle = -nimaoRotateSpeed;
					targetAngle = 0;
				}
				else if (moveV == -1)
				{
					rotateAngle = nimaoRotateSpeed;
					targetAngle = 180;
				}
				else if (moveH == 1)
				{
					rotateAngle = 0;
					targetAngle = 90;
				}
				else if (moveH == -1)
				{
					rotateAngle = nimaoRotateSpeed * 2;
					targetAngle = 270;
				}
			}
			else if (nowAngle == 180)
			{
				if (moveV == 1)
				{
					rotateAngle = nimaoRotateSpeed * 2;
					targetAngle = 0;
				}
				else if (moveV == -1)
				{
					rotateAngle = 0;
					targetAngle = 180;
				}
				else if (moveH == 1)
				{
					rotateAngle = -nimaoRotateSpeed;
					targetAngle = 90;
				}
				else if (moveH == -1)
				{
					rotateAngle = nimaoRotateSpeed;
					targetAngle = 270;
				}
			}
			else if (nowAngle == 270)
			{
				if (moveV == 1)
				{
					rotateAngle = nimaoRotateSpeed;
					targetAngle = 0;
				}
				else if (moveV == -1)
				{
					rotateAngle = -nimaoRotateSpeed;
					targetAngle = 180;
				}
				else if (moveH == 1)
				{
					rotateAngle = nimaoRotateSpeed * 2;
					targetAngle = 90;
				}
				else if (moveH == -1)
				{
					rotateAngle = 0;
					targetAngle = 270;
				}
			}
			if (nowAngle != targetAngle) myTransform.Rotate(Vector3.up,rotateAngle);
			// A new direction first turns; the step starts on a later frame when the same input
			// finds the character already facing it. Example: facing 0, holding right (moveV -1)
			// turns +36 a frame to 180 in 5 frames, and the next frame gives step 0 and a new
			// target.
			if (rotateAngle == 0) 
			{
				if (moveV != 0 || moveH != 0) targetPosition = findTargetPosition(myTransform.position, nowAngle);
			}
		}
		// Moves along the facing, not toward the target, so it relies on the target lying straight
		// ahead.
		if (Mathf.RoundToInt(targetPosition.x * 100) != Mathf.RoundToInt(myTransform.position.x * 100) || Mathf.RoundToInt(targetPosition.z * 100) != Mathf.RoundToInt(myTransform.position.z * 100))
		{
			myTransform.Translate(0,0,nimaoSpeed);
			if(!nimaoObj.GetComponent<Animation>().IsPlaying("attack")) playAnimation("move");
			doJellyPush(myTransform.position);
			callTouchingAction();
		}
		if (control.isAttack() && !nimaoObj.GetComponent<Animation>().IsPlaying("attack"))
		{
			// The check below counts this down to 6 in the same frame, so the hit raycast fires on
			// the seventh frame of the attack, and only if the clip is still playing.
			actionDelay = 7;
			playAnimation("attack");
			attackLightObj = (GameObject)Instantiate(attackLight, new Vector3(myTransform.position.x, myTransform.position.y - 0.2f, myTransform.position.z), myTransform.rotation);
			attackLightObj.transform.parent = myTransform;
		}
		if (nimaoObj.GetComponent<Animation>().IsPlaying("attack"))
		{
			actionDelay--;
			if(actionDelay==0)
			{
				// Mid-turn the yaw matches none of the four values and vectorV stays zero.
				if (nowAngle == 0) vectorV = new Vector3(0,0,1); else if (nowAngle == 90) vectorV = new Vector3(1,0,0); else if (nowAngle == 180) vectorV = new Vector3(0,0,-1); else if (nowAngle == 270) vectorV = new Vector3(-1,0,0);
				// Every object hit within 0.5 ahead, at 0.2 above the feet, gets doAction if it
				// has a baseObject component.
				hits = Physics.RaycastAll(new Vector3(myTransform.position.x,myTransform.position.y + 0.2f,myTransform.position.z), vectorV, 0.5f);
				Debug.DrawRay(new Vector3(myTransform.position.x, myTransform.position.y + 0.2f, myTransform.position.z), vectorV * 0.5f, Color.green, 2);
				for (int ix = 0; ix < hits.Length; ix++)
				{
					hit = hits[ix];
					var hitObj = hit.collider.gameObject;
					var hitCon = (baseObject)(hitObj.GetComponent("baseObject"));
					if (hitCon) hitCon.doAction();
				}
			}
		}
		if (nowAngle == 0) vectorV = new Vector3(0,0,1); else if (nowAngle == 90) vectorV = new Vector3(1,0,0); else if (nowAngle == 180) vectorV = new Vector3(0,0,-1); else if (nowAngle == 270) vectorV = new Vector3(-1,0,0);
		// RaycastAll does not sort its hits, so with several candidates the one kept is not chosen
		// by distance.
		blockedObj = null;
		hits = Physics.RaycastAll(new Vector3(myTransform.position.x,myTransform.position.y + 0.2f,myTransform.position.z), vectorV, 0.5f);
		for (int ix = 0; ix < hits.Length; ix++)
		{
			hit = hits[ix];
			var hitObj = hit.collider.gameObject;
			var hitCon = (baseObject)(hitObj.GetComponent("baseObject"));
			if (hitCon) blockedObj = hitObj;
		}
	}
	
	//<summary>
	//雞天板判斷
	//</summary>
	public virtual void  doJellyPush (Vector3 position) {
		// Casts 0.02 down from 0.01 above the feet on each moving frame and calls doPush on any
		// stoneController found.
		RaycastHit[] hits = Physics.RaycastAll(new Vector3(position.x, position.y + 0.01f, position.z), new Vector3(0, -1, 0), 0.02f);
		foreach (RaycastHit hit in hits)
		{
			var hitObj = hit.collider.gameObject;
			var hitCon = (stoneController)(hitObj.GetComponent("stoneController"));
			if (hitCon) hitCon.doPush();
		}
	}
	
	//<summary>
	//搜尋理想座標
	//</summary>
	public virtual Vector3 findTargetPosition (Vector3 oldPosition, int angle) {
		// Returns the tile 0.8 ahead when the way is clear and the ground there is walkable, else
		// the old position, which keeps the character at rest. Example: at (0,0,0) facing 90, a
		// clear path gives (0.8,0,0).
		Vector3 newPosition = oldPosition;
		if (checkMove(oldPosition, angle))
		{
			if (angle == 0) newPosition.z = newPosition.z + 0.8F; else if (angle == 90) newPosition.x = newPosition.x + 0.8F; else if (angle == 180) newPosition.z = newPosition.z - 0.8F; else if (angle == 270) newPosition.x = newPosition.x - 0.8F;
			GroundType checkResult = checkGround(newPosition);
			if (checkResult == GroundType.cantIn) newPosition = oldPosition;
		}
		return newPosition;
	}
	
	//<summary>
	//檢查有無障礙物
	//</summary>
	//<returns>true為可以移動，false為不可以移動。</returns>
	public virtual bool  checkMove (Vector3 nowPosition, int angle) {
		RaycastHit[] hits = null;
		Vector3 vectorV = new Vector3();
		if (angle == 0) vectorV = new Vector3(0, 0, 1); else if (angle == 90) vectorV = new Vector3(1, 0, 0); else if (angle == 180) vectorV = new Vector3(0, 0, -1); else if (angle == 270) vectorV = new Vector3(-1, 0, 0);
		// Cast at 0.4 height for a full tile; any hit object whose baseObject is isHitable blocks
		// the move.
		hits = Physics.RaycastAll(new Vector3(nowPosition.x, nowPosition.y + 0.4f, nowPosition.z), vectorV, 0.8F);
		bool result = true;
		foreach (RaycastHit hit in hits)
		{
			var hitObj = hit.collider.gameObject;
			var hitCon = (baseObject)(hitObj.GetComponent("baseObject"));
			if (hitCon && hitCon.isHitable)
			{
				result = false;
				break;
			}
		}
		return result;
	}
	
	//<summary>
	//地面偵測
	//</summary>
	public virtual GroundType checkGround (Vector3 position) {
		RaycastHit[] hits = null;
		// Defaults to cantIn; any canOver object within 0.01 below the point makes it normal.
		GroundType result = GroundType.cantIn;
		hits = Physics.RaycastAll(new Vector3(position.x, position.y + 0.01f, position.z), Vector3.down, 0.02F);
		foreach (RaycastHit hit in hits)
		{
			var hitObj = hit.collider.gameObject;
			var hitCon = (baseObject)(hitObj.GetComponent("baseObject"));
			if (hitCon && hitCon.canOver) result = GroundType.normal;
		}
		return result;
	}
	
	public virtual void  callTouchedAction () {
		RaycastHit[] hits = null;
		// Same short downward ray as callTouchingAction; this one runs while at rest, the other on
		// each moving frame.
		hits = Physics.RaycastAll(new Vector3(myTransform.position.x, myTransform.position.y + 0.05f, myTransform.position.z), new Vector3(0,-1,0), 0.1F);
		foreach (RaycastHit hit in hits)
		{
			var hitObj = hit.collider;
			var hitCon = (baseObject)(hitObj.GetComponent(typeof(baseObject)));
			if (hitCon) hitCon.doTouchedAction(myTransform);
		}
	}
	
	public virtual void  callTouchingAction () {
		RaycastHit[] hits = null;
		hits = Physics.RaycastAll(new Vector3(myTransform.position.x, myTransform.position.y + 0.05f, myTransform.position.z), new Vector3(0, -1 , 0), 0.1f);
		foreach (RaycastHit hit in hits)
		{
			var hitObj = hit.collider;
			var hitCon = (baseObject)(hitObj.GetComponent(typeof(baseObject)));
			if (hitCon) hitCon.doTouchingAction(myTransform);
		}
	}
	
	//<summary>
	//建立存檔用點
	//</summary>
	public virtual Hashtable createSavePoint () {
		var result = new Hashtable();
		result.Add("position", myTransform.position);
		// The yaw is stored rounded to a whole degree.
		result.Add("angle", Mathf.RoundToInt(myTransform.rotation.eulerAngles.y));
		return result;
	}
	
	//<summary>
	//回存檔點
	//</summary>
	public virtual void  returnSavePoint (Hashtable savePoint) {
		myTransform.position = (Vector3)(savePoint["position"]);
		// Target and angle are restored with the transform so the next doNormal sees the character
		// at rest and facing its target, without walking or turning back.
		targetPosition = (Vector3)(savePoint["position"]);
		object angle = savePoint["angle"];
		Quaternion rotation = myTransform.rotation;
		Vector3 rotationEuler = rotation.eulerAngles;
		rotationEuler.y = RuntimeServices.UnboxSingle(angle);
		rotation.eulerAngles = rotationEuler;
		myTransform.rotation = rotation;
		targetAngle = RuntimeServices.UnboxInt32(savePoint["angle"]);
	}
	
	/// <summary>
	/// Depth-first over all descendants; the root's own renderer is not included, and only
	/// materials[0] of each renderer is taken.
	/// </summary>
	public virtual void  setMaterialList (Transform tran) {
		foreach (Transform child in tran)
		{
			if (child.GetComponent<Renderer>())
			{
				materialList.Add(child.GetComponent<Renderer>().materials[0]);
			}
			setMaterialList(child);
		}
	}
	
	/// <summary>
	/// Only takes effect in the gameOver status, since doGameOver runs only then.
	/// </summary>
	public virtual void  setFadeout () {
		isFadeout = true;
	}

	public virtual void  gameover () {
		gc.goToNextGame();
	}
}
