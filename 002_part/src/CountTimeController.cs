/*
 * Shows a time value as digit textures in a row of GUITexture slots: slot 0 holds the units of
 * seconds, 1 the tens of seconds, 2 the units of minutes, 3 the tens of minutes, and an optional
 * slot 4 the hours. setTargetTime splits the seconds into digits and switches on Update, which
 * raises each shown digit by one per frame until it matches its target. setTime writes four digits
 * at once. Textures are picked by digit value, so numberTexture needs at least ten entries.
 */
using System;
using UnityEngine;

[Serializable]
public class CountTimeController : MonoBehaviour
{
	public GUITexture[] numberObj;
	public Texture[] numberTexture;

	/// <summary>
	/// Sized for five slots; only the first numberObj.Length entries are used.
	/// </summary>
	private int[] targetNumbers = new int[5];
	private int[] nowNumbers = new int[5];
	private bool isActive = false;

	public virtual void Start() {}

	public virtual void Update()
	{
		if(isActive)
			for(int i = 0; i < numberObj.Length; i++)
				if(nowNumbers[i] < targetNumbers[i])
				{
					nowNumbers[i]++;
					// Counting runs upward only, so a target below the current digit stays
					// unchanged.
					numberObj[i].texture = numberTexture[nowNumbers[i]];
				}
	}

	public virtual void setTargetTime(int targetTime)
	{
		if(numberObj.Length == 4)
		{
			if(targetTime > 0 && targetTime < 3600)
			{
				// For 754 seconds: 754 % 10 = 4, 34 / 10 = 3, 12 % 10 = 2, 12 / 10 = 1, which
				// reads 12:34.
				targetNumbers[0] = targetTime % 10;
				targetNumbers[1] = targetTime % 60 / 10;
				targetNumbers[2] = targetTime / 60 % 10;
				targetNumbers[3] = targetTime / 60 / 10;
			}
			else if(targetTime >= 3600)
			{
				// Times of an hour or more are capped at 59:59.
				targetNumbers[0] = 9;
				targetNumbers[1] = 5;
				targetNumbers[2] = 9;
				targetNumbers[3] = 5;
			}
		}
		else if(numberObj.Length == 5)
			if(targetTime > 0 && targetTime <36000)
			{
				targetNumbers[0] = targetTime % 10;
				targetNumbers[1] = targetTime % 60 / 10;
				// Hours are taken out first, so minutes stay below 60; the display caps at
				// 9:59:59.
				targetNumbers[2] = targetTime % 3600 / 60 % 10;
				targetNumbers[3] = targetTime % 3600 / 60 / 10;
				targetNumbers[4] = targetTime / 3600;
			}
			else if(targetTime >= 36000)
			{
				targetNumbers[0] = 9;
				targetNumbers[1] = 5;
				targetNumbers[2] = 9;
				targetNumbers[3] = 5;
				targetNumbers[4] = 9;
			}

		isActive = true;
	}

	public virtual void setTime(int time)
	{
		if(time > 0 && time < 3600)
		{
			// Always assumes four slots, whatever the length of numberObj.
			numberObj[0].texture = numberTexture[time % 10];
			numberObj[1].texture = numberTexture[time % 60 / 10];
			numberObj[2].texture = numberTexture[time / 60 % 10];
			numberObj[3].texture = numberTexture[time / 60 / 10];
		}
		else if(time >= 3600)
		{
			numberObj[0].texture = numberTexture[9];
			numberObj[1].texture = numberTexture[5];
			numberObj[2].texture = numberTexture[9];
			numberObj[3].texture = numberTexture[5];
		}
	}

	public virtual void Main() {}
}
