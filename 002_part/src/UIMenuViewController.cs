/*
 * Implements the in-game pause menu, drawn with IMGUI buttons over fixed rectangles. Start pauses
 * the mouse and sets up the rectangles. onFadeinEnd stops game time and pauses the player
 * controller. The close and retry paths restart time, play the hide and fade-out animations, and
 * mark the UI as fading. onFadeoutEnd then resumes the player, closes the menu through
 * gameUIController, and destroys this object.
 */
using System;

[System.Serializable]
public class UIMenuViewController : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUISkin guiSkin;
	public UnityEngine.GameObject blackView;
	public UnityEngine.AudioClip buttonSound;
	private UnityEngine.Rect menuRect;
	private UnityEngine.Rect retryRect;
	private UnityEngine.Rect closeRect1;
	private UnityEngine.Rect closeRect2;
	private UnityEngine.Rect closeRect3;
	private UnityEngine.Texture buttonTexture;
	private GameController gc;
	private gameUIController gameui;
	private nimaoMoveController nimaoCon;
	private MouseController mouseController;
	
	public UIMenuViewController()
	{
	}
	
	public virtual void Start()
	{
		UnityEngine.GameObject mouseObject;
		this.gc = (GameController)this.transform.root.GetComponent(typeof(GameController));
		this.gameui = this.gc.uiController;
		this.nimaoCon = this.gc.nimaoCon;
		mouseObject = UnityEngine.GameObject.Find("MouseController(Clone)");
		if (mouseObject)
		{
			this.mouseController = (MouseController)mouseObject.GetComponent(typeof(MouseController));
			this.mouseController.mouseStatus = MouseStatus.onPause;
		}
		if (this.GetComponent<UnityEngine.AudioSource>())
		{
			if (SaveLoadController.getSoundSetting())
			{
				this.GetComponent<UnityEngine.AudioSource>().Play();
			}
		}
		// Positions are in GUI pixels from the top left. closeRect1 covers a wide area to the
		// right of the buttons, so a press outside the menu also closes it.
		this.menuRect = new UnityEngine.Rect(100, 50, 220, 120);
		this.retryRect = new UnityEngine.Rect(100, 170, 220, 120);
		this.closeRect1 = new UnityEngine.Rect(330, 0, 920, 740);
		this.closeRect2 = new UnityEngine.Rect(10, 300, 320, 420);
		this.closeRect3 = new UnityEngine.Rect(10, 10, 100, 100);
	}
	
	public virtual void onFadeinEnd()
	{
		// Setting timeScale to 0 freezes scaled time, including physics and WaitForSeconds, until
		// one of the return paths sets it back to 1.
		UnityEngine.Time.timeScale = 0;
		this.gameui.uiStatus = UIType.uiMenu;
		this.nimaoCon.nimaoStatus = NimaoStatus.pause;
	}
	
	public virtual void onFadeoutEnd()
	{
		this.nimaoCon.nimaoStatus = NimaoStatus.normal;
		this.gameui.closeMenu();
		if (this.mouseController)
		{
			this.mouseController.mouseStatus = MouseStatus.normal;
		}
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	public virtual void OnGUI()
	{
		UnityEngine.GUI.skin = this.guiSkin;
		// Only one handler runs per press, because the rectangles on the left do not overlap each
		// other.
		if (UnityEngine.GUI.Button(this.menuRect, this.buttonTexture))
		{
			this.returnToMainMenu();
		}
		if (UnityEngine.GUI.Button(this.retryRect, this.buttonTexture))
		{
			this.returnSavePoint();
		}
		if (UnityEngine.GUI.Button(this.closeRect1, this.buttonTexture))
		{
			this.backToGame();
		}
		if (UnityEngine.GUI.Button(this.closeRect2, this.buttonTexture))
		{
			this.backToGame();
		}
		if (UnityEngine.GUI.Button(this.closeRect3, this.buttonTexture))
		{
			this.backToGame();
		}
	}
	
	public virtual void backToGame()
	{
		// Time is restored before the hide animations start, because legacy Animation runs on
		// scaled time and would not advance at 0.
		UnityEngine.Time.timeScale = 1;
		this.GetComponent<UnityEngine.Animation>().Play("menuHide");
		this.blackView.GetComponent<UnityEngine.Animation>().Play("fadeout");
		this.gameui.uiStatus = UIType.uiMenuFade;
	}
	
	public virtual void reloadGame()
	{
		this.gc.reloadGame();
	}
	
	public virtual void returnSavePoint()
	{
		if (this.GetComponent<UnityEngine.AudioSource>())
		{
			if (SaveLoadController.getSoundSetting())
			{
				// PlayOneShot layers the click over whatever clip the AudioSource is already
				// playing.
				this.GetComponent<UnityEngine.AudioSource>().PlayOneShot(this.buttonSound);
			}
		}
		// The reload is requested first, and the menu then closes through the same steps as
		// backToGame.
		this.gc.returnSavePoint();
		UnityEngine.Time.timeScale = 1;
		this.GetComponent<UnityEngine.Animation>().Play("menuHide");
		this.blackView.GetComponent<UnityEngine.Animation>().Play("fadeout");
		this.gameui.uiStatus = UIType.uiMenuFade;
	}
	
	public virtual void returnToMainMenu()
	{
		if (this.GetComponent<UnityEngine.AudioSource>())
		{
			if (SaveLoadController.getSoundSetting())
			{
				this.GetComponent<UnityEngine.AudioSource>().PlayOneShot(this.buttonSound);
			}
		}
		// The setting is saved before control passes to GameController, which leaves the scene.
		SaveLoadController.setShowTopView(false);
		SaveLoadController.save();
		this.gc.returnToMainMenu();
	}
	
	public virtual void Main()
	{
	}
}
