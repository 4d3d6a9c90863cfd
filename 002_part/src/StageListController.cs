/*
 * Runs the horizontal stage carousel: five stage chips spaced 0.6 apart are kept as children,
 * centred on currentStageIdx, and this class is the button delegate for the chips and the arrows.
 * An arrow press sets a scroll direction and frame count, and Update slides every chip per frame.
 * When the count runs out, Update shifts the centre index, updates the arrows and recycles the
 * chip that left view. After a cleared stage, playStageClear runs the same scroll by itself and
 * ends with an unlock check.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StageListController : ButtonDelegate {
    public GameObject stageChipPre;
    public ButtonController stageLeftButton;
    public ButtonController stageRightButton;
    public StageSelectViewController stageSelectViewController;
    /// <summary>
    /// normal accepts input; scroll and playClearStageScroll animate; dialogue and playClearStage
    /// just block input.
    /// </summary>
    public enum UIType{normal, scroll, dialogue, playClearStage, playClearStageScroll}
      
    /// <summary>
    /// Frames left in the current slide.
    /// </summary>
    int scrollCount;
    /// <summary>
    /// +1 slides chips right to show the previous stage; -1 slides them left to show the next.
    /// </summary>
    int scrollDir;
    float SCROLL_SPEED = 0.05f;
    /// <summary>
    /// Stage index of the chip at x = 0; the other chips hold indices two below to two above it.
    /// </summary>
    int currentStageIdx;
      
    UIType uiStatus;
      
    public virtual void Start() {
        int stageNum = SaveLoadController.getLastPlayedStage();
        currentStageIdx = stageNum;

        // Offsets -2..2 place chips at x = -1.2 to 1.2. With last played stage 4 they get indices
        // 2 to 6, and each buttonTag matches its stageIdx.
        for(int i = -2; i < 3; i++){
            GameObject tmp = Instantiate(stageChipPre) as GameObject;
            StageChipController tmpCon = tmp.GetComponent(typeof(StageChipController)) as StageChipController;
            GameObject tmpButton = tmpCon.buttonObj;
            ButtonController tmpButtonCon = tmpButton.GetComponent(typeof(ButtonController)) as ButtonController;
            tmpButtonCon.@delegate = this;
            tmpButtonCon.buttonTag = i + stageNum;
            tmpCon.stageIdx = i + stageNum;

            float tmpX = i * 0.6f;
            Vector3 pos = tmp.transform.position;
            pos.x = tmpX;
            tmp.transform.position = pos;

            tmp.transform.parent = transform;
            tmpCon.setPic();
        }
        setScrollButtonActive();
          
        // A positive saved target stage starts the clear-and-advance sequence.
        if (SaveLoadController.getTargetStage() > 0)
            StartCoroutine(playStageClear());
    }
      
    public virtual IEnumerator playStageClear() {
        // Reset first so the next Start does not replay the sequence.
        SaveLoadController.setTargetStage(-1);
        uiStatus = UIType.playClearStage;
        stageSelectViewController.playStageClear();
        yield return new WaitForSeconds(0.8f);
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(0.2f);

        // 0.6 / 0.05 gives 12 frames of 0.05, one chip spacing; direction -1 brings the next stage
        // to the centre.
        scrollCount = (int)(0.6f / SCROLL_SPEED);
        scrollDir = -1;
        uiStatus = UIType.playClearStageScroll;
    }
      
    public virtual void setStageUnlock() {
        // Lock data is keyed by index plus STAGE_OFFSET, as in loadStage. The flag is written and
        // the chip animated only when it was false, so a stage already unlocked is left alone.
        if(!SaveLoadController.getStageLockInfo(currentStageIdx + SaveLoadController.STAGE_OFFSET)) {
            SaveLoadController.setStageLockInfo(currentStageIdx + SaveLoadController.STAGE_OFFSET);
              
            foreach(Transform child in transform){
                StageChipController tmpCon = child.GetComponent(typeof(StageChipController)) as StageChipController;
                if(tmpCon.stageIdx == currentStageIdx)
                    tmpCon.playUnlock();
            }
        }
        // Runs even when nothing was unlocked, so the view controller leaves its playClearStage
        // state.
        stageSelectViewController.endStageClear();      
    }
      
    /// <summary>
    /// uiStatus blocks the presses, but the arrow buttons stay active, so their click sound is
    /// muted instead.
    /// </summary>
    public virtual void onDisplayDialogue() {
        uiStatus = UIType.dialogue;

        ButtonController tmpCon1 = stageLeftButton.GetComponent(typeof(ButtonController)) as ButtonController;
        tmpCon1.playSound = false;

        ButtonController tmpCon2 = stageRightButton.GetComponent(typeof(ButtonController)) as ButtonController;
        tmpCon2.playSound = false;
    }
      
    public virtual void onCloseDialogue() {
        uiStatus = UIType.normal;

        ButtonController tmpCon1 = stageLeftButton.GetComponent(typeof(ButtonController)) as ButtonController;
        tmpCon1.playSound = true;

        ButtonController tmpCon2 = stageRightButton.GetComponent(typeof(ButtonController)) as ButtonController;
        tmpCon2.playSound = true;
    }
      
    public virtual void Update() {
        if(uiStatus == UIType.normal)
            return;

        // After 12 frames the centre index moves opposite to the chips: scrollDir -1 from stage 4
        // gives stage 5.
        if(uiStatus == UIType.scroll) {
            if(scrollCount > 0) {
                foreach(Transform child in transform){
                    float tmpX = child.position.x + scrollDir * SCROLL_SPEED;
                    Vector3 pos = child.position;
                    pos.x = tmpX;
                    child.position = pos;
                }
                scrollCount = scrollCount - 1;
            }else{
                uiStatus = UIType.normal;
                currentStageIdx = currentStageIdx - scrollDir;
                setScrollButtonActive();
                // Runs after the index update because replacement chips take currentStageIdx plus
                // or minus 2.
                setStageChip();
            }
        }

        if(uiStatus == UIType.playClearStageScroll) {
            if(scrollCount > 0) {
                foreach(Transform child in transform){
                    float tmpX = child.position.x + scrollDir * SCROLL_SPEED;
                    Vector3 pos = child.position;
                    pos.x = tmpX;
                    child.position = pos;
                }
                scrollCount = scrollCount - 1;
            }else{
                uiStatus = UIType.normal;
                currentStageIdx = currentStageIdx - scrollDir;
                setScrollButtonActive();
                setStageChip();
                // Only the automatic post-clear scroll ends with an unlock check for the new
                // centre stage.
                setStageUnlock();
            }
        }
    }
      
    /// <summary>
    /// Ignored unless idle, so presses during scrolling, dialogues, the clear sequence or loading
    /// have no effect.
    /// </summary>
    public override void onButtonPress(GameObject button){
        if (uiStatus == UIType.normal) {
            if(button.name == "stageLeft"){
                scrollCount = (int)(0.6f / SCROLL_SPEED);
                scrollDir = 1;
                uiStatus = UIType.scroll;
            }else if(button.name == "stageRight"){
                scrollCount = (int)(0.6f / SCROLL_SPEED);
                scrollDir = -1;
                uiStatus = UIType.scroll;
            }else if(button.name == "transparentButton"){
                ButtonController tmpButtonCon = button.GetComponent(typeof(ButtonController)) as ButtonController; 
                // Only the centred chip, whose tag equals currentStageIdx, loads its stage;
                // tapping a side chip does nothing.
                if(tmpButtonCon.buttonTag == currentStageIdx) {
                    stageSelectViewController.loadStage(currentStageIdx + SaveLoadController.STAGE_OFFSET);
                    // No more presses while the stage loads.
                    uiStatus = UIType.dialogue;
                }
            }
        }
    }
      
    public virtual void setScrollButtonActive(){
        // Arrows turn off at the list ends: with MAX_STAGE_IDX 30, left is off at index 0 and
        // right at 29.
        if(currentStageIdx <= 0)
            stageLeftButton.setButtonActive(false);
        else
            stageLeftButton.setButtonActive(true);

        if(currentStageIdx >= SaveLoadController.MAX_STAGE_IDX - 1)
            stageRightButton.setButtonActive(false);
        else
            stageRightButton.setButtonActive(true);
    }
      
    /// <summary>
    /// After a slide the chips sit at -1.8..0.6 or -0.6..1.8; the one past 1.3 either way is
    /// destroyed and replaced at the opposite edge.
    /// </summary>
    public virtual void setStageChip() {
        GameObject tmp = null;
        StageChipController tmpCon = null;
        GameObject tmpButton = null;
        ButtonController tmpButtonCon = null;

        foreach(Transform child in transform){
            // Example: scrolling from 4 to 5 leaves chip 2 at -1.8, so chip 7 is added at x = 1.2.
            // The 1.3 threshold lies between 1.2 and 1.8, which allows for float drift.
            if(child.position.x < -1.3f) {
                Destroy(child.gameObject);

                tmp = Instantiate(stageChipPre) as GameObject;
                tmpCon = tmp.GetComponent(typeof(StageChipController)) as StageChipController;
                tmpButton = tmpCon.buttonObj;
                tmpButtonCon = tmpButton.GetComponent(typeof(ButtonController)) as ButtonController;
                tmpButtonCon.@delegate = this;
                tmpButtonCon.buttonTag = currentStageIdx + 2;

                tmpCon.stageIdx = currentStageIdx + 2;

                float tmpX = 1.2f;
                Vector3 pos = tmp.transform.position;
                pos.x = tmpX;
                tmp.transform.position = pos;

                tmp.transform.parent = transform;

                tmpCon.setPic();
            }else if(child.position.x > 1.3f) {
                Destroy(child.gameObject);

                tmp = Instantiate(stageChipPre) as GameObject;
                tmpCon = tmp.GetComponent(typeof(StageChipController)) as StageChipController;
                tmpButton = tmpCon.buttonObj;
                tmpButtonCon = tmpButton.GetComponent(typeof(ButtonController)) as ButtonController;
                tmpButtonCon.@delegate = this;
                tmpButtonCon.buttonTag = currentStageIdx - 2;

                tmpCon.stageIdx = currentStageIdx - 2;

                float tmpX = -1.2f;
                Vector3 pos = tmp.transform.position;
                pos.x = tmpX;
                tmp.transform.position = pos;

                tmp.transform.parent = transform;

                tmpCon.setPic();
            }
        }
    }
}
