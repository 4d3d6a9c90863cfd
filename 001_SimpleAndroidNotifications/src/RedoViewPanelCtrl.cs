/*
 * Popup that lets the player undo one move for a price in a stored currency, SaveLoad's
 * UnusedLeafNumber, shown as balls. The caller sets needBalls before Start, and on the player's
 * first use the price is forced to zero and the button text changes. willUseBall either charges
 * the price, calls MainGameRoot.redoOneStep and closes, or leads the player to the in-app store
 * over two presses. Closing plays a dismiss animation instead of destroying the object directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class RedoViewPanelCtrl : MonoBehaviour {

    [HideInInspector]
    public int needBalls;

    /// <summary>
    /// Found by object name in Awake. It stays null when no MainGameRoot exists, and then no undo
    /// step is made.
    /// </summary>
    MainGameRoot mgr;

	[SerializeField]
	GameObject willUsePanelObj;
    
	[SerializeField]
	Text titleLabel;
	[SerializeField]
	Text infoLabel;
    
    [SerializeField]
	Text btnLabel;
	[SerializeField]
	Text errorLabel;
    
    [SerializeField]
	GameObject myTamaIcon;
	[SerializeField]
	Text myTamaLabel;
	[SerializeField]
	GameObject closeButton;
	[SerializeField]
	GameObject buttonBallImage;
	
    [SerializeField]
    Text buyLabel;
	
    //IAP
    [SerializeField]
    RectTransform IAPPanelPrefab;
    
    
    /// <summary>
    /// Copied from SaveLoad in Start. It zeroes the price and also lets willUseBall go ahead
    /// whatever the balance is.
    /// </summary>
    bool isFirstUse;
	
	/// <summary>
	/// Set by the first failed press, so a second failed press opens the store instead of showing
	/// the error again.
	/// </summary>
	bool willGotoStore;
    
	void Awake()
	{
		GameObject mgrObj = GameObject.Find("MainGameRoot");
		if( mgrObj != null )
		{
			mgr = mgrObj.GetComponent<MainGameRoot>();
		}
	}
    
	// Use this for initialization
	void Start () {
        isFirstUse = SaveLoad.Instance.FirstUseTama;
        if(isFirstUse)
        {
            needBalls = 0;
            myTamaIcon.SetActive(false);
			myTamaLabel.gameObject.SetActive(false);
            infoLabel.text = LTLocalization.GetText("FirstUseBallMsg");
            
        }
        else
        {
            // The label shows the balance, for example "=5", and the button shows the cost, for
            // example "-3".
            myTamaLabel.text = "="+SaveLoad.Instance.UnusedLeafNumber;

            if(needBalls > 0 )
            {
                infoLabel.text = LTLocalization.GetText("UseBallMsg1")+needBalls+ LTLocalization.GetText("UseBallMsg2");
            }
            btnLabel.text = "-"+needBalls;
        }

		willUsePanelObj.SetActive(true);
        if(isFirstUse)
        {
            errorLabel.gameObject.SetActive(false);
            buyLabel.gameObject.SetActive(true);
            buyLabel.text = LTLocalization.GetText("FirstUseBallButton");
            buttonBallImage.SetActive(false);
            btnLabel.gameObject.SetActive(false);
        }
        else
        {
            errorLabel.gameObject.SetActive(false);
            buyLabel.gameObject.SetActive(false);
            buttonBallImage.SetActive(true);
            btnLabel.gameObject.SetActive(true);
        }
        
        if( GetComponent<AudioSource>() )
		{
			bool sound = SaveLoad.Instance.SoundSetting;
			if( sound )
			{
                GetComponent<AudioSource>().Play();
			}
		}
	}
        
	// Update is called once per frame
	void Update () {
        
        
	}
    
    public void willUseBall()
    {
        // checkTamaCount returns the full balance only when it covers the price and 0 otherwise,
        // so one test covers both "enough" and "not enough".
        int count = checkTamaCount();
        if( count > 0 || isFirstUse )
        {
            if(mgr != null)
            {
                mgr.redoOneStep();
            }
            // Example: a balance of 5 and a price of 3 stores 2. On first use the price is 0, so
            // the balance is stored unchanged.
            count -= needBalls;
            SaveLoad.Instance.UnusedLeafNumber = count;
            bool firstUseTama = SaveLoad.Instance.FirstUseTama;
            if( firstUseTama )
            { 
                SaveLoad.Instance.FirstUseTama = false;
            }
            SaveLoad.Instance.save();
            onClickCloseButton();
        }
        else
        {
            if(willGotoStore)
            {
                popStorePanel();
            }
            else
            {
                // On the first shortfall the error and the buy label replace the price on the
                // button.
                willGotoStore = true;
                errorLabel.gameObject.SetActive(true);
                buyLabel.gameObject.SetActive(true);
                buttonBallImage.SetActive(false);
                btnLabel.gameObject.SetActive(false);            
            }
        }
    }
    
    int checkTamaCount()
    {
        int count = SaveLoad.Instance.UnusedLeafNumber;   //此玩家現有的leaf數量
        if(count >= needBalls)
        {
            return count;
        }
        return 0;
    }
    
    public void onClickCloseButton()
    {
        Animator ani = GetComponent<Animator>();
        if(ani != null)
        {
            ani.Play("DismissStaminaNotEnough");
        }
        else
        {
            Debug.Log("ani is null");
        }
    }
    
    void destroySNEPanel()
    {
        Destroy(gameObject);
    }

    public void popStorePanel()
    {
        // The store panel is placed under this panel's parent instead of under this panel, and
        // starts at alpha 0. popIPAList is called on it before this panel starts closing.
        RectTransform IAPPanel = (RectTransform)Instantiate(IAPPanelPrefab);
        IAPPanel.SetParent(transform.parent, false);
        CanvasGroup cg = IAPPanel.GetComponent<CanvasGroup>();
        cg.alpha = 0f;
        
        IAPPanelViewCtrl ipc = IAPPanel.GetComponent<IAPPanelViewCtrl>();
        ipc.popIPAList();
        
        
        onClickCloseButton();
    }
}
