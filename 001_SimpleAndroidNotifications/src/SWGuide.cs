/*
 * Shows a one-time tutorial board when the object named nimaoSet comes near this object. The
 * object's own name selects which first-time flag in SaveLoad applies. Update rechecks the flag
 * and the distance at intervals, and showGuide asks the game UI for the board. The board's
 * callback, addFArrow, places a guide arrow and then clears and saves the flag so the guide does
 * not come back.
 */
using UnityEngine;
using System;

public class SWGuide : MonoBehaviour {
    bool checkGuide;
    string currentGuideKey;
    int checkCount = 0;
    GameObject nimaoSet;
    // Use this for initialization
    void Start() {
        checkGuide = needGuide();
        if (checkGuide) {
            nimaoSet = GameObject.Find("nimaoSet");
        }
    }

    /// <summary>
    /// Returns true only when the name matches a known guide object whose flag is still set, and
    /// records that flag's key as a side effect.
    /// </summary>
    private bool needGuide() {
        if (gameObject.name.Equals("touchPoint")) {
            if (SaveLoad.Instance.FirstRuleCloud) {
                currentGuideKey = "FirstRuleCloud";
                return true;
            }
        }
        else if (gameObject.name.Equals("pushButton")) {
            if (SaveLoad.Instance.FirstRuleStoneSw) {
                currentGuideKey = "FirstRuleStoneSw";
                return true;
            }
        }
        else if (gameObject.name.Contains("ButtonOff")) {
            if (SaveLoad.Instance.FirstRuleRedBlueSw) {
                currentGuideKey = "FirstRuleRedBlueSw";
                return true;
            }
        }
        else if (gameObject.name.Equals("takeFly")) {
            if (SaveLoad.Instance.FirstRuleTakeFly) {
                currentGuideKey = "FirstRuleTakeFly";
                return true;
            }
        }
        else if (gameObject.name.Equals("flyBoard")) {
            if (SaveLoad.Instance.FirstRuleEleFly) {
                currentGuideKey = "FirstRuleEleFly";
                return true;
            }
        }
        return false;
    }

    // Update is called once per frame
    void Update() {
        if (checkGuide) {
            // Checks run every targetFrameRate / 2 frames, so at 60 fps they run every 30 frames;
            // with a negative target frame rate they run every frame.
            if (checkCount < Application.targetFrameRate / 2f) {
                checkCount++;
            }
            else {
                // Reading the flag again stops the checks for good once it has been cleared
                // elsewhere.
                checkGuide = needGuide();
                if (checkGuide) {
                    if (nimaoSet != null) {
                        var distance = Vector3.Distance(transform.position, nimaoSet.transform.localPosition);
                        // Within 2.4 squares, checking stops before the board is requested, so it
                        // is asked for only once even if no UI is found.
                        if (distance <= GlobalData.SQUARE_SIZE * 2.4f) {
                            checkGuide = false;
                            showGuide();
                        }
                    }

                    checkCount = 0;
                }
            }
        }
    }

    void showGuide() {
        GameObject mainUI = GameObject.Find("mainUI");
        if (mainUI) {
            MainGameUI gameUI = mainUI.GetComponent<MainGameUI>();
            if (gameUI) {
                gameUI.popGuideBoard(currentGuideKey, new Action(addFArrow));
            }
        }
    }

    private void addFArrow() {
        //创建物体
        GameObject fArrowObj = (GameObject) Resources.Load("prefab/ucModels/guideArrow", typeof(GameObject));
        GameObject frArrow = GameObject.Instantiate(fArrowObj, Vector3.zero, Quaternion.identity);
        //设置父节点
        frArrow.name = fArrowObj.name;
        frArrow.transform.parent = gameObject.transform;
        if (gameObject.name.Equals("pushButton")) {
            frArrow.transform.position = gameObject.transform.position - Vector3.up / 2f;
            SaveLoad.Instance.FirstRuleStoneSw = false;
        }
        else if (gameObject.name.Contains("ButtonOff")) {
            frArrow.transform.position = gameObject.transform.position;
            SaveLoad.Instance.FirstRuleRedBlueSw = false;
        }
        else if (gameObject.name.Contains("touchPoint")) {
            frArrow.transform.position = gameObject.transform.position;
            SaveLoad.Instance.FirstRuleCloud = false;
        }
        else if (gameObject.name.Contains("takeFly")) {
            frArrow.transform.position = gameObject.transform.position + Vector3.up * GlobalData.SQUARE_SIZE / 2f;
            SaveLoad.Instance.FirstRuleTakeFly = false;
        }
        else if (gameObject.name.Contains("flyBoard")) {
            frArrow.transform.position = gameObject.transform.position + Vector3.up * GlobalData.SQUARE_SIZE / 2f;
            SaveLoad.Instance.FirstRuleEleFly = false;
        }
        SaveLoad.Instance.save();
    }
}
