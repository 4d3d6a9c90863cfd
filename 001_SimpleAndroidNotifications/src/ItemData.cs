/*
 * Wraps one item index and reads or writes its unlock and equip state in SaveLoad. Items come in
 * groups of three, so index 7 is type 2, slot 1. Unlocks are bits of one int, and equip state
 * stores slot + 1 per type, with 0 meaning none.
 */
using UnityEngine;

public class ItemData {
	public ItemData(int idx){
		ItemIdx = idx;
	}
	
	#region properties
	
	public int ItemIdx{
		get;
		private set;
	}
	
	public int ItemType{
		get{ return ItemIdx / 3;}
	}
	
	public int TypeIdx{
		get{ return ItemIdx % 3;}
	}
	public int cost{
		get{ return GlobalData.itemCost[ItemIdx];}
	}
	
	public ItemBoard ItemCon{
		get;
		set;
	}
	
	public bool ItemUnlocked{
		get{int unlocked = SaveLoad.Instance.ItemUnlockInfo; return (unlocked & (1 << ItemIdx)) > 0;}
	}
	
	public bool ItemEquiped{
		get{return SaveLoad.Instance.ItemSetting[ItemType] == (TypeIdx + 1);}
	}
	
	#endregion
	
	#region public funcs
	
	public void unlockItem(){
		SaveLoad.Instance.ItemUnlockInfo |= (1 << ItemIdx);
		SaveLoad.Instance.save ();
	}
	
	public void equipItem(){
		if (SaveLoad.Instance.ItemSetting [ItemType] != 0) {
			// Rebuilds the equipped item's index from the stored slot, so type 2 with stored 3
			// gives 8, and deselects that item's board.
			int oldIdx = ItemType * 3 + SaveLoad.Instance.ItemSetting [ItemType] - 1;
			ItemData oldItem = GlobalData.getItemData (oldIdx);
			oldItem.ItemCon.unSelect ();
		}
		SaveLoad.Instance.ItemSetting[ItemType] = TypeIdx + 1;
		SaveLoad.Instance.save ();
	}
	
	public void unequipItem(){
		SaveLoad.Instance.ItemSetting[ItemType] = 0;
		SaveLoad.Instance.save ();
	}
	#endregion
}
