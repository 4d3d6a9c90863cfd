/*
 * When an object named nimaoSet enters this trigger, asks MainGameRoot to show the guide named by
 * guideKey and destroys itself so it fires once. Without a MainGameRoot nothing happens.
 */
using UnityEngine;

public class GuideCtrl : MonoBehaviour {
		[SerializeField]
	    private string guideKey;

		void Start () {
		}
		
		void Update () {
		
		}
		
		void OnTriggerEnter (Collider other)
		{
				if (other.gameObject.name.Equals ("nimaoSet")) {
						GameObject mainGameRootObj = GameObject.Find ("MainGameRoot");
						if (mainGameRootObj) {
								MainGameRoot main=mainGameRootObj.GetComponent<MainGameRoot>();
								if(main){
					main.popGuide(guideKey);
					Destroy(gameObject);
				}
						}
				}
		}
}
