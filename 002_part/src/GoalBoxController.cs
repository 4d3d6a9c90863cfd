/*
 * Controls a goal box that shows either an active or an inactive set of visuals, and runs a finish
 * sequence when the object named nimaoSet touches it while active. setGoalActive applies the flag
 * to the visuals and particles, Start applies the serialized value, and save points hold only that
 * flag. unlockGoalBox replays the activation with an animation, sound and a star on the score
 * display.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class GoalBoxController : baseObject
{
	
	public bool isActive;
	
	public GameObject sendLightPre;
	
	public GameObject goalActiveObj;
	
	public GameObject goalInactiveObj;
	
	public GameObject normalPartical;
	
	public GameObject goalPartical;
	
	public AudioClip goalAudio;
	
	public GoalBoxController()
	{
		isActive = true;
	}
	
	public virtual void Start()
	{
		setGoalActive(isActive);
	}
	
	public virtual void setGoalActive(bool _isActive)
	{
		isActive = _isActive;
		if(isActive)
		{
			goalActiveObj.SetActiveRecursively(true);
			goalInactiveObj.active = false;
			normalPartical.GetComponent<ParticleEmitter>().emit = true;
		}
		else
		{
			goalActiveObj.SetActiveRecursively(false);
			goalInactiveObj.active = true;
			normalPartical.GetComponent<ParticleEmitter>().emit = false;
			// Only the inactive branch also deactivates the normal particle object; unlockGoalBox
			// turns it back on.
			normalPartical.active = false;
		}
	}

	public virtual void unlockGoalBox(){
		goalActiveObj.SetActiveRecursively(true);
		normalPartical.GetComponent<ParticleEmitter>().emit = true;
		normalPartical.active = true;
		Animator tempAnimator = ((Animator)GetComponent(typeof(Animator)));
		tempAnimator.Play("goalboxIn");
		if(SaveLoadController.getSoundSetting()){
			GetComponent<AudioSource>().Play();
		}
		GameController tempGc = (GameController)transform.root.GetComponent(typeof(GameController));
		gameUIController guc = tempGc.uiController;
		ScoreDisplayController sdc = guc.getScoreDisplayController();
		// The star sits at the box's screen position shifted 25 pixels right and 50 up, so a box
		// at (300, 200) puts the star at (325, 250).
		Vector3 newStarPos=Camera.main.WorldToScreenPoint(transform.position);		
		newStarPos.x += 25;
		newStarPos.y += 50;
		sdc.createStar(new Vector2(newStarPos.x,newStarPos.y));
	}
	
	/// <summary>
	/// Marks the box active without changing its visuals, then signals the main camera's goal
	/// handling.
	/// </summary>
	public virtual void onActiveInEnd(){
		isActive = true;
		Camera tempCamera = Camera.main;
		cameraController tempCameraController = (cameraController)tempCamera.gameObject.GetComponent(typeof(cameraController));
		tempCameraController.onGoal();
	}
	
	public virtual void Update()
	{
		
	}
	
	public override void doTouchedAction(Transform _pushTransform)
	{
		if(isActive)
		{
			// isActioning is set here and never cleared in this class, so only the first
			// qualifying touch runs the finish sequence.
			if(!RuntimeServices.ToBool(isActioning))
			{
				if((_pushTransform.gameObject).name == "nimaoSet")
				{
					isActioning = true;
					GameController tempGc = (GameController)transform.root.GetComponent(typeof(GameController));
					gameUIController guc = tempGc.uiController;
					nimaoMoveController nimaoController = (nimaoMoveController)_pushTransform.GetComponent(typeof(nimaoMoveController));
					nimaoController.changeToGameover();
					
					if(SaveLoadController.getSoundSetting()){
						GetComponent<AudioSource>().PlayOneShot(goalAudio);
					}
					
					GameObject sendLightObj = GameObject.Instantiate(sendLightPre,transform.position,Quaternion.identity)as GameObject;
					sendLightObj.transform.parent = transform;
					normalPartical.active = false;
					goalPartical.GetComponent<ParticleEmitter>().emit = true;
					guc.disableButton();
				}
			}
		}
	}
	
	public override Hashtable createSavePoint()
	{
		Hashtable returnPoint = new Hashtable();
		returnPoint.Add("isActive",isActive);
		return returnPoint;
	}
	
	public override void returnSavePoint(Hashtable savePoint)
	{
		setGoalActive((bool)savePoint["isActive"]);
	}
}
