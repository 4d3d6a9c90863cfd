/*
 * Plays the ball's sound on start unless it is a preview object. When its shake animation ends, a
 * preview copy is destroyed. Otherwise the ball becomes a colored flying image on the game UI.
 * While the FirstRuleTama guide flag is set, the guide board is shown first. Closing it clears and
 * saves the flag before the flight happens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TamaBall : MonoBehaviour {

	public bool isPreObj=false;
	[SerializeField]
	private GameObject innerObj;
	private int tamaColor;

	// Use this for initialization
	void Start () {

		// The integer Random.Range excludes its upper bound, so this picks 0 to 4, one value for
		// each sprite branch in flyBallToBoard.
		tamaColor=Random.Range(0,5);

		if ( isPreObj==false ){
			if ( GetComponent<AudioSource>() && SaveLoad.Instance.SoundSetting ){
				GetComponent<AudioSource>().Play();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	//tamaShake animation completed
	void onAnimeEnd(){
		if ( isPreObj ){
			Destroy (this.gameObject );
		}else{
			//guide - FirstRuleTama
			bool opening=SaveLoad.Instance.FirstRuleTama;
			if ( opening ){
				GameObject mainUI = GameObject.Find ("mainUI");
				if (mainUI != null) {
					MainGameUI gameUICs=mainUI.GetComponent<MainGameUI>();
					if ( gameUICs!=null ){
						string tx="FirstRuleTama";
						gameUICs.popGuideBoard ( tx , closeGuide );
					}
				}
			}else{
				flyBallToBoard();
			}
		}
	}

	void closeGuide(){
		SaveLoad.Instance.FirstRuleTama=false;
		SaveLoad.Instance.save ();
		flyBallToBoard ();
	}

	private void flyBallToBoard(){
		GameObject obj=Instantiate ( Resources.Load ( "prefab/dropItem/tamaFly" )) as GameObject;
		Image img = obj.GetComponent<Image>();

		//change img
		if ( tamaColor==0 ){
			Sprite tail=Resources.Load<Sprite> ("Textures/TamaLightGreen");
			img.sprite=tail;
		}else if ( tamaColor==1 ){
			Sprite tail=Resources.Load<Sprite> ("Textures/TamaLightRed");
			img.sprite=tail;
		}else if ( tamaColor==2 ){
			Sprite tail=Resources.Load<Sprite> ("Textures/TamaLightPur");
			img.sprite=tail;
		}else if ( tamaColor==3 ){
			Sprite tail=Resources.Load<Sprite> ("Textures/TamaLightBlue");
			img.sprite=tail;
		}else if ( tamaColor==4 ){
			Sprite tail=Resources.Load<Sprite> ("Textures/TamaLightYellow");
			img.sprite=tail;
		}

		MainGameRoot mainGameCs=transform.root.GetComponent<MainGameRoot>();
		obj.transform.SetParent (mainGameCs.gameUICon.transform,false);
		// Places the flying image at the screen point 1.2 units above the ball. The ball is
		// destroyed straight after, so only the image remains.
		obj.transform.position = Camera.main.WorldToScreenPoint ( this.transform.position+Vector3.up*1.2f );
		Destroy ( gameObject );
	}

}
