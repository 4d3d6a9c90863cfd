/*
 * Reports whether a touch holds a rectangle around this GUITexture. The first finger that begins
 * inside claims it, and the button is released when that finger ends, is canceled or leaves.
 * setTouchField must run before Update can match anything.
 */
using UnityEngine;

[System.Serializable]
public class RepeatButtonController : MonoBehaviour {
	/// <summary>
	/// Scales the field about its center: 1.5 on a 100x40 rect gives 150x60 with the same center.
	/// </summary>
	public float touchRate = 1;		//触れ判定の、自信の大きさとの比
	public GameObject lightObj;		//光オブジェ
	
	[HideInInspector]
	public bool isTouched;		//現在タッチされているかどうか
	
	private int fingerId;				//このボタンが指定している指の番号（-1で何も指定していない）
	private Rect touchField;			//このボタンが触れたら反応する、触れ判定の範囲
	
	//開始時初期化
	public virtual void Start () {
		fingerId = -1;
		lightObj.active = false;
	}
	
	//触れ判定の範囲の設定
	public virtual void setTouchField() {
		// The screen rect is read only when called, so later layout changes need another call.
		Rect rect = GetComponent<GUITexture>().GetScreenRect();
		Vector2 center = rect.center;
		touchField = new Rect(center.x - rect.width/2 * touchRate , center.y - rect.height/2 * touchRate
			, rect.width * touchRate, rect.height * touchRate);
	}
	
	public virtual void Update () {
		//全ての指を調べる
		for (int i = 0; i < Input.touchCount; i++) {
			//指i
			Touch finger = Input.GetTouch(i);
			//触れ判定の範囲内かつ、
			//このボタンに対して指示した指がない（反応中のボタンは１つだけ）ときにタッチを開始した場合、
			//操作を開始したと判定
			if (touchField.Contains(finger.position)
			    && finger.phase == TouchPhase.Began
			    && fingerId == -1){
				// Only a finger beginning inside can claim, so one sliding in from outside is
				// ignored.
				fingerId = finger.fingerId;
				isTouched = true;
				lightObj.active = true;
			}
			//このボタンに指示している指なら
			//その指が指を離すか、触れ判定範囲を外れた場合、操作を終了したと判定
			if (fingerId == finger.fingerId && (
				finger.phase == TouchPhase.Ended ||
				finger.phase == TouchPhase.Canceled ||
				!touchField.Contains(finger.position))	) {
				fingerId = -1;
				isTouched = false;
				lightObj.active = false;
			}
		}
		//光らせる
		//すぐにfingerIdが-1になるときがあるらしく、ちらついてしまうので
		//forな中で操作中かどうか判定このしているのはそのため
		if (fingerId == -1) 
			lightObj.active = false;
		else
			lightObj.active = true;
	}
}
