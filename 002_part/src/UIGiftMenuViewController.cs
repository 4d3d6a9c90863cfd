/*
 * Runs the item shop and loadout board. Start pauses the mouse and hides the item, unlock and
 * selection groups. The animation callbacks then drive the rest: onFadeinEnd shows the board, and
 * onFadeoutEnd restores the normal state and destroys it. Unlock state is a bit mask from
 * SaveLoadController, one bit per item index, and children of unLockItems, selectBoards and the
 * button tags all share that index. Pressing an unlocked item toggles it for its pane. Pressing a
 * locked one buys it with diamonds or opens a buy board.
 */
using System;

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
		UnityEngine.GameObject mouseObject;
		this.gc = (GameController)this.transform.root.GetComponent(typeof(GameController));
		this.gameui = this.gc.uiController;
		if (this.GetComponent<UnityEngine.AudioSource>())
		{
			if (SaveLoadController.getSoundSetting())
			{
				this.GetComponent<UnityEngine.AudioSource>().Play();
			}
		}
		this.items.gameObject.SetActiveRecursively(false);
		this.unLockItems.gameObject.SetActiveRecursively(false);
		this.selectBoards.gameObject.SetActiveRecursively(false);
		// The mouse controller is found by its instantiated clone name. If it is absent, pausing
		// and resuming the mouse are both skipped.
		mouseObject = UnityEngine.GameObject.Find("MouseController(Clone)");
		if (mouseObject)
		{
			this.mouseController = (MouseController)mouseObject.GetComponent(typeof(MouseController));
			this.mouseController.mouseStatus = MouseStatus.onPause;
		}
		// Throws if no object named "itemSet" exists, since Find's result is used directly.
		this.nimaoChangeItemController = (NimaoChangeItemController)UnityEngine.GameObject.Find("itemSet").GetComponent(typeof(NimaoChangeItemController));
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnGUI()
	{
		UnityEngine.GUI.skin = this.guiSkin;
		// Draws a 100-pixel square button at (110, 10) with the skin. Pressing it runs nothing
		// here.
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(110, 10, 100, 100), this.buttonTexture))
		{
		}
	}
	
	public virtual void onFadeinEnd()
	{
		this.gameui.uiStatus = UIType.uiGift;
		this.items.gameObject.SetActiveRecursively(true);
		this.unLockItems.gameObject.SetActiveRecursively(true);
		this.buttons.gameObject.SetActiveRecursively(true);
		this.setUnlockItem();
		this.setSelectBoard();
	}
	
	public virtual void setUnlockItem()
	{
		int itemLockInfo;
		int i;
		itemLockInfo = SaveLoadController.getItemLockInfo();
		i = 0;
		// Bit i set means item i is unlocked. unLockItems needs at least MAX_ITEM_IDX children,
		// and i & 31 keeps the shift within an int's 32 bits.
		while (i < SaveLoadController.MAX_ITEM_IDX)
		{
			if ((itemLockInfo & 1 << (i & 31)) > 0)
			{
				ItemIconController itemIcon;
				itemIcon = (ItemIconController)this.unLockItems.GetChild(i).GetComponent(typeof(ItemIconController));
				itemIcon.unLock();
			}
			i++;
		}
	}
	
	public virtual void setSelectBoard()
	{
		// All boards are hidden first, so a pane whose setting is 0 ends up with no board.
		this.selectBoards.gameObject.SetActiveRecursively(false);
		for (int pane = 0; pane < SaveLoadController.MAX_PANE_IDX; pane++)
		{
			int column;
			column = SaveLoadController.getItemSetting(pane);
			if (column > 0)
			{
				UnityEngine.GameObject board;
				UnityEngine.GUITexture boardTexture;
				board = this.selectBoards.GetChild(pane).gameObject;
				board.active = true;
				boardTexture = board.GetComponent<UnityEngine.GUITexture>();
				// The setting is a 1-based column. For pane 1, column 2, the board lands at x 290,
				// y -280.
				boardTexture.pixelInset = new UnityEngine.Rect(70 + column * 110, -180 - pane * 100, 100, 100);
			}
		}
	}
	
	public override void onButtonPress(UnityEngine.GameObject button)
	{
		if (button.name.Contains("button"))
		{
			ButtonController buttonController;
			int buttonTag;
			int itemLockInfo;
			buttonController = (ButtonController)button.GetComponent(typeof(ButtonController));
			buttonTag = buttonController.buttonTag;
			itemLockInfo = SaveLoadController.getItemLockInfo();
			int pane;
			int column;
			// The button tag is the item index. Its bit in the lock mask decides between equipping
			// and buying.
			if ((itemLockInfo & 1 << (buttonTag & 31)) > 0)
			{
				buttonController.playSound = true;
				// Items are laid out three per pane. For tag 5, pane is 1 and column is 2, stored
				// as setting 3. Pressing the already equipped column stores 0 and clears the pane.
				pane = buttonTag / 3;
				column = buttonTag % 3;
				if (SaveLoadController.getItemSetting(pane) != column + 1)
				{
					SaveLoadController.setItemSetting(pane, column + 1);
				}
				else
				{
					SaveLoadController.setItemSetting(pane, 0);
				}
				this.setSelectBoard();
				this.nimaoChangeItemController.setItem();
			}
			else
			{
				int cost;
				int diamondCount;
				cost = SaveLoadController.getItemCost(buttonTag);
				diamondCount = SaveLoadController.getDiamondCount();
				// A purchase saves the unlock and the new diamond total at once. The icon of the
				// bought item is passed as the target the diamond counter's icons fly to. Buttons
				// stay disabled after this.
				if (diamondCount >= cost)
				{
					buttonController.playSound = true;
					SaveLoadController.unLockItem(buttonTag);
					SaveLoadController.setDiamondCount(diamondCount - cost);
					this.gameui.minusDiamond(cost, this.unLockItems.GetChild(buttonTag).gameObject);
					this.gameui.disableButton();
					this.buttons.gameObject.SetActiveRecursively(false);
				}
				else
				{
					// playSound is false only when the purchase is refused for lack of diamonds.
					buttonController.playSound = false;
					UnityEngine.GameObject buyBoard;
					buyBoard = UnityEngine.Object.Instantiate(this.buyBoardPre);
					buyBoard.transform.parent = this.transform.parent;
					this.gameui.disableButton();
					this.buttons.gameObject.SetActiveRecursively(false);
				}
			}
		}
	}
	
	public virtual void onFadeoutEnd()
	{
		this.gameui.uiStatus = UIType.normal;
		if (this.mouseController)
		{
			this.mouseController.mouseStatus = MouseStatus.normal;
		}
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Hides every group before the hide animation runs. onFadeoutEnd is the step that restores
	/// uiStatus and destroys the menu.
	/// </summary>
	public virtual void closeMenu()
	{
		this.items.gameObject.SetActiveRecursively(false);
		this.unLockItems.gameObject.SetActiveRecursively(false);
		this.selectBoards.gameObject.SetActiveRecursively(false);
		this.buttons.gameObject.SetActiveRecursively(false);
		this.GetComponent<UnityEngine.Animation>().Play("giftBoardHide");
	}
}
