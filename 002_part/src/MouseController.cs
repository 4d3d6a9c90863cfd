/*
 * Turns the mouse into four-direction move flags and an attack flag, which callers read through
 * the baseController overrides. Each frame Update picks a handler from mouseStatus, which is
 * public and never assigned in this class. In the normal state the direction is the quarter of the
 * screen that the mouse lies in around nimao, and holding button 0 sets that direction's flag.
 * Over a box, a press attacks instead. When the saved setting hides the system cursor, OnGUI draws
 * the cursor texture chosen by these handlers.
 */
using UnityEngine;

[System.Serializable]
public class MouseController : baseController {
	public Texture2D originalCursor;
	public Texture2D upCursor;
	public Texture2D downCursor;
	public Texture2D leftCursor;
	public Texture2D rightCursor;
	public Texture2D attackCursor;

	public GameObject nimao;

	[HideInInspector]
	public MouseStatus mouseStatus;	//マウスの状態

	private bool left;
	private bool right;
	private bool up;
	private bool down;
	private bool attack;

	private Texture2D nowCursor;
	private bool showOriginal;

	private GameController gc;

	private int attackDelayCount;

	public virtual void Start () {
		gc = (GameController)transform.root.GetComponent(typeof(GameController));

		// Hiding the system cursor here pairs with the drawing in OnGUI, and showOriginal is read
		// only at Start.
		showOriginal = SaveLoadController.getShowCursor();
		if (showOriginal)
			Cursor.visible = false;

		nowCursor = originalCursor;
		// Counted in frames, since doNormal decrements it once per Update.
		attackDelayCount = 40;
	}

	public virtual void Awake() {
	}

	public virtual void Update () {
		if (mouseStatus == MouseStatus.normal)
			doNormal();
		else if (mouseStatus == MouseStatus.onButton)
			doOnButton();
		else if (mouseStatus == MouseStatus.onBox)
			doOnBox();
		else if (mouseStatus == MouseStatus.onPause)
			doOnPause();
	}

	//何もせず
	public virtual void doNormal() {
		//ニマオの画面上の位置を取得
		Vector3 nimaoScreenPos = Camera.main.WorldToScreenPoint(nimao.transform.position + new Vector3(0.4f, 0, 0));
		//マウスの位置取得
		Vector3 mousePos = Input.mousePosition;
		//自機とマウスとのベクトルを計算
		Vector3 diff = mousePos - nimaoScreenPos;
		//画面に合わせて回転
		Vector2 distVec = new Vector2(diff.x * Mathf.Sqrt(2)/2.0f + diff.y * Mathf.Sqrt(2)/2.0f, diff.y * Mathf.Sqrt(2)/2.0f - diff.x * Mathf.Sqrt(2)/2.0f);
		// All flags are cleared each frame, so a direction or attack lasts only while this frame
		// sets it again.
		resetDir();
		//4方向で分類
		//上
		if (distVec.x >= 0 && distVec.y >= 0) {
			nowCursor = upCursor;
			if (Input.GetMouseButton(0))
				up = true;
		}
		//右
		else if (distVec.x >= 0 && distVec.y < 0) {
			nowCursor = rightCursor;
			if (Input.GetMouseButton(0))
				right = true;
			
		}
		//左
		else if (distVec.x < 0 && distVec.y >= 0) {
			nowCursor = leftCursor;
			if (Input.GetMouseButton(0))
				left = true;
		}
		//下
		else if (distVec.x < 0 && distVec.y < 0) {
			nowCursor = downCursor;
			if (Input.GetMouseButton(0))
				down = true;
		}
		
		nimaoMoveController nimaoMove = (nimaoMoveController)nimao.GetComponent(typeof(nimaoMoveController));
		// While blocked and held, the count falls from 40 to 0 and attack is set from the 41st
		// frame on. The count stays at 0, so attack repeats every frame until release or
		// unblocking restores 40.
		if (nimaoMove.blockedObj && Input.GetMouseButton(0)) {
			if (attackDelayCount == 0)
				attack = true;
			else
				attackDelayCount--;
		} else {
			attackDelayCount = 40;
		}
	}

	/// <summary>
	/// While button 0 stays down, flags and cursor keep their previous values, so a drag that
	/// started elsewhere keeps its direction until release.
	/// </summary>
	public virtual void doOnButton() {
		//転がるボタンにカーソルが乗っていたとき
		//または、ボタンの上にマウスボタンを押したまま移動してきた場合
		if(!Input.GetMouseButton(0)) {
			//方向リセット
			resetDir();
			//カーソルを通常カーソルに
			nowCursor = originalCursor;
		}
	}

	/// <summary>
	/// Same rule as doOnButton, applied while paused.
	/// </summary>
	public virtual void doOnPause() {
		//ポーズ中
		//または、ボタンの上にマウスボタンを押したまま移動してきた場合
		if(!Input.GetMouseButton(0)) {
			//方向リセット
			resetDir();
			//カーソルを通常カーソルに
			nowCursor = originalCursor;
		}
	}

	public virtual void doOnBox() {
		//箱にカーソルが乗っていたとき
		//または、マウスボタンを押したまま箱に移動してきた場合
		if(!Input.GetMouseButton(0)) {
			//方向リセット
			resetDir();
			//カーソルを転がりカーソルに
			nowCursor = attackCursor;
		}
		
		// No reset happens while the button is held, so attack set on the press frame stays true
		// until release.
		if (Input.GetMouseButtonDown(0))
			attack = true;
		
		if (Input.GetMouseButtonUp(0))
			resetDir();
	}

	public virtual void OnGUI() {
		//オリジナルカーソルが表示されているなら、OnGUIでカーソル描画
		int sizeX = 32;
		int sizeY = 32;

		//一番表面になるよう、デプスを0に
		GUI.depth = 0;
		// The sizeX/2 and sizeY/2 terms cancel, putting the texture's top-left at the pointer. y
		// is flipped because mouse positions count from the bottom and GUI rects from the top.
		if (showOriginal)
			GUI.DrawTexture(new Rect(Input.mousePosition.x - sizeX/2 + sizeX/2, Screen.height - Input.mousePosition.y - sizeY/2 + sizeY/2, sizeX, sizeY), nowCursor);
	}

	//方向リセット
	public virtual void resetDir() {
		up = false;
		right = false;
		left = false;
		down = false;
		attack = false;
	}
	
	//左へ行くかどうか
	public override bool isMoveLeft() {
		return left;
	}
	
	//右へ行くかどうか
	public override bool isMoveRight() {
		return right;
	}
	
	//上へ行くかどうか
	public override bool isMoveUp() {
		return up;
	}
	
	//下へ行くかどうか
	public override bool isMoveDown() {
		return down;
	}
	
	//攻撃するかどうか
	public override bool isAttack() {
		return attack;
	}
}
