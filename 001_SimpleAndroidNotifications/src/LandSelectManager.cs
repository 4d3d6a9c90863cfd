/*
 * Each frame, unless isGoing is set, checks for a new touch or left click that is not over a UI
 * element and passes its screen position to OnTouchBegan, which only logs. Phones read the first
 * touch, and other platforms read the mouse.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LandSelectManager : MonoBehaviour {
  [SerializeField]
	   private GameObject touchedPort;
	   private bool isGoing = false;
		// Use this for initialization
	void Start () {
  	}
	
	// Update is called once per frame
	void Update () {
		if (isGoing) {
			return;
		}
		objTouchEvent ();
	}
	
	void objTouchEvent(){
		if (Application.platform == RuntimePlatform.IPhonePlayer 
		    || Application.platform == RuntimePlatform.Android ) {
			if (Input.touchCount > 0) {
				Touch touch = Input.touches[0];
				int fingerId = touch.fingerId;
				if (!EventSystem.current.IsPointerOverGameObject(fingerId)) {
					if (touch.phase == TouchPhase.Began) {
						OnTouchBegan (touch.position);
					}
				}
			}
		} else {
			if (!EventSystem.current.IsPointerOverGameObject ()) {
				if (Input.GetMouseButtonDown (0)) {
					OnTouchBegan (Input.mousePosition);
				}
			}
		}
	}

	private void OnTouchBegan (Vector2 screenPos)
	{
  		Debug.Log ("touch began");
	}
	
	
}
