/*
 * Shows the end-of-run results. A coroutine reveals one cell per stage from GlobalData, then the
 * total time, a prefab chosen by summed points, and the buttons. The egg button flips and saves
 * ItemSetting[5], which picks both the button sprite and the model texture. The end button hides
 * the board and spawns a loading view aimed at the stage select scene.
 */
using UnityEngine;
using System.Collections;

public class EndView : MonoBehaviour {
	public GameObject nimaoObj;
	public GameObject nimaoSetObj;
	public GameObject endBoardObj;
	public GameObject loadingViewPre;
	public EndViewCell[] stages;
	public EndViewCell total;
	public Animator endButtonAnima;
	public Animator eggButtonAnima;
	public UnityEngine.UI.Image eggButton;
	public GameObject [] beeAcornPres;
	public Sprite eggButtonBlueTexture;
	public Sprite eggButtonBeeTexture;
	public Texture [] colorItems;
	private GameObject beeAcornObj;
	// Use this for initialization
	void Start () {
		StartCoroutine (playOpenAnime());
		setNimaoColor();
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator playOpenAnime(){
		yield return new WaitForSeconds(0.3f);
		int totalPlayedTime = 0;
		int totalPoint = 0;
		// Cell i shows stage i, and a half-second wait precedes each reveal; with three stages the
		// total appears about 2.3 s after start (0.3 + 3×0.5 + 0.5).
		for(int i=0;i<stages.Length;i++){
			yield return new WaitForSeconds(0.5f);
			StageData data = GlobalData.getStageData (i);
			totalPlayedTime += data.StagePlayedTime;
			totalPoint += data.Point;
			stages[i].setStage(data);
			stages[i].gameObject.SetActive(true);
		}
		yield return new WaitForSeconds(0.5f);
		total.setTotal(totalPlayedTime);
		total.gameObject.SetActive(true);
		//POINTにより,ハチの着ぐるみ　ターン
		if (totalPoint < 15) {
			beeAcornObj=Instantiate (beeAcornPres[0]);
		} else if (totalPoint >= 15 && totalPoint < 25) {
			beeAcornObj=Instantiate (beeAcornPres[1]);
		} else {
			beeAcornObj=Instantiate (beeAcornPres[2]);
		}
		//新しいバージョンでは、ボナス色をカブトムシにして表示
		SaveLoad.Instance.ColorUnlock = true;
		setEggButtonTexture ();
		yield return new WaitForSeconds (1f);
		endButtonAnima.Play ("buttonIn");
		if (SaveLoad.Instance.ColorUnlock)
			eggButtonAnima.Play ("buttonIn");
	}

	private void setEggButtonTexture(){
		if (SaveLoad.Instance.ItemSetting[5] == 0) {
			eggButton.sprite = eggButtonBeeTexture;
		} else {
			eggButton.sprite = eggButtonBlueTexture;
		}
	}

	private void setNimaoColor(){
		foreach (Transform child in nimaoObj.transform) {
			// Only children named "nimaoObj" are searched. Each grandchild with a Renderer has its
			// first material's texture replaced by colorItems indexed by ItemSetting[5].
			if(child.gameObject.name=="nimaoObj"){
				foreach(Transform grandChild in child){
					if(grandChild.GetComponent<Renderer>()){
						Material[] matArry = grandChild.GetComponent<Renderer>().materials;
						matArry[0].mainTexture = colorItems[SaveLoad.Instance.ItemSetting[5]];
					}
				}
			}
		}
	}

	//新道衣を置き換える
	private void changeNimaoColor() {
		// Any nonzero value becomes 0, so the setting alternates between 0 and 1; it is saved
		// before the sprite and model are refreshed.
		if (SaveLoad.Instance.ItemSetting [5] == 0) {
			SaveLoad.Instance.ItemSetting [5] = 1;	//ハチ-->カブトムシ
		} else {
			SaveLoad.Instance.ItemSetting [5] = 0;//カブトムシ-->ハチ
		}
		SaveLoad.Instance.save ();
		//button設定
		setEggButtonTexture ();
		setNimaoColor ();
	}

	//クレアをした後、ロードステージ
	private void loadStage(string stageName){
		nimaoSetObj.SetActive (false);
		beeAcornObj.SetActive (false);
		Animator an = endBoardObj.GetComponent<Animator> ();
		an.Play ("boardOut");
		GameObject obj=Instantiate (loadingViewPre);
		// Passing false keeps the prefab's local layout under this view instead of its world
		// position.
		obj.transform.SetParent(this.transform,false);
		obj.GetComponent<LoadingView> ().sceneName = stageName;
	}

	#region EventHandle
	public void onClickEggButton () {
		changeNimaoColor ();
	}

	public void onClickEndButton() {
		returnMainStage ();
	}

	#endregion

	//セレクトエリアに帰る
	private void returnMainStage(){
		loadStage ("stage_select_scene");
	}
}
