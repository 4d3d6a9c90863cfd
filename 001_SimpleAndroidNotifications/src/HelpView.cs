/*
 * Steps through help pages one at a time: each next press shows the following page, the last page
 * swaps the next button for the go button, and go starts the game through the parent's MainGameUI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HelpView : MonoBehaviour {
	
	public GameObject nextButton;
	public GameObject goButton;

	public GameObject[] pages;
	
	private int pageCount = 0;
	

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Hides every page, then shows only the one at the given index.
	/// </summary>
	private void displayPage(int page) {
		foreach(GameObject p in pages)
		{
			p.SetActive(false);
		}
		
		pages[page].SetActive(true);
	}
	
	public void onClickNextButton() {
		
		pageCount ++;
		displayPage(pageCount);
		
		// With 3 pages, the second press shows pages[2] and shows the go button.
		if(pageCount == pages.Length - 1) {
			goButton.SetActive(true);
			nextButton.SetActive(false);
		}
	}
	
	public void onClickGoButton() {
		// The parent must carry a MainGameUI; this view destroys itself after starting the game.
		MainGameUI mainMenu = transform.parent.GetComponent<MainGameUI>();
		mainMenu.beginGame();
		Destroy(this.gameObject);
	}
}
