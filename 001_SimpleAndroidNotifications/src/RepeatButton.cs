/*
 * Reports whether a pointer is holding this element and lights lightObj meanwhile. Sliding off
 * counts as release, so isTouched clears even while the finger stays down elsewhere.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RepeatButton : MonoBehaviour,IPointerUpHandler,IPointerDownHandler,IPointerExitHandler {
	public GameObject lightObj;
	[HideInInspector]
	public bool isTouched;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		isTouched = false;
		lightObj.SetActive (false);
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		isTouched = true;
		lightObj.SetActive (true);
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		isTouched = false;
		lightObj.SetActive (false);
	}
}
