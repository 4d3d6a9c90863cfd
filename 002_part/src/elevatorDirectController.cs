using UnityEngine;

/// <summary>
/// attach on switch point, show the next route direct.
/// </summary>
[System.Serializable]
public class ElevatorDirectData
{
    /// <summary>
    /// One step of a route at a waypoint: the direction to take on that visit.
    /// </summary>
    public ElevatorDirect directType;
    public int count;
}



[System.Serializable]
public class elevatorDirectController : MonoBehaviour
{
    public GameObject elevatorObj;
	public ElevatorDirectData[] elevatorDirectDatas;
    [HideInInspector] 
	public int count;

    public virtual void Start()
    {
        count = 0;
    }
}
