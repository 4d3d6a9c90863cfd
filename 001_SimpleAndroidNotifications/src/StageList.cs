/*
 * Runs a sideways carousel of stage cards. It keeps five cards at slots -2 to 2 around the current
 * stage, spaced 0.6 screen widths apart. The arrow buttons move every card one slot over several
 * frames in Update, and the cover blocks input while they move. After a move, setStageChip
 * replaces the card pushed off one end with a new card on the other end. When
 * GlobalData.playStageClear is set, a coroutine moves forward by one stage by itself and unlocks
 * that stage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StageList : MonoBehaviour {

	public StageSelectView stageSelectCon;

	public GameObject stageChipPre;
	public GameObject cover;
	public Button leftButton;
	public Button rightButton;

	private int scrollCount;
	private int scrollDir;
	
	private int currentStageIdx;

	/// <summary>
	/// normal is idle; scroll is a move made from the buttons; playClearStage holds still during
	/// the coroutine's delay; playClearStageScroll is the automatic move followed by an unlock.
	/// </summary>
	enum UIType {normal, scroll, playClearStage, playClearStageScroll }

	private UIType uiStatus;
	/// <summary>
	/// Distance moved per frame, as a fraction of screen width.
	/// </summary>
	private float SCROLL_SPEED = 0.05f;
	
	// Use this for initialization
	void Start () {
		int idx = SaveLoad.Instance.LastPlayedStage;
		currentStageIdx = idx;
		
		for (int i = -2 ; i < 3 ; i++ ) {
			GameObject obj = Instantiate(stageChipPre) as GameObject;
			StageChip chipObj = obj.GetComponent<StageChip>();
			RectTransform rt = obj.GetComponent<RectTransform>();
			// The slot position is i times 0.6 widths. For i = -2 the card sits at -1.2 screen
			// widths.
			rt.anchoredPosition = new Vector2(Screen.width * 0.6f * i, 0);
			obj.transform.SetParent(transform, false);
			chipObj.setPic(i + idx);
			int stageIdx = i + idx;
			// The per-iteration copy lets each listener keep its own stage index.
			chipObj.buttonObj.onClick.AddListener(() => { onClickStageButton(stageIdx);});
		}

		// button active
		setScrollButtonActive();

		if(GlobalData.playStageClear) {
			StartCoroutine("playStageClear");
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		switch (uiStatus) {
		case UIType.normal :
			break;
		case UIType.scroll :
			// Each frame moves every card by scrollDir times 0.05 widths until scrollCount runs
			// out.
			if (scrollCount > 0) {
				foreach (Transform item in transform) {
					RectTransform rt = item.GetComponent<RectTransform>();
					rt.anchoredPosition = new Vector2(rt.anchoredPosition.x + scrollDir * SCROLL_SPEED * Screen.width, 0);
				}
				scrollCount --;
			} else {
				uiStatus = UIType.normal;
				// A positive direction moves cards right, which brings the lower stage to the
				// centre, so the index goes down by one.
				currentStageIdx -= scrollDir;

				// refress button enable
				setScrollButtonActive();
				// change stage view
				setStageChip();
				// disable cover
				cover.SetActive(false);
			}
			break;
		case UIType.playClearStageScroll : 
			if (scrollCount > 0) {
				foreach (Transform item in transform) {
					RectTransform rt = item.GetComponent<RectTransform>();
					rt.anchoredPosition = new Vector2(rt.anchoredPosition.x + scrollDir * SCROLL_SPEED * Screen.width, 0);
				}
				scrollCount --;
			} else {
				uiStatus = UIType.normal;
				currentStageIdx -= scrollDir;

				// refress button enable
				setScrollButtonActive();
				// change stage view
				setStageChip();

				// Unlocks and animates the new centre stage, then lowers the cover.
				setStageUnlock();
			}
			break;
		}
	}

	void setStageUnlock() {
		StageData sd = GlobalData.getStageData(currentStageIdx);
		// Already-unlocked stages skip the unlock but still lower the cover.
		if(!sd.StageUnlocked) {
			sd.unlockStage();
			foreach (Transform item in transform) {
				StageChip chipObj = item.GetComponent<StageChip>();
				if(chipObj.stageIdx == currentStageIdx){
					chipObj.playUnlock();
				}
			}
		}
		cover.SetActive(false);
	}


	public void onClickStageButton (int stageIdx) {
		// Only the centred card loads a stage. Pressing a neighbour does nothing. The stage index
		// is shifted by STAGE_OFFSET before loading.
		if(stageIdx == currentStageIdx) {
			stageSelectCon.loadStage(currentStageIdx + GlobalData.STAGE_OFFSET);
		}
	}

	public void onClickLeftButton() {
		// The 0.6-width slot divided by the 0.05-width step gives 12 frames of movement.
		scrollCount = (int)(0.6f / SCROLL_SPEED);
		scrollDir = 1;
		uiStatus = UIType.scroll;

		// able cover
		cover.SetActive(true);
	}

	public void onClickRightButton() {
		scrollCount = (int)(0.6f / SCROLL_SPEED);
		scrollDir = -1;
		uiStatus = UIType.scroll;

		// able cover
		cover.SetActive(true);
	}

	IEnumerator playStageClear() {
		// Clearing the flag first makes the sequence play once per set.
		GlobalData.playStageClear = false;
		uiStatus = UIType.playClearStage;

		cover.SetActive(true);

		// Waits 0.8 s, plays the sound, waits 0.2 s more, then starts a move to the next stage,
		// since -1 raises the index.
		yield return new WaitForSeconds(0.8f);
		AudioSource au = GetComponent<AudioSource>();
		au.Play();
		yield return new WaitForSeconds(0.2f);
		
		scrollCount = (int)(0.6f / SCROLL_SPEED);
		scrollDir = -1;
		uiStatus = UIType.playClearStageScroll;
	}

	void setScrollButtonActive() {
		// Left stops at stage 0 and right stops at MAX_STAGE_IDX - 1.
		if(currentStageIdx <= 0) {
			leftButton.interactable = false;
		} else {
			leftButton.interactable = true;
		}

		if(currentStageIdx >= GlobalData.MAX_STAGE_IDX - 1) {
			rightButton.interactable = false;
		} else {
			rightButton.interactable = true;
		}
	}

	void setStageChip() {
		foreach (Transform item in transform) {
			RectTransform rt = item.GetComponent<RectTransform>();
			// This runs after currentStageIdx is updated. After a right-to-left move the card that
			// was at -1.2 widths is at -1.8, past -1.3, so it is replaced at +1.2 with stage
			// current + 2. The mirror case adds stage current - 2 at -1.2.
			if(rt.anchoredPosition.x < -1.3 * Screen.width) {
					Destroy(item.gameObject);
					GameObject obj = Instantiate(stageChipPre) as GameObject;
					StageChip chipObj = obj.GetComponent<StageChip>();
					RectTransform ort = obj.GetComponent<RectTransform>();
					ort.anchoredPosition = new Vector2(Screen.width * 0.6f * 2, 0);
					obj.transform.SetParent(transform, false);
					chipObj.setPic(currentStageIdx + 2);
					int stageIdx = currentStageIdx + 2;
					chipObj.buttonObj.onClick.AddListener(() => { onClickStageButton(stageIdx);});
			} else if(rt.anchoredPosition.x > 1.3 * Screen.width) {
					Destroy(item.gameObject);
					GameObject obj = Instantiate(stageChipPre) as GameObject;
					StageChip chipObj = obj.GetComponent<StageChip>();
					RectTransform ort = obj.GetComponent<RectTransform>();
					ort.anchoredPosition = new Vector2(Screen.width * -0.6f * 2, 0);
					obj.transform.SetParent(transform, false);
					chipObj.setPic(currentStageIdx -2);
					int stageIdx = currentStageIdx - 2;
					chipObj.buttonObj.onClick.AddListener(() => { onClickStageButton(stageIdx);});
			}
			
		}
	}
}
