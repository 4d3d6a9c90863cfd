/*
 * Wraps one stage index and derives its display state from the SaveLoad singleton: unlock status,
 * play count, leaf progress and a 0–2 rating. The two methods write to the save and store it at
 * once.
 */
using UnityEngine;

using SimpleJSON;

public class StageData
{
	public StageData (int idx)
	{
		StageIdx = idx;


		// Index 0 loads "stageCover/selectLand1". If that sprite is missing, StageCover is null.
		string stageName = "stageCover/selectLand" + (StageIdx + 1);
		StageCover = Resources.Load (stageName, typeof(Sprite)) as Sprite;
	}

	public int StageIdx {
		get;
		private set;
	}

	public Sprite StageCover {
		get;
		private set;
	}

	public bool StageUnlocked {
		get {
			int unlockStageIdx = SaveLoad.Instance.StageLockInfo;
			return (StageIdx <= unlockStageIdx);
		}
	}

	public int StagePlayedTime {
		get {
			return SaveLoad.Instance.PlayedTimes [StageIdx];
		}
	}

	public int TotalLeafNumber { 
		get {
			int[] leafIdxs = GlobalData.leafInStage [StageIdx];
			return leafIdxs.Length;
		}
	}

	public int EarnedLeafNumber { 
		get {
			int[] leafIdxs = GlobalData.leafInStage [StageIdx];
			bool[] unlocked = SaveLoad.Instance.LeafUnlocked;

			int earnedTotal = 0;
			foreach (int leafIdx in leafIdxs) {
				if (unlocked [leafIdx]) {
					earnedTotal++;
				}
			}
			return earnedTotal;
		}
	}

	public int Point {
		get {
			int total = TotalLeafNumber;
			int earned = EarnedLeafNumber;

			int ret = 0;

			// With 3 leaves, earning 1 gives 1 and earning 3 gives 2. A stage with no leaves also
			// gives 2, since 0 equals 0.
			if (earned > 0 && earned < total) {
				ret = 1;
			} else if (earned == total) {
				ret = 2;
			}

			return ret;
		}
	}

	public void unlockStage ()
	{
		SaveLoad.Instance.StageLockInfo = StageIdx;
		SaveLoad.Instance.save ();
	}

	public void setGetAllJelly ()
	{

		SaveLoad.Instance.GetAllJelly |= 1 << StageIdx;
		SaveLoad.Instance.save ();
	}

}
