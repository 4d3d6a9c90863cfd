using UnityEngine;

public class SavePoint : BaseObject
{

	private bool isActive = false;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public override void bePushed (Transform _pushTransform)
	{
		// Activates only on the first push. Later pushes do nothing, so the sound and the save
		// point happen once.
		if (!isActive) {
			isActive = true;
			Animator animator = GetComponent<Animator> ();
			animator.Play ("active");

			// SE.
			if (SaveLoad.Instance.SoundSetting) {
				GetComponent<AudioSource> ().Play ();	
			}

			// Create save point.
			MainGameRoot mgr = transform.root.GetComponent<MainGameRoot> ();
			// Expects a MainGameRoot on the root of this object's hierarchy.
			mgr.createSavePoint ();
		}
	}

	/// <summary>
	/// Attacks have no effect here, but the callback is still invoked so the attacker's sequence
	/// can continue.
	/// </summary>
	public override void beAttacked (Vector3 attackDirect, System.Action finishAction)
	{
		if (finishAction != null) {
			finishAction ();
		}
	}
}
