/*
 * Shows a pop-up when a new cat finds a stage. popNewCat fills the icon, background colour and
 * title from the JSON entry and starts the pop animation one second later. After popCompleted, the
 * panel waits one more second and plays its dismiss animation. dismissCompleted tells
 * NianBoStageMainCtrl it is done and destroys the panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleJSON;

//找到新猫界面控制

public class FoundCatPanel : MonoBehaviour {
    [SerializeField] private Image boardImage;
    [SerializeField] private Image iconImage;
    [SerializeField]private Text titleLabel;


	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void popNewCat(JSONNode spInfo){

        string catChName = (string)spInfo["name"];
        string catIcon = (string)spInfo["icon"];
        string iconPath = "UI/Buttons/"+catIcon;
        Sprite icSp = Resources.Load<Sprite>(iconPath);
        if(icSp != null){
            iconImage.sprite = icSp;
        }
        //设置背景
        float br = spInfo["BgR"].AsFloat / 255.0f;
        float bg = spInfo["BgG"].AsFloat / 255.0f;
        float bb = spInfo["BgB"].AsFloat / 255.0f;
        if(br <0.01f && bg < 0.01f && bb < 0.01f){
            br = 1.0f;
            bg = 1.0f;
            bb = 1.0f;
        }
        boardImage.color = new Color(br,bg,bb,1.0f);

        titleLabel.text = "「" + catChName + "」发现关卡！";
        // The pop animation starts one second after the content is filled in.
        Invoke("doPopUp",1.0f);
    }

    private void doPopUp(){
        Animator testAni;
        testAni = this.GetComponent<Animator>();
        if (testAni != null)
        {
            testAni.Play("PopFoundCatLand");
        }
    }

    //动画回调
    private void popCompleted(){
        // Called when the pop animation ends, as the comment above says; the dismiss starts one
        // second later.
        Invoke("dismissPanel",1f);
    }

    private void dismissPanel(){
        Animator testAni;
        testAni = this.GetComponent<Animator>();
        if (testAni != null)
        {
            testAni.Play("DismissFoundCatPanel");
        }else{
            // Without an Animator the dismiss animation is skipped and completion runs right away.
            dismissCompleted();
        }
    }

    private void dismissCompleted(){
        // Tells NianBoStageMainCtrl, if present in the scene, that the new stage has been shown,
        // then destroys this panel whether or not it was found.
        GameObject stageMainObj = GameObject.Find("NianBoStageMainCtrl");
        if(stageMainObj != null){
            NianBoStageMainCtrl stageMainCtrl = stageMainObj.GetComponent<NianBoStageMainCtrl>();
            stageMainCtrl.completedfoundNewLand();
        }
        Destroy(this.gameObject);
    }
}
