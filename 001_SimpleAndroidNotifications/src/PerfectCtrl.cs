/*
 * Shows a timed perfect text: Start plays its sound, and popText after one second plays PopPerfect
 * and spawns a particle burst above nimaoSet. popCompleted then waits two seconds before
 * DismissPerfect, and dismissCompleted destroys the object.
 */
using UnityEngine;

public class PerfectCtrl : MonoBehaviour {

	/// <summary>
	/// This flag is read in Start, so it must be set right after instantiation; when it is false
	/// the text turns white.
	/// </summary>
	[HideInInspector]
	public bool isFirstPerfect = false;

	// Use this for initialization
	void Start () {
		if(GetComponent<AudioSource>() != null) {
			if(SaveLoad.Instance.SoundSetting){
				GetComponent<AudioSource>().Play();
			}
		}

		if(!isFirstPerfect) {
			var text = gameObject.GetComponent<UnityEngine.UI.Text>();
			text.color = new Color(1,1,1);
		}

		Invoke("popText", 1f);
	}
	
	void popText() {
		Animator anima = gameObject.GetComponent<Animator>();
		if(anima != null) {
			anima.Play("PopPerfect");
		}
		
		GameObject inst = Instantiate(Resources.Load("Particles/ColorClipParticle")) as GameObject;
		if(inst!=null){
			GameObject nimaoSet = GameObject.Find("nimaoSet");
			inst.transform.position = nimaoSet.transform.position+Vector3.up*5;
		}
	}
	
	void popCompleted() {
        Invoke("dismissText", 2f);
	}
	void dismissText() {
        Animator anima = gameObject.GetComponent<Animator>();
        if(anima != null) {
            anima.Play("DismissPerfect");
        }
    }
    void dismissCompleted() {
        Destroy(gameObject);
    }
}
