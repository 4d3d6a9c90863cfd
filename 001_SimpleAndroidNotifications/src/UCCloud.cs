/*
 * A spawned cloud that plays onShow after a delay and onPush when first pushed. After a push it
 * ignores further pushes until a physics step finds nothing within one square above it, which
 * re-arms it.
 */
using System;
using UnityEngine;

public class UCCloud : BaseObject {
	public MeshRenderer cloudRender;
	private bool fTouch;
	private bool checkCat;
	void Start () 
	{

	}
	
	void Update () 
	{
	
	}

	public override void beingPushed(Transform pushTransform)
	{
		if (!fTouch) {
			fTouch = true;
			checkCat = true;
			Animator animator = gameObject.GetComponent<Animator>();
			if ( animator ) {
				animator.Play("onPush");
			}
		}
	}
	
	public void showCloud(float delayS) {
        Debug.Log( "beingPushed loucd" );
		// Invoke finds the method by its name, so renaming playOnShow would silently stop the
		// delayed show.
		Invoke("playOnShow", delayS);
	}
	
	void playOnShow() {
		Animator animator = gameObject.GetComponent<Animator>();
		if ( animator ) {
			animator.Play("onShow");
		}
	}

    public override void beAttacked(Vector3 attackDirect, Action finishAction)
    {
        if (finishAction != null) {
            finishAction();
        }
    }
	
	void FixedUpdate () {
		if (checkCat) {
			RaycastHit[] hits = Physics.RaycastAll(transform.position, Vector3.up, 1.0f*GlobalData.SQUARE_SIZE);
			if (hits.Length == 0) {
				checkCat = false;
				fTouch = false;
			}
		}	
	}
}
