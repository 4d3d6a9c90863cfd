/// <summary>
/// Marks a creation point with the color that picks its cloud prefab.
/// </summary>
[System.Serializable]
public class FlyCloudColorController : UnityEngine.MonoBehaviour
{
	public CloudColor cloudColor;
	
	public FlyCloudColorController()
	{
	}
	
	public virtual void Main()
	{
	}
}
