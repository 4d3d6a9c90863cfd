using UnityEngine;



// エフェクトの継承元はMonoBehaviorと同じ
public class Duck : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
	{
        // Turning a little while stepping forward in local space makes the duck swim in a slow
        // circle.
        transform.Rotate(0f, 0.05f, 0f);
        transform.Translate(0, 0, 0.001f);

    }
}
