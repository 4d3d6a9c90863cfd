/*
 * Runs a gift box opening. In Start it parents an optional light effect 1.2 units above the box
 * and plays sound when sound is enabled. When its animation stops, it removes itself and spawns a
 * star drop item at the box's screen position, carrying giftIdx.
 */
using UnityEngine;
[System.Serializable]
public class giftBoxController : MonoBehaviour {
	public int giftIdx;										//礼物的ID，根据ID分释放得到的礼物的种类
	public GameObject particlePre;						//放置光效

	public void Start (){
		if(particlePre){
			GameObject go = (GameObject)Instantiate(particlePre, transform.position +new Vector3(0,1.2f,0), Quaternion.identity);
			go.transform.parent = transform;
			
		}		
		// output if sound is on
		if(GetComponent<AudioSource>()) if(SaveLoadController.getSoundSetting()) GetComponent<AudioSource>().Play();
			
	}
	
	public void Update (){
		if(!GetComponent<Animation>().isPlaying){
			// Destroy takes effect at the end of the frame, so transform is still readable below.
			Destroy(this.gameObject);
			//得到现实的具体结果
			GameObject go = (GameObject)Instantiate(Resources.Load("prefab/dropItem/dropItem_star",typeof(GameObject)));			
			Rect rect = go.GetComponent<GUITexture>().pixelInset;

			Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0,1.2f,0));
			// Subtracting half the width and height centers the icon on the projected point.
			screenPoint.x = screenPoint.x - rect.width/2;
			screenPoint.y = screenPoint.y - rect.height/2;
			// pixelInset is a struct, so each change is copied out, edited and assigned back.
			Rect xInset = go.GetComponent<GUITexture>().pixelInset;
			xInset.x = screenPoint.x;
			go.GetComponent<GUITexture>().pixelInset = xInset;
			Rect yInset = go.GetComponent<GUITexture>().pixelInset;
			yInset.y = screenPoint.y;
			go.GetComponent<GUITexture>().pixelInset = yInset;

			DropItemController dropItemController = (DropItemController)go.GetComponent(typeof(DropItemController));
			dropItemController.dropItemType2 = giftIdx;
		}
	}	
}
