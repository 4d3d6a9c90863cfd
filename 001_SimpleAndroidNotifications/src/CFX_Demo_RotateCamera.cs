/*
 * Orbits the object around rotationCenter about the world up axis at speed degrees per second
 * while the rotating flag is true.
 */
using UnityEngine;

public class
CFX_Demo_RotateCamera : MonoBehaviour
{
    #region Statics
    
    /// <summary>
    /// Static, so one assignment pauses or resumes every instance at once.
    /// </summary>
    public static bool rotating = true;
    
    #endregion
    
    public Transform rotationCenter;
    
    public float speed = 30.0f;
    
    void Update()
    {
        if(rotating)
        {
            transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
        }
    }
}
