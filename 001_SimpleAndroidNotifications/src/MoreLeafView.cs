using UnityEngine;

/// <summary>
/// Simple pop-up that plays its sound on open and removes itself on close.
/// </summary>
public class MoreLeafView : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(GetComponent<AudioSource>() != null && SaveLoad.Instance.SoundSetting){
			GetComponent<AudioSource>().Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void onClickCloseButton()
	{
		Destroy(gameObject);
	}
	
}
