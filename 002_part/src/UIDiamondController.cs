/*
 * Shows a two-digit counter with digit textures and pays out the difference as flying icons.
 * setCount and addCount set the displayed total directly. minusCount lowers only the target, and
 * Update then counts the display down one step at a time. On each step it spawns an "acomIcon"
 * prefab under GameController.objs and hands it the destination, this object as source, and a
 * per-icon point value.
 */
using System;

[System.Serializable]
public class UIDiamondController : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUITexture number0;
	public UnityEngine.GUITexture number1;
	public UnityEngine.Texture2D texture;
	public UnityEngine.Texture2D[] numberTextures;
	private int shineCount;
	private int nowCount;
	private int targetCount;
	private UnityEngine.GameObject to;
	private int delayCount;
	private int delay;
	private int point;
	
	public UIDiamondController()
	{
		this.delay = 5;
	}
	
	public virtual void Start()
	{
	}
	
	/// <summary>
	/// Returns the x and y of this GUITexture's on-screen rectangle, which is its corner rather
	/// than its centre.
	/// </summary>
	public virtual UnityEngine.Vector2 getTargetPosition()
	{
		UnityEngine.Rect screenRect;
		screenRect = this.GetComponent<UnityEngine.GUITexture>().GetScreenRect();
		return new UnityEngine.Vector2(screenRect.x, screenRect.y);
	}
	
	public virtual void Update()
	{
		GameController gameController;
		// delayCount climbs from 0 to delay, which is 5, before a step runs, so one icon leaves
		// every sixth frame until nowCount reaches targetCount.
		if (this.nowCount > this.targetCount)
		{
			if (this.delayCount < this.delay)
			{
				this.delayCount = this.delayCount + 1;
			}
			else
			{
				this.nowCount--;
				this.setNumberTexture(this.nowCount);
				UnityEngine.GameObject acomIcon;
				acomIcon = UnityEngine.Object.Instantiate((UnityEngine.GameObject)UnityEngine.Resources.Load("prefab/dropItem/acomIcon", typeof(UnityEngine.GameObject)));
				// The GameController is looked up on the root of this hierarchy on every step, so
				// this object must stay under it.
				gameController = (GameController)this.transform.root.GetComponent(typeof(GameController));
				acomIcon.transform.parent = gameController.objs.transform;
				AcomController acom;
				acom = (AcomController)acomIcon.GetComponent(typeof(AcomController));
				acom.to = this.to;
				acom.from = this.gameObject;
				acom.point = this.point;
				this.delayCount = 0;
			}
		}
	}
	
	public virtual void setCount(int count)
	{
		this.nowCount = count;
		this.targetCount = count;
		this.setNumberTexture(count);
	}
	
	/// <summary>
	/// The argument replaces the displayed total through setCount instead of being added to it. The
	/// sound plays only if an AudioSource exists and the saved sound setting is on.
	/// </summary>
	public virtual void addCount(int count)
	{
		if (this.GetComponent<UnityEngine.AudioSource>())
		{
			if (SaveLoadController.getSoundSetting())
			{
				this.GetComponent<UnityEngine.AudioSource>().Play();
			}
		}
		this.GetComponent<UnityEngine.Animation>().Play();
		this.setCount(count);
	}
	
	/// <summary>
	/// Several calls accumulate in targetCount, but point and `to` keep only the latest values.
	/// point uses integer division: for a count of 3 it is 33.
	/// </summary>
	public virtual void minusCount(int count, UnityEngine.GameObject _to)
	{
		this.targetCount = this.targetCount - count;
		this.point = 100 / count;
		this.to = _to;
	}
	
	/// <summary>
	/// The value 47 gives ones 7 and tens 4. Values outside 0 to 99 leave both digit textures
	/// unchanged.
	/// </summary>
	public virtual void setNumberTexture(int count)
	{
		int ones;
		int tens;
		ones = count % 10;
		tens = count / 10 % 10;
		UnityEngine.Color number0Color;
		UnityEngine.Color number1Color;
		UnityEngine.Rect pixelInset;
		UnityEngine.Rect number0Inset;
		// A single digit goes on number0, 14 pixels left of this texture's centre. number1 is
		// hidden with alpha 0 but keeps its old texture.
		if (count >= 0 && count < 10)
		{
			this.number0.texture = this.numberTextures[ones];
			number0Color = this.number0.color;
			number0Color.a = 0.5f;
			this.number0.color = number0Color;
			number1Color = this.number1.color;
			number1Color.a = 0f;
			this.number1.color = number1Color;
			pixelInset = this.number0.pixelInset;
			pixelInset.x = this.GetComponent<UnityEngine.GUITexture>().pixelInset.center.x - 14;
			this.number0.pixelInset = pixelInset;
		}
		else if (count >= 10 && count < 100)
		{
			this.number0.texture = this.numberTextures[ones];
			this.number1.texture = this.numberTextures[tens];
			number0Color = this.number0.color;
			number0Color.a = 0.5f;
			this.number0.color = number0Color;
			number1Color = this.number1.color;
			number1Color.a = 0.5f;
			this.number1.color = number1Color;
			// With two digits, the tens digit sits 23 pixels left of the centre and the ones digit
			// 5 pixels left of it, both at alpha 0.5.
			pixelInset = this.number1.pixelInset;
			pixelInset.x = this.GetComponent<UnityEngine.GUITexture>().pixelInset.center.x - 23;
			this.number1.pixelInset = pixelInset;
			number0Inset = this.number0.pixelInset;
			number0Inset.x = this.GetComponent<UnityEngine.GUITexture>().pixelInset.center.x - 5;
			this.number0.pixelInset = number0Inset;
		}
	}
	
	public virtual void Main()
	{
	}
}
