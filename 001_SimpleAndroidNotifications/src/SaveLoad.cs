/*
 * Keeps the game's settings and progress as one JSON tree, stored compressed and base64-encoded
 * under a single PlayerPrefs key. The singleton is built on first access. It either loads that
 * tree, or builds a new one and writes it to storage at once. A new tree carries over older
 * per-value PlayerPrefs keys when they exist and otherwise uses defaults. Scalar properties read
 * and write the tree directly. Played counts, leaf flags and item slots live in separate arrays:
 * load() fills them and save() copies them back, and no change reaches storage until save() runs.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

using SimpleJSON;

/// <summary>
/// Callers reach it only through Instance, since the constructor is private.
/// </summary>
public class SaveLoad
{

	/// <summary>
	/// Null until the first read of Instance, which creates it.
	/// </summary>
	private static SaveLoad instance;

	/// <summary>
	/// Root JSON object. "version" sits at the top level, and every game value sits under its
	/// "data" child.
	/// </summary>
	private JSONClass saveData;
	/// <summary>
	/// The PlayerPrefs key that holds the whole compressed tree.
	/// </summary>
	private string saveKey = "DATA";

	/// <summary>
	/// Held outside the tree so callers can index them directly. save() copies them into the tree,
	/// so edits made to them are stored only when save() runs.
	/// </summary>
	private int[] playedTimes;
	private bool[] leafUnlocked;
	private int[] itemSetting;

	/// <summary>
	/// Takes the load path or the create path based only on whether the save key exists. The create
	/// path also saves before returning.
	/// </summary>
	private SaveLoad ()
	{
		if (PlayerPrefs.HasKey (saveKey)) {
			load ();
		} else {
			newSaveData ();
		}
	}

	/// <summary>
	/// Created lazily on first read and reused after that, so every caller shares one tree and one
	/// set of arrays.
	/// </summary>
	public static SaveLoad Instance {
		get {
			if (instance == null) {
				instance = new SaveLoad ();					
			}
			return instance;
		}
	}

	/// <summary>
	/// Like the other scalar properties, the setter changes only the in-memory tree; nothing is
	/// persisted until save() is called.
	/// </summary>
	public bool SoundSetting {
		get {
			// Reads from the fresh-save default of true until changed.
			return saveData ["data"] ["soundSetting"].AsBool;
		}
		set {
			saveData ["data"] ["soundSetting"].AsBool = value;
		}
	}

	public bool MusicSetting {
		get {
			return saveData ["data"] ["musicSetting"].AsBool;
		}
		set {
			saveData ["data"] ["musicSetting"].AsBool = value;
		}
	}

	public int ControlSetting {
		get {
			return saveData ["data"] ["controlSetting"].AsInt;
		}
		set {
			saveData ["data"] ["controlSetting"].AsInt = value;
		}
	}

	/// <summary>
	/// Returns the live array rather than a copy, so writes made through it are what save() later
	/// stores.
	/// </summary>
	public int[] PlayedTimes {
		get {
			return playedTimes;
		}
	}
		
	public bool[] LeafUnlocked {
		get {
			return leafUnlocked;
		}
	}

	public int[] ItemSetting {
		get {
			return itemSetting;
		}
	}

	/// <summary>
	/// Used as a bit set: StageData.setGetAllJelly turns on bit StageIdx, so stage 3 adds 8.
	/// </summary>
	public int GetAllJelly {
		get {
			return saveData ["data"] ["getAllJelly"].AsInt;
		}
		set {
			saveData ["data"] ["getAllJelly"].AsInt = value;
		}
	}

	public int UnusedLeafNumber {
		get {
			return saveData ["data"] ["unusedLeafNumber"].AsInt;
		}
		set {
			saveData ["data"] ["unusedLeafNumber"].AsInt = value;
		}
	}

	public int ItemUnlockInfo {
		get {
			return saveData ["data"] ["itemUnlockInfo"].AsInt;
		}
		set {
			saveData ["data"] ["itemUnlockInfo"].AsInt = value;
		}
	}

	public int LastPlayedStage {
		get {
			return saveData ["data"] ["lastPlayedStage"].AsInt;
		}
		set {
			saveData ["data"] ["lastPlayedStage"].AsInt = value;
		}
	}

	/// <summary>
	/// Holds the highest unlocked stage index. StageData counts every stage at or below it as
	/// unlocked, so the default 0 leaves only stage 0 open.
	/// </summary>
	public int StageLockInfo {
		get {
			return saveData ["data"] ["stageLockInfo"].AsInt;
		}
		set {
			saveData ["data"] ["stageLockInfo"].AsInt = value;
		}
	}

	public bool ColorUnlock {
		get {
			return saveData ["data"] ["colorUnlock"].AsBool;
		}
		set {
			saveData ["data"] ["colorUnlock"].AsBool = value;
		}
	}

	public string UniqueID {
		get {
			return (string)saveData ["data"] ["uniqueID"];
		}
		set {
			saveData ["data"] ["uniqueID"] = value;
		}
	}

	/// <summary>
	/// Builds a 16-byte hex ID, two digits a byte, 32 characters in all.
	/// </summary>
	public string GetUniqueID ()
	{
		string code = string.Empty;
		byte[] bytes = new byte[16];
		for (int i = 0; i < 16; i++) {
			bytes [i] = (byte)UnityEngine.Random.Range (0, 255);
			// X2 pads each byte to two uppercase hex digits, so a byte of 10 becomes "0A" and the
			// length stays fixed.
			code += bytes [i].ToString ("X2");
		}
		return code;
	}

	private void load ()
	{
		string compressedText = PlayerPrefs.GetString (saveKey);

		// Reverses the base64 and compression steps that save() applies, and takes the root as an
		// object.
		saveData = JSONNode.LoadFromCompressedBase64 (compressedText).AsObject;

		// Array lengths come from GlobalData constants, not from the stored JSON, so they match
		// the ranges save() writes back.
		playedTimes = new int[GlobalData.MAX_STAGE_IDX];
		for (int i = 0; i < GlobalData.MAX_STAGE_IDX; i++) {
			playedTimes [i] = saveData ["data"] ["playedTimes"] [i].AsInt;
		}

		leafUnlocked = new bool[GlobalData.TOTAL_LEAF_NUMBER];
		for (int i = 0; i < GlobalData.TOTAL_LEAF_NUMBER; i++) {
			leafUnlocked [i] = saveData ["data"] ["leafUnlocked"] [i].AsBool;
		}

		itemSetting = new int[GlobalData.TOTAL_ITEM_SLOT];
		for (int i = 0; i < GlobalData.TOTAL_ITEM_SLOT; i++) {
			itemSetting [i] = saveData ["data"] ["itemSetting"] [i].AsInt;
		}
	}

	/// <summary>
	/// The scalar properties already write into the tree, but the three arrays do not, so they are
	/// copied in before serialising.
	/// </summary>
	public void save ()
	{
		for (int i = 0; i < GlobalData.MAX_STAGE_IDX; i++) {
			saveData ["data"] ["playedTimes"] [i].AsInt = playedTimes [i];
		}

		for (int i = 0; i < GlobalData.TOTAL_LEAF_NUMBER; i++) {
			saveData ["data"] ["leafUnlocked"] [i].AsBool = leafUnlocked [i];
		}

		for (int i = 0; i < GlobalData.TOTAL_ITEM_SLOT; i++) {
			saveData ["data"] ["itemSetting"] [i].AsInt = itemSetting [i];
		}

		// PlayerPrefs.Save writes to disk now rather than waiting for the application to quit.
		PlayerPrefs.SetString (saveKey, saveData.SaveToCompressedBase64 ());
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Builds a fresh tree and ends by calling save(). It carries old values over when the older
	/// key layout is present and uses defaults otherwise.
	/// </summary>
	public void newSaveData ()
	{
		// The presence of this single old key is the only test for older data.
		if (PlayerPrefs.HasKey ("lastPlayedStage")) {
			saveData = new JSONClass ();
			saveData ["version"] = "1.0";
			// The old keys stored "off" or "isNot" flags, so each value is inverted. A stored 0,
			// which GetInt also returns for a missing key, becomes true.
			saveData ["data"] ["soundSetting"].AsBool = (PlayerPrefs.GetInt ("soundOff") == 0);
			saveData ["data"] ["musicSetting"].AsBool = (PlayerPrefs.GetInt ("musicOff") == 0);
			// A default of 1 here matches the fresh-save value of controlSetting.
			saveData ["data"] ["controlSetting"].AsInt = PlayerPrefs.GetInt ("controlSetting", 1);

			saveData ["data"] ["FirstGame"].AsBool = (PlayerPrefs.GetInt ("isNotFirstGame") == 0);
			saveData ["data"] ["EndGame"].AsBool = (PlayerPrefs.GetInt ("isNotEndGame") == 0);
			saveData ["data"] ["FirstRedo"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRedo") == 0);
			saveData ["data"] ["FirstUseTama"].AsBool = (PlayerPrefs.GetInt ("isNotFirstUseTama") == 0);
			saveData ["data"] ["FirstStamina"].AsBool = (PlayerPrefs.GetInt ("isNotFirstStamina") == 0);
			saveData ["data"] ["FirstGift"].AsBool = (PlayerPrefs.GetInt ("isNotFirstGift") == 0);
			saveData ["data"] ["FirstSPIcon"].AsBool = (PlayerPrefs.GetInt ("isNotFirstSPIcon") == 0);
			saveData ["data"] ["FirstSP"].AsBool = (PlayerPrefs.GetInt ("isNotFirstSP") == 0);
			saveData ["data"] ["FirstCatHome"].AsBool = (PlayerPrefs.GetInt ("isNotFirstCatHome") == 0);
			saveData ["data"] ["FirstGotCat"].AsBool = (PlayerPrefs.GetInt ("isNotFirstGotCat") == 0);

			saveData ["data"] ["FirstRuleJelly"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleJelly") == 0);
			saveData ["data"] ["FirstRuleStar"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleStar") == 0);
			saveData ["data"] ["FirstRuleGoal"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleGoal") == 0);
			saveData ["data"] ["FirstRuleTsubo"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleTsubo") == 0);
			saveData ["data"] ["FirstRuleTama"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleTama") == 0);
			saveData ["data"] ["FirstRuleBadTree"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleBadTree") == 0);
			saveData ["data"] ["FirstRuleCheese"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleCheese") == 0);
			saveData ["data"] ["FirstRuleEleFly"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleEleFly") == 0);
			saveData ["data"] ["FirstRuleTakeFly"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleTakeFly") == 0);
			saveData ["data"] ["FirstRuleStoneSw"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleStoneSw") == 0);
			saveData ["data"] ["FirstRuleRedBlueSw"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleRedBlueSw") == 0);
			saveData ["data"] ["FirstRuleCloud"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleCloud") == 0);
			saveData ["data"] ["FirstRuleBridge"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleBridge") == 0);
			saveData ["data"] ["FirstRuleSP"].AsBool = (PlayerPrefs.GetInt ("isNotFirstRuleSP") == 0);

			saveData ["data"] ["getAllJelly"].AsInt = PlayerPrefs.GetInt ("GetAllJelly");
			// Some old keys have other names than their new fields, for example diamondCount feeds
			// unusedLeafNumber and itemLockInfo feeds itemUnlockInfo.
			saveData ["data"] ["unusedLeafNumber"].AsInt = PlayerPrefs.GetInt ("diamondCount");
			saveData ["data"] ["itemUnlockInfo"].AsInt = PlayerPrefs.GetInt ("itemLockInfo");
			saveData ["data"] ["lastPlayedStage"].AsInt = PlayerPrefs.GetInt ("lastPlayedStage");
			saveData ["data"] ["stageLockInfo"].AsInt = PlayerPrefs.GetInt ("stageLockInfo");
			// True only when the old value is exactly 1; 0 or a missing key gives false.
			saveData ["data"] ["colorUnlock"].AsBool = PlayerPrefs.GetInt ("colorUnlock") == 1;
			saveData ["data"] ["uniqueID"] = PlayerPrefs.GetString ("ID");

			playedTimes = new int[GlobalData.MAX_STAGE_IDX];
			for (int i = 0; i < GlobalData.MAX_STAGE_IDX; i++) {
				// One old key per stage, for example playedTime_0 for stage index 0.
				playedTimes [i] = PlayerPrefs.GetInt (string.Format ("playedTime_{0}", i));
			}

			leafUnlocked = new bool[GlobalData.TOTAL_LEAF_NUMBER];
			for (int i = 0; i < GlobalData.TOTAL_LEAF_NUMBER; i++) {
				// Old leaf flags were packed 16 to a key. For leaf 37, keyId is 2 and position is
				// 5, so it reads bit 32 of diamondLockInfo_2.
				int keyId = i / 16;
				int position = i % 16;
				string keyName = string.Format ("diamondLockInfo_{0}", keyId);
				leafUnlocked [i] = ((PlayerPrefs.GetInt (keyName) & (1 << position)) > 0);
			}

			itemSetting = new int[GlobalData.TOTAL_ITEM_SLOT];
			for (int i = 0; i < GlobalData.TOTAL_ITEM_SLOT; i++) {
				itemSetting [i] = PlayerPrefs.GetInt (string.Format ("ItemSetting_{0}", i));
			}

			// Deletes every PlayerPrefs key, not only the keys that were read. It runs before
			// save() so that the new DATA key written next survives.
			PlayerPrefs.DeleteAll ();

		} else {
			// Fresh data: sound and music on, control setting 1, every first-time flag true,
			// counters zero, and a new random ID.
			saveData = new JSONClass ();
			saveData ["version"] = "1.0";
			saveData ["data"] ["soundSetting"].AsBool = true;
			saveData ["data"] ["musicSetting"].AsBool = true;
			saveData ["data"] ["controlSetting"].AsInt = 1;

			saveData ["data"] ["FirstGame"].AsBool = true;
			saveData ["data"] ["EndGame"].AsBool = true;
			saveData ["data"] ["FirstRedo"].AsBool = true;
			saveData ["data"] ["FirstUseTama"].AsBool = true;
			saveData ["data"] ["FirstStamina"].AsBool = true;
			saveData ["data"] ["FirstGift"].AsBool = true;
			saveData ["data"] ["FirstSPIcon"].AsBool = true;
			saveData ["data"] ["FirstSP"].AsBool = true;
			saveData ["data"] ["FirstCatHome"].AsBool = true;
			saveData ["data"] ["FirstGotCat"].AsBool = true;

			saveData ["data"] ["getAllJelly"].AsInt = 0;
			saveData ["data"] ["unusedLeafNumber"].AsInt = 0;
			saveData ["data"] ["itemUnlockInfo"].AsInt = 0;
			saveData ["data"] ["lastPlayedStage"].AsInt = 0;
			saveData ["data"] ["stageLockInfo"].AsInt = 0;
			saveData ["data"] ["colorUnlock"].AsBool = false;
			saveData ["data"] ["uniqueID"] = GetUniqueID ();

			saveData ["data"] ["FirstRuleJelly"].AsBool = true;
			saveData ["data"] ["FirstRuleStar"].AsBool = true;
			saveData ["data"] ["FirstRuleGoal"].AsBool = true;
			saveData ["data"] ["FirstRuleTsubo"].AsBool = true;
			saveData ["data"] ["FirstRuleTama"].AsBool = true;
			saveData ["data"] ["FirstRuleBadTree"].AsBool = true;
			saveData ["data"] ["FirstRuleCheese"].AsBool = true;
			saveData ["data"] ["FirstRuleEleFly"].AsBool = true;
			saveData ["data"] ["FirstRuleTakeFly"].AsBool = true;
			saveData ["data"] ["FirstRuleStoneSw"].AsBool = true;
			saveData ["data"] ["FirstRuleRedBlueSw"].AsBool = true;
			saveData ["data"] ["FirstRuleCloud"].AsBool = true;
			saveData ["data"] ["FirstRuleBridge"].AsBool = true;
			saveData ["data"] ["FirstRuleSP"].AsBool = true;

			// New arrays start at zero and false.
			playedTimes = new int[GlobalData.MAX_STAGE_IDX];
			leafUnlocked = new bool[GlobalData.TOTAL_LEAF_NUMBER];
			itemSetting = new int[GlobalData.TOTAL_ITEM_SLOT];
		}

		// Both branches end here, so the new tree is stored before the constructor returns.
		save ();
	}

	/// <summary>
	/// Removes only the stored key. The cached Instance keeps its data in memory, so a later save()
	/// writes that data back.
	/// </summary>
	public void clearSaveData ()
	{
		PlayerPrefs.DeleteKey (saveKey);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// This and the other First... flags start true in a fresh tree. Each setter only changes the
	/// tree, and save() is needed to keep the change.
	/// </summary>
	public bool FirstRuleSP {
		get {
			return saveData ["data"] ["FirstRuleSP"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleSP"].AsBool = value;
		}
	}

	public bool FirstGame {
		get {
			return saveData ["data"] ["FirstGame"].AsBool;
		}
		set {
			saveData ["data"] ["FirstGame"].AsBool = value;
		}
	}

	public bool EndGame {
		get {
			return saveData ["data"] ["EndGame"].AsBool;
		}
		set {
			saveData ["data"] ["EndGame"].AsBool = value;
		}
	}

	public bool FirstRedo {
		get {
			return saveData ["data"] ["FirstRedo"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRedo"].AsBool = value;
		}
	}

	public bool FirstUseTama {
		get {
			return saveData ["data"] ["FirstUseTama"].AsBool;
		}
		set {
			saveData ["data"] ["FirstUseTama"].AsBool = value;
		}
	}

	public bool FirstRuleJelly {
		get {
			return saveData ["data"] ["FirstRuleJelly"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleJelly"].AsBool = value;
		}
	}

	public bool FirstRuleStar {
		get {
			return saveData ["data"] ["FirstRuleStar"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleStar"].AsBool = value;
		}
	}

	public bool FirstRuleGoal {
		get {
			return saveData ["data"] ["FirstRuleGoal"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleGoal"].AsBool = value;
		}
	}

	public bool FirstRuleTsubo {
		get {
			return saveData ["data"] ["FirstRuleTsubo"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleTsubo"].AsBool = value;
		}
	}

	public bool FirstRuleTama {
		get {
			return saveData ["data"] ["FirstRuleTama"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleTama"].AsBool = value;
		}
	}

	public bool FirstRuleBadTree {
		get {
			return saveData ["data"] ["FirstRuleBadTree"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleBadTree"].AsBool = value;
		}
	}

	public bool FirstRuleCheese {
		get {
			return saveData ["data"] ["FirstRuleCheese"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleCheese"].AsBool = value;
		}
	}

	public bool FirstRuleEleFly {
		get {
			return saveData ["data"] ["FirstRuleEleFly"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleEleFly"].AsBool = value;
		}
	}

	public bool FirstRuleTakeFly {
		get {
			return saveData ["data"] ["FirstRuleTakeFly"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleTakeFly"].AsBool = value;
		}
	}

	public bool FirstRuleStoneSw {
		get {
			return saveData ["data"] ["FirstRuleStoneSw"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleStoneSw"].AsBool = value;
		}
	}

	public bool FirstRuleRedBlueSw {
		get {
			return saveData ["data"] ["FirstRuleRedBlueSw"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleRedBlueSw"].AsBool = value;
		}
	}

	public bool FirstRuleCloud {
		get {
			return saveData ["data"] ["FirstRuleCloud"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleCloud"].AsBool = value;
		}
	}

	public bool FirstRuleBridge {
		get {
			return saveData ["data"] ["FirstRuleBridge"].AsBool;
		}
		set {
			saveData ["data"] ["FirstRuleBridge"].AsBool = value;
		}
	}

	public bool FirstStamina {
		get {
			return saveData ["data"] ["FirstStamina"].AsBool;
		}
		set {
			saveData ["data"] ["FirstStamina"].AsBool = value;
		}
	}

	public bool FirstGift {
		get {
			return saveData ["data"] ["FirstGift"].AsBool;
		}
		set {
			saveData ["data"] ["FirstGift"].AsBool = value;
		}
	}

	public bool FirstSPIcon {
		get {
			return saveData ["data"] ["FirstSPIcon"].AsBool;
		}
		set {
			saveData ["data"] ["FirstSPIcon"].AsBool = value;
		}
	}

	public bool FirstSP {
		get {
			return saveData ["data"] ["FirstSP"].AsBool;
		}
		set {
			saveData ["data"] ["FirstSP"].AsBool = value;
		}
	}

	public bool FirstCatHome {
		get {
			return saveData ["data"] ["FirstCatHome"].AsBool;
		}
		set {
			saveData ["data"] ["FirstCatHome"].AsBool = value;
		}
	}

	public bool FirstGotCat {
		get {
			return saveData ["data"] ["FirstGotCat"].AsBool;
		}
		set {
			saveData ["data"] ["FirstGotCat"].AsBool = value;
		}
	}
}

/// <summary>
/// A cut-down copy of SaveLoad under its own "testDATA" key. Its migration removes only its own old
/// key, so the real save stays.
/// </summary>
public class SaveLoadTest
{

	/// <summary>
	/// Null until the first read of Instance, which creates it.
	/// </summary>
	private static SaveLoadTest instance;

	private JSONClass saveData;
	/// <summary>
	/// A key of its own, so this tree never overwrites the DATA key.
	/// </summary>
	private string saveKey = "testDATA";

	private int[] itemSetting;

	private SaveLoadTest ()
	{
		if (PlayerPrefs.HasKey (saveKey)) {
			load ();
		} else {
			newSaveData ();
		}
	}

	public static SaveLoadTest Instance {
		get {
			if (instance == null) {
				instance = new SaveLoadTest ();					
			}
			return instance;
		}
	}
		

	/// <summary>
	/// Restores only the tree, because this class copies no side arrays into it.
	/// </summary>
	private void load ()
	{
		string compressedText = PlayerPrefs.GetString (saveKey);

		saveData = JSONNode.LoadFromCompressedBase64 (compressedText).AsObject;
	}

	public void newSaveData ()
	{
		// Carries data over only when lastPlayedStageTest exists. FirstGame is still read from the
		// shared isNotFirstGame key and inverted the same way as in SaveLoad.
		if (PlayerPrefs.HasKey ("lastPlayedStageTest")) {
			saveData = new JSONClass ();
			saveData ["version"] = "1.0";

			saveData ["data"] ["FirstGame"].AsBool = (PlayerPrefs.GetInt ("isNotFirstGame") == 0);
			saveData ["data"] ["lastPlayedStageTest"].AsInt = PlayerPrefs.GetInt ("lastPlayedStageTest");

			PlayerPrefs.DeleteKey ("lastPlayedStageTest");
		} else {
			saveData = new JSONClass ();
			saveData ["version"] = "1.0";

			saveData ["data"] ["FirstGame"].AsBool = true;
			saveData ["data"] ["lastPlayedStageTest"].AsInt = 0;
		}

		save ();
	}

	/// <summary>
	/// Serialises the tree as it stands, because no arrays need copying first.
	/// </summary>
	public void save ()
	{
		PlayerPrefs.SetString (saveKey, saveData.SaveToCompressedBase64 ());
		PlayerPrefs.Save ();
	}

	public bool FirstGame {
		get {
			return saveData ["data"] ["FirstGame"].AsBool;
		}
		set {
			saveData ["data"] ["FirstGame"].AsBool = value;
		}
	}

	/// <summary>
	/// Like FirstGame, the setter only changes memory until save() runs.
	/// </summary>
	public int LastPlayedStageTest {
		get {
			return saveData ["data"] ["lastPlayedStageTest"].AsInt;
		}
		set {
			saveData ["data"] ["lastPlayedStageTest"].AsInt = value;
		}
	}


}
