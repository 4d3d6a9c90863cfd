using UnityEngine;
[System.Serializable]
public class WaterSprayController : baseObject {
	public ParticleEmitter particle;
	
	private Transform pushTransform;
	public override void Start (){
		
	}
	
	public override void Update (){
		if(isActioning){
			if(pushTransform){
				// Positions are compared at 0.1 precision; spraying goes on while the board is no
				// higher than 0.4 above this object.
				if(Mathf.RoundToInt(pushTransform.position.y*10) <= Mathf.RoundToInt((transform.position.y+0.4f)*10))	return;
			}
			isActioning = false;
			particle.emit = false;
		}
	}
	public override void doTouchingAction(Transform _pushTransform){
		// Only an object named exactly flyBoard starts the spray, and not while it is already
		// spraying.
		if((!isActioning)&&(_pushTransform.gameObject.name == "flyBoard")){
			isActioning = true;
			particle.emit = true;
			pushTransform = _pushTransform;
		}
		
	}
}
