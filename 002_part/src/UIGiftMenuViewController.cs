using System;

/// <summary>
/// Gift menu: shows the unlockable items, buys locked ones with gems and toggles equipped ones into
/// panes.
/// </summary>
[System.Serializable]
public class UIGiftMenuViewController : ButtonDelegate
{
	public UnityEngine.GUISkin guiSkin;
	public UnityEngine.Transform items;
	public UnityEngine.Transform unLockItems;
	public UnityEngine.Transform selectBoards;
	public UnityEngine.Transform buttons;
	public UnityEngine.GameObject buyBoardPre;
	private GameController gc;
	private gameUIController gameui;
	private MouseController mouseController;
	private NimaoChangeItemController nimaoChangeItemController;
	private UnityEngine.Texture buttonTexture;
	
	public UIGiftMenuViewController()
	{
	}
	
	public virtual void Start()
	{
		UnityEngine.GameObject gameObject;
		this.gc = (GameController)((UnityEngine.Component)((UnityEngine.Component)this).transform.root).GetComponent(typeof(GameController));
		this.gameui = this.gc.uiController;
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)this).GetComponent<UnityEngine.AudioSource>()))
		{
			if (SaveLoadController.getSoundSetting())
			{
				((UnityEngine.Component)this).GetComponent<UnityEngine.AudioSource>().Play();
			}
		}
		((UnityEngine.Component)this.items).gameObject.SetActiveRecursively(false);
		((UnityEngine.Component)this.unLockItems).gameObject.SetActiveRecursively(false);
		((UnityEngine.Component)this.selectBoards).gameObject.SetActiveRecursively(false);
		gameObject = UnityEngine.GameObject.Find("MouseController(Clone)");
		if ((bool)((UnityEngine.Object)gameObject))
		{
			this.mouseController = (MouseController)gameObject.GetComponent(typeof(MouseController));
			this.mouseController.mouseStatus = MouseStatus.onPause;
		}
		// Requires an object named "itemSet" with a NimaoChangeItemController, or the next line
		// throws.
		this.nimaoChangeItemController = (NimaoChangeItemController)UnityEngine.GameObject.Find("itemSet").GetComponent(typeof(NimaoChangeItemController));
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnGUI()
	{
		UnityEngine.GUI.skin = this.guiSkin;
		if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)110, (float)10, (float)100, (float)100), this.buttonTexture))
		{
		}
	}
	
	public virtual void onFadeinEnd()
	{
		this.gameui.uiStatus = UIType.uiGift;
		((UnityEngine.Component)this.items).gameObject.SetActiveRecursively(true);
		((UnityEngine.Component)this.unLockItems).gameObject.SetActiveRecursively(true);
		((UnityEngine.Component)this.buttons).gameObject.SetActiveRecursively(true);
		this.setUnlockItem();
		this.setSelectBoard();
	}
	
	public virtual void setUnlockItem()
	{
		int itemLockInfo;
		int i;
		itemLockInfo = SaveLoadController.getItemLockInfo();
		int num;
		i = 0;
		// Bit i of the lock info marks item i as unlocked; unLockItems needs at least MAX_ITEM_IDX
		// children in item order.
		while (i < SaveLoadController.MAX_ITEM_IDX)
		{
			if ((itemLockInfo & 1 << (i & 31)) > 0)
			{
				ItemIconController component;
				component = (ItemIconController)((UnityEngine.Component)this.unLockItems.GetChild(i)).GetComponent(typeof(ItemIconController));
				component.unLock();
			}
			num = i;
			i = num + 1;
		}
	}
	
	public virtual void setSelectBoard()
	{
		((UnityEngine.Component)this.selectBoards).gameObject.SetActiveRecursively(false);
		for (int num = 0; num < SaveLoadController.MAX_PANE_IDX; num++)
		{
			int num2;
			num2 = SaveLoadController.getItemSetting(num);
			// A setting of 0 means the pane is empty; 1..3 is the column of the item shown there.
			if (num2 > 0)
			{
				UnityEngine.GameObject gameObject;
				UnityEngine.GUITexture component2;
				gameObject = ((UnityEngine.Component)this.selectBoards.GetChild(num)).gameObject;
				gameObject.active = true;
				component2 = gameObject.GetComponent<UnityEngine.GUITexture>();
				// Column n sits at x = 70 + 110n and pane p at y = -180 - 100p; for example, pane
				// 1 column 2 is at (290, -280).
				component2.pixelInset = new UnityEngine.Rect((float)(70 + num2 * 110), (float)(-180 - num * 100), (float)100, (float)100);
			}
		}
	}
	
	public override void onButtonPress(UnityEngine.GameObject button)
	{
		if (((UnityEngine.Object)button).name.Contains("button"))
		{
			ButtonController component;
			int buttonTag;
			int itemLockInfo;
			component = (ButtonController)button.GetComponent(typeof(ButtonController));
			buttonTag = component.buttonTag;
			itemLockInfo = SaveLoadController.getItemLockInfo();
			int num;
			int num2;
			if ((itemLockInfo & 1 << (buttonTag & 31)) > 0)
			{
				component.playSound = true;
				// buttonTag packs pane and column, three per pane: tag 7 is pane 2, column 1,
				// stored as setting 2.
				num = buttonTag / 3;
				num2 = buttonTag % 3;
				// Pressing the equipped item again clears the pane; pressing another item replaces
				// it.
				if (SaveLoadController.getItemSetting(num) != num2 + 1)
				{
					SaveLoadController.setItemSetting(num, num2 + 1);
				}
				else
				{
					SaveLoadController.setItemSetting(num, 0);
				}
				this.setSelectBoard();
				this.nimaoChangeItemController.setItem();
			}
			else
			{
				int num3;
				int num4;
				num3 = SaveLoadController.getItemCost(buttonTag);
				num4 = SaveLoadController.getDiamondCount();
				// Saves the unlock and the new balance before the diamond countdown starts, so the
				// stored count never waits on the animation.
				if (num4 >= num3)
				{
					component.playSound = true;
					SaveLoadController.unLockItem(buttonTag);
					SaveLoadController.setDiamondCount(num4 - num3);
					this.gameui.minusDiamond(num3, ((UnityEngine.Component)this.unLockItems.GetChild(buttonTag)).gameObject);
					// Buttons stay off until the unlock or buy board flow turns them back on.
					this.gameui.disableButton();
					((UnityEngine.Component)this.buttons).gameObject.SetActiveRecursively(false);
				}
				else
				{
					component.playSound = false;
					UnityEngine.GameObject gameObject;
					gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.buyBoardPre);
					gameObject.transform.parent = ((UnityEngine.Component)this).transform.parent;
					this.gameui.disableButton();
					((UnityEngine.Component)this.buttons).gameObject.SetActiveRecursively(false);
				}
			}
		}
	}
	
	public virtual void onFadeoutEnd()
	{
		this.gameui.uiStatus = UIType.normal;
		if ((bool)((UnityEngine.Object)this.mouseController))
		{
			this.mouseController.mouseStatus = MouseStatus.normal;
		}
		// Returns the input and UI states before destroying itself, because nothing else resets
		// them.
		UnityEngine.Object.Destroy((UnityEngine.Object)((UnityEngine.Component)this).gameObject);
	}
	
	public virtual void closeMenu()
	{
		((UnityEngine.Component)this.items).gameObject.SetActiveRecursively(false);
		((UnityEngine.Component)this.unLockItems).gameObject.SetActiveRecursively(false);
		((UnityEngine.Component)this.selectBoards).gameObject.SetActiveRecursively(false);
		((UnityEngine.Component)this.buttons).gameObject.SetActiveRecursively(false);
		((UnityEngine.Component)this).GetComponent<UnityEngine.Animation>().Play("giftBoardHide");
	}
}
