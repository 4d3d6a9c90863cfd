/*
 * Acts as a virtual joystick. It claims the first finger that begins on rockerBG and moves the
 * rockerRoll knob to follow it, keeping it within half of rockerBG's width from the rest center.
 * The offset is turned into one of four direction flags once it exceeds 30 pixels. On release the
 * knob snaps back to the rect saved in Start.
 */
using UnityEngine;

[System.Serializable]
public class RockerController : MonoBehaviour {
	[HideInInspector]
	public bool isTouchLeft;			//左へ倒されているかどうか
	[HideInInspector]
	public bool isTouchRight;			//右へ倒されているかどうか
	[HideInInspector]
	public bool isTouchUp;				//上へ倒されているかどうか
	[HideInInspector]
	public bool isTouchDown;			//下へ倒されているかどうか
	
	public GUITexture rockerRoll;		//ロッカーの回る部分の枠
	public GUITexture rockerBG;			//ロッカー全体の枠
	
	private int fingerId;				//このボタンが指定している指の番号（-1で何も指定していない）
	private Rect resetRect;	//ロッカーのリセットされた位置（タッチが終わったり外れたら、絶対ここに戻る）
	
	//開始時初期化
	public virtual void Start () {
		fingerId = -1;
		// Rect is a struct, so this keeps the starting inset even as pixelInset changes.
		resetRect = rockerRoll.pixelInset;
	}
	
	public virtual void Update () {
		//全ての指を探索
		Touch touch = new Touch();
		for (int i = 0; i < Input.touchCount; i++) {
			Touch finger = Input.GetTouch(i);
			//操作開始時（このボタンに指定されていない指がこのボタンに触れたとき。fingerIdを更新）
			if (rockerBG.HitTest(finger.position) && finger.phase == TouchPhase.Began && fingerId == -1){
				fingerId = finger.fingerId;
				touch = finger;
			}
			//操作中かつ、指定している指だったら、
			if (fingerId == finger.fingerId) {
				//操作終了時
				if (finger.phase == TouchPhase.Ended || finger.phase == TouchPhase.Canceled) 
					fingerId = -1;
				else 
					touch = finger;
			}
		}
		
		
		//操作しているとき、
		//ローラーの位置、角度（0~360）、移動方向を定める
		if (fingerId != -1) {
			Vector2 offset = touch.position - resetRect.center;
			Rect inset = rockerRoll.pixelInset;

			//押されている方向ベクトルの長さ（引力）がロッカーの枠より大きいなら、ローラーは半径まで
			if (offset.magnitude > rockerBG.pixelInset.width/2) {
				offset.Normalize();
				offset = offset * rockerBG.pixelInset.width / 2;
				inset.x = offset.x + resetRect.center.x - resetRect.width/2;
				inset.y = offset.y + resetRect.center.y - resetRect.height/2;
			}
			//ローラーを指の場所に置く
			else {
				// Inside the radius the knob is centered on the finger.
				inset.x = touch.position.x - resetRect.width/2;
				inset.y = touch.position.y - resetRect.height/2;
			}
			rockerRoll.pixelInset = inset;
		}
		
		
		//移動報告
		resetController();
		if (fingerId != -1) {
			Vector2 diff = touch.position - resetRect.center;
			//半径が引力より小さい場合、移動しない
			if (diff.magnitude > 30) {
				//上下左右の単位ベクトルに分解
				Vector2 rotated = new Vector2(diff.x * Mathf.Sqrt(2)/2.0f + diff.y * Mathf.Sqrt(2)/2.0f, diff.y * Mathf.Sqrt(2)/2.0f - diff.x * Mathf.Sqrt(2)/2.0f);
				//4方向で分類
				//上
				if (rotated.x >= 0 && rotated.y >= 0)
					isTouchUp = true;
				//右
				else if (rotated.x >= 0 && rotated.y < 0)
					isTouchRight = true;
				//左
				else if (rotated.x < 0 && rotated.y >= 0)
					isTouchLeft = true;
				//下
				else if (rotated.x < 0 && rotated.y < 0)
					isTouchDown = true;
			}
		} else {
			//何も指示する指がないなら、ロッカーを元あった場所に戻す
			resetController();
			rockerRoll.pixelInset = resetRect;
		}
	}
	
	//全て移動しないことに設定
	public virtual void resetController() {
		isTouchLeft = false;
		isTouchRight = false;
		isTouchUp = false;
		isTouchDown = false;
	}
}
