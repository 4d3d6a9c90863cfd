/*
 * Declares the shared enumerations for drop items, clouds, ground, player status, camera state,
 * elevator direction, mouse and UI screens, plus integer constants for the control setting.
 */
using UnityEngine;
[System.Serializable]
public enum DropItemType {none,keyParts, star, gift,energy,water,itemParts};
[System.Serializable]
public enum CloudColor {cloudWhite, cloudPurple, cloudBlue, cloudYellow, cloudGreen, cloudRed};
[System.Serializable]
public enum GroundType {normal, cantIn, button, ice};
[System.Serializable]
public enum NimaoStatus {fadein, normal, onElevator, gameOver, onZoom, onUnlockGoal, onZoomToNimao, onHelp, pause, clearGame};
/// <summary>
/// Every value is handled by cameraController.Update; the moving states end in zoomed, goal,
/// zoomedToNimao or normal.
/// </summary>
[System.Serializable]
public enum CameraStatusType {normal, zoomIning, zoomOuting, zoomed,  goalIn,goalOut, goal, zoomInToNimao, zoomOutToNimao, zoomedToNimao};
[System.Serializable]
public enum ElevatorDirect {up, down, forword, back, left, right, spot, pass};
[System.Serializable]
public enum MouseStatus {normal, onButton, onBox, onPause};
[System.Serializable]
public enum UIType {normal,reload ,reloadFade, returnToMain ,returnToMainFade, gameover, gameoverFade, unlockItem, unlockItemFade, uiMenu, uiMenuFade, uiGift, uiGiftFade, uiFadeOut};
// Control settings stored by the settings board: 1 touch buttons (ctrlType1), 2 rocker (ctrlType2).
public static class ControllerSettingType { public const int simple = 1; public const int checkCollide = 2; }
