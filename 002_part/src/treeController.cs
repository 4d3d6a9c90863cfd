/*
 * Base for objects that react to a hit: doAction plays the default animation, emits emitNum
 * particles when an emitter is present, and plays its sound when the saved sound setting allows.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;

[Serializable]
public class TreeController : baseObject {
	public int emitNum;
	private nimaoMoveController nimaoCon;
	private MouseController mouseController;
	
	public TreeController () {
		emitNum = 10;
	}

	public virtual void Start () {
		// Start needs an object named nimaoSet carrying the player movement component; the mouse
		// controller is optional.
		nimaoCon = (nimaoMoveController)(GameObject.Find("nimaoSet").GetComponent(typeof(nimaoMoveController)));
		var mObj= GameObject.Find("MouseController(Clone)");
		if (mObj)
			mouseController = (MouseController)(mObj.GetComponent(typeof(MouseController)));
	}
	
	public virtual void  Update () {
	}
	
	public override void  doAction () {
		GetComponent<Animation>().Play();
		if (GetComponent<ParticleEmitter>())
		{
			GetComponent<ParticleEmitter>().Emit(emitNum);
		}
		if (GetComponent<AudioSource>())
		{
			if (SaveLoadController.getSoundSetting()) GetComponent<AudioSource>().Play();
		}
	}
}
