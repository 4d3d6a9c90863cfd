/*
 * Virtual joystick: the knob jumps to the press point, follows drags clamped to half the
 * background width, and snaps back on release. Drags over 30 units set one direction flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RockerButton : MonoBehaviour,IPointerDownHandler,IDragHandler,IPointerUpHandler {
	public Transform rockerRoll;

	[HideInInspector]
	public bool isTouchLeft;
	[HideInInspector]
	public bool isTouchRight;
	[HideInInspector]
	public bool isTouchUp;
	[HideInInspector]
	public bool isTouchDown;
	
	private Vector3 startPosition;
	private RectTransform rockerBGRect;
	// Use this for initialization
	void Start () {
		rockerBGRect = GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		// The knob's resting position becomes the centre for drag offsets and the place it returns
		// to on release.
		startPosition = rockerRoll.transform.position;
		rockerRoll.transform.position = (Vector3)eventData.position;
	}

	public void OnDrag (PointerEventData eventData)
	{
		Vector3 dir = (Vector3)eventData.position - startPosition;
		if (dir.magnitude > rockerBGRect.rect.width / 2) {
			dir.Normalize ();
			dir = dir * rockerBGRect.rect.width/2;
			rockerRoll.transform.position = dir + startPosition;
		} else {
			rockerRoll.transform.position = (Vector3)eventData.position;
		}

		// Clearing first means at most one flag is set, and none within 30 units of the centre.
		resetController ();
		dir = (Vector3)eventData.position - startPosition;
		if (dir.magnitude > 30) {
			// Rotates the offset by 45° (0.71 ≈ cos 45°) so each quadrant covers a wedge around
			// one axis. A straight-up drag gives (0.71y, 0.71y), both non-negative, so up is set.
			Vector2 dir2 = new Vector2 (dir.x*0.71f+dir.y*0.71f, dir.y*0.71f-dir.x*0.71f);
			//右上
			if (dir2.x >= 0f && dir2.y >= 0f) {
				isTouchUp = true;
			}
			//右下
			else if (dir2.x >= 0f && dir2.y < 0f) {
				isTouchRight = true;
			} 
			//左上
			else if (dir2.x < 0f && dir2.y >= 0f)
				isTouchLeft = true;
			//左下
			else if (dir2.x < 0f && dir2.y < 0f)
				isTouchDown = true;
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		resetController ();
		rockerRoll.transform.position = startPosition;
	}

	private void resetController ()
	{
		isTouchLeft = false;
		isTouchRight = false;
		isTouchUp = false;
		isTouchDown = false;
	}
}
