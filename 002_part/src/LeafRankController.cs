/*
 * Picks the leaf texture for a stage from how many of its diamonds the player has collected, and
 * writes the collected and total counts as digit textures into five numbered slots.
 */
using UnityEngine;

[System.Serializable]
public class LeafRankController : MonoBehaviour {
	public GUITexture[] numberObj;
	public Texture[] numberTexture;

	public Texture[] leafTextures;

	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual void setPic(int stageIdx) {
		int allDiamondCount = SaveLoadController.totalDiamondCountByStageIdx(stageIdx + SaveLoadController.STAGE_OFFSET);
		int myDiamondCount = SaveLoadController.getDiamondCountByStageIdx(stageIdx + SaveLoadController.STAGE_OFFSET);

		// 0 when none of a stage's diamonds are collected, 1 for some, 2 when all are; a stage
		// with zero diamonds and zero collected also gets 2.
		int rankType = 0; 
		if(myDiamondCount>0 && myDiamondCount<allDiamondCount)
			rankType = 1;
		else if(myDiamondCount==allDiamondCount)
			rankType = 2;
		GetComponent<GUITexture>().texture = leafTextures[rankType];
			
		// Counts are split into tens (/10) and units (%10), and index 10 of numberTexture goes
		// between the two numbers. With total 12 and collected 5, slot 0 is hidden, slot 1 gets 2,
		// slot 2 gets 1, slot 3 the separator and slot 4 gets 5.
		if(allDiamondCount<10){
			numberObj[0].gameObject.active = false;
			numberObj[1].gameObject.active = false;
			numberObj[2].texture = numberTexture[allDiamondCount];
			numberObj[3].texture = numberTexture[10];
			numberObj[4].texture = numberTexture[myDiamondCount];
		}else if(myDiamondCount<10){
			numberObj[0].gameObject.active = false;
			numberObj[1].texture = numberTexture[allDiamondCount%10];
			numberObj[2].texture = numberTexture[allDiamondCount/10];
			numberObj[3].texture = numberTexture[10];
			numberObj[4].texture = numberTexture[myDiamondCount];
		}else{
			numberObj[0].texture = numberTexture[allDiamondCount%10];
			numberObj[1].texture = numberTexture[allDiamondCount/10];
			numberObj[2].texture = numberTexture[10];
			numberObj[3].texture = numberTexture[myDiamondCount%10];
			numberObj[4].texture = numberTexture[myDiamondCount/10];
		}
	}
}
