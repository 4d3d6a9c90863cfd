/*
 * Shows the current stage number with two digit textures when the scene starts, and can play the
 * title's default animation after a short delay.
 */
using System;
using System.Collections;

[System.Serializable]
public class UITitleController : UnityEngine.MonoBehaviour
{
	public UnityEngine.Texture[] numberTexture;
	public UnityEngine.GUITexture number0;
	public UnityEngine.GUITexture number1;
	
	public UITitleController()
	{
	}
	
	public virtual void Start()
	{
		int stage;
		// The level index equal to STAGE_OFFSET shows as stage 1.
		stage = UnityEngine.Application.loadedLevel - SaveLoadController.STAGE_OFFSET + 1;
		int ones;
		int tens;
		ones = stage % 10;
		tens = stage / 10 % 10;
		UnityEngine.Color color;
		UnityEngine.Color color2;
		// A single digit goes on number1 and number0 is hidden. With two digits, number1 holds the
		// tens and number0 the ones. Values outside 0 to 99 change nothing.
		if (stage >= 0 && stage < 10)
		{
			this.number1.texture = this.numberTexture[ones];
			color = this.number1.color;
			color.a = 0.5f;
			this.number1.color = color;
			color2 = this.number0.color;
			color2.a = 0f;
			this.number0.color = color2;
		}
		else if (stage >= 10 && stage < 100)
		{
			this.number0.texture = this.numberTexture[ones];
			this.number1.texture = this.numberTexture[tens];
			color = this.number1.color;
			color.a = 0.5f;
			this.number1.color = color;
			color2 = this.number0.color;
			color2.a = 0.5f;
			this.number0.color = color2;
		}
	}
	
	/// <summary>
	/// Runs only when started with StartCoroutine. The 0.3-second wait uses scaled time.
	/// </summary>
	public virtual System.Collections.IEnumerator playOpenAnime()
	{
		yield return new UnityEngine.WaitForSeconds(0.3f);
		this.GetComponent<UnityEngine.Animation>().Play();
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
