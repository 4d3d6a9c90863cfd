/*
 * Plays this object's sound when sound is on and waits delay frames. It then lowers the _TintColor
 * alpha of each renderer in its hierarchy by alphaSpeed per frame and destroys the object once any
 * of those alphas drops below zero.
 */
using UnityEngine;

public class Explode : MonoBehaviour {
		public int delay = 0;
		public float alphaSpeed = 0f;
		private Transform myTransform;
		// Use this for initialization
		void Start () {
				myTransform = transform;
				if (GetComponent<AudioSource> () &&  SaveLoad.Instance.SoundSetting) {
						GetComponent<AudioSource> ().Play ();
				}
		}
	
		// Update is called once per frame
		void Update () {
				if (delay > 0) {
						delay --;
				} else {
						fadeoutObj (myTransform);
				}	
		}
		
		protected virtual void fadeoutObj(Transform tran) {
				if (tran.GetComponent<Renderer> ()) {
						Material[] mats = tran.GetComponent<Renderer> ().materials;
						Color tempColor = mats [0].GetColor ("_TintColor");
						tempColor.a -= alphaSpeed;
						if (tempColor.a < 0) {
								Destroy (this.gameObject);
						} else {
								mats [0].SetColor ("_TintColor", tempColor);
								tran.GetComponent<Renderer> ().materials = mats;
						}
								
				}
				// The recursion also reaches grandchildren, so the whole hierarchy fades together.
				foreach (Transform tr in tran) {
						fadeoutObj (tr);
				}
		}
}
