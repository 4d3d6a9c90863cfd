/*
 * A breakable board that may also drop a gift: when dropGiftIdx is not negative, doAction spawns
 * the gift leaf prefab at its spot under gc.objs, hands it the index and disables the UI buttons.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;

[Serializable]
public class KettleController : woodBoardController {
	public int dropGiftIdx;
	
	public override void  Start () {
		base.Start();
		// An index for which isDiamondLocked returns true becomes -1, so no gift drops.
		dropGiftIdx = dropGiftIdx >= 0 && SaveLoadController.isDiamondLocked(dropGiftIdx)?-1:dropGiftIdx;
	}
	
	public virtual void  Update () {
	}
	
	public override void  doAction () {
		base.doAction();
		if (dropGiftIdx >= 0)
		{
			var gift = (GameObject)(Instantiate((GameObject)(Resources.Load("prefab/dropItem/giftLeaf", typeof(GameObject))), transform.position, Quaternion.identity));
			GameController gc = (GameController)(transform.root.GetComponent(typeof(GameController)));
			gc.uiController.disableButton();
			gift.transform.parent = gc.objs.transform;
			giftBoxController gbc = (giftBoxController)(gift.GetComponent(typeof(giftBoxController)));
			gbc.giftIdx = dropGiftIdx;
		}
	}
	public virtual void OnDrawGizmos()
	{
		if (dropGiftIdx >= 0)
			Gizmos.DrawIcon(transform.position + new Vector3(0, 0.8f, 0), string.Format("number{0}.png", dropGiftIdx));
	}
}
