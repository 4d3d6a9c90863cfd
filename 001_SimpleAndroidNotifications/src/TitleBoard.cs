/*
 * Shows the saved scene title and, once told to fade, stretches and fades it out before destroying
 * itself. willFade waits one second before enableFadeMe starts the fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleBoard : MonoBehaviour {
	private bool fadeMe;
	private float scaleX = 1.0f;
	
	// Use this for initialization
	void Awake () {
		fadeMe = false;

		string sceneTitle = PlayerPrefs.GetString(GlobalData.currentSceneTitleKey, string.Empty); 

		Text text = GetComponent<Text>();
		text.text = sceneTitle;
	}
	
	// Update is called once per frame
	void Update () {
		if(fadeMe){
			float alpha = gameObject.GetComponent<CanvasGroup>().alpha;
			
			if(alpha > 0){
				// Each frame removes 0.1 alpha and adds 1 to the X scale, so from alpha 1 and
				// scale 1 it ends near scale 11 after about ten frames.
				alpha -= 0.1f;
				
				gameObject.GetComponent<CanvasGroup>().alpha = alpha;
				
				float widthScale = transform.localScale.x;
				widthScale ++;
				
				transform.localScale = new Vector3(widthScale,transform.localScale.y,transform.localScale.z);
			}else{
				fadeMe = false;
				
				Destroy(gameObject);
			}
		}
	}

	private void playOpenAnime(){
		Animator anime = GetComponent<Animator>();
		anime.Play("boardIn");
	}
	
	private void willFade(){
		Invoke("enableFadeMe",1.0f);
	}
	
	private void enableFadeMe(){
		fadeMe = true;
		
		Shadow shadow = gameObject.GetComponent<Shadow>();
		
		shadow.effectColor = new Color(0,0,0,0f);
		
		Outline outline = gameObject.GetComponent<Outline>();
		outline.effectColor = new Color(0,0,0,0f);
	}
}
