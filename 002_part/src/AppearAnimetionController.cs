/*
 * Each frame until it switches, checks whether the appear clip has stopped playing, then starts
 * the repeat clip once and stops checking; if the appear clip was never playing, this happens on
 * the first frame.
 */
using UnityEngine;

[System.Serializable]
public class AppearAnimetionController : MonoBehaviour
{
    public string appearAnimationName;
    public string repeatAnimationName;
    private bool isAppeared;

	// Update is called once per frame
	public virtual void Update () 
    {
        if (!isAppeared)
        {
            if (!GetComponent<Animation>().IsPlaying(appearAnimationName))
            {
                GetComponent<Animation>().Play(repeatAnimationName);
                isAppeared = true;
            }
        }
	}
}
