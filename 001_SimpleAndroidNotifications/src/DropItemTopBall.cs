/*
 * Flies a dropped item to one of three scene objects chosen by its type and plays an animation on
 * that target when it arrives, then runs onFinished and destroys itself. Start picks the target
 * and fixes both endpoints, and Update waits starDelay * delayRate frames, then lerps over
 * totalFrameCount frames.
 */
using UnityEngine;
using System;

public class DropItemTopBall : MonoBehaviour {
		[HideInInspector]
		public Action onFinished;
		public DropItemType dropItemType;
		public int dropItemType2 = 0;
		
		private int count = 0;
		private int delayCount = 0;
		private Vector3 from;
		private Vector3 to;
		[HideInInspector]
		public int starDelay = 0;
		private int delayRate = 4;
		public int totalFrameCount = 20;
	
		private GameObject targetAreaObj;
		// Use this for initialization
		void Start () {	
				// leaf goes to BallArea, redo to redoButton, and every other type to StaminaArea.
				if (dropItemType == DropItemType.leaf) {
						targetAreaObj = GameObject.Find ("BallArea");
				} else if (dropItemType == DropItemType.redo) {
						targetAreaObj = GameObject.Find ("redoButton");
				} else {
						targetAreaObj = GameObject.Find ("StaminaArea");
				}
				from = this.transform.position;
				to = targetAreaObj.transform.position;
				count = 0;
				delayCount = 0;
		}
	
		// Update is called once per frame
		void Update () {
				if (delayCount < starDelay * delayRate) {
						delayCount ++;
				} else {
						if (count < totalFrameCount) {
						count ++;
								this.transform.position = Vector3.Lerp (from, to, (float)count/totalFrameCount);
						} else {
								if (targetAreaObj != null) {
										Animator ani = targetAreaObj.GetComponent <Animator> ();
										if (ani != null) {
												// Any type other than leaf, redo included, plays the
												// state named StaminaAreaAniCtrl on its target.
												if (dropItemType == DropItemType.leaf) {
														ani.Play ("BallAreaAniCtrl");
												} else {
							ani.Play ("StaminaAreaAniCtrl");
							}
										} else {
												Debug.Log ("ani is null");
										}
				
								} else {
										Debug.Log ("BallAreaObj is null");
								}
					// onFinished still runs when the target or its Animator is missing, because
					// those cases only log.
					if (onFinished != null) {
						onFinished();
					}
					Destroy (this.gameObject);
								
						}
				}
		}
}
