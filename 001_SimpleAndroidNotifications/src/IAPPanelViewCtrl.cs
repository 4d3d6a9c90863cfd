/*
 * Sells packs of balls through Unity IAP and hands the bought count to the game. Start begins
 * store initialization, and OnInitialized fills a scrolling list with one node per store product.
 * buyItem, reached from a list cell by index, starts a purchase, and ProcessPurchase maps the
 * bought product to a ball count and shows a reward pop. The balls are then credited to saved data
 * at once, or first flown by animation to an on-screen target, and crediting closes the panel.
 * m_PurchaseInProgress is shared by buyItem, the store callbacks and the close button, so the
 * panel cannot close or start a second purchase while a transaction is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class IAPPanelViewCtrl : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in OnInitialized; buyItem indexes its product list, so buying needs initialization to
    /// have finished.
    /// </summary>
    private IStoreController m_Controller;
    private IAppleExtensions m_AppleExtensions;
    /// <summary>
    /// True only on Android when the purchasing module targets Google Play.
    /// </summary>
    private bool m_IsGooglePlayStoreSelected;
    /// <summary>
    /// Last transaction ID and receipt, both recorded in ProcessPurchase.
    /// </summary>
    private string m_LastTransationID;
    private string m_LastReceipt;
    private bool m_PurchaseInProgress;
    /// <summary>
    /// Stays -1 until buyItem stores the tapped cell index.
    /// </summary>
    private int m_SelectedItemIndex = -1;
    /// <summary>
    /// Starts true, so ProcessPurchase returns Complete; while false it would return Pending.
    /// </summary>
    private bool m_ProcessComplete = true;

    /// <summary>
    /// Ball count of the latest purchase, set by ProcessPurchase (10, 40 or 100, or 0 for an
    /// unrecognised id) and read by the reward label and the crediting methods.
    /// </summary>
    private int boughtBall;
    
    [SerializeField]
    private GameObject listPanelObj;

    [SerializeField]
    private GameObject contentsRootObj;

    [SerializeField]
    private RectTransform IAPNodePrefab;

    [SerializeField]
    private GameObject ballObj;

    [SerializeField]
    private Text ballCountLabel;

    [SerializeField]
    private GameObject loadingLabel;

    [SerializeField]
    private ActivityIndicator waitingView;
	
    /// <summary>
    /// Found by name in Awake and may stay null, so each use is null-checked.
    /// </summary>
    private NianBoStageMainCtrl nbsmco;

    /// <summary>
    /// InitUI picks these icons by store id: midTama for ball100, bigTama for ball500 and litTama
    /// for any other product.
    /// </summary>
    public Sprite litTama;
    public Sprite midTama;
    public Sprite bigTama;
    public Sprite freeVideo;
    
    [HideInInspector]
    public bool isBuyStep = false;
    /// <summary>
    /// Set once balls are credited; distroyIAPView reads it to tell a finished purchase from a
    /// plain close.
    /// </summary>
    private bool purSuccess = false;


    private void Awake(){
        GameObject go = GameObject.Find("NianBoStageMainCtrl");
        if (go != null) {
            nbsmco = go.GetComponent<NianBoStageMainCtrl>();             
        }
    }
    private void Start()
    {
        //SE

        if (GetComponent<AudioSource>()) {
            bool _SoundOn = SaveLoad.Instance.SoundSetting;
            if (_SoundOn) {
                GetComponent<AudioSource>().Play();            
            }
        }

        // The reward pop stays hidden until a purchase succeeds.
        ballObj.SetActive(false);
        
        // Started by its string name, so the string must match the coroutine method's name.
        StartCoroutine("initPurchasing");
	}

	private void Update()
	{

	}

    //ポップメソッド(少し特殊なので)
    public void popIPAList(){
        ballObj.SetActive(false);
        listPanelObj.SetActive(true);
        loadingLabel.SetActive(true);
        waitingView.gameObject.SetActive(true);
        waitingView.Show();

        Animator an = GetComponent<Animator>();
        if (an != null) {
            an.Play("PopIAPPanel");
        }
    }

    public void onClickCloseButton(){

        // Closing is ignored while a purchase is open, so the store callback still finds this
        // panel.
        if (m_PurchaseInProgress) {
            return;
        }

        if (nbsmco != null) {
            nbsmco.enableStaminaAndTamaAction = true;
        }
                     
        Animator anim = GetComponent<Animator>();
        if (anim != null) {
            anim.Play("DismissIAPPanel");
        }
        else {
            // With no Animator there is no dismiss animation to call distroyIAPView, so it is
            // called directly.
            distroyIAPView();
        }
    }

    //アニメーションから呼ばれる
    void distroyIAPView(){
        // A mid-game panel closed without a purchase moves the game on; this needs a MainGameRoot
        // on the root object.
        if (isBuyStep && !purSuccess) {
            MainGameRoot _gr = transform.root.GetComponent<MainGameRoot>();
            _gr.goToNextGame(false);
        }
        Destroy(gameObject);
    }

    //弾貰った時のポップ
    void popGetBalls(){
        ballObj.SetActive(true);
        ballCountLabel.text = "+" + boughtBall.ToString();
        //とりあえずリストウィンドを閉じる
        listPanelObj.SetActive(false);

        // Mid-game purchases are credited at once; otherwise the pop shows for 2 seconds before
        // flyToBar runs.
        if (isBuyStep) {
            gotBallInGame();
        }
        else {
            Invoke("flyToBar", 2f);
        }
    }

    /// <summary>
    /// With SuperTopFunctionCanvas present, it spawns a flying ball toward its BallArea child, and
    /// gotBall credits when the flight ends. Without that canvas, it flies toward mainUI when
    /// redoButton exists, ending in gotBallInGame, and otherwise credits at once.
    /// </summary>
    void flyToBar(){        
        GameObject go = GameObject.Find("SuperTopFunctionCanvas");
        if (go != null) {
            foreach (Transform t in go.transform) {
                if (t.name == "BallArea") {
                    ballObj.SetActive(false);
                    GameObject goalObj = t.gameObject;

                    GameObject fly   = Instantiate(Resources.Load("prefab/dropItem/topTamaFly")) as GameObject;
                    if (fly != null) {
                        DropItemTopBall arrive = fly.GetComponent<DropItemTopBall>();
                        if (arrive != null) {
                            arrive.onFinished = gotBall;
                            arrive.dropItemType = DropItemType.leaf;
                            fly.transform.SetParent(go.transform, false);
                            // The flight starts where the reward pop is shown.
                            fly.transform.position = ballObj.transform.position;
                        }
                    }
                     
                    break;
                }
            }
        }
        else {
            GameObject mainGo = GameObject.Find("mainUI");
            if (mainGo != null) {

                GameObject redoobj   = GameObject.Find("redoButton");
                if (redoobj != null) {

                    GameObject fly   = Instantiate(Resources.Load("prefab/dropItem/topTamaFly")) as GameObject;
                    if (fly != null) {
                        DropItemTopBall arrive = fly.GetComponent<DropItemTopBall>();
                        if (arrive != null) {
                            arrive.onFinished = gotBallInGame;
                            arrive.dropItemType = DropItemType.redo;
                            fly.transform.SetParent(mainGo.transform, false);
                            fly.transform.position = ballObj.transform.position;
                        }
                    }
                }
                else {
                    gotBallInGame();
                }
            }
            else {
                gotBallInGame();
            }
            // Hides the reward pop once the flight is launched or the balls are credited.
            ballObj.SetActive(false);
        }
    }

    /// <summary>
    /// Passes the count to the stage controller rather than to saved data, then marks success and
    /// closes.
    /// </summary>
    void gotBall(){
        if (nbsmco != null){
            nbsmco.gotBall(boughtBall);
        }
        purSuccess = true;
        onClickCloseButton();
    }

    /// <summary>
    /// Adds the count to the saved unused total and saves; for example 5 saved plus a 40-ball
    /// purchase stores 45.
    /// </summary>
    void gotBallInGame(){
        if (boughtBall > 0) {
            int _c = SaveLoad.Instance.UnusedLeafNumber;
            _c += boughtBall;
            SaveLoad.Instance.UnusedLeafNumber = _c;
            SaveLoad.Instance.save();
        }
        purSuccess = true;

        // ProcessPurchase has already cleared m_PurchaseInProgress, so this close is not ignored.
        onClickCloseButton();


        GameObject mainGo = GameObject.Find("mainUI");
        if (mainGo != null) {
            MainGameUI _gUI = mainGo.GetComponent<MainGameUI>();
            if (_gUI) {
                // Mid-game it shows game over; otherwise it runs the redo action the balls were
                // bought for.
                if (isBuyStep) {
                    _gUI.popGameOver();
                }
                else {
                    _gUI.onClickRedoButton();
                }
            }
        }
    }

    /// <summary>
    /// Registers three consumable products, each using the same id on both stores, then starts
    /// asynchronous initialization.
    /// </summary>
    IEnumerator initPurchasing()
    {
        StandardPurchasingModule module = StandardPurchasingModule.Instance();
        // Applies only when the fake store is in use.
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        
        var builder = ConfigurationBuilder.Instance(module);

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");   

        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && module.androidStore == AndroidStore.GooglePlay;

        // The ids are GlobalData.ball20, ball100 and ball500, which ProcessPurchase maps to 10, 40
        // and 100 balls.
        builder.AddProduct("弹珠 10 个", ProductType.Consumable, new IDs(){
            { GlobalData.ball20, "AppleAppStore" },
            { GlobalData.ball20, "GooglePlay"    },
        });
        builder.AddProduct("弹珠 40 个", ProductType.Consumable, new IDs(){
            { GlobalData.ball100, "AppleAppStore" },
            { GlobalData.ball100, "GooglePlay"    },
        });
        builder.AddProduct("弹珠 100 个", ProductType.Consumable, new IDs(){
            { GlobalData.ball500, "AppleAppStore" },
            { GlobalData.ball500, "GooglePlay"    },
        });

        // Returns at once; the result arrives later through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

        yield return null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;

        m_AppleExtensions = extensions.GetExtension< IAppleExtensions >();

        // List order follows products.all, so each cell's index matches the index buyItem looks
        // up.
        InitUI(controller.products.all);

        // The deferred listener it registers does nothing.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        UpdateHistoryUI();
    }
    
    /// <summary>
    /// Hides the spinner, records the transaction and clears the in-progress flag, then maps the
    /// store id to a ball count. An unrecognised id leaves the count at 0, which skips the reward
    /// pop but still returns the result.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        waitingView.Hide();
        waitingView.gameObject.SetActive(false);

        m_LastTransationID = e.purchasedProduct.transactionID;
        m_LastReceipt = e.purchasedProduct.receipt;
        m_PurchaseInProgress = false;

        PurchaseProcessingResult result = PurchaseProcessingResult.Complete;
        if (!m_ProcessComplete) {
            result = PurchaseProcessingResult.Pending;
        }

        boughtBall = 0;


        // Ordinal comparison, so the ids must match exactly, including case.
        if (string.Equals(e.purchasedProduct.definition.storeSpecificId, GlobalData.ball20, StringComparison.Ordinal)) {
            boughtBall = 10;
        }
        else if (string.Equals(e.purchasedProduct.definition.storeSpecificId, GlobalData.ball100, StringComparison.Ordinal)) {
            boughtBall = 40;
        }
        else if (string.Equals(e.purchasedProduct.definition.storeSpecificId, GlobalData.ball500, StringComparison.Ordinal)) {
            boughtBall = 100;
        }


        if (boughtBall > 0) {
            popGetBalls();
        }        
        return result;
    }
    
    /// <summary>
    /// Clears the spinner and the flag so the user can retry or close; the panel stays open.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        waitingView.Hide();
        waitingView.gameObject.SetActive(false);
        m_PurchaseInProgress = false;
    }
    
    /// <summary>
    /// Only logs; InitUI never runs, so the loading label stays visible.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        waitingView.Hide();
        waitingView.gameObject.SetActive(false);

        switch(error)
        {
        case InitializationFailureReason.AppNotKnown:
            Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
            break;
        case InitializationFailureReason.PurchasingUnavailable:
            Debug.Log("Billing disabled!");
            break;

        case InitializationFailureReason.NoProductsAvailable:
            Debug.Log("No products available for purchase!");
            break;
        }
    }
    
    private void OnTransactionsRestored(bool success)
    {

    }

    private void OnDeferred(Product item)
    {
    }

    /// <summary>
    /// Creates one list node per product, setting its index, localized title, price and icon.
    /// </summary>
    private void InitUI(IEnumerable<Product> items)
    {
        int _i = 0;
        foreach (var item in items)
        {
            RectTransform rt = Instantiate<RectTransform>(IAPNodePrefab);
            rt.SetParent(contentsRootObj.transform, false);


            IAPNodeCtrl _ic = rt.gameObject.GetComponent<IAPNodeCtrl>();
            if (_ic) {
                _ic.cellIndex = _i;
                _ic.titleLabel.text = item.metadata.localizedTitle; 
                _ic.priceText.text = item.metadata.localizedPriceString;
                if (item.definition.storeSpecificId.Equals(GlobalData.ball100)) {
                    _ic.iconImg.sprite = midTama;
                }
                else if (item.definition.storeSpecificId.Equals(GlobalData.ball500)) {
                    _ic.iconImg.sprite = bigTama;
                }
                else {
                    _ic.iconImg.sprite = litTama;
                }
            }
            else {                
            }
            // The index advances even for nodes without IAPNodeCtrl, so it stays aligned with
            // products.all.
            _i++;
        }

        loadingLabel.SetActive(false);

        waitingView.Hide();
        waitingView.gameObject.SetActive(false);


    }

    public void UpdateHistoryUI()
    {
    }

    protected void UpdateInteractable()
    {
    }

    /// <summary>
    /// Reads m_Controller, so it needs initialization to have finished.
    /// </summary>
    private void LogProductDefinitions()
    {
        var products = m_Controller.products.all;
        foreach (var product in products)
        {
            Debug.Log(string.Format("id: {0}\nstore-specific id: {1}\ntype: {2}\n", product.definition.id, product.definition.storeSpecificId, product.definition.type.ToString()));
        }
    }

    /// <summary>
    /// selectedItem is a position in products.all, the same value InitUI gave as cellIndex.
    /// </summary>
    public void buyItem(int selectedItem)
    {
        if (m_PurchaseInProgress)
        {
            return;
        }

        m_SelectedItemIndex = selectedItem;

        waitingView.gameObject.SetActive(true);
        waitingView.Show();

        if (m_SelectedItemIndex < m_Controller.products.all.Length)
        {
            Product product = m_Controller.products.all[m_SelectedItemIndex];

            if (product != null && product.availableToPurchase)
            {
                // Set before starting the purchase, so further taps and the close button are
                // blocked until ProcessPurchase or OnPurchaseFailed clears it.
                m_PurchaseInProgress = true;
                m_Controller.InitiatePurchase(product);

            }
            else
            {
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Opens a fixed web page in the system browser.
    /// </summary>
    public void popSGEE(){
        Application.OpenURL("http://www.company.example/SGEE.html");
    }

}
