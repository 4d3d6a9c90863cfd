/*
 * Fills one stage tile on the select screen with its cover image, lock, rank leaf and played time.
 * setPic decides what shows from the save data, and setButtonActive lets the tile be clicked only
 * when its stage is unlocked.
 */
using UnityEngine;

[System.Serializable]
public class StageChipController : MonoBehaviour {
	public int stageIdx;
	public GameObject lockObj;
	public GameObject stageObj;
	public GameObject buttonObj;
	public GameObject leafObj;
	public GameObject timeCostObj;

	public virtual void Start () {
	}
	
	public virtual void playUnlock() {
		lockObj.GetComponent<Animation>().Play();
		buttonObj.active = true;
		lockObj.GetComponent<AudioSource>().Play();
	}
	
	public virtual void setPic() {
		// Indices outside 0 to MAX_STAGE_IDX-1 give an empty tile with every part hidden.
		if(stageIdx>=0 && stageIdx<SaveLoadController.MAX_STAGE_IDX){
			// Cover names are 1-based: stageIdx 0 loads stageCover/selectLand1.
			string tex = "stageCover/selectLand" + (stageIdx+1);
			stageObj.GetComponent<GUITexture>().texture = Resources.Load(tex) as Texture;
			// Save data is keyed by stageIdx plus STAGE_OFFSET; a true result counts as unlocked,
			// so the lock is hidden.
			if(SaveLoadController.getStageLockInfo(stageIdx + SaveLoadController.STAGE_OFFSET)){
				lockObj.active = false;
				
				int spendTime = SaveLoadController.getPlayedTime(stageIdx + SaveLoadController.STAGE_OFFSET);
				// A played time above zero marks the stage as played; only then are the leaf rank
				// and time shown.
				if(spendTime > 0){
					int s = SaveLoadController.getGetAllJellyInfo();
					LeafRankController con = (LeafRankController)leafObj.GetComponent(typeof(LeafRankController));
					con.setPic(stageIdx);
				
					CountTimeController timeCon = (CountTimeController)timeCostObj.GetComponent(typeof(CountTimeController));
					timeCon.setTime(spendTime);
				}else{
					leafObj.SetActiveRecursively(false);
					timeCostObj.SetActiveRecursively(false);
				}
			}else{
				lockObj.active = true;
				leafObj.SetActiveRecursively(false);
				timeCostObj.SetActiveRecursively(false);
				buttonObj.active = false;
			}
		}else{
			lockObj.active = false;
			timeCostObj.SetActiveRecursively(false);
			leafObj.SetActiveRecursively(false);
			stageObj.active = false;
			buttonObj.active = false;
		}
	}
	
	public virtual void setButtonActive(bool _active) {
		if(_active){
			if(SaveLoadController.getStageLockInfo(stageIdx + SaveLoadController.STAGE_OFFSET)){
				buttonObj.active = true;
			}else{
				buttonObj.active = false;
			}
		}else{
			buttonObj.active = false;
		}
	}
	
	public virtual void Update () {
	}
}
