/*
 * Shows one item's unlock progress as a filling icon and a remaining-cost sprite: setItem loads
 * the item, each getLeaf call lowers the cost by one and sets a new fill target, and Update eases
 * the fill toward it while setBoard redraws.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBoard : MonoBehaviour {
	
	public Image itemIcon;
	public Image costObj;
	public GameObject selectObj;
	public Button itemButton;
	
	public Sprite[] costTex;					// 費用的number圖片
	
	
	int nowCost = 0;					// 費用還有多少
	float nowPercent = 0f;
	float targetPercent = 0f;
	bool isUpdatePercent = false;
	
	ItemData data;
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		if(isUpdatePercent)
		{
			if(nowPercent<targetPercent)
			{
				// The fill rises 0.1 per frame and is clamped, so it stops exactly on the target.
				nowPercent += 0.1f;
				if(nowPercent > targetPercent)
				{
					nowPercent = targetPercent;
				}
				setBoard();
			}else{
				isUpdatePercent = false;
			}
		}
	}
	
	public void setItem(ItemData itemData)
	{
		data = itemData;
		
		if(itemData.ItemUnlocked)
		{
			nowCost = 0;
			nowPercent = 1f;
		}else{
			nowCost = itemData.cost;
		}
		
		setBoard();
	}
	
	public void getLeaf()
	{
		nowCost = Mathf.Max(nowCost-1,0);
		int wholeCost = data.cost;			// 總共需要的費用
		// This is the share of the cost paid so far; for example, cost 4 with 3 left gives (4-3)/4
		// = 0.25.
		targetPercent = (float)(wholeCost - nowCost)/(float)(wholeCost);
		setBoard();
		
		if(SaveLoad.Instance.SoundSetting){
			GetComponent<AudioSource>().Play();
		}
		
		isUpdatePercent = true;
		
		if(nowCost == 0)
		{
			// When the last leaf lands, the close button of the gift view, found by its instance
			// name, becomes usable.
			GiftView giftCon = GameObject.Find("giftView(Clone)").GetComponent<GiftView>();
			giftCon.closeButton.interactable = true;
		}
	}
	
	public void unSelect()
	{
		selectObj.SetActive(false);
	}
	
	public void setBoard()
	{
		itemIcon.fillAmount = nowPercent;
		
		if(nowCost == 0)
		{
			costObj.gameObject.SetActive(false);
		}else{
			
			// costTex is indexed by the cost still owed, so it needs an entry for each value up to
			// the item's cost.
			costObj.sprite = costTex[nowCost];
			costObj.gameObject.SetActive(true);
		}
		
		selectObj.SetActive(data.ItemEquiped);
	}
}
