/*
 * Runs the cat selection scene. On wake it reveals the scene from behind a loading overlay, builds
 * one tappable cube for each unlocked cat listed in the Resources JSON, and puts the heart object
 * above the saved cat. Update reads touch on mobile or the mouse elsewhere, ray-casts taps onto
 * "Box" objects, and steps frame-counted camera tweens: the opening pull-back, the zoom-in to a
 * tapped cat, the zoom-out back and a rocket follow shot. Every tween shares the one count field,
 * so each starter resets it to zero before it sets its flag. Ending the zoom-in opens the info
 * panel, whose buttons call closeCatInfo, chooseCat, startToFly and closeCharSelection.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using SimpleJSON;

public class CharSelectionCtrl : MonoBehaviour {

    /// <summary>
    /// Parent of the instantiated cat cubes; touchedCat and closeCatInfo find this parent again by
    /// the name "catsRoot" rather than through this field.
    /// </summary>
    [SerializeField] private GameObject catsRoot;
    [SerializeField] private GameObject catCubePre;
    [SerializeField] private GameObject heart;
    [SerializeField] private GameObject beeLoadingViewPre;
    [SerializeField] private GameObject closeBtn;
    [SerializeField] private GameObject infoPanel;
    [SerializeField] private Text catTitleText;
    [SerializeField] private Text catInfoText;

    [SerializeField] private GameObject mainCanvas;
    [SerializeField] private GameObject cameraRoot;

    private GameObject mainCamera;
    /// <summary>
    /// True from a cat tap until the zoom-out ends; while it is true, Update reads no input, so a
    /// second tap cannot restart a zoom partway through.
    /// </summary>
    private bool isShowCat = false;
    private bool startZoomCamera = false; //是否从游戏开始进入镜头拉近
    private bool zoomInCamera = false; //是否镜头拉近至指定物体
    private bool zoomOutCamera = false; // 是否镜头拉远回 - 包含改变镜头父物体位置
    private bool rocketZoomOutCamera = false; // 飞船发射时镜头跟随拉远
    /// <summary>
    /// cameraFrom and cameraTo are camera local positions under cameraRoot, set in Start to
    /// (0,0,70) for the overview and (0,0,10) for the close-up.
    /// </summary>
    private Vector3 cameraFrom;
    private Vector3 cameraTo;
    private Vector3 rocketCameraTo;
    private Vector3 cameraStartPoint; //起始摄像机位置
    /// <summary>
    /// World positions the camera root moves between; each tween starter stores the root's current
    /// position as the From value.
    /// </summary>
    private Vector3 camRootMoveFrom;
    private Vector3 camRootMoveTo;
    private Quaternion camRootRotationFrom;
    private Quaternion camRootRotationTo;
    /// <summary>
    /// One frame counter for all tweens; progress is count over that tween's total, e.g. 10 of 20
    /// frames gives 0.5.
    /// </summary>
    private int count;
    private int startTotalFrameCount = 60; // 总帧数
    /// <summary>
    /// Frame count for both zoom-in and zoom-out; steps happen once per Update, so 20 frames last a
    /// third of a second at 60 fps.
    /// </summary>
    public int totalFrameCount = 20; // 总帧数
    private int rocketTotalFrameCount = 160; // 总帧数
    /// <summary>
    /// Cube picked by the last tap; closeCatInfo sets it to null, after which chooseCat returns at
    /// once.
    /// </summary>
    private GameObject currentHitCat;

    [SerializeField] private GameObject messagePanelPre; //messageViewPanel

    [SerializeField] private MeshRenderer groundV2Mr; // 背景，淡出用
    /// <summary>
    /// Taken from Renderer.material, so alpha changes act on this renderer's own material instance.
    /// </summary>
    private Material v2Mat; //可选层透明度
    [SerializeField] private MeshRenderer groundV3Mr; // 背景，淡入用
    private Material v3Mat; //v3材质
    private bool willFadeV2; // 背景V2材质淡出开始
    private bool willFadeV3; // 背景V3材质淡入开始
    [SerializeField] private GameObject shadowPlane1;

    /// <summary>
    /// Shows the first-visit message once; the flag is cleared and saved right away so later visits
    /// skip it.
    /// </summary>
    private void checkFirstRun(){
        if(SaveLoad.Instance.FirstCatHome){
            GameObject cv = Instantiate(messagePanelPre);
            cv.transform.SetParent (mainCanvas.transform,false);
            MessagePanelCtrl mpc = cv.GetComponent<MessagePanelCtrl>();
            if (mpc != null)
            {
                mpc.setMsgThenPopPanel(LTLocalization.GetText("FirstCatHomeMsg"),LTLocalization.GetText("FirstCatHomeTitle"));
            }

            SaveLoad.Instance.FirstCatHome = false;
            SaveLoad.Instance.save();
        }
    }

    // Use this for initialization
    void Awake () {

        // Both ground materials start fully opaque, which is the value the zoom fades count down
        // from.
        v2Mat = groundV2Mr.material;
        Color tCol;
        tCol = v2Mat.color;
        tCol.a = 1.0f;
        v2Mat.color = tCol;
        willFadeV2 = false;

        v3Mat = groundV3Mr.material;
        tCol = v3Mat.color;
        tCol.a = 1.0f;
        v3Mat.color = tCol;
        willFadeV3 = false;

        // 遮罩
        GameObject slc = Instantiate(beeLoadingViewPre);
        // The overlay is created fully covering the scene and then plays its hide animation, so
        // the scene is revealed from a covered state.
        slc.transform.SetParent (mainCanvas.transform,false);
        CanvasGroup loadingGroup=slc.GetComponent<CanvasGroup>();
        if (loadingGroup != null)
        {
            loadingGroup.alpha = 1.0f;
        }
        SampleLoadingViewCtrl lsMC = slc.GetComponent<SampleLoadingViewCtrl>();
        if (lsMC)
        {
            lsMC.playAnimation("hideSampleLoadingPanel");
        }

        // Model name of the saved cat, or GlobalData.defCat when nothing has been saved.
        string myCatName = PlayerPrefs.GetString (GlobalData.myCatNameKey,GlobalData.defCat); // 已选择猫咪

        // 读CatInfo.json
        // 总有一只默认猫
        // { "name":"奔奔", "info":"我是奔奔，羊市最慢的猫", "model":"BenAni", "px": 0, "py": 0.05, "pz": 3.6, "lastPre": false  },
        TextAsset jsonTA = Resources.Load("Data/CatInfo") as TextAsset;

        if(jsonTA != null){
            JSONNode catArray = JSONNode.Parse(jsonTA.text);

            if(catArray != null && catArray.Count > 0){
                for (int i = 0; i < catArray.Count; i++) {

                    JSONNode catDic = catArray[i];

                    //get json data
                    string trueModelName = (string)catDic["model"];
                    // A cat is shown when the int stored under its model name plus "jump" is above
                    // 0, or when it is the default cat, so the default cat appears whenever it is
                    // listed.
                    string unlockKey = trueModelName + "jump";
                    int isUnlocked = PlayerPrefs.GetInt(unlockKey);
                    if(isUnlocked > 0 || trueModelName.Equals(GlobalData.defCat)){
                        GameObject sc;
                        sc = Instantiate (catCubePre) as GameObject;
                        CatCubeCtrl catCC = sc.GetComponent<CatCubeCtrl>();
                        if(catCC != null){
                            catCC.catName = (string)catDic["name"];
                            catCC.catInfo = (string)catDic["info"];
                            catCC.catModel = (string)catDic["model"];
                            catCC.catPY = catDic["py"].AsFloat;
                        }
                        // The position is set before SetParent with worldPositionStays false, so
                        // the JSON px, py and pz become local coordinates under catsRoot.
                        sc.transform.localPosition = new Vector3(catDic["px"].AsFloat,catDic["py"].AsFloat,catDic["pz"].AsFloat);

                        sc.transform.SetParent (catsRoot.transform,false);

                        // Parents the heart to the saved cat's cube and places it 1.2 units above
                        // the cube's world position, which already includes the catsRoot offset.
                        if(myCatName.Equals((string)catDic["model"])){
                            heart.transform.parent = sc.transform;
                            heart.transform.position = new Vector3(sc.transform.position.x,sc.transform.position.y+1.2f,sc.transform.position.z);
                        }

                    }

                }
            }
        }

        preLoad();

    }

    // lander preload特效
    private void preLoad(){
        // Loads the rocket flame once, makes it a child of this controller and places it at local
        // height 100 with emission switched on.
        GameObject jetPre = (GameObject)Resources.Load ("Particles/RocketFlame", typeof(GameObject));
        GameObject newJet = Instantiate (jetPre, Vector3.zero, Quaternion.identity);
        newJet.transform.parent = this.transform;
        newJet.transform.localPosition = new Vector3 (0, 100, 0);
        newJet.GetComponent<ParticleEmitter> ().emit = true;
    }


    // Use this for initialization
    void Start () {
        // Clears every zoom flag and starts the 60-frame opening move from the camera's scene
        // position to (0,0,70).
        infoPanel.SetActive(false);
        zoomInCamera = false;
        zoomOutCamera = false;
        rocketZoomOutCamera = false;
        mainCamera = Camera.main.gameObject;

        cameraStartPoint = mainCamera.transform.localPosition;

        cameraFrom = new Vector3(0,0,70);
        cameraTo = new Vector3(0,0,10);
        rocketCameraTo = new Vector3(0,0,20);
        camRootRotationFrom = cameraRoot.transform.localRotation;
        // Rotation the camera root turns to during the close-up; its starting rotation is stored
        // so the zoom-out can return to it.
        camRootRotationTo = Quaternion.Euler(334,0,1.4f);

        count = 0;
        startZoomCamera = true;

        checkFirstRun();

    }

    // Update is called once per frame
    void Update () {
        // Input is read only while no cat is being shown.
        if(!isShowCat){
        if (Application.platform == RuntimePlatform.Android 
            || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // 走android触摸逻辑
            if(Input.touchCount > 0){
                for (int i = 0; i < Input.touches.Length; i++)
                {
                    Touch t = Input.touches[i];
                    int touchFingerId = t.fingerId;
                    // Touches over UI elements are skipped, so pressing a panel button does not
                    // also pick a cat behind it.
                    if (!EventSystem.current.IsPointerOverGameObject(touchFingerId))
                    {
                        if(t.phase == TouchPhase.Began)
                        {
                            //begin
                            OnTouchBegan(t.position);
                        }//has end
                        else if (t.phase == TouchPhase.Ended)
                        {
                            //end
                            OnTouchEnd(t.position);
                        }
                    }
                }
            }


        } else
        {
            // Mouse path for any platform other than Android and iPhone; a press counts as a touch
            // start and a release as a touch end.
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                if(Input.GetMouseButtonDown(0))
                {
                    //begin
                    OnTouchBegan(Input.mousePosition);

                }
                else if (Input.GetMouseButtonUp(0) )
                {
                    //end
                    OnTouchEnd(Input.mousePosition);
                }
            }
        }
        }



        // Zoom-in: the camera moves from z 70 to z 10 while the root moves and turns toward the
        // cat; at count 10 of 20 the camera sits at z 40.
        if(zoomInCamera){
            if(count < totalFrameCount){
                count++;
                mainCamera.transform.localPosition = Vector3.Lerp(cameraFrom, cameraTo, (float)count / totalFrameCount);
                cameraRoot.transform.position = Vector3.Lerp(camRootMoveFrom, camRootMoveTo, (float)count / totalFrameCount);
                cameraRoot.transform.rotation = Quaternion.Lerp(camRootRotationFrom, camRootRotationTo, (float)count / totalFrameCount);
                // V2 loses 0.1 alpha per frame and is clamped at 0, so it is gone after 10 of the
                // 20 frames.
                if(willFadeV2){
                    Color tCol = v2Mat.color;
                    tCol.a -= 0.1f;
                    if(tCol.a <0){
                        tCol.a = 0.0f;
                    }
                    v2Mat.color = tCol;
                }
                if(willFadeV3){
                    // V3 also loses 0.1 per frame but stops at 0.3, which it reaches after 7
                    // frames.
                    v3Mat = groundV3Mr.material;
                    Color tCol = v3Mat.color;
                    tCol.a -= 0.1f;
                    if(tCol.a <0.3f){
                        tCol.a = 0.3f;
                    }
                    v3Mat.color = tCol;
                }
            }
            else{
                // The flag is cleared before showCatInfo so the info panel opens only once.
                zoomInCamera = false;
                showCatInfo();
            }
        }
        // Zoom-out runs the zoom-in in reverse, moving the root from where it stands back to the
        // origin; both alphas gain 0.1 per frame and reach 1 again after 10 frames from 0.
        if(zoomOutCamera){
            if(count < totalFrameCount){
                count++;
                mainCamera.transform.localPosition = Vector3.Lerp(cameraTo, cameraFrom, (float)count / totalFrameCount);
                cameraRoot.transform.position = Vector3.Lerp(camRootMoveFrom, camRootMoveTo, (float)count / totalFrameCount);
                cameraRoot.transform.rotation = Quaternion.Lerp(camRootRotationTo, camRootRotationFrom, (float)count / totalFrameCount);
                Color tCol = v2Mat.color;
                tCol.a += 0.1f;
                if(tCol.a > 1.0f){
                    tCol.a = 1.0f;
                }
                v2Mat.color = tCol;
                v3Mat = groundV3Mr.material;
                Color tCol3 = v3Mat.color;
                tCol3.a += 0.1f;
                if(tCol3.a > 1.0f){
                    tCol3.a = 1.0f;
                }
                v3Mat.color = tCol3;
            }
            else{
                // Input comes back only here, when isShowCat is cleared at the end of the
                // zoom-out.
                willFadeV2 = false;
                willFadeV3 = false;
                zoomOutCamera = false;
                isShowCat = false;
            }
        }

        // Rocket follow: over 160 frames the camera moves from z 10 to z 20 and the root rises the
        // 2 units set in startToFly.
        if(rocketZoomOutCamera){
            if(count < rocketTotalFrameCount){
                count++;
                mainCamera.transform.localPosition = Vector3.Lerp(cameraTo, rocketCameraTo, (float)count / rocketTotalFrameCount);
                cameraRoot.transform.position = Vector3.Lerp(camRootMoveFrom, camRootMoveTo, (float)count / rocketTotalFrameCount);
            }
            else{
                rocketZoomOutCamera = false;
            }
        }

        // Opening pull-back; OnTouchBegan returns while it runs, so a tap cannot reset the shared
        // count partway through.
        if(startZoomCamera){
            if(count < startTotalFrameCount){
                count++;
                mainCamera.transform.localPosition = Vector3.Lerp(cameraStartPoint, cameraFrom, (float)count / startTotalFrameCount);
            }
            else{
                startZoomCamera = false;
            }
        }
    }

    private void OnTouchBegan(Vector2 screenPos){
        // Taps are ignored until the opening camera move has finished.
        if(startZoomCamera){
            return;
        }
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hit = new RaycastHit();
        if(Physics.Raycast (ray, out hit)){

            GameObject tempHit = hit.collider.gameObject;

            // Only "Box" colliders count; the root target sits 0.5 above the cat and 1.5 further
            // along z. CancelInvoke stops a pending panel hide left by closeCatInfo so it cannot
            // switch off the panel that is about to reopen.
            if(tempHit.tag == "Box"){
                currentHitCat = tempHit;
                CancelInvoke("disactiveInfoPanel");
                camRootMoveFrom = cameraRoot.transform.position;
                camRootMoveTo = tempHit.transform.position + new Vector3(0,0.5f,1.5f);
                count = 0;
                zoomInCamera = true;
                isShowCat = true;
                touchedCat();
            }
        }

    }

    /// <summary>
    /// Called on each release by both input paths; it takes no action.
    /// </summary>
    private void OnTouchEnd(Vector2 screenPos){

    }

    /// <summary>
    /// 猫咪动作统一：点到自己时播放跳跃动画，点到其它猫时纠正动作状态
    /// </summary>
    private void touchedCat(){
        // Stops every cat under catsRoot. The tapped cat turns to zero rotation and jumps; for
        // KjiAni and SbaAni only V3 fades while V2 stays opaque, and for all other cats both
        // backgrounds fade.
        GameObject sc = GameObject.Find("catsRoot");
        foreach(Transform t in sc.transform){
            if(t.tag.Equals("Box")){
                CatCubeCtrl catCC = t.gameObject.GetComponent<CatCubeCtrl>();
                catCC.stopCat();
                if(currentHitCat == t.gameObject){
                    catCC.rotationTarget = Quaternion.Euler(0,0,0);
                    catCC.touchJump();
                    if(catCC.catModel == "KjiAni" || catCC.catModel == "SbaAni"){
                        willFadeV2 = false;
                        willFadeV3 = true;
                    }else{
                        willFadeV2 = true;
                        willFadeV3 = true;
                    }
                }
            }
        }

    }

    /// <summary>
    /// 猫咪介绍信息式子：包括猫咪名称、昵称和介绍
    /// </summary>
    private void  showCatInfo(){
        // Fills the panel text from the tapped cube, shows the panel, plays its show animation and
        // hides the back button.
        CatCubeCtrl catCC = currentHitCat.GetComponent<CatCubeCtrl>();
        if(catCC != null){
            catTitleText.text = catCC.catName;
            catInfoText.text = catCC.catInfo;
        }
        infoPanel.SetActive(true);
        Animator testAni;
        testAni = infoPanel.GetComponent<Animator>();
        if (testAni != null)
        {
            testAni.Play("ShowCatInfoBoard");
        }
        testAni = closeBtn.GetComponent<Animator>();
        if (testAni != null)
        {
            testAni.Play("HideCatSelBackBtn");
        }
        // The panel sound plays only when an AudioSource exists and the saved sound setting is on.
        if (infoPanel.GetComponent<AudioSource>())
        {
            bool isSoundOpen = SaveLoad.Instance.SoundSetting;
            if (isSoundOpen)
            {
                infoPanel.GetComponent<AudioSource>().Play();
            }
        }
    }

    /// <summary>
    /// 镜头移回
    /// </summary>
    public void closeCatInfo(){
        // Clears the selection, starts the zoom-out back to the origin and swaps the panel and
        // button animations. It switches the panel off after a delay and lets every cat move
        // again.
        currentHitCat = null;
        camRootMoveFrom = cameraRoot.transform.position;
        camRootMoveTo = new Vector3(0,0,0);
        count = 0;
        zoomOutCamera = true;
        Animator testAni;
        testAni = infoPanel.GetComponent<Animator>();
        if (testAni != null)
        {
            testAni.Play("HideCatInfoBoard");
        }
        testAni = closeBtn.GetComponent<Animator>();
        if (testAni != null)
        {
            testAni.Play("ShowCatSelBackBtn");
        }
        // The 2 second delay leaves time for the hide animation; a new tap in OnTouchBegan cancels
        // it.
        Invoke("disactiveInfoPanel",2);
        GameObject sc = GameObject.Find("catsRoot");
        foreach(Transform t in sc.transform){
            if(t.tag.Equals("Box")){
                CatCubeCtrl catCC = t.gameObject.GetComponent<CatCubeCtrl>();
                catCC.canMove = true;
            }
        }
    }

    private void disactiveInfoPanel(){
        infoPanel.SetActive(false);
    }

    /// <summary>
    /// 选择通讯猫咪
    /// </summary>
    public void chooseCat(){
        // Ignored when no cat is selected, for example after closeCatInfo.
        if(currentHitCat == null){
            return;
        }

        // 记录选择猫咪
        CatCubeCtrl catCC = currentHitCat.GetComponent<CatCubeCtrl>();
        if(catCC != null){
            string catMN = catCC.catModel;
            // Stores the rocketCat flag and the chosen model name, then saves them at once before
            // the cube reacts.
            PlayerPrefs.SetInt ("rocketCat",1);
            PlayerPrefs.SetString (GlobalData.myCatNameKey,catMN);
            PlayerPrefs.Save ();
            catCC.choosedMe();

            shadowPlane1.SetActive(false);
        }
        Animator testAni;
        testAni = infoPanel.GetComponent<Animator>();
        if (testAni != null)
        {
            testAni.Play("HideCatInfoBoard");
        }else{
            infoPanel.SetActive(false);
        }
    }

    /// <summary>
    /// lander起飞 镜头跟随 
    /// </summary>
    public void startToFly(){
        // Starts the rocket follow shot, with the camera root rising 2 units from where it is now.
        camRootMoveFrom = cameraRoot.transform.position;
        camRootMoveTo = cameraRoot.transform.position + Vector3.up * 2; 
        count = 0;
        rocketZoomOutCamera = true; 
    }

    /// <summary>
    /// Creates a new overlay at alpha 0 and sets its target scene to NiaStageLandMap before its
    /// animation plays; isSlow chooses the slower of the two animations.
    /// </summary>
    public void closeCharSelection(bool isSlow){
        // 遮罩
        GameObject slc = Instantiate(beeLoadingViewPre);
        slc.transform.SetParent (mainCanvas.transform,false);
        CanvasGroup loadingGroup=slc.GetComponent<CanvasGroup>();
        if (loadingGroup != null)
        {
            loadingGroup.alpha = 0.0f;
        }
        SampleLoadingViewCtrl lsMC = slc.GetComponent<SampleLoadingViewCtrl>();
        if (lsMC)  //加载面板
        {
            lsMC.sceneName = "NiaStageLandMap";
            if(isSlow){
                lsMC.playAnimation("sampleLoadingPanelSlow");
            }else{
                lsMC.playAnimation("sampleLoadingPanel2");
            }
        }
    }

}
