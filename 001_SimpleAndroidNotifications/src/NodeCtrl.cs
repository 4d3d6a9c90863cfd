/*
 * Drives one cell of a stage list. ScrollController.loadStageInfo sets the public fields right
 * after creating the cell, and Start uses them to show either the unlocked look (icon and stamina
 * label) or the locked one (lock image). A willUnlock cell starts locked, then after one second
 * Update cross-fades the lock out and the icon in. Clicks on an unlocked cell go to the
 * ScrollController on the parent object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SimpleJSON;

public class NodeCtrl : MonoBehaviour {

   	public Text titleLabel;
    public Image goodImage;

    public Image iconImage;
    CanvasGroup iconCg;
    
    public Image lockImage;
    CanvasGroup lockCg;
    
    public int cellIndex;
    
    /// <summary>
    /// Read in Start to pick the look. Update also sets it when the fade ends, and only then does
    /// clickCell pass clicks on.
    /// </summary>
    public bool unlock;
    public string sceneName;
    public int sceneStyle;
    public int needStamina;
    
    [SerializeField]
    Text staminaLabel;
    
    CanvasGroup staminaCg;
    
    [HideInInspector]
    public JSONNode stageInfo;
    [HideInInspector]
    public int worldIndex;
    [HideInInspector]
    public bool willUnlock;
    
    bool canUnlock;
    
    [HideInInspector]
    public bool isLastStage;
    
    void Awake () {
        Image img = gameObject.GetComponent<Image>();
        img.color = new Color(1f,0f,0f,0f);
    }
    
	// Use this for initialization
	void Start () {
        if( needStamina > 0 )
        {
            // For example, needStamina 3 shows the localized "StaminaCost" text followed by " -3".
            // Zero or less leaves the label empty.
            staminaLabel.text = LTLocalization.GetText("StaminaCost")+" -"+needStamina.ToString();
        }
        else
        {
            staminaLabel.text = string.Empty;
        }
        
		if( unlock )
        {
            lockImage.gameObject.SetActive(false);
            iconImage.gameObject.SetActive(true);
            staminaLabel.gameObject.SetActive(true);
        }
        else
        {
            lockImage.gameObject.SetActive(true);
            iconImage.gameObject.SetActive(false);
            staminaLabel.gameObject.SetActive(false);
        }
        if( willUnlock )
        {
            lockCg = lockImage.GetComponent<CanvasGroup>();
            iconCg = iconImage.GetComponent<CanvasGroup>();
            staminaCg = staminaLabel.GetComponent<CanvasGroup>();
            // The fade needs canvas groups on both the lock and the icon. Without them the cell
            // skips the animation and switches straight to unlocked.
            if( lockCg && iconCg )
            {
                iconCg.alpha = 0f;
                iconImage.gameObject.SetActive(true);
                if(staminaCg )
                {
                    staminaCg.alpha = 0f;
                    staminaLabel.gameObject.SetActive(true);
                }
                // The icon and stamina label are made active at alpha 0 first so they can fade in.
                // willDoUnlock runs one second later.
                Invoke("willDoUnlock", 1f );
            }
            else
            {
                staminaLabel.gameObject.SetActive(true);
                lockImage.gameObject.SetActive(false);
                iconImage.gameObject.SetActive(true);
                unlock = true;
            }
        }
	}
    
    public void logIndex()
    {
        Debug.Log("index="+cellIndex);
    }
    
    public void clickCell()
    {
        if( unlock )
        {
            GameObject scrollObj = transform.parent.gameObject;
            ScrollController sc = scrollObj.GetComponent<ScrollController>();
            if( sc )
            {
                sc.clickCell( cellIndex, sceneStyle, sceneName, titleLabel.text, needStamina, worldIndex, isLastStage );
            }
        }
    }
    
    void willDoUnlock()
    {
        canUnlock = true;
        GameObject scrollObj = transform.parent.gameObject;
        ScrollController sc = scrollObj.GetComponent<ScrollController>();
        if( sc )
        {
            sc.unlockStageAudio();
        }
    }
    
    void Update()
    {
        if( canUnlock )
        {
            // Each frame takes 0.05 off the lock's alpha and gives the rest to the icon, so from
            // an alpha of 1 the cross-fade lasts about 20 frames. Its length depends on frame
            // rate, not on time.
            float a = lockCg.alpha;
            a -= 0.05f;
            if( a <= 0f )
            {
                lockCg.alpha = 0f;
                iconCg.alpha = 1f;
                if( staminaCg )
                {
                    staminaCg.alpha = 1f;
                }
                canUnlock = false;
                unlock = true;
                lockImage.gameObject.SetActive(false);
                staminaLabel.gameObject.SetActive(true);
            } else {
                lockCg.alpha = a;
                iconCg.alpha = 1f - a;
                if( staminaCg )
                {
                    staminaCg.alpha = 1f - a;
                }
            }
        }
    }
}
