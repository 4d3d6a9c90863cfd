/*
 * Sprays water while a "flyBoard" object pushes it. doTouchingAction starts emission and remembers
 * the pusher, and Update stops it once the pusher rises too high or is gone.
 */
using UnityEngine;
[System.Serializable]
public class WaterSprayController : baseObject {
	public ParticleEmitter particle;
	
	private Transform pushTransform;
	public virtual void Start (){
		
	}
	
	public virtual void Update (){
		if(Boo.Lang.Runtime.RuntimeServices.ToBool(isActioning)){
			if(pushTransform){
				// Compares heights in rounded tenths: with own y 1.0 the limit is 14, so 1.44
				// keeps spraying and 1.46 stops.
				if(Mathf.RoundToInt(pushTransform.position.y*10) <= Mathf.RoundToInt((transform.position.y+0.4f)*10))	return;
			}
			isActioning = false;
			particle.emit = false;
		}
	}
	public override void doTouchingAction(Transform _pushTransform){
		if((!Boo.Lang.Runtime.RuntimeServices.ToBool(isActioning))&&(_pushTransform.gameObject.name == "flyBoard")){
			isActioning = true;
			particle.emit = true;
			pushTransform = _pushTransform;
		}
		
	}
}
