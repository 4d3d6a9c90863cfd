/*
 * Waits a number of frames, plays a sound once, slides a GUITexture from `from` to `to`, then
 * destroys its GameObject. Update walks these phases in order through delayCount and count, all
 * counted in frames, so the timing follows the frame rate.
 */
using System;

[System.Serializable]
public class StarController : UnityEngine.MonoBehaviour
{
	public int totalFrameCount;
	public UnityEngine.Vector2 to;
	public UnityEngine.Vector2 from;
	private UnityEngine.GUITexture myGuiTexture;
	private int count;
	private int delayCount;
	private int delayRate;
	
	[UnityEngine.HideInInspector]
	public int delay;
	
	public StarController()
	{
		this.totalFrameCount = 5;
		this.delayRate = 5;
	}
	
	public virtual void Start()
	{
		this.myGuiTexture = this.GetComponent<UnityEngine.GUITexture>();
		this.count = 0;
		this.delayCount = 0;
	}
	
	public virtual void Update()
	{
		// With delay 2 and delayRate 5, frames 1 to 10 only count, frame 11 plays the sound and
		// pushes delayCount past the limit, and movement starts on frame 12.
		if (this.delayCount < this.delay * this.delayRate)
		{
			this.delayCount++;
		}
		else
		{
			if (this.delayCount == this.delay * this.delayRate)
			{
				if (this.GetComponent<UnityEngine.AudioSource>())
				{
					if (SaveLoadController.getSoundSetting())
					{
						this.GetComponent<UnityEngine.AudioSource>().Play();
					}
				}
				this.delayCount++;
			}
			else
			{
				if (this.count < this.totalFrameCount)
				{
					this.count++;
					UnityEngine.Vector2 point;
					// count starts at 1, so with 5 frames the first drawn position is already a
					// fifth of the way. The frame after reaching `to` destroys the object.
					point = UnityEngine.Vector2.Lerp(this.from, this.to, (float)this.count / (float)this.totalFrameCount);
					float insetX;
					float insetY;
					insetX = point.x - 50;
					UnityEngine.Rect pixelInset;
					pixelInset = this.myGuiTexture.pixelInset;
					pixelInset.x = insetX;
					this.myGuiTexture.pixelInset = pixelInset;
					insetY = point.y - 50;
					UnityEngine.Rect pixelInset2;
					pixelInset2 = this.myGuiTexture.pixelInset;
					pixelInset2.y = insetY;
					this.myGuiTexture.pixelInset = pixelInset2;
				}
				else
				{
					UnityEngine.Object.Destroy(this.gameObject);
				}
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
