using UnityEngine;
[System.Serializable]
public class giftBoxController : MonoBehaviour {
	public int giftIdx;										//礼物的ID，根据ID分释放得到的礼物的种类
	public GameObject particlePre;						//放置光效

	public void Start (){
		if(particlePre){
			// The light effect is parented to the box, so it is destroyed with it.
			GameObject go = (GameObject)Instantiate(particlePre, transform.position +new Vector3(0,1.2f,0), Quaternion.identity);
			go.transform.parent = transform;
			
		}		
		// output if sound is on
		if(GetComponent<AudioSource>()) if(SaveLoadController.getSoundSetting()) GetComponent<AudioSource>().Play();
			
	}
	
	public void Update (){
		// Destroy takes effect at the end of the frame, so the rest of this block still runs and
		// reads transform.
		if(!GetComponent<Animation>().isPlaying){
			Destroy(this.gameObject);
			//得到现实的具体结果
			GameObject go = (GameObject)Instantiate(Resources.Load("prefab/dropItem/dropItem_star",typeof(GameObject)));			
			Rect rect = go.GetComponent<GUITexture>().pixelInset;

			// Centres the drop item's screen rectangle on the point 1.2 above the box, by half its
			// width and height.
			Vector3 temp = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0,1.2f,0));
			temp.x = temp.x - rect.width/2;
			temp.y = temp.y - rect.height/2;
			Rect rectangle = go.GetComponent<GUITexture>().pixelInset;
			rectangle.x = temp.x;
			go.GetComponent<GUITexture>().pixelInset = rectangle;
			Rect rectangle2 = go.GetComponent<GUITexture>().pixelInset;
			rectangle2.y = temp.y;
			go.GetComponent<GUITexture>().pixelInset = rectangle2;

			DropItemController dropItemController = (DropItemController)go.GetComponent(typeof(DropItemController));
			dropItemController.dropItemType2 = giftIdx;
		}
	}	
}
