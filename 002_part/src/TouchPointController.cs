/// <summary>
/// Forwards a touch by the object named "nimaoSet" to the baseObject on its parent transform as
/// doSwitchAction(true); Start must find that parent component first, and touches by other objects
/// are ignored.
/// </summary>
[System.Serializable]
public class TouchPointController : baseObject
{
	private baseObject parentSwitchController;
	
	public TouchPointController()
	{
	}
	
	public virtual void Start()
	{
		UnityEngine.Transform parentTrans = this.transform.parent;
		this.parentSwitchController = (baseObject)parentTrans.gameObject.GetComponent(typeof(baseObject));
	}
	
	public virtual void Update()
	{
	}
	
	public override void doTouchedAction(UnityEngine.Transform _pushTransform)
	{
		if (this.parentSwitchController)
		{
			if (_pushTransform.gameObject.name == "nimaoSet")
			{
				this.parentSwitchController.doSwitchAction(true);
			}
		}
	}
}
