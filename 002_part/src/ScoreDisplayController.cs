/*
 * Tracks collected key parts and diamonds for the HUD. Start counts the boxes whose first drop is
 * a key part to get the total, and loads the saved diamond count. getItem sends each collected
 * drop to its handler: key parts become a fill percentage on getKeyController, stars add a diamond
 * that is saved at once, and other types do nothing. createSavePoint and returnSavePoint carry
 * only the key part count.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScoreDisplayController : MonoBehaviour {

	public GetKeyController getKeyController;
	public UIDiamondController diamondController;
	public gameUIController gameui;
	
	private int diamondCount;
	private int keyPartsCount;
	private int keyPartsNum;
	
	GameController gc;
	
	void Start () {
		gc = (GameController)transform.root.GetComponent(typeof(GameController));
		gameui = gc.uiController;
		
		// Every child of the "boxes" object must have a stoneController, and only its first drop
		// type is counted.
		keyPartsNum = 0;
		Transform boxes = GameObject.Find("boxes").transform;
		foreach(Transform box in boxes) {
			stoneController controller = (stoneController)box.GetComponent(typeof(stoneController));
			if(controller.dropItem1_type1 == DropItemType.keyParts) keyPartsNum++;
		}
		
		
		diamondCount = SaveLoadController.getDiamondCount();
		diamondController.setCount(diamondCount);
	}
	
	public void getKeyParts() {
		keyPartsCount++;
		// Integer percent of parts found, so 3 of 4 gives 75 and 1 of 3 gives 33.
		getKeyController.updateCount(keyPartsCount*100/keyPartsNum);
	}
	public void unLockDiamond(int diamondIdx) {
		// The count stops at 99 and is written through SaveLoadController along with the unlocked
		// diamond index.
		diamondCount = Mathf.Min(diamondCount+1, 99);
		diamondController.addCount(diamondCount);
		SaveLoadController.setDiamondCount(diamondCount);
		SaveLoadController.unlockDiamond(diamondIdx);
	}
	public void minusDiamond(int count, GameObject to) {
		diamondController.minusCount(count, to);
		// Unlike unLockDiamond, this does not write the new count through SaveLoadController.
		diamondCount -= count;
	}
	
	public void createStar(Vector2 to) {
		// One star per key part, up to 10, so 15 parts give 10 stars.
		getKeyController.createStar(Mathf.Min(keyPartsNum,10), to);
	}
	
	void Update () {
	}
	
	public void getItem (DropItemType dropItemType, int dropItemType2) {
		switch(dropItemType){
		case DropItemType.keyParts:
			getKeyParts();
			break;
		case DropItemType.star:
			unLockDiamond(dropItemType2);
			break;
		case DropItemType.gift:
			break;
		case DropItemType.energy:
			break;
		case DropItemType.water:
			break;
		case DropItemType.itemParts:
			break;
		}
	}
	
	/// <summary>
	/// Types with no HUD counter get Vector2.zero.
	/// </summary>
	public Vector2 getTargetPosition(DropItemType dropItemType, int dropItemType2) {
		Vector2 targetPosition = Vector2.zero;
		switch(dropItemType){
		case DropItemType.keyParts:
			targetPosition = getKeyController.getTargetPosition();
			break;
		case DropItemType.star:
			targetPosition = diamondController.getTargetPosition();
			break;
		case DropItemType.gift:
			break;
		case DropItemType.energy:
			break;
		case DropItemType.water:
			break;
		case DropItemType.itemParts:
			break;
		}
		return targetPosition;
	}
	
	public Hashtable createSavePoint() {
		Hashtable savePoint = new Hashtable();
		savePoint.Add("keyPartsCount", keyPartsCount);
		return savePoint;
	}
	
	public void returnSavePoint(Hashtable savePoint) {
		// The value must be the int stored by createSavePoint, and setCount redraws the percentage
		// at once.
		keyPartsCount = (int)savePoint["keyPartsCount"];
		getKeyController.setCount(keyPartsCount*100/keyPartsNum);
	}
}
