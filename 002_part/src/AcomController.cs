/*
 * Moves this GUITexture from the centre of `from` to the centre of `to`, one step per frame, after
 * an optional wait. After the last step it adds `point` through the ItemIconController on `to` and
 * destroys itself. Both centres are read once in Start.
 */
using UnityEngine;

[System.Serializable]
public class AcomController : MonoBehaviour {
	
	public int totalFrameCount = 5;
	public GameObject to;
	public GameObject from;
	[HideInInspector]public int delay = 0;
	public int point = 0;
	
	private GUITexture myGuiTexture;
	private int count;
	private int delayCount;
	private int delayRate = 15;
	private Vector2 toVector;
	private Vector2 fromVector;
	
	// Use this for initialization
	void Start () {
		myGuiTexture = gameObject.GetComponent<GUITexture>();
		toVector = to.GetComponent<GUITexture>().GetScreenRect().center;
		fromVector = from.GetComponent<GUITexture>().GetScreenRect().center;
		
		count = 0;
		delayCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// delay
		if (delayCount < delay * delayRate){
			// The wait lasts delay * delayRate frames. For example, delay 2 gives 30 frames.
			delayCount ++;
		}else{
		
		// main
			if (count < totalFrameCount){
				count ++;
				// t runs from 1/total to 1. For 5 frames that is 0.2, 0.4 … 1.0, so the last step
				// lands exactly on `to`.
				Vector2 lerpVector = Vector2.Lerp(fromVector, toVector, count / (float)totalFrameCount);

				float x = lerpVector.x - 50;
				Rect insetX = myGuiTexture.pixelInset;
				insetX.x = x;
				myGuiTexture.pixelInset = insetX;
				float y = lerpVector.y - 50;
				Rect insetY = myGuiTexture.pixelInset;
				insetY.y = y;
				myGuiTexture.pixelInset = insetY;
			}else{
				ItemIconController itemCon = (ItemIconController)to.GetComponent(typeof(ItemIconController));
				itemCon.addPoint(point);
				Destroy(gameObject);
			}
		}
	}
}
