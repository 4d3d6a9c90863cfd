/*
 * Fills the special-world list from Data/SP with one SPNodeCtrl per world, and turns their clicks
 * into either a world change or a speed-up panel. Worlds flagged with catModel plus "jump" are
 * skipped. The list ends at the first world whose startLand is beyond foundCatStageKey, the mark
 * that ScrollController.checkFoundNewCat raises. Each cell gets its progress, next-stage cooldown
 * and stamina, icon and background colour before its own Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System;

public class SpContentRootCtrl : MonoBehaviour {
    
    [SerializeField]
    ScrollRect scrollRect;
    [SerializeField]
    SpecialPanelView specialPanelCtrl;
    
    [SerializeField]
    RectTransform nodePrefab;

    
	// Use this for initialization
	void Start () {
        //load json data
        string path = "Data/SP";
        TextAsset t = Resources.Load(path) as TextAsset;
    	if( t != null )
    	{
			JSONNode json = JSON.Parse(t.text);
            int worldCount = json.Count;
            
			for(var i=0; i < worldCount; i++)
			{
                JSONNode worldNode = json[i];
                
                string catName = (string)worldNode["name"];
                string icon = (string)worldNode["icon"];
                
                string jumpKey = (string)worldNode["catModel"]+"jump"; //true means already jump
                int jumped = PlayerPrefs.GetInt(jumpKey );
                if( jumped > 0 )
                {
                    continue;
                }
                
                int startLand = worldNode["startLand"].AsInt;
                int currentLv = PlayerPrefs.GetInt( GlobalData.foundCatStageKey );
                // This is break, not continue, so every later world is left out as well.
                if( startLand > currentLv )
                {
                    break;
                }
                
                RectTransform nodeObj = Instantiate(nodePrefab);
                nodeObj.SetParent(transform, false);
                
                SPNodeCtrl nc = nodeObj.gameObject.GetComponent<SPNodeCtrl>();
                if(nc)
                {
                    // cellIndex is the world's index in Data/SP and is also used in its unlock key
                    // and timer key.
                    nc.cellIndex = i;
                    nc.charName = catName;
                    
                    nc.nameLabel.text = catName;
                    
                    JSONNode subJson = worldNode["world"].AsArray;
                    
                    string key = GlobalData.stageUnlockKeyF+i.ToString();
                    int unlockMax = PlayerPrefs.GetInt(key);
                    
                    // Shows stages unlocked over the total, for example "3/10".
                    nc.statusLabel.text = unlockMax.ToString()+"/"+subJson.Count.ToString();
                    
                    // A finished world shows the ok image and is always playable. unlockMax is
                    // pulled back to the last index (10 becomes 9) so the lookup below stays in
                    // range.
                    if( unlockMax >= subJson.Count )
                    {
                        nc.statusLabel.gameObject.SetActive(false);
                        nc.okImgObj.SetActive(true);
                        nc.playStr = "PLAY";
                        nc.canPlayGame = true;
                        unlockMax = subJson.Count-1;
                    }else{
                        nc.playStr = LTLocalization.GetText("PlayButton");
                    }
                    
                    // The stage at the unlock mark supplies the cell's cooldown in minutes and its
                    // stamina cost.
                    JSONNode subNode = subJson[unlockMax] ;
                    double time = subNode["time"].AsDouble;
                    nc.intervalMin = time;
                    
                    nc.needStamina = subNode["stamina"].AsInt;
                    
                    string iconPath = "UI/Buttons/"+icon;
                    Sprite iconSprite = Resources.Load<Sprite>( iconPath );
                    
                    if( iconSprite != null )
                    {
                	    nc.iconImage.sprite = iconSprite;
                    }

				    // Colour channels are stored as 0–255 and scaled to 0–1, so 128 becomes about
				    // 0.50.
				    float R = json[i]["BgR"].AsFloat/255f; 
				    float G = json[i]["BgG"].AsFloat/255f; 
				    float B = json[i]["BgB"].AsFloat/255f; 
				    
                    //if it is pure black, image will not appear
				    if( R < 0.01f && G < 0.01f && B < 0.01f)
				    {
					    R = 1f; 
					    G = 1f; 
					    B = 1f; 
				    }
                    nc.bgImage.color = new Color(R, G, B, 1f);
                }
                else
                {
                    Debug.Log("no nc");
                }
            }
		}

        // Scrolls the list to its top.
        scrollRect.normalizedPosition = new Vector2(0f, 1f);
        
	}
    
    public void clickCell( int cellIndex, double intervalMin, bool canPlayGame )
    {
        // A playable world asks NianBoStageMainCtrl to switch to it and closes the special panel.
        // Otherwise the speed panel gets the world's index and its wait time.
        if( canPlayGame )
        {
            GameObject psObj = GameObject.Find("NianBoStageMainCtrl");
            NianBoStageMainCtrl psc = psObj.GetComponent<NianBoStageMainCtrl>();
            if(psc != null)
            {
                psc.willChangeSP( cellIndex );
            }
            specialPanelCtrl.onClickCloseButton();
        }
        else
        {
            specialPanelCtrl.popSpeedPanel( cellIndex, intervalMin );
        }
    }
}
