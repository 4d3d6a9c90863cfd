/*
 * Shows an item icon that fills from the bottom up as points rise toward a percentage, animating
 * 10 points per frame in Update. setPoint and unLock jump straight to a value, while addPoint
 * raises only the target, counts the cost down and plays a sound. When the cost reaches zero it
 * hides the cost badge and turns the game and gift menu buttons back on.
 */
using UnityEngine;

[System.Serializable]
public class ItemIconController : MonoBehaviour {

	public GameObject costObj;	
	public Texture2D diffuse;
	public int cost;
	public Texture[] costTextures;
	
	/// <summary>
	/// nowPercent is what is drawn, and Update steps it toward targetPercent without passing it;
	/// from 0 to 25 it draws 10, 20, then 25.
	/// </summary>
	private int nowPercent;
	private int targetPercent;
	
	private gameUIController gameui;
	
	void Start () {
		// The root object must carry a GameController, because addPoint needs gameui when the cost
		// runs out.
		GameController gc = (GameController)transform.root.GetComponent(typeof(GameController));
		gameui = gc.uiController;
	}
	
	void Update () {
		if(nowPercent < targetPercent) {
			nowPercent += 10;
			if(nowPercent > targetPercent) {
				nowPercent = targetPercent;
			}
			setPic(nowPercent);
		}
		
	}
	
	public void unLock() {
		nowPercent = 100;
		targetPercent = 100;
		GetComponent<GUITexture>().texture = diffuse;
		costObj.active = false;
	}
	
	public void setPoint(int point) {
		nowPercent = point;
		targetPercent = point;
		setPic(nowPercent);
		costObj.active = false;
	}
	
	public void addPoint(int point) {
		targetPercent += point;
		// Cost stops at 0, and it also indexes costTextures, so the array needs an entry for every
		// value from the starting cost down to 0.
		cost = Mathf.Max(cost-1,0);
		costObj.GetComponent<GUITexture>().texture = costTextures[cost];
		
		if(SaveLoadController.getSoundSetting()) GetComponent<AudioSource>().Play();
		
		if(cost == 0) {
			costObj.active = false;
			gameui.enableAllButton();
			// The icon's grandparent must hold a UIGiftMenuViewController.
			UIGiftMenuViewController giftMenuController = (UIGiftMenuViewController)transform.parent.parent.GetComponent(typeof(UIGiftMenuViewController));
			giftMenuController.buttons.gameObject.SetActiveRecursively(true);
		}
	}
	
	public void setPic(int percent) {
		// Every call builds a fresh texture from the full diffuse pixels, so earlier clearing
		// never carries over.
		Texture2D texture = new Texture2D(diffuse.width, diffuse.height, TextureFormat.ARGB32, false);
		Color[] pixels = diffuse.GetPixels();
		
		// Rows at or above borderY become transparent, so the icon fills from the bottom row up.
		// For example, 50 percent of a 64-pixel-high icon clears rows 32 to 63.
		int borderY = percent*diffuse.height/100;
		if(percent >= 100) borderY = diffuse.height;
		for(int y=diffuse.height-1; y>=borderY;y--) {
			for(int x=0; x<diffuse.width;x++){
				pixels[y*diffuse.width+x].a=0;
			}
		}
		texture.SetPixels(pixels);
		texture.Apply();
		GetComponent<GUITexture>().texture = texture;
	}
}
