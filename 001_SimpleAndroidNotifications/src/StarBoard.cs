/*
 * Shows the star percentage and spawns flying star icons. updateCount sets a target that Update
 * approaches by 2% per frame, and landing exactly on 100 calls MainGameRoot.setGoalActivity once.
 * createStar queues icons that Update spawns one at a time toward a given point.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarBoard : MonoBehaviour {
	public Image star;
	public Text starText;

	public GameObject starLight;
	
	private Animator anima;
	
	private MainGameRoot rootCon;
	
	private int nowPercent;
	private int targetPercent;
	
	private int delay = 5;
	
	private Vector3 to;
	
	private int nowCount;
	private int delayCount;
	
	[HideInInspector]
	public bool activeGoal;
	// Use this for initialization
	void Start () {
		anima = GetComponent<Animator>();
		rootCon = transform.root.GetComponent<MainGameRoot>();
		starText.text = "0%";
	}
	
	// Update is called once per frame
	void Update () {
		if(nowPercent < targetPercent){
			nowPercent += 2;
			// Clamping lets the count land exactly on its target, so a target of 100 meets the
			// ==100 check; a target of 37 shows 0, 2, … 36, 37.
			if(nowPercent > targetPercent){
				nowPercent = targetPercent;
			}
			star.fillAmount = nowPercent/100f;
			starText.text = nowPercent + "%";
		}
		if(nowPercent == 100){
			playFadeout();
			// Raising the count to 101 keeps the goal call from firing again on later frames.
			nowPercent ++;
		}
		
		if(nowCount > 0){
		// With delay 5 an icon spawns every sixth frame, so 10 icons take about 60 frames.
		if(delayCount < delay){
			delayCount++;
			}else{
				nowCount--;
				
				GameObject starIcon = Instantiate(Resources.Load ("prefab/dropItem/starIcon")) as GameObject;
				starIcon.transform.SetParent( rootCon.gameUICon.transform,false);
				starIcon.transform.position = transform.position;
				
				Star starCon = starIcon.GetComponent<Star>();
				
				starCon.to = to;
				
				delayCount = 0;
			}
		}else{
			starLight.SetActive(false);
		}
	}

	public Vector3 getTargetPosition(){
		return transform.position;
	}
	
	public void setCount(int percent){
		if(percent >= 100){
			// A restored full count is stored as 101, which shows 100% without firing the goal
			// call again.
			percent = 101;
		}
		nowPercent = percent;
		targetPercent = percent;
		star.fillAmount = percent/100f;
		starText.text = Mathf.Min(percent, 100) + "%";
	}
	
	public void updateCount (int percent){
		anima.Play("getStar");
		
		if (GetComponent<AudioSource> () && SaveLoad.Instance.SoundSetting) {
			GetComponent<AudioSource> ().Play ();
		}
		
		targetPercent = percent;
		
		if(targetPercent >= 100){
			activeGoal = true;
		}
	}
	
	public void hideNumber(){
		starText.gameObject.SetActive(false);
	}
	
	public void playFadeout(){
		MainGameRoot gameRootCon = transform.root.GetComponent<MainGameRoot>();
		gameRootCon.setGoalActivity();
	}
	
	public void createStar(int count, Vector3 _to){
		nowCount = count;
		
		to = _to;
		
		hideNumber();
		
		starLight.SetActive(true);
	}
}
