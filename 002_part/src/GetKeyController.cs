/*
 * Shows a fill picture and a number for a percentage, and spawns star icons that fly toward a
 * point. updateCount sets the picture at once, while Update counts the number up. Reaching exactly
 * 100 calls setGoalActivity on the root GameController once.
 */
using UnityEngine;

[System.Serializable]
public class GetKeyController : MonoBehaviour {
	
	public Texture2D diffuse;
	public Texture[] numberTexture;
	public GameObject lightObj;
	public GUITexture number0;
	public GUITexture number1;
	public GUITexture number2;
	public GUITexture number100;
	
	/// <summary>
	/// Frames to wait between stars. With 5, delayCount runs 0 to 5, so one star appears every
	/// sixth frame.
	/// </summary>
	private int delay = 5;
	
	
	private int nowPercent = 0;
	private int targetPercent = 0;
	
	private Vector2 to;
	private int nowCount;
	private int targetCount;
	private int delayCount;
	
	/// <summary>
	/// Screen rect captured once in Start. getTargetPosition returns its lower-left corner.
	/// </summary>
	private Rect rect;
	
	// Use this for initialization
	void  Start (){
		setPic(nowPercent);
		rect = GetComponent<GUITexture>().GetScreenRect();
		
		// All digits and number100 share one row, 14 pixels below the inset centre.
		setInsetY(number2, GetComponent<GUITexture>().pixelInset.center.y - 14);
		setInsetY(number1, GetComponent<GUITexture>().pixelInset.center.y - 14);
		setInsetY(number0, GetComponent<GUITexture>().pixelInset.center.y - 14);
		setInsetY(number100, GetComponent<GUITexture>().pixelInset.center.y - 14);
		
		setCount(0);
	}
	
	public Vector2 getTargetPosition(){
		return new Vector2(rect.x,rect.y);
	}
	
	public void setCount(int percent){
		// Setting both values leaves Update nothing to count, so the number jumps straight to
		// percent.
		nowPercent = percent;
		targetPercent = percent;
		setPic(nowPercent);
		setNumberTexture(nowPercent);
		Color color = number100.color;
		color.a = .5f;
		number100.color = color;
	}
	
	public void updateCount(int percent){
		GetComponent<Animation>().Play();
		if (GetComponent<AudioSource>()){
			if (SaveLoadController.getSoundSetting()) GetComponent<AudioSource>().Play();
		}
		targetPercent = percent;
		// The picture shows the target at once; only the number counts up in Update.
		setPic(targetPercent);
		
	}
	
	public void setNumberTexture(int percent){
	
		// Splits the value into digits. For example, 47 gives onesDigit = 7, tensDigit = 4 and hundredsDigit = 0.
		int onesDigit = percent % 10;
		int tensDigit = (percent / 10) % 10;
		int hundredsDigit = (percent / 100) % 10;
		
		// Layout depends on the digit count. For 47: tens digit 4 at centre-33, ones digit 7 at
		// centre-15, number100 at centre+5. Unused digits get alpha 0.
		if (percent >= 0 && percent < 10){
			number0.texture = numberTexture[onesDigit];
			setAlpha(number2, 0);
			setAlpha(number1, 0);
			setAlpha(number0, 0.5f);
			
			setInsetX(number0, GetComponent<GUITexture>().pixelInset.center.x - 22);
			setInsetX(number100, GetComponent<GUITexture>().pixelInset.center.x - 2);
		}else if (percent >= 10 && percent < 100){
			number0.texture = numberTexture[onesDigit];
			number1.texture = numberTexture[tensDigit];
			
			setAlpha(number2, 0);
			setAlpha(number1, 0.5f);
			setAlpha(number0, 0.5f);
			
			setInsetX(number1, GetComponent<GUITexture>().pixelInset.center.x - 33);
			setInsetX(number0, GetComponent<GUITexture>().pixelInset.center.x - 15);
			setInsetX(number100, GetComponent<GUITexture>().pixelInset.center.x + 5);
		}else{
			number0.texture = numberTexture[onesDigit];
			number1.texture = numberTexture[tensDigit];
			number2.texture = numberTexture[hundredsDigit];
			
			setAlpha(number2, 0.5f);
			setAlpha(number1, 0.5f);
			setAlpha(number0, 0.5f);
			
			setInsetX(number2, GetComponent<GUITexture>().pixelInset.center.x - 38);
			setInsetX(number1, GetComponent<GUITexture>().pixelInset.center.x - 25);
			setInsetX(number0, GetComponent<GUITexture>().pixelInset.center.x - 9);
			setInsetX(number100, GetComponent<GUITexture>().pixelInset.center.x + 9);
		}
	}
	
	public void hideNumber(){
		setAlpha(number2, 0);
		setAlpha(number1, 0);
		setAlpha(number0, 0);
		setAlpha(number100, 0);
	}
	
	public void playFadeout(){
		GameController gameCon = (GameController)transform.root.GetComponent(typeof(GameController));
		gameCon.setGoalActivity();
	}
	
	public void setPic(int percent){
		// A new copy is built on each call, so diffuse itself is never changed. diffuse must be
		// readable for GetPixels.
		Texture2D cloneImg = new Texture2D(diffuse.width, diffuse.height, TextureFormat.ARGB32, false);
		Color[] colors = diffuse.GetPixels();
		
		// Rows from line upward become transparent. GetPixels starts at the bottom row, so the
		// picture fills from below. For height 124 at 50 percent: line = 50*100/100+10 = 60, so
		// rows 60 to 123 are cleared. At 100 or more, nothing is cleared.
		int line = (percent * (diffuse.height - 24) / 100) + 10;
		if (percent >= 100) line = diffuse.height;
		
		for (int i = diffuse.height-1;i >= line; i--){
			for (int j = 0; j<diffuse.width; j++){
				colors[i * diffuse.width + j].a = 0;
			}
		}
		cloneImg.SetPixels(colors);
		cloneImg.Apply();
			
		GetComponent<GUITexture>().texture = cloneImg;
	
	}
	
	public void createStar(int count,Vector2 _to){
		targetCount = count;
		nowCount = 0;
		to = _to;
		hideNumber();
		lightObj.active = true;
	}
	
	private static void setAlpha(GUITexture tex, float alpha){
		Color color = tex.color;
		color.a = alpha;
		tex.color = color;
	}
	
	private static void setInsetX(GUITexture tex, float x){
		Rect inset = tex.pixelInset;
		inset.x = x;
		tex.pixelInset = inset;
	}
	
	private static void setInsetY(GUITexture tex, float y){
		Rect inset = tex.pixelInset;
		inset.y = y;
		tex.pixelInset = inset;
	}
	
	// Update is called once per frame
	void Update (){
		if (nowPercent < targetPercent){
			nowPercent += 5;
			// Clamps so that steps of 5 never pass the target; for example, 97 goes to 100, not
			// 102.
			if (nowPercent > targetPercent) nowPercent = targetPercent;
			setNumberTexture(nowPercent);
		}
		if (nowPercent == 100){
			playFadeout();
			// Moving past 100 makes the check false on later frames, so setGoalActivity runs once.
			nowPercent ++;
		}
		// create starItem
		if (nowCount < targetCount){
			if (delayCount < delay){
				delayCount ++;
			}else{				
				nowCount ++;
				GameObject prefab = (GameObject)Resources.Load("prefab/dropItem/starIcon", typeof(GameObject));
				GameObject clone = Instantiate(prefab) as GameObject;
				GameController gameCon = (GameController)transform.root.GetComponent(typeof(GameController));
				clone.transform.parent = gameCon.objs.transform;
				
				StarController starCon = (StarController)clone.GetComponent(typeof(StarController));
				starCon.to = to;
				starCon.from = GetComponent<GUITexture>().GetScreenRect().center;
				delayCount = 0;
			}
		}else{
			// Runs every frame after all stars are out, keeping lightObj off until createStar
			// turns it on again.
			lightObj.active = false;
		}
	}
}
