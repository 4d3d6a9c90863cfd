/*
 * One cell in the special-world list that shows a cooldown before its world can be played.
 * SpContentRootCtrl sets the fields before Start, and Start loads or creates the stored start
 * time. While the cell is not yet playable, Update checks the clock every frame and shows the
 * remaining time on a yellow button. Once startTime plus intervalMin has passed, the button turns
 * green and shows the play text. Clicks go to SpContentRootCtrl on the parent together with
 * whether play is allowed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SimpleJSON;
using System;

public class SPNodeCtrl : MonoBehaviour {
    
    [SerializeField]
    Sprite greenBtn;
    [SerializeField]
    Sprite yellowBtn;

    [HideInInspector]
    public int cellIndex;
    [HideInInspector]
    public string charName;
    [HideInInspector]
    public int sceneStyle;
    [HideInInspector]
    public int needStamina;
    [HideInInspector]
    public double intervalMin;
    /// <summary>
    /// Stored under spWorldTimeKey plus cellIndex. ScrollController.clickCell writes the same key
    /// when a world is started, which restarts the wait.
    /// </summary>
    DateTime startTime;
    
    [HideInInspector]
    public bool canPlayGame;
    
	public Text nameLabel;
	public Image bgImage;
    public Image iconImage;
    public Text statusLabel;
    public GameObject okImgObj;
    public Text timeLabel;
    public Button playButton;
    
    public string playStr;
    
	// Use this for initialization
	void Awake () {
        Image img = gameObject.GetComponent<Image>();
        img.color = new Color(1f,1f,1f,1f);
	}
    void Start() 
    {
        resetTimeBoard();
        checkTime();
    }
    
    void Update()
    {
        if( ! canPlayGame )
        {
            checkTime();
        }
    }
    
    void checkTime()
    {
        DateTime now = DateTime.Now;
        // The wait is over when now is at or after startTime plus intervalMin minutes.
        if( DateTime.Compare( now, startTime.AddMinutes(intervalMin) ) >= 0 )  //time pass
        {
            canPlayGame = true;
            timeLabel.text = playStr;
            playButton.gameObject.GetComponent<Image>().sprite = greenBtn;
        }
        else    //wait for rest
        {
            playButton.gameObject.GetComponent<Image>().sprite = yellowBtn;
            TimeSpan gap = startTime.AddMinutes(intervalMin).Subtract( now );
            // For example, 1h 5m 3s left shows "1:05:03" and 4m 7s shows "04:07". Whole days are
            // not counted in Hours.
            if( gap.Hours > 0 )
            {
                string timeStr = string.Format("{0:D1}:{1:D2}:{2:D2}", gap.Hours, gap.Minutes, gap.Seconds);
                timeLabel.text = timeStr;
            }
            else
            {
                string timeStr = string.Format("{0:D2}:{1:D2}", gap.Minutes, gap.Seconds);
                timeLabel.text = timeStr;
            }
        }
    }
    
    public void logIndex()
    {
        Debug.Log("index="+cellIndex);
    }
    
    public void clickCell()
    {
        GameObject scrollObj = transform.parent.gameObject;
        SpContentRootCtrl sc = scrollObj.GetComponent<SpContentRootCtrl>();
        if( sc != null )
        {
            sc.clickCell( cellIndex, intervalMin, canPlayGame );
        }
    }
    
    public void resetTimeBoard()
    {
        // A cell already marked playable keeps no timer.
        if( canPlayGame )
        {
            return;
        }
        string key = GlobalData.spWorldTimeKey+cellIndex.ToString();
        string timeStr = PlayerPrefs.GetString( key );
        if( string.IsNullOrEmpty(timeStr) )
        {
            // With no saved time the start is set one full interval back, so a new world is
            // playable at once. The value is saved with ToBinary as a decimal string, which
            // FromBinary turns back into a DateTime.
            startTime = DateTime.Now.AddMinutes(-intervalMin);
            PlayerPrefs.SetString( key, startTime.ToBinary().ToString() );
        }
        else
        {
            startTime = DateTime.FromBinary( Convert.ToInt64(timeStr) );
        }
    }
}
