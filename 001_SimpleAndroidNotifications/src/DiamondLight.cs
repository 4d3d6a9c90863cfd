/*
 * While enableShine is set, raises the _Illum texture offset of its renderer by scrollSpeed each
 * frame, then stops at 1.
 */
using UnityEngine;



// エフェクトの継承元はMonoBehaviorと同じ
public class DiamondLight : MonoBehaviour
{
    public Renderer rend;
    private bool enableShine;
    private float offset = 0f;
    public float scrollSpeed = 0.02f;

    // Use this for initialization
    void Start ()
    {
        // Replaces any renderer set in the inspector with this object's own.
        rend = GetComponent<Renderer>();
    }
    
    // Update is called once per frame
    void Update ()
	{
        if (enableShine)
        {
            offset += scrollSpeed;
            if (offset > 1f)
            {
                offset = 1f;
                enableShine = false;
            }
            rend.material.SetTextureOffset("_Illum", new Vector2(offset, 0f));
        }
    }

    public void beAttacted()
    {

    }
}
