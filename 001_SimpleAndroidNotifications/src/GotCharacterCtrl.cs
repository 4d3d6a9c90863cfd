/*
 * Plays the reveal of a newly gained cat. Awake creates a shared background canvas drawn by the
 * main camera, and Start halves the time scale and hides this canvas. The caller must set
 * showCharName before calling showCanvas, which loads the cat model with smoke and colour effects
 * and plays the fade-in. Animation callbacks then restore normal time, tell NianBoStageMainCtrl
 * about the cat and finally remove the background and this object.
 */
using UnityEngine;

//获得猫咪后出现的Canvas层和它的子物体 - 如烟雾粒子

public class GotCharacterCtrl : MonoBehaviour {
    [SerializeField] private GameObject CFXM_SmokePuffsAltPre;
    [SerializeField] private GameObject colorClipPre;
    [SerializeField] private GameObject catRoot;

    [HideInInspector] public string showCharName;

    /// <summary>
    /// Background created in Awake and kept here so dismissSelf can animate it out or destroy it.
    /// </summary>
    private GameObject cBG; //集体背景 - 需逐渐淡出

    void Awake(){
        GameObject bgPre = (GameObject)Resources.Load ("prefab/UI/GetCharBGCanvas", typeof(GameObject));
        cBG = Instantiate (bgPre, Vector3.zero, Quaternion.identity);
        Canvas cv = cBG.GetComponent<Canvas> ();
        cv.worldCamera = Camera.main;
    }

    // Use this for initialization
    void Start () {
        //动画放慢 1 -> 0.5
        Time.timeScale = 0.5f;
        CanvasGroup cGroup = this.gameObject.GetComponent<CanvasGroup>();
        if(cGroup){
            cGroup.alpha = 0;
        }
    }
	
	// Update is called once per frame
	void Update () {

    }

    //instantiate the cat model
    /// <summary>
    /// 加载猫咪模型并播放动画
    /// </summary>
    public void showCanvas(){
        // The prefab is loaded from prefab/ucModels/ plus showCharName, so showCharName must hold
        // a model prefab name before this call.
        string modelNameStr = "prefab/ucModels/"+showCharName;

        GameObject catModelPre = (GameObject) Resources.Load(modelNameStr,typeof(GameObject));
        GameObject catBody = Instantiate(catModelPre, Vector3.zero,Quaternion.identity);
        catBody.transform.parent = catRoot.transform;
        catBody.transform.localPosition = Vector3.zero;
        // The model is placed at catRoot's origin, turned 270 degrees around y.
        catBody.transform.localRotation = Quaternion.Euler(0,270,0);

        //烟雾粒子
        if(CFXM_SmokePuffsAltPre != null){
            GameObject smokeObj = Instantiate(CFXM_SmokePuffsAltPre);
            smokeObj.transform.SetParent(catRoot.transform,false);
        }

        //集体出现粒子效果
        if(colorClipPre != null){
            GameObject colorClipObj = Instantiate(colorClipPre);
            colorClipObj.transform.SetParent(this.transform,false);
        }

        //动画 - 渐入
        Animator testAni;
        testAni = this.gameObject.GetComponent<Animator>();
        if (testAni != null)
        {
            testAni.Play("GotCatCanvasAni2");
        }else{
            Debug.Log("ani is null");
        }
    }

    #region anim call back
    /// <summary>
    /// 猫咪创建好云烟 话出现后 2.9s
    /// </summary>
    public void showCloud(){
        //暂缓时间恢复
        Time.timeScale = 1.0f;
    }
        

    /// <summary>
    /// 跳跃结束 - 1秒后开始消失
    /// </summary>
    public void jumpCompleted(){
        //暂时等的时间
        Invoke("willDismissSelf",1f);

        // NianBoStageMainCtrl is told right away, while this canvas waits one second before
        // fading.
        GameObject stageMainObj = GameObject.Find("NianBoStageMainCtrl");
        if(stageMainObj != null){
            NianBoStageMainCtrl stageMainCtrl = stageMainObj.GetComponent<NianBoStageMainCtrl>();
            stageMainCtrl.upShowCat();
        }

    }

    private void willDismissSelf(){
        Animator testAni;
        testAni = this.gameObject.GetComponent<Animator>();
        if (testAni != null)
        {
            //渐渐变淡
            testAni.Play("willDismissGotCatRoot");
        }else{
            Debug.Log("ani is null");
            // Without an Animator there is no fade, so the object is dismissed directly.
            dismissSelf();
        }
    }


    /// <summary>
    /// 消失 - 清除背景 - 通知主控制
    /// </summary>
    public void dismissSelf(){
        Animator testAni;
        testAni = cBG.GetComponent<Animator>();
        if (testAni != null)
        {
            testAni.Play("GetCharDismissAni");

            //上面的出移走会结束销毁
        }else{
            Destroy(cBG);
        }

        GameObject stageMainObj = GameObject.Find("NianBoStageMainCtrl");
        if(stageMainObj != null){
            NianBoStageMainCtrl stageMainCtrl = stageMainObj.GetComponent<NianBoStageMainCtrl>();
            // Passes the cat's screen position to NianBoStageMainCtrl, read before catRoot is
            // switched off.
            Vector2 posV =  Camera.main.WorldToScreenPoint(catRoot.transform.position);
            stageMainCtrl.showCharacterCompleted(posV);
        }

        catRoot.SetActive(false);
        // The canvas is destroyed 2 s later, leaving time for the background's dismiss animation.
        Destroy(this.gameObject, 2f);
    }
    #endregion
}
