/*
 * Builds and runs the stage list for either the main world (worldIndex below zero, data in
 * Data/Stage) or one special world (an entry of Data/SP). loadWorld reads two progress marks from
 * PlayerPrefs, the highest unlocked stage and the highest one already shown unlocked, and passes
 * them to loadStageInfo. loadStageInfo rebuilds one NodeCtrl per stage, sets its lock state, badge
 * and last-stage flag, and scrolls to the unlocked row. loadWorld then raises the shown mark so
 * each unlock fade plays once. Cells call back clickCell to spend stamina and start the loading
 * view, and unlockStageAudio for their sound. For the main world, checkFoundNewCat also announces
 * special worlds that the new progress has reached.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class ScrollController : MonoBehaviour {
	
	[SerializeField]
	GameObject loadingCanvas;
	public GameObject ucLoadingViewPre;
	
    [SerializeField]
    RectTransform nodePrefab;
    /// <summary>
    /// Receives the not-enough-stamina popup and stamina refresh calls from clickCell.
    /// </summary>
    [SerializeField]
    NianBoStageMainCtrl rootCtrl;
    [SerializeField]
    Sprite doneStar;
    
    /// <summary>
    /// Fraction of the scroll range taken by one row of three cells. It is set in loadStageInfo and
    /// reused by clickScroll.
    /// </summary>
    float lineHeightPot;
	/// <summary>
	/// Row counter that clickScroll steps forward.
	/// </summary>
	int testline;

	// Use this for initialization
	void Start () {
        
	}
	
	public void loadWorld( int worldIndex )
    {
        string key = GlobalData.stageUnlockKeyF+worldIndex.ToString();
        // GetInt returns 0 for a missing key, so on a fresh save stage 0 counts as unlocked and
        // shown.
        int unlockMax = PlayerPrefs.GetInt(key);
        
        // Key of the highest stage already shown unlocked. It is kept apart from the unlock key so
        // the gap between the two marks the newly unlocked stages.
        string lastKey = GlobalData.stageUnlockKeyF+"_L_"+worldIndex.ToString();
        int lastUnlockMax = PlayerPrefs.GetInt(lastKey);
        
        if( worldIndex < 0 )
        {
            string path = "Data/Stage";
            TextAsset t = Resources.Load(path) as TextAsset;
            if( t != null )
            {
		        JSONNode json = JSON.Parse(t.text);
		        loadStageInfo( json, unlockMax, lastUnlockMax, worldIndex );
            }
        }
        else
        {
            //load json data
            string path = "Data/SP";
            TextAsset t = Resources.Load(path) as TextAsset;
            if( t != null )
            {
				JSONNode json = JSON.Parse(t.text);
                int worldCount = json.Count;
                // An index past the end of Data/SP loads nothing and leaves the list as it is.
                if( worldIndex < worldCount )
                {
                    JSONNode nodeJson = json[worldIndex];
                    JSONNode subJson = nodeJson["world"].AsArray;
                    
		            loadStageInfo( subJson, unlockMax, lastUnlockMax, worldIndex );
                    
                    // Stored as the cat earned in this world. clickCell deletes it again unless
                    // the last stage is the one played.
                    string catModel = (string)nodeJson["catModel"];
                    PlayerPrefs.SetString( GlobalData.willGetCatNameKey, catModel );
                    
                    if( lastUnlockMax < unlockMax )
                    {
                        PlayerPrefs.SetInt( lastKey, unlockMax );
                    }
                }
            }
            
        }    
        if(worldIndex < 0)
        {
            // The shown mark is raised here for the main list, as above for a bonus world, so each
            // newly unlocked stage animates once.
            if( lastUnlockMax < unlockMax )
            {
                PlayerPrefs.SetInt( lastKey, unlockMax );
            }
            
            checkFoundNewCat();
        }
        
        // One Save covers the writes from both branches and from checkFoundNewCat.
        PlayerPrefs.Save();
    }
    
    void loadStageInfo( JSONNode json, int unlockMax, int lastUnlockMax, int worldIndex)
    {
		int count = transform.childCount;

        // The old cells are removed before the new ones are made. Destroy takes effect at the end
        // of the frame, not at once.
        for( int i=(count-1); i>-1; i--)
        {
            Destroy( transform.GetChild(i).gameObject );
        }
        
        int jsonCount = json.Count;
        for( int i=0; i<jsonCount; i++)
        {
            RectTransform nodeObj = Instantiate(nodePrefab);
            nodeObj.SetParent(transform, false);
            
            NodeCtrl nc = nodeObj.gameObject.GetComponent<NodeCtrl>();
            if(nc)
            {
                nc.cellIndex = i;

                JSONNode sceneNode = json[i];
                string sName = (string)sceneNode["sceneName"];
                nc.sceneName = sName;
                
                string stitle = (string)sceneNode["sceneTitle"];
                nc.titleLabel.text = stitle;

                string iconPath = "stageCover/"+sName;
                Sprite iconSprite = Resources.Load<Sprite>( iconPath );
                if( iconSprite )
                {
                	nc.iconImage.sprite = iconSprite;
                }
                
                int scenestyle = sceneNode["style"].AsInt;
                nc.sceneStyle = scenestyle;
                
                int lock_state = 0;
                // Example with lastUnlockMax 4 and unlockMax 6: cells 0–4 start unlocked, 5 and 6
                // start locked and fade open through willUnlock, and 7 onward stay locked.
                if( i <= lastUnlockMax )
                {
                    lock_state = 1;
                }
                
                int stamina = sceneNode["stamina"].AsInt;
                nc.needStamina = stamina;
                    
                
                if( lock_state > 0 )
                {
                    nc.unlock = true;
                    nc.willUnlock = false;
                }
                else
                {
                    nc.unlock = false;
                    if( i > lastUnlockMax && i <= unlockMax )
                    {
                        nc.willUnlock = true;
                    }
                    else
                    {
                        nc.willUnlock = false;
                    }
                }
                
                // Only main-world stages get a badge: the good image when the "_pfk" key is set,
                // else the doneStar sprite when "_done" is set, else none.
                if( worldIndex < 0)
                {
                    string goodKey = sName+"_pfk";
                    int good = PlayerPrefs.GetInt(goodKey);
                    GameObject chestGood = nc.goodImage.gameObject;
                    if( good > 0 )
                    {
                        chestGood.SetActive(true);
                    }
                    else
                    {
                        string doneKey = sName+"_done";
                        int done = PlayerPrefs.GetInt(doneKey);
                        if( done > 0 )
                        {
                            chestGood.SetActive(true);
                            nc.goodImage.sprite = doneStar;
                        }
                        else
                        {
                            chestGood.SetActive(false);
                        }
                    }
                }
                else
                {
                    nc.goodImage.gameObject.SetActive(false);
                }
                
                nc.stageInfo = sceneNode;
                nc.worldIndex = worldIndex;
                
                
                // Marks the final entry. clickCell records this flag in lastStageKey.
                if( i == (jsonCount-1) )
                {
                    nc.isLastStage = true;
                }
                else
                {
                    nc.isLastStage = false;
                }
                
                
            }
            else
            {
                Debug.Log("no nc");
            }
        }
        
        // Three cells per row. Example: 30 stages give 11 rows, so lineHeightPot = 1/8.8 ≈ 0.114,
        // and unlockMax 7 falls on row 2, giving posy ≈ 0.77. The clamp keeps short lists, where
        // the divisor is tiny or negative, within 0 to 1.
        int lineCount = jsonCount / 3 + 1;
        lineHeightPot = 1f / (lineCount-2.2f);
        
        int unlockMaxLine = unlockMax/3;
        float posy  = 1f - (lineHeightPot * unlockMaxLine);
        
        //scroll to the unlocked line
        GameObject scrollObj = transform.parent.gameObject;
        // Expects the parent to carry the ScrollRect, just as NodeCtrl expects this component on
        // its parent.
        ScrollRect scrollComp = scrollObj.GetComponent<ScrollRect>();
        scrollComp.verticalNormalizedPosition = Mathf.Clamp(posy, 0f, 1f); //0是底部，1是顶部
        
    }
    
    public void clickCell(int cellIndex, int style, string sceneName, string sceneTitle, int needStamina, int worldIndex
                            , bool isLastStage
                            )
    {
        int myStamina = PlayerPrefs.GetInt(GlobalData.myStaminaKey);
        // When stamina is short, only a message pops up and nothing is saved.
        if( myStamina < needStamina )
		{
			rootCtrl.popNotEnoughStamina();
		}
		else
		{
			myStamina -= needStamina;
			PlayerPrefs.SetInt( GlobalData.myStaminaKey, myStamina );
			PlayerPrefs.Save();
			
			rootCtrl.resetStamina();
			
		    // These keys tell the next scene which world, stage, style and title were chosen.
		    PlayerPrefs.SetInt(GlobalData.currentWorldKey , worldIndex);
			PlayerPrefs.SetInt(GlobalData.currentStageKey, cellIndex);
		    PlayerPrefs.SetInt(GlobalData.currentSceneStyleKey, style );
			PlayerPrefs.SetString( GlobalData.currentSceneTitleKey, sceneTitle );
		    
		    GameObject loadingView = Instantiate(ucLoadingViewPre) as GameObject;
		    loadingView.transform.SetParent(loadingCanvas.transform, false);
		    LoadingView lv = loadingView.GetComponent<LoadingView>();
		    if( lv )
		    {
		        lv.sceneName = sceneName;
		        lv.isNewLoading = true;
		    }
            
            //if World=-1, key=-1
            string key = GlobalData.spWorldTimeKey+worldIndex.ToString();
            // Uses the same key format SPNodeCtrl reads as its start time, so starting a special
            // world restarts its cooldown.
            System.DateTime currentDate = System.DateTime.Now;
            PlayerPrefs.SetString( key, currentDate.ToBinary().ToString() );
            
            //判斷如果現在玩的是不是最後一關
            if( isLastStage )
            {
                //這是世界最後一關
                PlayerPrefs.SetInt( GlobalData.lastStageKey, 1 );
            }else{
                // The cat name saved by loadWorld is kept only when the last stage of a special
                // world starts. Other stages, and every main-world stage, remove it.
                PlayerPrefs.SetInt( GlobalData.lastStageKey, 0 );
                PlayerPrefs.DeleteKey(GlobalData.willGetCatNameKey);
            }
            
            if( worldIndex < 0 )
            {
                PlayerPrefs.DeleteKey(GlobalData.willGetCatNameKey);
            }
            PlayerPrefs.Save();
		}
    }
    
    public void unlockStageAudio()
    {
        bool sound = SaveLoad.Instance.SoundSetting;
        if( sound && GetComponent<AudioSource>() )
        {
            GetComponent<AudioSource>().Play();
        }
    }
    
    public void clickScroll()
    {
        // Moves the view one row further down per call, using the row height from the last
        // loadStageInfo.
        float posy  = 1f - (lineHeightPot * testline);
        
        GameObject scrollObj = transform.parent.gameObject;
        ScrollRect scrollComp = scrollObj.GetComponent<ScrollRect>();
        scrollComp.verticalNormalizedPosition = Mathf.Clamp(posy, 0f, 1f); //0是底部，1是顶部
        
        testline ++;
    }
    
    public void currentY()
    {
        GameObject scrollObj = transform.parent.gameObject;
        ScrollRect scrollComp = scrollObj.GetComponent<ScrollRect>();
    }
    
    void checkFoundNewCat()
    {
        // Progress is always measured in the main world, index -1. The work below runs only when
        // its unlock mark has passed foundCatStageKey, the last announced start stage.
        int worldIndex = -1;
        string key = GlobalData.stageUnlockKeyF+worldIndex.ToString();
        int unlockMax = PlayerPrefs.GetInt(key);
        int foundInfo = PlayerPrefs.GetInt(GlobalData.foundCatStageKey);
        var needPop = 0;
        // Used only inside key names, both for the one-time flag and for each world's found flag.
        string newKey = "29";
        
        JSONNode nodeJson = new JSONNode();
        //if current stage is bigger than foundInfo
        if( foundInfo < unlockMax )
        {
            //load Cats data
            string path = "Data/SP";
            TextAsset t = Resources.Load(path) as TextAsset;
            if( t != null )
            {
				JSONNode json = JSON.Parse(t.text);
                int worldCount = json.Count;
                
                //Bug Fix. If player not update his storage, we need to save these status first.
                    //Because we add new lands, old player storage do not exist these data, and we will show new lands at ones.
                int needCheckLitCount = PlayerPrefs.GetInt( "checkNewCatV11"+newKey );
                // A one-time step guarded by its own PlayerPrefs flag. Each of the first four
                // worlds whose startLand is below unlockMax is marked found without a popup.
                if( needCheckLitCount == 0 )
                {
                    //這裡對於新增地點進行快速通關
                    for(var i=0; i<4; i++)
                    {
                        JSONNode testJson = json[i];
                        string catModel = (string)testJson["catModel"];
                        string foundKey = GlobalData.foundCatStageKey+"_"+newKey+catModel;
                        int sland = testJson["startLand"].AsInt;
                        if( sland < unlockMax )
                        {
                            PlayerPrefs.SetInt( foundKey, 1 );
                            PlayerPrefs.SetInt( GlobalData.foundCatStageKey, sland );
                        }
                    }

                    PlayerPrefs.SetInt( "checkNewCatV11"+newKey, 1 );
                    PlayerPrefs.Save();
                }
                
                //把新旗標重新趴過
                for(var a=0; a < worldCount; a++)
                {
                    JSONNode worldNode = json[a];
                    string catModel = (string)worldNode["catModel"];
                    string foundKey = GlobalData.foundCatStageKey+"_"+newKey+catModel;
                    int startLand = worldNode["startLand"].AsInt;

                    if( startLand <= unlockMax )
                    {
                        int foundStage = PlayerPrefs.GetInt( foundKey );
                        
                        // World 0 is marked found without a popup. Any other reached world not yet
                        // found becomes the one to announce, and the loop stops there, so each
                        // call handles one world.
                        if( a == 0 )
                        {
                            //這是第一個Special
                            if( foundStage < 1 )
                            {
                                PlayerPrefs.SetInt( foundKey, 1 );
                                PlayerPrefs.SetInt( GlobalData.foundCatStageKey, startLand );
                            }
                        }
                        else if( foundStage < 1 )
                        {
                            //if already pop up found message, don't pop up again.
                            //we got new one.
                            needPop ++;
                            nodeJson = worldNode;
                            
                            PlayerPrefs.SetInt( foundKey, 1 );
                            // foundCatStageKey ends at the latest announced startLand.
                            // SpContentRootCtrl lists worlds up to that stage.
                            PlayerPrefs.SetInt( GlobalData.foundCatStageKey, startLand );
                            
                            break;
                        }
                    }
                    
                }
            }
        }
        
        if( needPop > 0 )
        {
            //pop up market to tell player you find a new one.
            GameObject psObj = GameObject.Find("NianBoStageMainCtrl");
            if( psObj != null )
            {
                NianBoStageMainCtrl psc = psObj.GetComponent<NianBoStageMainCtrl>();
                if( psc )
                {
                    if( needPop == 1 )
                    {
                        psc.popFoundNewLand( nodeJson );
                    }
                    else
                    {
                        psc.popFoundNewLands( needPop );
                    }
                    
                }
            }
            
            // Runs again after two seconds whenever something was announced, so several newly
            // reached worlds are announced one at a time until a pass finds none.
            Invoke("checkFoundNewCat", 2f);
        }
    }
    
}
