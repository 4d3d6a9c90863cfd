/*
 * Switches an item icon to a gift texture while its animation plays, then back to the normal
 * texture once unLockEnd is called.
 */
using System;

[System.Serializable]
public class UnLockItemController : UnityEngine.MonoBehaviour
{
	public UnityEngine.Texture normalTexture;
	public UnityEngine.Texture getGiftTexture;
	private int shineCount;
	
	public UnLockItemController()
	{
	}
	
	public virtual void Start()
	{
	}
	
	/// <summary>
	/// Returns the corner of this GUITexture's screen rectangle, the point icons can be sent
	/// toward.
	/// </summary>
	public virtual UnityEngine.Vector2 getTargetPosition()
	{
		UnityEngine.Rect screenRect;
		screenRect = this.GetComponent<UnityEngine.GUITexture>().GetScreenRect();
		return new UnityEngine.Vector2(screenRect.x, screenRect.y);
	}
	
	public virtual void unLockItem()
	{
		this.GetComponent<UnityEngine.Animation>().Play();
		this.GetComponent<UnityEngine.GUITexture>().texture = this.getGiftTexture;
	}
	
	public virtual void unLockEnd()
	{
		this.GetComponent<UnityEngine.GUITexture>().texture = this.normalTexture;
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
