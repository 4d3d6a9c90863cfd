/*
 * Fills one results row: setStage shows the acorn sprite indexed by the stage's Point plus its
 * formatted time, and setTotal shows only a long-format total time.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndViewCell : MonoBehaviour {
	public Image acornIcon;
	public Text costTime;
	public Sprite [] acornTex;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void setStage(StageData data){
		acornIcon.sprite = acornTex [data.Point];
		string timeStr = GlobalData.getTimeStr (data.StagePlayedTime);
		costTime.text = timeStr;
	}

	public void setTotal(int totalTime){
		string timeStr = GlobalData.getLongTimeStr (totalTime);
		costTime.text = timeStr;
	}
}
