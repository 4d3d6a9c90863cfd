/*
 * Shows one stage card in the stage carousel. setPic fills the card from GlobalData's stage data
 * in one of four states: locked; unlocked but never played; played, with leaf count, clear grade
 * and time; or an index out of range, which blanks the card. playUnlock later reveals a locked
 * card and enables its button.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageChip : MonoBehaviour {
	
	public GameObject lockObj;
	public Image stageObj;
	public Button buttonObj;
	public GameObject timeMarkObj;
	public Text timeTextObj;
	public Image leafMarkObj;
	public Text leafTextObj;

	public Sprite[] leafTex;

	[HideInInspector]
	public int stageIdx;
	StageData data;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void setPic (int idx) {
		stageIdx = idx;

		// Indices below 0 or at MAX_STAGE_IDX and above fall to the blank-card branch.
		if(stageIdx >= 0 && stageIdx < GlobalData.MAX_STAGE_IDX) {
			data = GlobalData.getStageData(stageIdx);
			stageObj.sprite = data.StageCover;
			if(data.StageUnlocked) {
				lockObj.SetActive(false);

				// pass
				if(data.StagePlayedTime > 0) {
					int totalLeaf = data.TotalLeafNumber;
					int earnedLeaf = data.EarnedLeafNumber;
					int clearPoint = data.Point;
					// Point is used as an index into leafTex, so it must be below that array's
					// length.
					leafMarkObj.sprite = leafTex[clearPoint];
					leafTextObj.text = earnedLeaf + "/" + totalLeaf;

					string timeStr = GlobalData.getTimeStr(data.StagePlayedTime);
					timeTextObj.text = timeStr;
				} else {
					// hide mark
					timeMarkObj.SetActive(false);
					timeTextObj.gameObject.SetActive(false);
					leafMarkObj.gameObject.SetActive(false);
					leafTextObj.gameObject.SetActive(false);
				}
			} else {
				lockObj.SetActive(true);
				// hide mark
				timeMarkObj.SetActive(false);
				timeTextObj.gameObject.SetActive(false);
				leafMarkObj.gameObject.SetActive(false);
				leafTextObj.gameObject.SetActive(false);
				// Locked cards cannot be pressed; playUnlock turns the button back on.
				buttonObj.interactable = false;
			}
		} else {
			lockObj.SetActive(false);
			// hide mark
			timeMarkObj.SetActive(false);
			timeTextObj.gameObject.SetActive(false);
			leafMarkObj.gameObject.SetActive(false);
			leafTextObj.gameObject.SetActive(false);
			buttonObj.interactable = false;
			// hide stage
			stageObj.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Needs an Animator and an AudioSource on lockObj.
	/// </summary>
	public void playUnlock(){
		Animator ani = lockObj.GetComponent<Animator>();
		ani.Play("viewOut");
		buttonObj.interactable = true;
		AudioSource au = lockObj.GetComponent<AudioSource>();
		au.Play();
	}

}
