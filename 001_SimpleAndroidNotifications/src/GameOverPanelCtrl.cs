/*
 * Shows the game-over panel and, three seconds after the showing finishes, sends control back
 * through the root MainGameRoot with goToNextGame(false).
 */
using UnityEngine;

public class GameOverPanelCtrl : MonoBehaviour {

	// Use this for initialization
	[SerializeField]
	void Start () {
	
	}

	/// <summary>
	/// When there is no Animator, showGameOverPanel calls this directly, and the three-second delay
	/// starts here.
	/// </summary>
	public void finishShowGameOver(){
		Invoke("backToMain", 3.0f);
	}

	private void backToMain(){

		MainGameRoot mainGameRoot = this.transform.root.GetComponent<MainGameRoot>();

		mainGameRoot.goToNextGame (false);


	}

    public void showGameOverPanel()
    {
        Animator anim = this.gameObject.GetComponent<Animator>();
        if (anim != null)
        {
            anim.Play("gameOverPanelAni");
        }
        else
        {
            this.finishShowGameOver();
        }
    }
}
