/*
 * On Start, gets the game UI controller from the root's GameController and plays its sound when
 * the sound setting is on. closeButton re-enables all UI buttons, reactivates the buttons of
 * UIGiftBoard(Clone) and destroys this board. buyButton does nothing.
 */
using UnityEngine;

[System.Serializable]
public class BuyBoardController : ButtonDelegate {
	
	public GameObject blackView;
	private gameUIController gameui;
	
	// Use this for initialization
	virtual public void  Start (){
		GameController gameCon = (GameController)transform.root.GetComponent(typeof(GameController));
		gameui = gameCon.uiController;
		if (GetComponent<AudioSource>()){
			if (SaveLoadController.getSoundSetting()) GetComponent<AudioSource>().Play();
		}
		
	}
	
	// Update is called once per frame
	virtual public void  Update (){
	
	}
	
	override public void onButtonPress(GameObject button){
		if (button.name == "closeButton") {
			gameui.enableAllButton();
			// show giftButton
			UIGiftMenuViewController giftMenuCon = (UIGiftMenuViewController)GameObject.Find("UIGiftBoard(Clone)").GetComponent(typeof(UIGiftMenuViewController));
			giftMenuCon.buttons.gameObject.SetActiveRecursively(true);
			
			Destroy(gameObject);
		}else if (button.name == "buyButton"){
			
		}
	}
}
