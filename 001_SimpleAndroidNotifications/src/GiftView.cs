/*
 * Runs the item panel. On start it binds each item board to its ItemData and sends board clicks to
 * onClick. An unlocked item toggles between equipped and unequipped. A locked item spends unused
 * leaves to unlock it. A purchase saves, animates the leaf count on the scoreBoard and disables
 * the close button until onViewIn enables it again. Closing plays viewOut and zooms the main
 * camera, and onViewOut returns control to MainGameRoot and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftView : MonoBehaviour {

	public Button closeButton;
	public GameObject shareButton;
	public Animator flashAnima;

	public AudioClip buttonSound;
	public AudioClip showSound;
	public AudioClip shotSound;

	public GameObject moreLeafViewPre;
	public ItemBoard[] itemBoradList;

	private BrivirexItem brivirexItem;

	// Use this for initialization
	void Start () {

		if(this.GetComponent<AudioSource>() && SaveLoad.Instance.SoundSetting){
			this.GetComponent<AudioSource>().PlayOneShot(showSound);
		}

        // itemBoradList needs at least GlobalData.MAX_ITEM_IDX boards. Board i shows item i, and
        // each ItemData keeps its board so the board can be refreshed later.
        for (int i = 0; i < GlobalData.MAX_ITEM_IDX; i++){
			ItemData itemData = GlobalData.getItemData(i);

			itemData.ItemCon = itemBoradList[i];

			itemBoradList[i].setItem(itemData);

			// itemData is declared inside the loop, so each listener captures its own item rather
			// than the last one.
			itemBoradList[i].itemButton.onClick.AddListener(() => onClick(itemData));
		}

		brivirexItem = GameObject.Find("itemSet").GetComponent<BrivirexItem>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void onViewOut(){
		MainGameRoot mainGameRoot = this.transform.root.GetComponent<MainGameRoot>();
		mainGameRoot.showControl(false);
		
		GameObject.Destroy(this.gameObject);
	}
	
	private void onViewIn(){
		closeButton.interactable = true;
	}

	public void onClickCloseButton(){

		Animator anim = this.GetComponent<Animator>();
		anim.Play("viewOut");

		MainGameCamera mainCam = Camera.main.GetComponent<MainGameCamera>();
		mainCam.onZoomToNimao();

	}
	
	public void onClickShareButton(){
		// IsInvoking stops a second capture while the 0.6-second screenshot call is still pending,
		// and the flash comes at 0.1 seconds.
		if(!IsInvoking("screenshot")){
			Application.CaptureScreenshot("Screenshot.png");
			//캡쳐를 완료하고 셔터소리
			Invoke("showFlash", 0.1f);
			Invoke("screenshot", 0.6f);
		}
	}

	private void showFlash(){
		if(SaveLoad.Instance.SoundSetting){
			this.GetComponent<AudioSource>().PlayOneShot(shotSound);
		}
		
		flashAnima.gameObject.SetActive(true);
		flashAnima.Play("cameraFlash");
	}
	
	private void screenshot(){
	}


	public void onClick(ItemData data){
        if (data.ItemUnlocked){
			//버튼 소리
			if(SaveLoad.Instance.SoundSetting){
				this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
			}

			//착용 또는 해제
			if(data.ItemEquiped){
				data.unequipItem();
			}else{
				data.equipItem();
			}

			//보드 갱신
			data.ItemCon.setBoard();
			//brivirex item 갱신
			brivirexItem.setItem();
		}else{
			int leaf = SaveLoad.Instance.UnusedLeafNumber;
			// Example: with 10 unused leaves and a cost of 7, the item unlocks and 3 leaves
			// remain. With a cost of 12, a more-leaf view opens instead.
			if(leaf >= data.cost){
				//버튼 소리
				if(SaveLoad.Instance.SoundSetting){
					this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
				}

				//구매 가능 구매
				data.unlockItem();
				SaveLoad.Instance.UnusedLeafNumber -= data.cost;
				SaveLoad.Instance.save();

                ScoreBoard scoreBoard = GameObject.Find("scoreBoard").GetComponent<ScoreBoard>();
				scoreBoard.minusLeaf(data.cost, data.ItemCon);

				//구매 중에는 닫아지지 않도록
				closeButton.interactable = false;
			}else{
				//구매 불가능
				GameObject moreLeaf = GameObject.Instantiate(moreLeafViewPre) as GameObject;
                // Passing false keeps the prefab's local layout under the panel's parent instead
                // of its world position.
                moreLeaf.transform.SetParent(this.transform.parent, false);
			}
		}
	}


}
