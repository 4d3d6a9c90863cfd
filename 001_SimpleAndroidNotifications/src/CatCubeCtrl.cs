/*
 * Drives one character on the selection screen: it loads a model prefab as a child, wanders in
 * grid-sized moves, reacts to obstacles, and later either fades out or flies off as a rocket.
 * Update picks one behavior per frame, in the priority order fade, rocket, move, idle turn. Each
 * move goes through moveTo, which sets moveCount and a per-frame step. doMove counts that down,
 * and below zero checkMove chooses the next walk or a pause. A pause clears canMove and schedules
 * willMove after one second. The fade and rocket paths report to the CharSelectionCtrl found by
 * name.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatCubeCtrl : MonoBehaviour
{
	[SerializeField] private GameObject RocketFlamePre;
	[SerializeField] private GameObject RocketLightPre;
	[SerializeField] private GameObject RocketHolePre;
	[SerializeField] private GameObject goalParticlePre;
	[SerializeField] private GameObject sendLightPre;

	[HideInInspector]
	public string catName;
	[HideInInspector]
	public string catInfo;
	[HideInInspector]
	public string catModel;
	[HideInInspector]
	public float catPY;

	/// <summary>
	/// The instantiated model; rotation and animation act on it, while movement translates this
	/// object.
	/// </summary>
	private GameObject myCat;

	private Animator brivirexAnimator;
	
	public Quaternion rotationTarget;
	
	public bool canMove = true;
	
	private List<Material> materialList;

	private Vector3 flySpeed = new Vector3 (0, 0.02f, 0);

	private bool isFadeout;

	private bool isRocket;

	/// <summary>
	/// Frames left in the current move: positive while walking, 0 on the finishing frame, negative
	/// once checkMove should choose again.
	/// </summary>
	private int moveCount;

	private Vector3 moveSpeed;

	void Awake(){
		MeshRenderer cubeRenderer = gameObject.GetComponent<MeshRenderer>();
		cubeRenderer.enabled = false;
	}
	
	// Use this for initialization
	void Start ()
	{
		
		string transUrl = "prefab/ucModels/"+catModel;
		GameObject transPrefab = (GameObject)Resources.Load(transUrl, typeof(GameObject));	
		
		myCat = Object.Instantiate(transPrefab,Vector3.zero,Quaternion.identity) as GameObject;
		
		
		myCat.transform.parent = gameObject.transform;
		myCat.transform.localPosition = new Vector3(0,-0.5f,0);
		
		if(catModel == "KjiAni" || catModel == "SbaAni"){
			myCat.transform.localScale = myCat.transform.localScale * 1.2f;
		}
		
		brivirexAnimator = myCat.GetComponent<Animator>();

		materialList = new List<Material> ();
		setMaterialList (transform);
		
		float rX = Random.Range(-1.0f,1.0f);
		float rZ = Random.Range(-1.0f,1.0f);
		
		// Random horizontal direction; getUnitDir normalises it before the
		// first one-square move.
		Vector3 willTargetDir = new Vector3(rX,0,rZ);
		moveTo (getUnitDir (willTargetDir), 1.0f);
	}
	
	// Update is called once per frame
	void Update ()
	{	
		// Fading and flying take priority over wandering; with canMove false the model only eases
		// toward rotationTarget.
		if(isFadeout){
			doFadeout();
		}else if(isRocket){
			flyUp();
		}else if (canMove) {
			checkMove ();
			doMove(4);			
		}else {
			brivirexAnimator.SetBool("move",false);
			doRotate(8);
		}
	}
	
	/// <summary>
	/// Depth-first walk that adds materials[0] of each renderer below tran, so other material slots
	/// are not faded. Reading .materials gives each renderer its own instances, so tint changes
	/// affect only this character.
	/// </summary>
	private void setMaterialList (Transform tran)
	{
		foreach (Transform child in tran) {
			if (child.GetComponent<Renderer>())
				materialList.Add (child.GetComponent<Renderer> ().materials [0]);
			setMaterialList (child);
		}
	}
	
	public void startFadeOut(){
		GameObject sendLight = Instantiate(sendLightPre) as GameObject;
		sendLight.transform.localPosition = new Vector3 (0, -0.5f, 0);
		sendLight.transform.SetParent( transform,false);
		
		GameObject goalParticle = Instantiate(goalParticlePre) as GameObject;
		goalParticle.transform.localPosition = new Vector3(0,-1f,0);
		goalParticle.transform.SetParent(transform,false);
		ParticleEmitter pe = goalParticle.GetComponent<ParticleEmitter>();
		pe.emit = true;
				
		foreach (Material mat in materialList) {
			mat.shader = Shader.Find ("Unlit/Subshader");
		}

		Animator anime = GetComponent<Animator> ();
		if (anime != null) {
			anime.Play ("ChooseCatFadeOutAni");
		} else {
			// Without an Animator the selection is closed at once and the clip is skipped.
			fadeoutCompleted ();
		}
	}

	private void setFadeout(){
		isFadeout = true;
	}

	private void doFadeout(){
		foreach (Material mat in materialList) {
			Color tColor = mat.GetColor ("_TintColor");
			// 0.02 per frame, so an alpha of 1 reaches 0 after 50 frames.
			tColor.a -= 0.02f;
			
			mat.SetColor ("_TintColor", tColor);
		}
	}

	private void fadeoutCompleted(){
		GameObject charSelection = GameObject.Find ("SelGameObjectCtrl");
		if (charSelection != null) {
			CharSelectionCtrl csc = charSelection.GetComponent<CharSelectionCtrl> ();
			if (csc) {
				csc.closeCharSelection (false);
			}
		}
	}
	
	
	public void touchJump(){
		brivirexAnimator.SetBool("jump",true);
		Invoke("touchJumpEnd",0.5f);
	}
	
	private void touchJumpEnd(){
		brivirexAnimator.SetBool("jump",false);
	}
		
		
		
	private void willMove(){
		checkMove();
	}
		
	private void checkMove(){
		if(moveCount < 0){
			stopAllPose ();
			int rMove = Random.Range (0, 4);
			
			// One chance in four (rMove 0 out of 0..3) to try a walk; otherwise pose and wait.
			if (rMove == 0) {
				
				float rX = Random.Range(-1.0f,1.0f);
				float rZ = Random.Range(-1.0f,1.0f);
				
				Vector3 willTargetDir = new Vector3(rX,0,rZ);
				
				Vector3 unitDir = getUnitDir (willTargetDir);
				
				// The probe point is one square out, and any sibling tagged Box closer than one
				// square to it blocks the walk; when the way is clear the cat moves three squares.
				Vector3 willTarget =  transform.position + unitDir * GlobalData.SQUARE_SIZE;
				
				bool isEmpty = true;
				
				foreach (Transform child in transform.parent) {
					if(child.tag == "Box" && child != transform){
						float willDist = Vector3.Distance(willTarget,child.position);
						
						if(willDist < GlobalData.SQUARE_SIZE*1.0f){
							//will tama on some box
							isEmpty = false;
							break;
						}
					}
				}
				
				if(isEmpty){
					moveTo (unitDir, 3);
				}else{
					canMove = false;
					playOtherPose(false);
					
					// willMove runs checkMove again a second later. moveCount is still negative,
					// so it rolls again and either walks, which sets canMove back to true, or
					// pauses again.
					Invoke("willMove",1.0f);
				}
			}else{
				
				canMove = false;
				
				playOtherPose(false);
				
				Invoke("willMove",1.0f);
			}
		}
	}
	
	private void doMove(float rSpeed){
		// Each frame translates by moveSpeed, so the target is reached when the count hits 0; that
		// frame clears the move animation and drops the count to -1 for checkMove.
		if(moveCount > 0){
			moveCount --;

			transform.Translate(moveSpeed);
			
			if(catModel == "KjiAni" || catModel == "SbaAni"){ 
				// These two models are held near a fixed point: once they are more than 2.3 from
				// it, the current move is dropped and a one-square move toward the point starts.
				Vector3 willTarget = new Vector3(-7.9f,catPY,-1.11f);
				float willDist = Vector3.Distance(transform.position,willTarget);
				
				if(willDist > 2.3f){
					moveCount = -1;
					Vector3 willDir = willTarget - transform.position;
					Vector3 unitDir = getUnitDir(willDir);
					moveTo(unitDir,1);
					return;
				}
			}
			
			doRotate(rSpeed);
		}else if(moveCount == 0){
			brivirexAnimator.SetBool("move",false);
			moveCount --;
		}
	}
	
	private void doRotate(float rSpeed){
		// LerpAngle takes the shorter way round, so 350° toward 10° passes through 0°; t is
		// deltaTime times rSpeed, so at 1/60 s and speed 4 each frame covers about 6.7% of the
		// remaining angle.
		Vector3 euler = myCat.transform.eulerAngles;
		euler = new Vector3(Mathf.LerpAngle(euler.x, rotationTarget.eulerAngles.x, Time.deltaTime * rSpeed),
		                          Mathf.LerpAngle(euler.y, rotationTarget.eulerAngles.y, Time.deltaTime * rSpeed),
		                          Mathf.LerpAngle(euler.z, rotationTarget.eulerAngles.z, Time.deltaTime * rSpeed));
		
		myCat.transform.eulerAngles = euler;
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		if (other.tag.Equals("TreeAndStone")) {
			moveCount = -1;

			Vector3 forward = myCat.transform.TransformDirection (Vector3.forward);
			// get a point along the forward vector far away:
			float maxRayDist = 2.0f;   
			RaycastHit hit;
			Ray ray = new Ray (transform.position, forward * maxRayDist);
			// A hit within 2 units along the model's facing is mirrored on the surface normal and
			// walked for three squares; with no hit the cat heads toward the world origin in the
			// horizontal plane for four squares.
			if (Physics.Raycast (ray, out hit, maxRayDist)) {
				Vector3 reflectDir =Vector3.Reflect (ray.direction, hit.normal);
				moveTo (getUnitDir(reflectDir),3);
			} else {
				Debug.DrawRay (transform.position, forward * maxRayDist, Color.red, 5f,false);
				Debug.Log ("no ray");
				Vector3 willCenter = Vector3.zero - transform.position;
				willCenter.y = 0;
				Debug.DrawRay (transform.position, willCenter * maxRayDist, Color.yellow, 5f,false);
				moveTo (getUnitDir(willCenter),4);
			}
		} else if( other.tag.Equals("Box") ){
			// Two chances in five to sidestep along the away-from-box vector turned 90° about Y;
			// otherwise pause with a pose that may be EdgeStop.
			int ranTurn = Random.Range(0,5);

			if(ranTurn < 2){
				Vector3 willdir = transform.position - other.transform.position;
				willdir.y = 0;
				Vector3 lastDir = Quaternion.Euler(0,90,0) * willdir;
				Debug.DrawRay (transform.position, lastDir*2, Color.blue, 5f,false);
				moveTo (getUnitDir (lastDir),3);
			}else{
				canMove = false;
				moveCount = -1;
				
				playOtherPose(true);
				Invoke("willMove",1.0f);
			}
		}
	}
	
	private void playOtherPose(bool hello){
		stopAllPose();
		// 0 gives DropEnd, 1 jump, 2 shake, and 3 or 4 EdgeStop when hello is true, else shake, so
		// without hello shake comes up three times in five.
		int ranPose = Random.Range(0,5);
		
		if(ranPose < 1){
			brivirexAnimator.SetBool("DropEnd",true);
		}else if(ranPose < 2){
			brivirexAnimator.SetBool("jump",true);
		}else if(ranPose < 3){
			brivirexAnimator.SetBool("shake",true);
		}else{
			if(hello){
				brivirexAnimator.SetBool("EdgeStop",true);
			}else{
				brivirexAnimator.SetBool("shake",true);
			}
		}
	}
	
	/// <summary>
	/// The distance from position to position plus direct is the length of direct, so this divides
	/// direct by its own magnitude; (3,0,4) becomes (0.6,0,0.8).
	/// </summary>
	private Vector3 getUnitDir(Vector3 direct){
		
		Vector3 willTarget =  transform.position + direct;
		
		float willDist = Vector3.Distance(transform.position,willTarget);
		
		Vector3 unitDir = direct / willDist;
		
		return unitDir;
	}
	
	private void moveTo(Vector3 vDir, float unitLenth){
		
		stopAllPose();
		
		Vector3 willTarget = transform.position + vDir * GlobalData.SQUARE_SIZE * unitLenth;
		// Height is forced to catPY, so a direction with a Y part still keeps the cat on its
		// ground level.
		willTarget.y = catPY;
		
		canMove = true;
		
		moveCount = GlobalData.MAX_BRIVIREX_N_MOVE_COUNT*10;

		// The offset is spread over MAX_BRIVIREX_N_MOVE_COUNT times ten frames; at 30 frames, a
		// 3-unit offset moves 0.1 per frame.
		moveSpeed = (willTarget - transform.position) / moveCount;
		
		Vector3 lastDir = willTarget-transform.position;
		lastDir.y = 0;
		rotationTarget = Quaternion.LookRotation(lastDir);
		
		brivirexAnimator.SetBool("move",true);
	}
	
	private void stopAllPose(){
		brivirexAnimator.SetBool("move",false);
		brivirexAnimator.SetBool("attack",false);
		brivirexAnimator.SetBool("push",false);
		brivirexAnimator.SetBool("jump",false);
		brivirexAnimator.SetBool("shake",false);
		brivirexAnimator.SetBool("DropEnd",false);
		brivirexAnimator.SetBool("EdgeStop",false);
	}
	
	public void stopCat(){
		// Cancels a pending pause timer so it cannot restart wandering; with canMove false, Update
		// only turns the model.
		CancelInvoke("willMove");
		
		canMove = false;
		moveCount = -1;
	}
	
	public void choosedMe(){
		GameObject homeBackLight = GameObject.Find("HomeNiaLight");
		if(homeBackLight){
			Light lightComp =  homeBackLight.GetComponent<Light>();
			if(lightComp){
				lightComp.shadowStrength = 0;
			}
		}
		
		GameObject rocketFlame = Instantiate(RocketFlamePre) as GameObject;
		GameObject rocketFlame2 = Instantiate(RocketFlamePre) as GameObject;
		
		if(catModel == "KotoraAni"){
			rocketFlame.transform.localPosition = new Vector3(0.052f,-0.15f,0);
			rocketFlame2.transform.localPosition = new Vector3(-0.052f,-0.15f,0);
		}else if(catModel == "SbaAni" || catModel == "KjiAni"){
			rocketFlame.transform.localPosition = new Vector3(0.07f,-0.08f,0);
			rocketFlame2.transform.localPosition = new Vector3(-0.07f,-0.08f,0);
		}else{
			rocketFlame.transform.localPosition = new Vector3(0.09f,-0.08f,0);
			rocketFlame2.transform.localPosition = new Vector3(-0.09f,-0.08f,0);
		}
		
		rocketFlame.transform.SetParent( transform,false);
		rocketFlame2.transform.SetParent( transform,false);
		
		GameObject rocketLight = Instantiate(RocketLightPre) as GameObject;
		rocketLight.transform.localPosition = new Vector3(0,-0.2f,0);
		rocketLight.transform.SetParent( transform,false);
		
		GameObject rocketHole = Instantiate(RocketHolePre) as GameObject;
		rocketHole.transform.localPosition = new Vector3(0,-0.2f,0.35f);
		rocketHole.transform.SetParent( transform,false);
		
		stopAllPose();
		brivirexAnimator.SetBool("Rocket",true);
	}

	public void RocketStart(){}
	
	public void rocketReady(){
		isRocket = true;
		// Only direct children are checked, not deeper descendants.
		foreach(Transform childTransform in transform){
			if(childTransform.name.Contains("RocketFlame")){
				childTransform.gameObject.GetComponent<ParticleEmitter>().emit = true;
			}
		}
		GameObject charSelection = GameObject.Find ("SelGameObjectCtrl");
		if (charSelection != null) {
			CharSelectionCtrl csc = charSelection.GetComponent<CharSelectionCtrl> ();
			if (csc) {
				csc.startToFly ();
			}
		}
		// Flying starts now, the selection closes 0.5 s later, and flyUp stops 1 s after that, so
		// the cat rises for about 1.5 s at 0.02 local units per frame.
		Invoke("willGotoMain",0.5f);
	}

	private void flyUp(){
		transform.Translate(flySpeed);
	}

	private void willGotoMain(){
		GameObject charSelection = GameObject.Find ("SelGameObjectCtrl");
		if (charSelection != null) {
			CharSelectionCtrl csc = charSelection.GetComponent<CharSelectionCtrl> ();
			if (csc) {
				csc.closeCharSelection (true);
			}
		}

		Invoke("stopFly",1.0f);
	}

	private void stopFly(){
		isRocket = false;
	}
}
