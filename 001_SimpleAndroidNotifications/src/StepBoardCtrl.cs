/*
 * Shows a step-count board that pops in, then flies to to while spinning and plays its dismiss
 * clip. setBoard must come first, since it records the start position and schedules the pop. The
 * board calls onFinished and destroys itself only after both the flight and flyToTopFinish are
 * done.
 */
using UnityEngine;
using System.Timers;
using UnityEngine.UI;
using System;

public class StepBoardCtrl : MonoBehaviour
{
	[HideInInspector]
	public Action onFinished;
	
	[SerializeField] private Text stepCountLabel;

	private bool enableFlyToTop;

	private Vector3 from;

	[HideInInspector]
	public Vector3 to;

	public int totalFrameCount = 14;

	private int count;

	private bool moveFinish;

	private bool aniFinish;
	
	// Update is called once per frame
	void Update ()
	{
		if (enableFlyToTop) {
			if (count < totalFrameCount) {
				count++;
				transform.position = Vector3.Lerp (from, to, (float)count / totalFrameCount);
				// Frame-based flight of 14 frames; the spin is 400° per second about Z.
				transform.Rotate (new Vector3 (0, 0, -20) * Time.deltaTime * 20);
			} else {
				moveFinish = true;
				// Runs every frame after arrival until aniFinish is also set.
				popTopBoard ();
			}
		}
	}
	
	public void setBoard (int count, Color bgColor)
	{
		stepCountLabel.text = count.ToString ();
		Image img = gameObject.GetComponent<Image> ();
		if (img) {
			img.color = bgColor;
		}
		from = transform.position;
		Invoke ("popBoard", 0.1f);
	}

	private void popBoard ()
	{
		Animator anime = gameObject.GetComponent<Animator> ();
		if (anime != null) {
			anime.Play ("StepBoardPop");
		}
	}

	private void stepBoardPopFinish ()
	{
		Invoke ("flyToTop", 1.0f);
	}
	
	private void flyToTop ()
	{
		enableFlyToTop = true;
		Animator anime = gameObject.GetComponent<Animator> ();
		
		if (anime != null) {
			anime.Play ("StepBoardDismiss");
		}
	}
	
	private void flyToTopFinish ()
	{
		aniFinish = true;
		popTopBoard ();
	}

	private void popTopBoard ()
	{
		if (aniFinish && moveFinish) {
			if (onFinished != null) {
				onFinished ();
			}
			Destroy (gameObject);
		} 
	}
}
