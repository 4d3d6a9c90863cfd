/*
 * Shared enums for cloud colors, action kinds, directions, elevator moves, drop item kinds and
 * notification icons.
 */
using UnityEngine;

/// <summary>
/// Commonly Usable Definition
/// </summary>

public enum CloudColor{
	white,
	purple,
	blue,
	yellow,
	green,
	red,
}

public enum ActionType{
	idle = -1,
	attack,
	push,
	jump,
	shake,
}

public enum Direct{
	none=-1,
	left=0,
	right=1,
	forward=2,
	back=3,
	up=4,
	down=5,
}

//エレベーターの方向
public enum ElevatorDirect{
	up,
	down,
	forward,
	back,
	left,
	right,
	spot,
	pass,
	none,
}

//出現するアイテムの種類
public enum DropItemType{
	/// <summary>
	/// none is set to 0 so a default DropItemType is none, and the other kinds count from 1.
	/// </summary>
	none=0,
	leaf,		//フーカラの出現数
	star,		//アイテムの得点
	stamina,	//スタミナ
	redo,		//ターン数
}
//ローカル通知に使う用
namespace Assets.SimpleAndroidNotifications{
	public enum NotificationIcon{
		Bell,
		Clock,
		Event,
		Heart,
		Message,
		Star,
	}
}
