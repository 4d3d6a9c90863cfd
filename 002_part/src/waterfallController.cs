/*
 * Scrolls the first material's texture horizontally in four discrete steps.
 */
using UnityEngine;
[System.Serializable]
public class WaterfallController : MonoBehaviour {
	
	private int count = 0;
	private Material[]  maters;
	public void Start (){
		maters = GetComponent<Renderer>().materials;	
	}
	
	public void Update (){
		count = (count + 1)%16;
		// Integer division gives 0 to 3, so offsets 0, 0.25, 0.5 and 0.75 each hold for four
		// frames.
		maters[0].mainTextureOffset = new Vector2(count/4*0.25f,0);
	}
		
}
