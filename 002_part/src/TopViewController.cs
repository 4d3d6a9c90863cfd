/*
 * Plays the title view's opening: after a 0.3-second wait, the coroutine started in Start plays
 * the default animation on six assigned objects together.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TopViewController : MonoBehaviour {
    public GameObject copyRightObj;
    public GameObject jellyAndTextObj;
    public GameObject leftLandObj;
    public GameObject loadingObj;
    public GameObject rightLandObj;
    public GameObject skyBGObj;

    public virtual void Start() {
        StartCoroutine(playOpenAnime());
    }

    public virtual void Update() {

    }

    /// <summary>
    /// Each assigned object needs an Animation component, and Play() starts its default clip.
    /// </summary>
    public virtual IEnumerator playOpenAnime() {
        yield return new WaitForSeconds(0.3f);

        copyRightObj.GetComponent<Animation>().Play();
        jellyAndTextObj.GetComponent<Animation>().Play();
        leftLandObj.GetComponent<Animation>().Play();
        loadingObj.GetComponent<Animation>().Play();
        rightLandObj.GetComponent<Animation>().Play();
        skyBGObj.GetComponent<Animation>().Play();
    }

    public virtual void Main() {

    }
}
