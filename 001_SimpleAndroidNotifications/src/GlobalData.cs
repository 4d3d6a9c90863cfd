/*
 * Holds game-wide constants, tables indexed by stage or item, PlayerPrefs key names and a few
 * helpers. Stage and item data objects are built lazily on first request and cached in static
 * lists, so callers asking for the same index share one instance. The helpers format seconds as
 * clock strings, map an angle to one of four axis directions, and read or raise the persisted
 * threshold stored under staminaPlusMaxCurrentKey.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalData {

		/// <summary>
		/// Entry 0 is empty, so a lookup with index 0 yields an empty name.
		/// </summary>
		public static string[] dropItemName = {"", "dropItem_keyParts", "dropItem_star", "dropItem_gift", "dropItem_energy", 
				"dropItem_water", "dropItem_item_parts"};
		public static bool playStageClear = false;
	
		public static int[] keyPartsNumberInStage = {3, 4, 10, 1, 1, 9, 1, 1, 12, 1, 1, 1, 1, 15, 1};
		/// <summary>
		/// ItemData.cost reads this by item index, so it needs at least MAX_ITEM_IDX (15) entries,
		/// and it has exactly 15.
		/// </summary>
		public static int[] itemCost = {2, 4, 6, 2, 4, 6, 2, 4, 6, 2, 4, 6, 2, 4, 6};

		public static int[][] leafInStage = {
						new int[]{0, 1},
						new int[]{2, 3, 4},	
						new int[]{5, 6, 7},
						new int[]{9, 10, 11},
						new int[]{12, 13, 14,15},
						new int[]{16, 17,18},
						new int[]{19, 20, 21},
						new int[]{22, 23, 8},
						new int[]{24, 25, 26},
						new int[]{27, 28, 29,30},
						new int[]{31,33, 34, 35,36},
						new int[]{37, 38, 39,40},
						new int[]{41, 42, 43, 44},
						new int[]{45, 46, 47,48,50},
						new int[]{49,51, 52, 53,54,55,56,57,58,59,32}
				};

		public static string[] BGMFileName = {
				"tanukiOpening",
				"tanukiChooseGift 2",
				"tunukiSong1b",
				"tunukiSong3",
				"tunukiSong1b",
				"tunukiSong3",
				"tunukiSong1b",
				"tunukiSong3",
				"tunukiSong1b",
				"tunukiSong3",
				"tunukiSong1b",
				"tunukiSong3",
				"tunukiSong1b",
				"tunukiSong3",
				"tunukiSong1b",
				"tunukiSong3",
				"tunukiSong1b",
		};

		
		public static int STAGE_OFFSET = 2;
		public static int MAX_STAGE_IDX = 100;
		public static int TOTAL_LEAF_NUMBER = 100;
		public static int TOTAL_ITEM_SLOT = 6;
		public static int MAX_ITEM_IDX = 15;
		public static int MAX_PANE_IDX = 5;
		public static float SQUARE_SIZE = 0.8f;	
		public static int WORLD_BOTTOM = -5;
	
		public static int MAX_BRIVIREX_N_MOVE_COUNT = 20;
		public static int MAX_BRIVIREX_PA_MOVE_COUNT = 30;
		public static int MAX_BRIVIREX_ROTATE_COUNT = 5;	
		public static int MAX_JELLY_MOVE_COUNT = 12;
		public static int MAX_COLOR_BOX_MOVE_COUNT = 10;
		public static float PUSH_BUTTON_BOX_SPEED = 0.04f;
		public static int BRIVIREX_ATTACK_DELAY = 7;
	
		public static bool showTopView = true;
		public static bool adsTestMode = false;

		public static string firstRunKey = "nyasfr";
	
		// cat status
		public static string staminaTimeKey = "nyanStk";
		public static double staminaIntervalMin = 10;
		public static string myStaminaKey = "nynaMysk";
		public static int staminaRebackBallCount = 5;
		public static int defMaxSutamina = 10;
		public static string plusStaminaKey = "nyanPsk";
		public static int staminaPlusCount = 2;
		public static string staminaPlusMaxCurrentKey = "nyanPMCK";
		public static int staminaPlusMaxStart = 20;
		public static int staminaPlusMaxPlus = 10;
		public static string giftTimeKey = "nyanGtk";
		public static int giftIntervalMin = 60;
		public static int adsPlusGift = 5;
	
		public static int minutesNeedBalls = 8;

		public static string stageUnlockKeyF = "nyanULF_";
		public static string foundCatStageKey = "nyanFCSK";
		public static int unlockCatPlusStamina = 1;
	
		public static string spWorldTimeKey = "nyanSWT2_";
		public static string currentWorldKey = "nyanCWK";
		public static string currentStageKey = "nyanCSK";
		public static string currentSceneStyleKey = "nyanCSSK";
		public static string currentSceneTitleKey = "nyanCSTK";
		public static string myCatNameKey = "nyanMCNK";
		public static string defCat = "TRAAni";
		public static string willGetCatNameKey = "nyanWGCNK";
		public static string didGotCatNameKey = "nyanDGCNK";
		public static string lastStageKey = "nyanLSK";
		public static string completeKey = "cplK1";
	
		public static int stageMaxTamaBall = 5;

		//my ball amount
		public static int addStep = 3;
		public static int addStepBall = 5;
		
		//ball for store
		public static string ball20 = "jp.zalretia.nyanbo.ball.20";
		public static string ball100 = "jp.zalretia.nyanbo.ball.100";
		public static string ball500 = "jp.zalretia.nyanbo.ball.500";
	
	
		/// <summary>
		/// Formats seconds as mm:ss, where minutes are not wrapped, and caps at 59:59 from 3600 up.
		/// Example: 125 gives 02:05.
		/// </summary>
		public static string getTimeStr (int time)
		{
				int s = time % 60;
				int m = time / 60;
				if (time < 3600) {
						return string.Format ("{0:00}:{1:00}", m, s);
				} else {
						return "59:59";
				}
		}
	
		/// <summary>
		/// Formats seconds as h:mm:ss and caps at 9:59:59 from 36000 up. Example: 3725 gives h 1, m
		/// 125 / 60 = 2 and s 5, so 1:02:05.
		/// </summary>
		public static string getLongTimeStr (int time)
		{
				int s = time % 60;
				int m = time % 3600 / 60;
				int h = time / 3600;
				if (time < 36000) {
						
						return string.Format ("{0}:{1:00}:{2:00}", h, m, s);
				} else {
						return "9:59:59";
				}
		}
	
		private static List<StageData> stageList = null;

		/// <summary>
		/// Gets the stage list.
		/// </summary>
		private static List<StageData> getStageList ()
		{
				// The list is built once, on first use, with MAX_STAGE_IDX entries, one per index.
				// Later calls return that same list.
				if (stageList == null) {
						stageList = new List<StageData> ();
						for (int i=0; i<MAX_STAGE_IDX; i++) {
								StageData data = new StageData (i);
								stageList.Add (data);
						}
				}
				return stageList;
		}
	
		/// <summary>
		/// Gets the StageData Instance by stage idx.
		/// </summary>
		/// <returns>The stage data.</returns>
		/// <param name="idx">Index.</param>
		public static StageData getStageData (int idx)
		{
				// Valid idx runs from 0 to MAX_STAGE_IDX - 1. Outside that range the List indexer
				// throws ArgumentOutOfRangeException.
				return getStageList () [idx];
		}
	
		private static List<ItemData> itemList = null;

		private static List<ItemData> getItemList ()
		{
				// Fifteen ItemData objects, one for each index 0 to 14, are created on first use
				// and then shared. State such as ItemCon, once set on one of them, stays visible
				// to later callers.
				if (itemList == null) {
						itemList = new List<ItemData> ();
						for (int i=0; i<MAX_ITEM_IDX; i++) {
								ItemData data = new ItemData (i);
								itemList.Add (data);
						}
				}
				return itemList;
		}
	
		/// <summary>
		/// Gets the ItemData Instance by item idx.
		/// </summary>
		/// <returns>The item data.</returns>
		/// <param name="idx">Index.</param>
		public static ItemData getItemData (int idx)
		{
				return getItemList () [idx];
		}
	
		/// <summary>
		/// Returns directional unit rules made from angle value.
		/// </summary>
		/// <returns>The direct by angle.</returns>
		/// <param name="angle">Angle.</param>
		public static Vector3 getDirectByAngle (int angle)
		{
				// Splits the circle into four sectors centred on 0, 90, 180 and 270: up to 45 or
				// over 315 gives forward, 46 to 135 right, 136 to 225 back, and 226 to 315 left.
				// Every int hits a branch, so negatives also give forward and zero is never
				// returned. Example: 100 gives right.
				Vector3 direct = Vector3.zero;
				if (angle <= 45 || angle > 315) {
						direct = Vector3.forward;
				} else if (angle <= 135 && angle > 45) {
						direct = Vector3.right;
				} else if (angle <= 225 && angle > 135) {
						direct = Vector3.back;
				} else if (angle <= 315 && angle > 225) {
						direct = Vector3.left;
				}
				return direct;
		}
	
		/// <summary>
		/// Gets the balls nmeeded to gacha game.
		/// </summary>
		/// <returns>The plus I max need balls.</returns>
		public static int getPlusMaxNeedBalls ()
		{
				// PlayerPrefs.GetInt returns 0 for a missing key, so before the first reset the
				// floor staminaPlusMaxStart (20) is returned.
				int ret = PlayerPrefs.GetInt (staminaPlusMaxCurrentKey);
				if (ret < staminaPlusMaxStart) {
						return staminaPlusMaxStart;
				} else {
						return ret;
				}
		}
	
		/// <summary>
		/// Raises the stored value by staminaPlusMaxPlus, starting from at least the floor, so the
		/// first call stores 30, the next 40, and so on. Save writes it out immediately.
		/// </summary>
		public static void resetPlusMaxNeedBalls ()
		{
				int ret = PlayerPrefs.GetInt (staminaPlusMaxCurrentKey);
				if (ret < staminaPlusMaxStart) {
						ret = staminaPlusMaxStart;
				}
				ret += staminaPlusMaxPlus;
				PlayerPrefs.SetInt (staminaPlusMaxCurrentKey, ret);
				PlayerPrefs.Save ();
		}
	
}
