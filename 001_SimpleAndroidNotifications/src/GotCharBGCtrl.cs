using UnityEngine;
using UnityEngine.SceneManagement;

public class GotCharBGCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    #region object animation call back

    /// <summary>
    /// Called from an animation event when the dismiss animation ends.
    /// </summary>
    private void destroyCBG(){
        Destroy(this.gameObject);
    }
    #endregion
}
