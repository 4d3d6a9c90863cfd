/*
 * Builds the cat's decorations from saved item settings on Start. It clears this object's
 * children, instantiates the chosen prefab for each slot under this transform, retextures the cat
 * model's child renderers, and then restarts animations. Setting slots map as 0 head, 1 front top,
 * 2 front middle, 3 hand, 4 behind and 5 color. For the item slots, 0 means none and n selects
 * prefab n-1.
 */
using UnityEngine;

[System.Serializable]
public class NimaoChangeItemController : MonoBehaviour {

	
	public GameObject[] headItems;
	public GameObject[] frontTopItems;
	public GameObject[] frontMidItems;
	public GameObject[] frontBelowItems;
	public GameObject[] handItems;
	public GameObject[] behindItems;
	public Texture[] colorItems;
	private Transform myTransform;
	public GameObject nimaoObj;
	public bool isForDisplay;
	private bool isBack;   //是否面向後方

	// Use this for initialization
	public virtual void Start () {
		myTransform = transform;
		setItem();
	}

	//播放所有子物件的動畫
	public virtual void playAnimation(){
		foreach(Transform item in myTransform){
			// Every child must carry an Animation component, or this call fails on a null
			// reference.
			item.GetComponent<Animation>().Play();
		}
		nimaoObj.GetComponent<Animation>().Play();
	}

	/// <summary>
	/// Unlike the parameterless overload, this plays the named clip only on the decorations, not on
	/// nimaoObj.
	/// </summary>
	public virtual void playAnimation(string animation){
		foreach(Transform item in myTransform){
			item.GetComponent<Animation>().Play(animation);
		}
	}

	//停止播放所有子物件的動畫
	public virtual void stopAnimation(){
		foreach(Transform item in myTransform){
			item.GetComponent<Animation>().Stop();
		}
		nimaoObj.GetComponent<Animation>().Stop();
	}

	//清除貓咪物件的所有子物件
	public virtual void clearItem(){
		foreach(Transform myItem in myTransform){
			// Destroy is deferred until the end of the frame, so within setItem the old children
			// are still enumerated by stopAnimation and playAnimation.
			Destroy(myItem.gameObject);
		}
	}

	//設定貓咪裝飾物
	public virtual void setItem(){
		clearItem();
		
		if(SaveLoadController.getItemSetting(0) > 0){
			// The stored value is one-based, so a setting of 2 instantiates headItems[1].
			GameObject headItem = (GameObject)Instantiate(headItems[SaveLoadController.getItemSetting(0)-1]);
			headItem.transform.parent = myTransform;
			// Zeroing the local position and rotation aligns each decoration with this transform's
			// origin.
			headItem.transform.localPosition = new Vector3(0f,0f,0f);
			headItem.transform.localRotation = Quaternion.identity;
		}
		
		if(SaveLoadController.getItemSetting(1) > 0){
			GameObject frontTopItem = (GameObject)Instantiate(frontTopItems[SaveLoadController.getItemSetting(1)-1]);
			frontTopItem.transform.parent = myTransform;
			frontTopItem.transform.localPosition = new Vector3(0f,0f,0f);
			frontTopItem.transform.localRotation = Quaternion.identity;
		}
		
		if(SaveLoadController.getItemSetting(2) > 0){
			GameObject frontMidItem = (GameObject)Instantiate(frontMidItems[SaveLoadController.getItemSetting(2)-1]);	
			frontMidItem.transform.parent = myTransform;
			frontMidItem.transform.localPosition = new Vector3(0f,0f,0f);
			frontMidItem.transform.localRotation = Quaternion.identity;
		}

		if(SaveLoadController.getItemSetting(4) > 0){
			GameObject behindItem = (GameObject)Instantiate(behindItems[SaveLoadController.getItemSetting(4)-1]);	
			behindItem.transform.parent = myTransform;
			behindItem.transform.localPosition = new Vector3(0f,0f,0f);
			behindItem.transform.localRotation = Quaternion.identity;
		}
		
		if(SaveLoadController.getItemSetting(3) > 0){
			GameObject handItem = (GameObject)Instantiate(handItems[SaveLoadController.getItemSetting(3)-1]);	
			handItem.transform.parent = myTransform;
			handItem.transform.localPosition = new Vector3(0f,0f,0f);
			handItem.transform.localRotation = Quaternion.identity;
		}

		// Only direct children of nimaoObj that have a Renderer are retextured, and others are
		// skipped.
		foreach(Transform obj in nimaoObj.transform){
			GameObject gameObj = obj.gameObject;
			if(gameObj.GetComponent<Renderer>()){
				Material[] matArray = gameObj.GetComponent<Renderer>().materials;
				// Unlike the item slots, the color setting indexes colorItems directly, so 0
				// selects colorItems[0]. Reading materials gives per-renderer instances, and only
				// the first material changes.
				matArray[0].mainTexture = colorItems[SaveLoadController.getItemSetting(5)];
			}
		}
		// Stopping before playing restarts the clips from the beginning.
		stopAnimation();
		playAnimation();
	}

	public virtual void turnBack(){
		isBack = true;
	}

	public virtual void turnFront(){
		isBack = false;
	}

	public virtual void Update () {
	
	}
}
