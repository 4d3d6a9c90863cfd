/// <summary>
/// Plays "onPush" when touched, unless an animation is already playing, so touches every frame do
/// not restart it.
/// </summary>
[System.Serializable]
public class FlyCloudController : baseObject
{
	public FlyCloudController()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public override void doTouchingAction(UnityEngine.Transform _pushTransform)
	{
		if (!this.GetComponent<UnityEngine.Animation>().isPlaying)
		{
			this.GetComponent<UnityEngine.Animation>().Play("onPush");
		}
	}
}
