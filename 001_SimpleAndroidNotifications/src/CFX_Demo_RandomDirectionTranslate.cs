/*
 * Moves the object each frame along a direction chosen once at Start, and optionally adds gravity
 * as a further translation.
 */
using UnityEngine;

public class
CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
    public bool gravity = false;
    
    public float speed = 30.0f;
    
    public Vector3
    baseDir = Vector3.zero,
    
    axis = Vector3.forward;
    
    private Vector3 dir;
    
    void Start()
    {
        // Each component is drawn from 0 to 360 and the vector normalized, so all components are
        // non-negative; with the default axis (0,0,1) the Scale below keeps only z, for example
        // (0.5,0.3,0.8) becomes (0,0,0.8).
        dir = new Vector3(
            Random.Range(0.0f, 360.0f),
            Random.Range(0.0f, 360.0f),
            Random.Range(0.0f, 360.0f)).normalized;
        
        dir.Scale(axis);
        
        // baseDir is added after scaling, so axis does not zero it out.
        dir += baseDir;
    }
    
    void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);
        
        if(gravity)
        {
            transform.Translate(Physics.gravity * Time.deltaTime);
        }
    }
}
