/*
 * Shows a leaf count and, once minusCount lowers the target, pays out the difference as Leaf
 * objects flying to the chosen ItemBoard, counting the label down as each one leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeafBoard : MonoBehaviour {

	public Text starText;
	
	Animator anima;
	MainGameRoot rootCon;
	ItemBoard to;
	
	int nowCount = 0;
	int targetCount = 0;
	int delayCount = 0;
	int delay = 5;
	
	// Use this for initialization
	void Start () {
		anima = GetComponent<Animator>();
		setCount(0);
		rootCon = transform.root.GetComponent<MainGameRoot>();
	}
	
	// Update is called once per frame
	void Update () {
		if(nowCount > targetCount)
		{
			// With delay 5 a leaf spawns every sixth frame, so minusCount(3) from 10 takes 18
			// frames to reach 7.
			if(delayCount<delay)
			{
				delayCount++;
			}else{
				nowCount--;
				starText.text = nowCount + "";
				
				GameObject instObj = Instantiate(Resources.Load("prefab/dropItem/leafIcon")) as GameObject;
				instObj.transform.SetParent(rootCon.gameUICon.transform,false);
				instObj.transform.position = transform.position;
				
				Leaf leaf = instObj.GetComponent<Leaf>();
				leaf.toCon = to;
				
				delayCount = 0;
			}
		}
	}
	
	public Vector2 getTargetPosition()
	{
		return (Vector2)gameObject.transform.position;
	}
	
	public void setCount(int count)
	{
		// Setting both values equal stops any pending payout, so addCount replaces the count
		// rather than adding to it.
		nowCount = count;
		targetCount = count;
		starText.text = count.ToString();
	}
	public void addCount(int count)
	{
		anima.Play("getLeaf");
		if(GetComponent<AudioSource>() != null && SaveLoad.Instance.SoundSetting){
			GetComponent<AudioSource>().Play();
		}
		
		setCount(count);
	}
	
	public void minusCount(int count, ItemBoard _to)
	{
		targetCount -= count;
		to = _to;
	}
	
}
