/*
 * Slides a dropped item in a straight line to the point the score board gives for its type, then
 * credits the board with getItem and destroys itself. Start fixes both endpoints once, and Update
 * does the per-frame waiting and stepping.
 */
using UnityEngine;

public class DropItem : MonoBehaviour {
		public DropItemType dropItemType;
		public int dropItemType2 = 0;
		
		private int count = 0;
		private int delayCount = 0;
		private ScoreBoard scoreDisplayCon;
		private Vector3 from;
		private Vector3 to;
		[HideInInspector]
		public int starDelay = 0;
		private int delayRate = 4;
		public int totalFrameCount = 20;
		// Use this for initialization
		void Start () {
				scoreDisplayCon = GameObject.Find("scoreBoard").GetComponent<ScoreBoard>();
				from = this.transform.position;
				to = scoreDisplayCon.getTargetPosition(dropItemType, dropItemType2);
				count = 0;
				delayCount = 0;
		}
	
		// Update is called once per frame
		void Update () {
				// The wait is starDelay * delayRate frames, so starDelay 2 gives 8 idle frames
				// before any movement.
				if (delayCount < starDelay * delayRate) {
						delayCount ++;
				} else {
						if (count < totalFrameCount) {
						count ++;
								this.transform.position = Vector3.Lerp (from, to, (float)count/totalFrameCount);
						} else {
					scoreDisplayCon.getItem(dropItemType, dropItemType2);
					Destroy (this.gameObject);
						}
				}
		}
}
