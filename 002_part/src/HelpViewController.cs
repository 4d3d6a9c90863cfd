/*
 * Shows one help page at a time. Pressing readmeButtonNext or the space key advances a page, and
 * on the last page the button switches to goTexture. Advancing past the last page calls helpEnd on
 * the game UI controller and destroys this view.
 */
using UnityEngine;

[System.Serializable]
public class HelpViewController : ButtonDelegate {
	
	public GameObject nextButton;
	public Texture nextTexture;
	public Texture goTexture;
	
	public GameObject[] helpPages;
	
	private int pageCount = 0;
	
	// Use this for initialization
	virtual public void  Start (){
		displayPage(pageCount);
	}
	
	public void displayPage(int page){
		foreach (GameObject hp in helpPages){
			hp.active = false;
		}
		// All pages are hidden first, so only the given page stays active. The page must be a
		// valid index into helpPages.
		helpPages[page].active = true;
	}
	
	// 押されたボタンに対して処理する
	override public void onButtonPress(GameObject button){
		if (button.name == "readmeButtonNext") nextPage();
	}
	
	public void nextPage(){
		if (pageCount < helpPages.Length-1){
			pageCount ++;
			displayPage(pageCount);
			if (pageCount == helpPages.Length-1) nextButton.GetComponent<GUITexture>().texture = goTexture;
		}else{
			GameController gameCon = (GameController)transform.root.GetComponent(typeof(GameController));
			gameUIController gameui = gameCon.uiController;
			gameui.helpEnd();
			Destroy(gameObject);
		}
	}
	
	virtual public void  Update (){
		if (Input.GetKeyUp("space")){
			nextPage();
		}	
	}
}
