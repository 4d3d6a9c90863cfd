using System;

/// <summary>
/// Pause menu: freezes time once shown, and offers main menu, retry from the save point, or resume.
/// </summary>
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
		UnityEngine.GameObject gameObject;
		this.gc = (GameController)((UnityEngine.Component)((UnityEngine.Component)this).transform.root).GetComponent(typeof(GameController));
		this.gameui = this.gc.uiController;
		this.nimaoCon = this.gc.nimaoCon;
		gameObject = UnityEngine.GameObject.Find("MouseController(Clone)");
		if ((bool)((UnityEngine.Object)gameObject))
		{
			this.mouseController = (MouseController)gameObject.GetComponent(typeof(MouseController));
			this.mouseController.mouseStatus = MouseStatus.onPause;
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)this).GetComponent<UnityEngine.AudioSource>()))
		{
			if (SaveLoadController.getSoundSetting())
			{
				((UnityEngine.Component)this).GetComponent<UnityEngine.AudioSource>().Play();
			}
		}
		// Fixed screen rects; closeRect1, closeRect2 and closeRect3 all resume, so a tap outside
		// the two buttons closes the menu.
		this.menuRect = new UnityEngine.Rect((float)100, (float)50, (float)220, (float)120);
		this.retryRect = new UnityEngine.Rect((float)100, (float)170, (float)220, (float)120);
		this.closeRect1 = new UnityEngine.Rect((float)330, (float)0, (float)920, (float)740);
		this.closeRect2 = new UnityEngine.Rect((float)10, (float)300, (float)320, (float)420);
		this.closeRect3 = new UnityEngine.Rect((float)10, (float)10, (float)100, (float)100);
	}
	
	public virtual void onFadeinEnd()
	{
		// Time is stopped only after the fade-in, so the show animation still plays.
		UnityEngine.Time.timeScale = (float)0;
		this.gameui.uiStatus = UIType.uiMenu;
		this.nimaoCon.nimaoStatus = NimaoStatus.pause;
	}
	
	public virtual void onFadeoutEnd()
	{
		// Runs when the hide fade ends and resets the character, UI and mouse before destroying
		// itself.
		this.nimaoCon.nimaoStatus = NimaoStatus.normal;
		this.gameui.closeMenu();
		if ((bool)((UnityEngine.Object)this.mouseController))
		{
			this.mouseController.mouseStatus = MouseStatus.normal;
		}
		UnityEngine.Object.Destroy((UnityEngine.Object)((UnityEngine.Component)this).gameObject);
	}
	
	public virtual void OnGUI()
	{
		UnityEngine.GUI.skin = this.guiSkin;
		// These buttons are checked each OnGUI call in this order; the first two are inert only if
		// buttonTexture stays null and the skin draws nothing.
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
		// Time is restored before playing the hide animations so they advance.
		UnityEngine.Time.timeScale = (float)1;
		((UnityEngine.Component)this).GetComponent<UnityEngine.Animation>().Play("menuHide");
		this.blackView.GetComponent<UnityEngine.Animation>().Play("fadeout");
		this.gameui.uiStatus = UIType.uiMenuFade;
	}
	
	public virtual void reloadGame()
	{
		this.gc.reloadGame();
	}
	
	public virtual void returnSavePoint()
	{
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)this).GetComponent<UnityEngine.AudioSource>()))
		{
			if (SaveLoadController.getSoundSetting())
			{
				((UnityEngine.Component)this).GetComponent<UnityEngine.AudioSource>().PlayOneShot(this.buttonSound);
			}
		}
		// Reloads the save point first, then hides the menu as if resuming.
		this.gc.returnSavePoint();
		UnityEngine.Time.timeScale = (float)1;
		((UnityEngine.Component)this).GetComponent<UnityEngine.Animation>().Play("menuHide");
		this.blackView.GetComponent<UnityEngine.Animation>().Play("fadeout");
		this.gameui.uiStatus = UIType.uiMenuFade;
	}
	
	public virtual void returnToMainMenu()
	{
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)this).GetComponent<UnityEngine.AudioSource>()))
		{
			if (SaveLoadController.getSoundSetting())
			{
				((UnityEngine.Component)this).GetComponent<UnityEngine.AudioSource>().PlayOneShot(this.buttonSound);
			}
		}
		// Saved before leaving so the top view stays off on the next launch.
		SaveLoadController.setShowTopView(false);
		SaveLoadController.save();
		this.gc.returnToMainMenu();
	}
	
	public virtual void Main()
	{
	}
}
