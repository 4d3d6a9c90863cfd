/*
 * Static wrapper over PlayerPrefs for all saved game state. It covers sound and music switches, a
 * device id, best times per stage, unlock progress kept as bit sets, item and control settings,
 * and fixed per-stage tables. Methods taking a stageIdx expect a scene build index and subtract
 * STAGE_OFFSET, so scene 2 maps to stage 0 in keys, bits and tables. Setters change PlayerPrefs
 * only in memory. Apart from the device id, nothing reaches disk until save is called.
 */
using UnityEngine;
using System.Collections;
using System.Text;

[System.Serializable]
public class SaveLoadController : MonoBehaviour
{
    public SaveLoadController() {
    }

    /// <summary>
    /// Indexed by the int value of a DropItemType in getDropItemNameByDropItemType.
    /// </summary>
    private static string[] dropItemName = new string[7]{
        "",
        "dropItem_keyParts",
        "dropItem_star",
        "dropItem_gift",
        "dropItem_energy",
        "dropItem_water",
        "dropItem_item_parts"
    };
    /// <summary>
    /// One entry per stage, read by getKeyPartsNumberByStageIdx after the offset is subtracted.
    /// </summary>
    private static int[] keyPartsNumberInStage = new int[15]{
        3,4,10,1,1,9,1,1,12,1,1,1,1,15,1
    };
    /// <summary>
    /// One cost per item index 0 to 14, read by getItemCost with no offset.
    /// </summary>
    private static int[] itemCost = new int[15]{
        2,4,6,2,4,6,2,4,6,2,4,6,2,4,6
    };
    /// <summary>
    /// For each stage, the diamond indexes it holds; each index is a bit position handled by
    /// isDiamondLocked and unlockDiamond. The arrays differ in length, so per-stage totals differ:
    /// stage 0 holds 2 and stage 14 holds 11.
    /// </summary>
    private static int[][] diamondInStage = new int[][]{
        new int[2]{
            0,1
        }
        ,new int[3]{
            2,3,4
        }
        ,new int[3]{
            5,6,7
        }
        ,new int[3]{
            9,10,11
        }
        ,new int[4]{
            12,13,14,15
        }
        ,new int[3]{
            16,17,18
        }
        ,new int[3]{
            19,20,21
        }
        ,new int[3]{
            22,23,8
        }
        ,new int[3]{
            24,25,26
        }
        ,new int[4]{
            27,28,29,30
        }
        ,new int[5]{
            31,33,34,35,36
        }
        ,new int[4]{
            37,38,39,40
        }
        ,new int[4]{
            41,42,43,44
        }
        ,new int[5]{
            45,46,47,48,50
        }
        ,new int[11]{
            49,51,52,53,54,55,56,57,58,59,32
        }
    };
    /// <summary>
    /// Scene build index of stage 0; every stageIdx-based key or lookup subtracts it.
    /// </summary>
    [System.NonSerialized()]
    [HideInInspector()]
    public static int STAGE_OFFSET = 2;
    /// <summary>
    /// Number of stages, so the upload loops cover playedTime_0 to playedTime_14.
    /// </summary>
    [System.NonSerialized()]
    [HideInInspector()]
    public static int MAX_STAGE_IDX = 15;
    [System.NonSerialized()]
    [HideInInspector()]
    public static int MAX_ITEM_IDX = 15;
    [System.NonSerialized()]
    [HideInInspector()]
    public static int MAX_PANE_IDX = 5;
    /// <summary>
    /// Endpoint the static sendToWeb posts to.
    /// </summary>
    private static string played_time_url = "http://ranking.example/game/jellyRank.php";
    
    public virtual void Start() {
    }
    
    public static bool getSoundSetting(){
        string preSoundKey = "soundOff";
        // Stored inverted as "soundOff", so a missing key, which reads as 0, means sound is on.
        int isOn = PlayerPrefs.GetInt(preSoundKey) == 0 ? 1 : 0;
        return (isOn > 0 ? true : false);
    }
    
    public static void setSoundSetting(bool active){
        string preSoundKey = "soundOff";
        if(active){
            PlayerPrefs.SetInt(preSoundKey , 0);
        }
        else{
            PlayerPrefs.SetInt(preSoundKey , 1);
        }
    }
    
    public static bool getMusicSetting(){
        string preMusicKey = "musicOff";
        // Same inverted scheme as sound, under the key "musicOff".
        int isOn = PlayerPrefs.GetInt(preMusicKey) == 0 ? 1 : 0;
        return (isOn > 0 ? true : false);
    }
    
    public static void setMusicSetting(bool active){
        string preMusicKey = "musicOff";
        if(active){
            PlayerPrefs.SetInt(preMusicKey , 0);
        }
        else{
            PlayerPrefs.SetInt(preMusicKey , 1);
        }
    }
    
    /// <summary>
    /// Created once and then kept. It takes 16 values from Random.Range(0, 255), so 0 to 254 each,
    /// and appends each as hex without padding. The id is therefore 16 to 32 characters long, and
    /// it is written to disk immediately.
    /// </summary>
    public static string GetUniqueID() {
        string key = "ID";
        string id = string.Empty;

        if (PlayerPrefs.HasKey(key)) {
            id = PlayerPrefs.GetString(key);
        }
        else {
            byte[] guid = new byte[16];

            for (int i = 0; i < 16; i++) {
                guid [i] = (byte) Random.Range(0, 255);
                id +=  guid[i].ToString("X");
            }
            PlayerPrefs.SetString(key, id);
            PlayerPrefs.Save();
        }

        return id;
    }
    
    /// <summary>
    /// Overwrites the stored id and writes it to disk at once.
    /// </summary>
    public static void saveId(string id) {
        string key = "ID";
        PlayerPrefs.SetString(key, id);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Static coroutine, so a caller must start it on some MonoBehaviour. It sends the same fields
    /// as GameController.sendToWeb, except the language goes as its enum number. It then logs the
    /// reply text and the done flag.
    /// </summary>
    public static IEnumerator sendToWeb() {
        WWWForm form = new WWWForm();
        form.AddField("device", SystemInfo.deviceModel);
        form.AddField("version", SystemInfo.operatingSystem);
        form.AddField("country", (int)Application.systemLanguage);
        form.AddField("uuid", GetUniqueID());
        int playedTime = 0;
        for (int i = 0; i < MAX_STAGE_IDX; i++) {
            string playedTimeKey = string.Format("playedTime_{0}", i);
            form.AddField(playedTimeKey, PlayerPrefs.GetInt(playedTimeKey));
            playedTime += PlayerPrefs.GetInt(playedTimeKey);
        }
        form.AddField("playedTime", playedTime);
        print("aaa");

        WWW www = new WWW(played_time_url, form);
        // wait until the download is done
        yield return www;
        print(www.text);
        print(www.isDone);
    }

    /// <summary>
    /// Keeps the best, lowest whole-second time. With 95 stored, a run of 80.7 seconds is truncated
    /// to 80 and replaces it, while a run of 120 is ignored. Scene 5 is written under playedTime_3.
    /// </summary>
    public static void savePlayedTime(int stageIdx) {
        string playedTimeKey = string.Format("playedTime_{0}", stageIdx - STAGE_OFFSET);
        int newPlayedTime = (int) Time.timeSinceLevelLoad;
        if (PlayerPrefs.HasKey(playedTimeKey)) {
            int oldPlayedTime = PlayerPrefs.GetInt(playedTimeKey);
            if (newPlayedTime < oldPlayedTime) {
                PlayerPrefs.SetInt(playedTimeKey, newPlayedTime);    
            }
        } else {
            PlayerPrefs.SetInt(playedTimeKey, newPlayedTime);
        }
    }
    
    /// <summary>
    /// A stage with no stored time gives 0.
    /// </summary>
    public static int getPlayedTime(int stageIdx) {
        string playedTimeKey = string.Format("playedTime_{0}", stageIdx - STAGE_OFFSET);
        return PlayerPrefs.GetInt(playedTimeKey);
    }

    public static bool isFirstPlay() {
        // A missing key reads as 0, so a fresh install counts as first play until setNotFirstPlay
        // runs.
        int isFirst = (PlayerPrefs.GetInt("isNotFirstPlay") == 1 ? 0 : 1);
        return (isFirst > 0 ? true : false);
    }
    
    public static void setNotFirstPlay() {
        PlayerPrefs.SetInt("isNotFirstPlay", 1);
    }

    // otherTopView
    public static void setShowTopView(bool isShow) {
        if (isShow) {
            PlayerPrefs.SetInt("NotShowTopView", 0);
        } else {
            PlayerPrefs.SetInt("NotShowTopView", 1);
        }
    }

    /// <summary>
    /// Only a stored 0 means show, and a missing key also reads as 0.
    /// </summary>
    public static bool notShowTopView() {
        return (PlayerPrefs.GetInt("NotShowTopView") == 0 ? false : true);
    }

    // unlockAllJellyItem
    public static void setGetAllJelly(int stageIdx) {
        // One bit per stage: scene 4 sets bit 2, so a stored 0 becomes 4. getGetAllJellyInfo
        // returns the whole mask.
        string key = "GetAllJelly";
        int currentInfo = PlayerPrefs.GetInt(key);
        currentInfo = currentInfo | (1 << (stageIdx - STAGE_OFFSET));
        PlayerPrefs.SetInt(key, currentInfo);
    }

    public static int getGetAllJellyInfo() {
        string key = "GetAllJelly";
        return PlayerPrefs.GetInt(key);
    }

    public static int totalDiamondCountByStageIdx(int stageIdx) {
        // The array length, for example 11 for scene 16.
        int[] diamondArr = diamondInStage[stageIdx - STAGE_OFFSET];
        return diamondArr.Length;
    }

    /// <summary>
    /// Counts how many of the stage's diamond bits are set.
    /// </summary>
    public static int getDiamondCountByStageIdx(int stageIdx) {
        int[] diamondArr = diamondInStage[stageIdx - STAGE_OFFSET];
        int count = 0;
        foreach (int diamondIdx in diamondArr) {
            if (isDiamondLocked(diamondIdx)) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Gives 0 when no bit is set, 1 when some are, and 2 when all are. A stage of 3 diamonds with
    /// 2 set gives 1; with all 3 set it gives 2.
    /// </summary>
    public static int pointByStageIdx(int stageIdx) {
        int[] diamondArr = diamondInStage[stageIdx - STAGE_OFFSET];
        int point = 0;
        int count = 0;
        foreach (int diamondIdx in diamondArr) {
            if (isDiamondLocked(diamondIdx)) {
                count++;
            }
        }
        if (count > 0 && count < diamondArr.Length) {
            point = 1;
        }
        else if (count == diamondArr.Length) {
            point = 2;
        }
        return point;
    }
    
    /// <summary>
    /// True only if every diamond bit of the stage is set; it stops at the first clear bit.
    /// </summary>
    public static bool isDiamondUnlockedByStageIdx(int stageIdx) {
        int[] diamondArr = diamondInStage[stageIdx - STAGE_OFFSET];
        foreach (int diamondIdx in diamondArr) {
            if (isDiamondLocked(diamondIdx) == false) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Diamond bits are spread 16 per key: index 37 reads key diamondLockInfo_2 and tests bit 5,
    /// mask 32.
    /// </summary>
    public static bool isDiamondLocked(int diamondIdx) {
        int arrayIdx = diamondIdx / 16;
        int offsetIdx = diamondIdx % 16;
        string key = string.Format("diamondLockInfo_{0}", arrayIdx);
        int info = PlayerPrefs.GetInt(key);
        return (info & (1 << offsetIdx)) > 0;
    }

    /// <summary>
    /// Sets the same bit that isDiamondLocked tests; setting it twice changes nothing.
    /// </summary>
    public static void unlockDiamond(int diamondIdx) {
        int arrayIdx = diamondIdx / 16;
        int offsetIdx = diamondIdx % 16;
        string key = string.Format("diamondLockInfo_{0}", arrayIdx);
        int info = PlayerPrefs.GetInt(key);
        info = info | (1 << offsetIdx);
        PlayerPrefs.SetInt(key, info);
    }

    // dimaond item
    public static int getDiamondCount() {
        // A plain counter, separate from the per-diamond bits.
        return PlayerPrefs.GetInt("diamondCount");
    }

    public static void setDiamondCount(int count) {
        PlayerPrefs.SetInt("diamondCount", count);
    }

    public static int getItemCost(int itemIdx) {
        return itemCost[itemIdx];
    }

    public static int getKeyPartsNumberByStageIdx(int stageIdx) {
        return keyPartsNumberInStage[stageIdx - STAGE_OFFSET];
    }

    public static string getDropItemNameByDropItemType(DropItemType dropItemType) {
        return dropItemName[(int)dropItemType];
    }

    /// <summary>
    /// One bit per item index, so unlocking the same item twice leaves the mask unchanged.
    /// </summary>
    public static void unLockItem(int itemIdx) {
        int currentInfo = PlayerPrefs.GetInt("itemLockInfo");
        currentInfo = currentInfo | (1 << itemIdx);
        PlayerPrefs.SetInt("itemLockInfo", currentInfo);
    }

    public static int getItemLockInfo() {
        return PlayerPrefs.GetInt("itemLockInfo");
    }

    public static void setTargetStage(int stageIdx) {
        // Stored less the offset, and getTargetStage returns the stored value as is:
        // setTargetStage(7) then getTargetStage gives 5. lastPlayedStage works the same way.
        PlayerPrefs.SetInt("targetStage", stageIdx - STAGE_OFFSET);
    }
    
    public static int getTargetStage() {
        int stageIdx = PlayerPrefs.GetInt("targetStage");
        return stageIdx;
    }

    public static void setLastPlayedStage(int stageIdx) {
        PlayerPrefs.SetInt("lastPlayedStage", stageIdx - STAGE_OFFSET);
    }
    
    public static int getLastPlayedStage() {
        int stageIdx = PlayerPrefs.GetInt("lastPlayedStage");
        return stageIdx;
    }

    public static void setControlSetting(int setting) {
        PlayerPrefs.SetInt("controlSetting", setting);
    }

    public static int getControlSetting() {
        // Defaults to 1 when nothing is stored; GameController.Start maps 0 to 3 onto input
        // prefabs.
        return PlayerPrefs.GetInt("controlSetting", 1);
    }
    
    public static bool getShowCursor(){
        return false; // iphoneバージョンはfalseを返す
    }
    
    public static bool isDebug(){
        return false;
    }

    public static void setStageLockInfo(int stageIdx) {
        int currentInfo = PlayerPrefs.GetInt("stageLockInfo");
        // Keeps the highest stage reached and never lowers it.
        if (stageIdx - STAGE_OFFSET > currentInfo) {
            PlayerPrefs.SetInt("stageLockInfo", stageIdx - STAGE_OFFSET);
        }
    }

    public static bool getStageLockInfo(int stageIdx) {
        int currentInfo = PlayerPrefs.GetInt("stageLockInfo");
        // With 3 stored, scene 5 (stage 3) gives true and scene 6 gives false. With nothing
        // stored, only scene 2 gives true.
        return stageIdx - STAGE_OFFSET <= currentInfo;
    }

    // colorSetting
    public static bool isColorSettingUnlocked() {
        // Any nonzero stored value counts as unlocked.
        return (PlayerPrefs.GetInt("colorUnlock") == 0 ? false : true);
    }

    public static void unLockColorSetting() {
        PlayerPrefs.SetInt("colorUnlock", 1);
    }

    public static int getItemSetting(int itemType) {
        // One key per item type, such as ItemSetting_2; a missing key reads as 0.
        string key = string.Format("ItemSetting_{0}", itemType);
        return PlayerPrefs.GetInt(key);
    }

    public static void setItemSetting(int itemType, int itemSetting) {
        string key = string.Format("ItemSetting_{0}", itemType);
        PlayerPrefs.SetInt(key, itemSetting);
    }

    public static void save() {
        // Writes all pending PlayerPrefs changes to disk.
        PlayerPrefs.Save();
    }
}
