/*
 * Flies an item from where it spawns to a named target object, then plays the target's pop
 * animation and removes itself. Start resolves the target once. Update first waits out a per-star
 * delay and then interpolates over a fixed number of frames.
 */
using UnityEngine;

public class DropCatStar : MonoBehaviour {

    private int count = 0;
    private int delayCount = 0;

    private Vector3 from;
    private Vector3 to;

    public int totalFrameCount = 10;
    public DropItemType dropItemType;
    public int dropItemType2;
    private int delayRate = 4;
    [HideInInspector] public int starDelay;
    [HideInInspector] public string targetObjName;
    private GameObject targetObj;

    // Use this for initialization
    void Start() {
        from = this.transform.position;
        // If no object has that name, the star is destroyed instead of flown.
        targetObj = GameObject.Find(targetObjName);
        if (targetObj) {
            to = Camera.main.WorldToScreenPoint(targetObj.transform.position);
        }
        else {
            Destroy(this.gameObject);
        }
        count = 0;
        delayCount = 0;
    }

    // Update is called once per frame
    void Update() {
        // Stars are staggered by frames: with starDelay 3 and delayRate 4, the star waits 12
        // frames before it moves.
        if (delayCount < starDelay * delayRate) {
            delayCount++;
        }
        else {
            if (count < totalFrameCount) {
                count++;
                // Frame k places the star k/totalFrameCount of the way along; with the default of
                // 10, the third frame is at 0.3 and the tenth lands on the target.
                this.transform.position = Vector3.Lerp(from, to, (float) count / totalFrameCount);
            }
            else {
                if (targetObjName.Equals("Cap")) {
                    Animator targetAnimator = targetObj.GetComponent<Animator>();
                    if (targetAnimator != null) {
                        targetAnimator.Play("GotCharCapPopani");
                    }
                }
                else if (targetObjName.Equals("specialButton")) {
                    Animator targetAnimator = targetObj.GetComponent<Animator>();
                    if (targetAnimator != null) {
                        targetAnimator.Play("SpBtnPop");
                    }

                    int stage = -1;
                    string key = GlobalData.stageUnlockKeyF + stage;
                    // The key is built with stage -1, so the same entry is read every time; the
                    // found count is raised to that value unless it is already higher.
                    int allCatCount = PlayerPrefs.GetInt(key);
                    int foundCatCount = PlayerPrefs.GetInt(GlobalData.foundCatStageKey);
                    if (foundCatCount <= allCatCount) {
                        PlayerPrefs.SetInt(GlobalData.foundCatStageKey, allCatCount);
                        PlayerPrefs.Save();
                    }
                }

                Destroy(this.gameObject);
            }
        }
    }
}
