/*
 * Keeps up to three kill-count daily quests. Init sets up the timer component and calls Reset,
 * which rebuilds quests from saved slots and then either refills the list or resumes the refill
 * timer. New quests get random minion targets, counts and rewards from tier tables chosen by
 * player level, and no minion is repeated across live quests. NotifyKillMinion raises progress and
 * marks quests done, which sets a badge flag that is reported under detector key 16000. Claiming
 * or cancelling a quest removes it, starts the eight-hour timer if none is running, and saves.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTDailyQuestController : MonoBehaviour  {


	private const int MAX_NUM_QUESTS = 3;
	/// <summary>
	/// Slot number of the refill timer inside the upgrade controller; every timer call here uses
	/// it.
	/// </summary>
	private const int INDEX_DAILY_QUEST = 0;
	/// <summary>
	/// 8 * 60 * 60 = 28800 seconds.
	/// </summary>
	private const int DURATION_DAILY_QUEST = 8 * 60 * 60; //8시간


	/// <summary>
	/// Per-tier reward tables for tiers 0 to 5. A reward is one entry picked at random, so a tier-0
	/// quest pays 10, 15 or 20 diamonds and 0, 20 or 30 gold.
	/// </summary>
	int[] LEV0_REWARD_DIA = { 10, 15, 20 };
	int[] LEV0_REWARD_GOLD = { 0,  20,  30 };

	int[] LEV1_REWARD_DIA =  { 20,  25,  30 };
	int[] LEV1_REWARD_GOLD = { 60,  80,  100 };

	int[] LEV2_REWARD_DIA =  { 40,  50,  60 };
	int[] LEV2_REWARD_GOLD = { 100,  150,  200 };

	int[] LEV3_REWARD_DIA =  { 70,  80,  90 };
	int[] LEV3_REWARD_GOLD = { 200,  300,  400 };

	int[] LEV4_REWARD_DIA =  { 100,  120,  150 };
	int[] LEV4_REWARD_GOLD = { 500,  600,  700 };

	int[] LEV5_REWARD_DIA =  { 150,  200,  250 };
	int[] LEV5_REWARD_GOLD = { 800,  900,  1000 };


	/// <summary>
	/// Kill targets per tier. Each target slot of a new quest draws one of the three values on its
	/// own.
	/// </summary>
	int[] NUM_FOR_LEV0 = { 20,   30,  40 };
	int[] NUM_FOR_LEV1 = { 80,  100,  130 };
	int[] NUM_FOR_LEV2 = { 250,  300,  350 };
	int[] NUM_FOR_LEV3 = { 400,  500,  600 };
	int[] NUM_FOR_LEV4 = { 600,  700,  800 };
	int[] NUM_FOR_LEV5 = { 800,  1000,  1200 };


	/// <summary>
	/// Live quests in display order. Claim and cancel use positions in this list, so a removal
	/// shifts later quests down by one.
	/// </summary>
	public List<DailyQuest> _dailyQuestList;
	int _levelDailyQuest = 0;

	BTUpgradeController _upgradeC;

	/// <summary>
	/// Badge flag. It is set when a quest completes or a fresh set is generated, and cleared by
	/// ResetBadge.
	/// </summary>
	bool _isNewDailyQuest;
	/// <summary>
	/// Must run before any other call, because it creates the list and fetches the sibling
	/// BTUpgradeController that drives the refill timer.
	/// </summary>
	public void Init()
	{
		_dailyQuestList = new List<DailyQuest>();

		_isNewDailyQuest = false;

		_upgradeC = GetComponent<BTUpgradeController>();
		_upgradeC.Init(1f);


		Reset();

	}
	public void Reset()
	{
		FB_BT_SAVE.FBDailyQuestInfo fbdqInfo;



		//DailyQuest Fill
		fbdqInfo = BTLocalUser.Instance.GetLoadedDailyQuestInfo(0);
		// A null slot means nothing was saved there and it is skipped, so the list may hold fewer
		// than three quests after loading.
		if(fbdqInfo != null)
		{
			// IsDone is stored as an integer; any nonzero value restores the quest as finished.
			DailyQuest dq0 = new DailyQuest(fbdqInfo.Mindex0, fbdqInfo.Mindex1, fbdqInfo.Mindex2, fbdqInfo.Mindex3, 
			                                fbdqInfo.Num0, fbdqInfo.Num1, fbdqInfo.Num2, fbdqInfo.Num3,
			                                fbdqInfo.RewardDia, fbdqInfo.RewardGold, fbdqInfo.RewardHonor, 
			                                fbdqInfo.Progress0, fbdqInfo.Progress1, fbdqInfo.Progress2, fbdqInfo.Progress3,
			                                fbdqInfo.IsDone == 0 ? false : true);
			_dailyQuestList.Add(dq0);
		}

		fbdqInfo = BTLocalUser.Instance.GetLoadedDailyQuestInfo(1);
		if(fbdqInfo != null)
		{
			DailyQuest dq1 = new DailyQuest(fbdqInfo.Mindex0, fbdqInfo.Mindex1, fbdqInfo.Mindex2, fbdqInfo.Mindex3, 
			                                fbdqInfo.Num0, fbdqInfo.Num1, fbdqInfo.Num2, fbdqInfo.Num3,
			                                fbdqInfo.RewardDia, fbdqInfo.RewardGold, fbdqInfo.RewardHonor, 
			                                fbdqInfo.Progress0, fbdqInfo.Progress1, fbdqInfo.Progress2, fbdqInfo.Progress3,
			                                fbdqInfo.IsDone == 0 ? false : true);
			_dailyQuestList.Add(dq1);
		}

		fbdqInfo = BTLocalUser.Instance.GetLoadedDailyQuestInfo(2);
		if(fbdqInfo != null)
		{
			DailyQuest dq2 = new DailyQuest(fbdqInfo.Mindex0, fbdqInfo.Mindex1, fbdqInfo.Mindex2, fbdqInfo.Mindex3, 
			                                fbdqInfo.Num0, fbdqInfo.Num1, fbdqInfo.Num2, fbdqInfo.Num3,
			                                fbdqInfo.RewardDia, fbdqInfo.RewardGold, fbdqInfo.RewardHonor, 
			                                fbdqInfo.Progress0, fbdqInfo.Progress1, fbdqInfo.Progress2, fbdqInfo.Progress3,
			                                fbdqInfo.IsDone == 0 ? false : true);
			_dailyQuestList.Add(dq2);
		}

		//Time
		double loadedTimeDailyQuest = BTLocalUser.Instance.GetLoadedDailyQuestTime();

		// The saved value is an absolute UTC timestamp for the next refill. Subtracting now gives
		// the seconds left, which is zero or negative once that time has passed.
		double remainTime = loadedTimeDailyQuest - Formula.GetUnixTimeStampUTC();

		// With three quests loaded, no timer is started.
		if(_dailyQuestList.Count >= MAX_NUM_QUESTS)
		{
				
		}
		else
		{
			// The refill time has passed, so missing slots are filled at once and the badge flag
			// is raised for the new set.
			if(remainTime  <= 0) //There were no upgrades.
			{
				MakeFullDailyQuest();
				_isNewDailyQuest = true;
			}
			else
			{
                // Caps the wait at one full period. For example, 40000 s left becomes 28800 s,
                // while 1000 s left stays 1000 s.
                if (remainTime > DURATION_DAILY_QUEST)
                {
                    remainTime = DURATION_DAILY_QUEST;
				}

				_upgradeC.StartUpgradeWithRemainTime(INDEX_DAILY_QUEST, remainTime, false);
			}
		}
	}

    /// <summary>
    /// Seconds until the next refill, or 0 when no timer is running.
    /// </summary>
    public double GetRemainTime()
    {
        if (_upgradeC.IsExist(INDEX_DAILY_QUEST) == true)
        {
            return _upgradeC.GetRemainTime(INDEX_DAILY_QUEST);
        }
        return 0;
    }
	public void MakeFullDailyQuest()
	{
		// Adds only enough to reach the cap. With one quest left, the first two passes each add a
		// quest and the third does nothing.
		for(int i=0; i<MAX_NUM_QUESTS; i++)
		{
			if(_dailyQuestList.Count < MAX_NUM_QUESTS)
				MakeNewDailyQuest();
		}
	}

	void MakeNewDailyQuest()
	{
		if(_dailyQuestList.Count >= MAX_NUM_QUESTS)
			return;

		// The quest is listed before its targets are chosen, so the duplicate check also sees the
		// slots already filled on this same quest.
		DailyQuest newDQ = new DailyQuest();
		_dailyQuestList.Add( newDQ);

		// Tier by level: up to 6 is tier 0, 7 to 20 is tier 1, 21 to 40 is tier 2, 41 to 60 is
		// tier 3, 61 to 80 is tier 4, and above that is tier 5. For example, level 35 gives tier
		// 2.
		int level = BTLocalUser.Instance.GetLevel_RebirthStage50();

		//rand
        if (level <= 6)
			RandomDailyQuest(0, newDQ);
		else if (level <= 20)
			RandomDailyQuest(1, newDQ);
		else if (level <= 40)
			RandomDailyQuest(2, newDQ);
		else if (level <= 60)
			RandomDailyQuest(3, newDQ);
		else if (level <= 80)
			RandomDailyQuest(4, newDQ);
		else
			RandomDailyQuest(5, newDQ);
	}

	/// <summary>
	/// Higher tiers fill more target slots: one at tier 0, two at tier 1, three at tier 2 and four
	/// from tier 3 up. Unity's int Random.Range excludes its upper bound, so (0, 1) always asks for
	/// rank 0 and tier 5 draws ranks 1 to 5. Only tiers 4 and 5 set an honor reward.
	/// </summary>
	void RandomDailyQuest(int lev, DailyQuest dq)
	{
		//state clean
		dq.Clean();

		if(lev == 0)
		{
			//index
			dq._dqd._mindex0 = GetRandomMinionIndexForDailyQuest(0, 1);

			dq._dqd._num0 = NUM_FOR_LEV0[ Random.Range(0, 3) ];
			dq._dqd._rewardDia = LEV0_REWARD_DIA[ Random.Range(0, LEV0_REWARD_DIA.Length) ];
			dq._dqd._rewardGold = LEV0_REWARD_GOLD[ Random.Range(0, LEV0_REWARD_GOLD.Length) ];
		}
		else if(lev == 1)
		{
			//index
			dq._dqd._mindex0 = GetRandomMinionIndexForDailyQuest(0, 3);
			dq._dqd._mindex1 = GetRandomMinionIndexForDailyQuest(1, 3);

			dq._dqd._num0 = NUM_FOR_LEV1[ Random.Range(0, 3) ];
			dq._dqd._num1 = NUM_FOR_LEV1[ Random.Range(0, 3) ];
			dq._dqd._rewardDia = LEV1_REWARD_DIA[ Random.Range(0, LEV1_REWARD_DIA.Length) ];
			dq._dqd._rewardGold = LEV1_REWARD_GOLD[ Random.Range(0, LEV1_REWARD_GOLD.Length) ];
		}
		else if(lev == 2)
		{
			//index
			dq._dqd._mindex0 = GetRandomMinionIndexForDailyQuest(0, 4);
			dq._dqd._mindex1 = GetRandomMinionIndexForDailyQuest(1, 4);
			dq._dqd._mindex2 = GetRandomMinionIndexForDailyQuest(2, 4);

			dq._dqd._num0 = NUM_FOR_LEV2[ Random.Range(0, 3) ];
			dq._dqd._num1 = NUM_FOR_LEV2[ Random.Range(0, 3) ];
			dq._dqd._num2 = NUM_FOR_LEV2[ Random.Range(0, 3) ];
			dq._dqd._rewardDia = LEV2_REWARD_DIA[ Random.Range(0, LEV2_REWARD_DIA.Length) ];
			dq._dqd._rewardGold = LEV2_REWARD_GOLD[ Random.Range(0, LEV2_REWARD_GOLD.Length) ];
		}
		else if(lev == 3)
		{
			//index
			dq._dqd._mindex0 = GetRandomMinionIndexForDailyQuest(0, 5);
			dq._dqd._mindex1 = GetRandomMinionIndexForDailyQuest(1, 5);
			dq._dqd._mindex2 = GetRandomMinionIndexForDailyQuest(2, 5);
			dq._dqd._mindex3 = GetRandomMinionIndexForDailyQuest(3, 5);

			dq._dqd._num0 = NUM_FOR_LEV3[ Random.Range(0, 3) ];
			dq._dqd._num1 = NUM_FOR_LEV3[ Random.Range(0, 3) ];
			dq._dqd._num2 = NUM_FOR_LEV3[ Random.Range(0, 3) ];
			dq._dqd._num3 = NUM_FOR_LEV3[ Random.Range(0, 3) ];
			dq._dqd._rewardDia = LEV3_REWARD_DIA[ Random.Range(0, LEV3_REWARD_DIA.Length) ];
			dq._dqd._rewardGold = LEV3_REWARD_GOLD[ Random.Range(0, LEV3_REWARD_GOLD.Length) ];
		}
		else if(lev == 4)
		{
			//index
			dq._dqd._mindex0 = GetRandomMinionIndexForDailyQuest(0, 6);
			dq._dqd._mindex1 = GetRandomMinionIndexForDailyQuest(1, 6);
			dq._dqd._mindex2 = GetRandomMinionIndexForDailyQuest(2, 6);
			dq._dqd._mindex3 = GetRandomMinionIndexForDailyQuest(3, 6);

			dq._dqd._num0 = NUM_FOR_LEV4[ Random.Range(0, 3) ];
			dq._dqd._num1 = NUM_FOR_LEV4[ Random.Range(0, 3) ];
			dq._dqd._num2 = NUM_FOR_LEV4[ Random.Range(0, 3) ];
			dq._dqd._num3 = NUM_FOR_LEV4[ Random.Range(0, 3) ];
			dq._dqd._rewardDia = LEV4_REWARD_DIA[ Random.Range(0, LEV4_REWARD_DIA.Length) ];
			dq._dqd._rewardGold = LEV4_REWARD_GOLD[ Random.Range(0, LEV4_REWARD_GOLD.Length) ];
			dq._dqd._rewardHonor = LEV4_REWARD_DIA[ Random.Range(0, LEV4_REWARD_DIA.Length) ];
		}
		else
		{
			//index
			dq._dqd._mindex0 = GetRandomMinionIndexForDailyQuest(1, 6);
			dq._dqd._mindex1 = GetRandomMinionIndexForDailyQuest(2, 6);
			dq._dqd._mindex2 = GetRandomMinionIndexForDailyQuest(3, 6);
			dq._dqd._mindex3 = GetRandomMinionIndexForDailyQuest(4, 6);

			dq._dqd._num0 = NUM_FOR_LEV5[ Random.Range(0, 3) ];
			dq._dqd._num1 = NUM_FOR_LEV5[ Random.Range(0, 3) ];
			dq._dqd._num2 = NUM_FOR_LEV5[ Random.Range(0, 3) ];
			dq._dqd._num3 = NUM_FOR_LEV5[ Random.Range(0, 3) ];
			dq._dqd._rewardDia = LEV5_REWARD_DIA[ Random.Range(0, LEV5_REWARD_DIA.Length) ];
			dq._dqd._rewardGold = LEV5_REWARD_GOLD[ Random.Range(0, LEV5_REWARD_GOLD.Length) ];
			dq._dqd._rewardHonor = LEV5_REWARD_DIA[ Random.Range(0, LEV5_REWARD_DIA.Length) ];
		}
	}
	
	/// <summary>
	/// Returns a minion index that is absent from every target slot of every listed quest. It draws
	/// a rank in [minRank, maxRank), asks BTDataManager for a minion of that rank, and retries on
	/// -1 or a clash. After 200 tries it logs an error and returns -1, which is then stored as the
	/// target.
	/// </summary>
	int GetRandomMinionIndexForDailyQuest(int minRank, int maxRank)
	{
		int loopN = 0;
		while(true)
		{
			loopN++;
			if(loopN > 200)
			{
				Debug.LogError("randRank and rankIndex ERROR!!");
				return -1;
			}

			bool isSame = false;

			//index
			int randRank = UnityEngine.Random.Range(minRank, maxRank);
			int rankIndex = BTDataManager.Instance.GetRandomMinionIndex_fromRank_for_dailyQuest(randRank);
			if(rankIndex == -1)
				continue;

			
			for(int i=0; i< _dailyQuestList.Count; i++)
			{
				DailyQuest dq = _dailyQuestList[i];
				if(dq._dqd._mindex0 == rankIndex)
				{
					isSame = true;
				}
				if(dq._dqd._mindex1 == rankIndex)
				{
					isSame = true;
				}
				if(dq._dqd._mindex2 == rankIndex)
				{
					isSame = true;
				}
				if(dq._dqd._mindex3 == rankIndex)
				{
					isSame = true;
				}

				// A clash in any quest ends the scan, and the outer loop draws again.
				if(isSame)
					break;
			}


			if(isSame == false)
			{
				return rankIndex;
			}
		}
	}

	/// <summary>
	/// Each kill adds one to every slot in every quest whose target matches it, finished quests
	/// included, and then rechecks completion.
	/// </summary>
	public void NotifyKillMinion(int mIndex)
	{
		for(int i=0; i< _dailyQuestList.Count; i++)
		{
			DailyQuest dq = _dailyQuestList[i];
			if(dq._dqd._mindex0 == mIndex)
			{
				dq._progress0 += 1;
			}
			if(dq._dqd._mindex1 == mIndex)
			{
				dq._progress1 += 1;
			}
			if(dq._dqd._mindex2 == mIndex)
			{
				dq._progress2 += 1;
			}
			if(dq._dqd._mindex3 == mIndex)
			{
				dq._progress3 += 1;
			}
		}

		CheckDoneDailyQuest();
	}

	/// <summary>
	/// A quest is marked done once all four slots meet their targets, and a slot with a target of
	/// zero or less counts as met. Quests already done are skipped, so the badge is raised once per
	/// completion.
	/// </summary>
	void CheckDoneDailyQuest()
	{
		for(int i=0; i < _dailyQuestList.Count; i++)
		{
			DailyQuest dq = _dailyQuestList[i];

			if(dq._isDone == true)
				continue;

			bool isDone0 = false;
			bool isDone1 = false;
			bool isDone2 = false;
			bool isDone3 = false;

			if(dq._dqd._num0 <= 0 || dq._dqd._num0 <= dq._progress0)
				isDone0 = true;

			if(dq._dqd._num1 <= 0 || dq._dqd._num1 <= dq._progress1)
				isDone1 = true;

			if(dq._dqd._num2 <= 0 || dq._dqd._num2 <= dq._progress2)
				isDone2 = true;
			
			if(dq._dqd._num3 <= 0 || dq._dqd._num3 <= dq._progress3)
				isDone3 = true;


			if(isDone0 && isDone1 && isDone2 && isDone3)
			{
				dq._isDone = true;
				_isNewDailyQuest = true;
				NotifyNewDailyQuest();
			}
		}
	}

	/// <summary>
	/// An out-of-range index does nothing. Honor is added at its raw value.
	/// </summary>
	public void GetRewardDailyQuest(int dqIndex)
	{
		if (_dailyQuestList.Count <= dqIndex)
		{
			return;
		}

		DailyQuest dq = _dailyQuestList[dqIndex];
		int gold = dq._dqd._rewardGold;
		// The quest's gold figure multiplies the current per-second rewards rather than being paid
		// flat; for example, 20 pays 20 times that rate.
		BTDouble rewardgold = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();
		rewardgold.Multiple(gold);

		BTLocalUser.Instance.AddToken(TOKEN.GOLD, rewardgold); 



		int honor = dq._dqd._rewardHonor;
		BTLocalUser.Instance.AddToken(TOKEN.HONOR, new BTDouble(honor) ); 


		int dia = dq._dqd._rewardDia;


		// Gold and honor are credited locally in both branches. After the tutorial stage, the
		// remote call receives dia, gold and honor; before it, a reward popup shows and diamonds
		// are credited locally.
		bool hasCompletedTutorial = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);

		if (hasCompletedTutorial) {
			//daily quest 완료 재화 추가 보상
			BTLambdaAPI.Instance.CallRewardDailyQuest (dia, gold, honor);
		} else {
			//daily quest 완료 보상 창 보상 
			Dictionary<string, int> statRewards = new Dictionary<string, int>();
			statRewards.Add("dia", dia);
			statRewards.Add("gold", gold);
			statRewards.Add("honor", honor);
			PopupManager.Instance.Show (POPUP.FX_DAILY_QUEST, 0,statRewards);

			//보석 지급
			BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(dia) );
		}

		// The quest is removed only after its rewards are read, and later indices shift down.
		_dailyQuestList.RemoveAt(dqIndex);

		// A new eight-hour timer starts only when none is running, so claiming several quests does
		// not push back the refill.
		if(_upgradeC.IsExist(INDEX_DAILY_QUEST) == false)
		{
            _upgradeC.StartUpgradeWithRemainTime(INDEX_DAILY_QUEST, DURATION_DAILY_QUEST, false);
		}

		//퀘스트 1개 수행시 바로 저장 한다.
		BTLocalUser.Instance.SaveMB();
	}

	/// <summary>
	/// Removes the quest, starts the timer and saves the same way a claim does, but pays no reward.
	/// </summary>
	public void CancelDailyQuest(int dqIndex)
	{
		if(_dailyQuestList.Count <= dqIndex)
		{
			return;
		}

		_dailyQuestList.RemoveAt(dqIndex);

		if(_upgradeC.IsExist(INDEX_DAILY_QUEST) == false)
		{
            _upgradeC.StartUpgradeWithRemainTime(INDEX_DAILY_QUEST, DURATION_DAILY_QUEST, false);
		}

		//퀘스트 1개 수행시 바로 저장 한다.
		BTLocalUser.Instance.SaveMB();
	}


	/// <summary>
	/// Returns null for an index at or past the end.
	/// </summary>
	public DailyQuest GetDailyQuest(int dqIndex)
	{
		if(dqIndex >= _dailyQuestList.Count)
			return null;

		return _dailyQuestList[dqIndex];
	}

	public int GetNumDailyQuest()
	{
		return _dailyQuestList.Count;
	}

	public void CompleteMethod(int index)
	{
		_isNewDailyQuest = true;
		NotifyNewDailyQuest();
	}

	/// <summary>
	/// Publishes 1 under key 16000 only when that key is registered and the flag is set; otherwise
	/// it publishes 0.
	/// </summary>
	public void NotifyNewDailyQuest()
	{
		if (BTValueChangeDetector.Instance.IsRegist(16000) && _isNewDailyQuest) {
			BTValueChangeDetector.Instance.Detect_Value_Int(16000, 1);
		} else {
			BTValueChangeDetector.Instance.Detect_Value_Int(16000, 0);
		}
	}

	public void ResetBadge()
	{
		_isNewDailyQuest = false;
		NotifyNewDailyQuest();
	}

}
