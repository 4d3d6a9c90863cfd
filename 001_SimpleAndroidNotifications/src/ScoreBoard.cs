/*
 * Keeps the level's star and leaf counts and passes them to StarBoard and LeafBoard. Start counts
 * star drops under the object named boxes, which sets the 100% mark. saveTamaBall writes collected
 * leaves to PlayerPrefs and SaveLoad, and save points hold only the star count.
 */
using UnityEngine;
using System.Collections;

public class ScoreBoard : MonoBehaviour
{
	public LeafBoard leafBoardCon;
	public StarBoard starBoardCon;
	private int leafCount;
	private int starCount;
	
	private int starNum;

// Use this for initialization
	void Start ()
	{
		starNum = 0;
		GameObject boxes = GameObject.Find ("boxes");
		// Every child of boxes needs a Jelly component; starNum counts those whose first drop is a
		// star.
		foreach (Transform childTransform in boxes.transform) {
			//Get the script off the child you're looping through
			Jelly jelly = childTransform.GetComponent<Jelly> ();

			if (jelly.dropItem1_type1 == DropItemType.star) {
				starNum++;
			}		
		}
		
		leafCount = 0;
		
		int worldIndex = PlayerPrefs.GetInt(GlobalData.currentWorldKey);
		// A world index of 0 or more, which includes a missing key read as 0, hides the leaf
		// board.
		if(worldIndex < 0){
		}else{
			leafBoardCon.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void getStar(){
		starCount++;
		
		// Integer percentage: 3 of 8 stars gives 300/8 = 37.
		starBoardCon.updateCount (starCount*100/starNum);
	}

	public void createStar(Vector3 to){
		// At most ten star icons fly out, however many stars the level holds.
		starBoardCon.createStar (Mathf.Min(starNum,10),to);
	}

	public void unLockLeaf ()
	{
		leafCount = Mathf.Min (leafCount + 1, 99);
		
		leafBoardCon.addCount (leafCount);
	}
	
	public void minusLeaf(int count, ItemBoard to){
		leafBoardCon.minusCount (count, to);
		leafCount -= count;
	}
	
	public void saveTamaBall(){
		if(leafCount > 0){
			int sceneStyle = PlayerPrefs.GetInt(GlobalData.currentSceneStyleKey);
			
			// Leaves go both to a per-level total keyed by level name and scene style (level
			// Stage1 with style 2 uses Stage1_2) and to the spendable count in SaveLoad.
			string key = Application.loadedLevelName + "_" + sceneStyle;
			int saveLeafCount = PlayerPrefs.GetInt(key);
			saveLeafCount += leafCount;
			
			PlayerPrefs.SetInt(key, saveLeafCount);
			
			int unusedLeafCount = SaveLoad.Instance.UnusedLeafNumber;
			unusedLeafCount = unusedLeafCount + leafCount;
			SaveLoad.Instance.UnusedLeafNumber = unusedLeafCount;
			SaveLoad.Instance.save();
		}
	}

	public void getItem(DropItemType dropItemType,int dropItemType2){
		switch (dropItemType) {
			case DropItemType.star:
				getStar ();
			break;
		case DropItemType.leaf:
			unLockLeaf ();
			break;
		}
	}

	public Vector3 getTargetPosition(DropItemType dropItemType,int dropItemType2){
		Vector3 result = Vector3.zero;

		switch (dropItemType) {
		case DropItemType.star:
			result = starBoardCon.getTargetPosition();
			break;
		case DropItemType.leaf:
			result = leafBoardCon.getTargetPosition();
			break;
		}

		return result;
	}

	public Hashtable createSavePoint(){
		Hashtable savePoint = new Hashtable ();
		
		savePoint.Add ("starCount", starCount);
		
		return savePoint;
	}
	
	public void returnSavePoint(Hashtable savePoint){
		starCount = (int)savePoint ["starCount"];
		
		// A level with no stars restores as 0%; leafCount is not part of the save point.
		starBoardCon.setCount (starNum > 0 ? starCount * 100 / starNum : 0);
	}
}
