/*
 * Flies this object from its start to the screen position of the nimaoSet object, spinning as it
 * goes, then runs onFinished if one is set and destroys itself.
 */
using UnityEngine;
using System;

public class DropItemCard : MonoBehaviour {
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
				from = this.transform.position;
				GameObject nimaoObj = GameObject.Find ("nimaoSet");
				to = Camera.main.WorldToScreenPoint(nimaoObj.transform.position);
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
								// Movement advances a fixed fraction per frame, but rotation is
								// scaled by Time.deltaTime: -20 * 10 gives 200 degrees per second
								// clockwise around Z, whatever the frame rate.
								this.transform.Rotate(new Vector3(0, 0, -20) * Time.deltaTime * 10);
						} else {
					if (onFinished != null) {
						onFinished();
					}
					Destroy (this.gameObject);
								
						}
				}
		}
}
