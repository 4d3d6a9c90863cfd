/*
 * Adapts five RepeatButtonControllers to the baseController move and attack flags. Start sizes
 * each button's touch field. Every Update then copies each button's isTouched into its flag.
 * Multi-touch is enabled in Awake so several buttons can be held together.
 */
using UnityEngine;

[System.Serializable]
public class controllerButtonController : baseController {
	public RepeatButtonController upButton;			//「上」ボタン
	public RepeatButtonController downButton;		//「下」ボタン
	public RepeatButtonController leftButton;		//「左」ボタン
	public RepeatButtonController rightButton;		//「右」ボタン
	public RepeatButtonController actionButton;		//「きく」ボタン
	
	private bool left;		//左へ行くかどうか
	private bool right;		//右へ行くかどうか
	private bool up;		//上へ行くかどうか
	private bool down;		//下へ行くかどうか
	private bool attack;	//攻撃するかどうか
	
	public virtual void Start () {
		// Buttons cannot detect touches until their fields are set here.
		upButton.setTouchField();
		downButton.setTouchField();
		leftButton.setTouchField();
		rightButton.setTouchField();
		actionButton.setTouchField();
	}

	public virtual void Awake () {
		Input.multiTouchEnabled = true; //マルチタッチの設定
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// Each flag mirrors its button's state as read in this frame, with no latching.
		if (actionButton.isTouched) attack = true; else attack = false;
		if (upButton.isTouched) up = true; else up = false;
		if (downButton.isTouched) down = true; else down = false;
		if (leftButton.isTouched) left = true; else left = false;
		if (rightButton.isTouched) right = true; else right = false;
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
