using UnityEngine;
using System.Collections.Generic;
using BT_DB;

/// <summary>
/// Keeps the five dungeons (open time, cleared difficulty and step), the dungeon search, the
/// dungeon tickets and their refill, and the dungeon fight being played.
/// </summary>
public class BTDungeonController : MonoBehaviour
{
	List<BTDungeonData> _dungeonDatas;
	bool _isSearch;
	double _searchEndTime;

	BTUpgradeController _upgradeC;

	int _currDungeon;
	int _currSub;
	int _currDifficulty;

	/// <summary>
	/// Enemies of the current fight still to spawn, one entry per enemy group, and the text that
	/// shows each group's count.
	/// </summary>
	List<StageMinion> _enemyGroups;
	GameObject[] _enemyNumRecievers;

	public GameObject _panelEnemyNum;				// shown during a dungeon fight
	public DungeonEnemyNumReciever[] _enemyNums;

	public void Init()
	{
		_upgradeC = GetComponent<BTUpgradeController>();
		_upgradeC.Init(1f);

		_dungeonDatas = new List<BTDungeonData>();
		_enemyGroups = new List<StageMinion>();
		_enemyNumRecievers = new GameObject[3];
		for (int i = 0; i < _enemyNums.Length; ++i)
		{
			_enemyNums[i].Regist(i);
		}

		for (int i = 0; i < Defs.MAX_DUNGEON; ++i)
		{
			BTDungeonInfo info = BTLocalUser.Instance.GetLoadedDungeonInfo(i);
			if (info != null)
			{
				_dungeonDatas.Add(new BTDungeonData(i, info._isDoing, info._time, info._difficulty, info._progress));
			}
			else
			{
				_dungeonDatas.Add(new BTDungeonData(i, false, 0, 0, 0));
			}
		}

		double searchTime = BTLocalUser.Instance.GetLoadedSearchDugeonInfo();
		_isSearch = searchTime > 0;
		_searchEndTime = searchTime;

		// Tickets refill one per 10 minutes up to the cap; the refills due while the game was
		// closed are added now.
		double now = Formula.GetUnixTimeStampUTC();
		double endTime = BTLocalUser.Instance.GetLoadedTicketEndTime(TOKEN.DUNGEON_TICKET);
		while (!IsFullTicket() && endTime <= now)
		{
			BTLocalUser.Instance.AddToken(TOKEN.DUNGEON_TICKET, new BTDouble(1));
			endTime += Defs.TIME_REFRESH_DUNGEON_TOKEN;
		}

		if (!IsFullTicket())
		{
			_upgradeC.StartUpgradeWithRemainTime((int)TOKEN.DUNGEON_TICKET, endTime - now);
		}
	}

	bool IsFullTicket()
	{
		return BTLocalUser.Instance.IsFullToken(TOKEN.DUNGEON_TICKET, BTLocalUser.Instance.GetDungoneTotalTicketNum());
	}

	public List<BTDungeonData> GetDungeonDatas()
	{
		return _dungeonDatas;
	}

	/// <summary>
	/// A dungeon stays open until its end time.
	/// </summary>
	public bool IsOpenDungeon(int dungeonIndex)
	{
		BTDungeonData data = _dungeonDatas[dungeonIndex];
		return data._isOpen && data._endTime > Formula.GetUnixTimeStampUTC();
	}

	public double GetDungeonEndTime(int dungeonIndex)
	{
		return _dungeonDatas[dungeonIndex]._endTime;
	}

	public bool GetIsSearchDungeon()
	{
		return _isSearch;
	}

	public double GetSearchEndTime()
	{
		return _searchEndTime;
	}

	public double GetTicketEndTime()
	{
		return _upgradeC.GetEndTime((int)TOKEN.DUNGEON_TICKET);
	}

	/// <summary>
	/// Highest entry that may be played, packed as difficulty x 10 + step.
	/// </summary>
	public int GetDungeonProgress(int dungeonIndex)
	{
		BTDungeonData data = _dungeonDatas[dungeonIndex];
		return data._difficulty * 10 + data._progress;
	}

	/// <summary>
	/// A dungeon button of the Dungeon panel: the detail of the dungeon's highest playable entry.
	/// </summary>
	public void ClickDungeon(int dungeonIndex)
	{
		PopupManager.Instance.Show(POPUP.DUNGEON_DETAIL, (uint)dungeonIndex, GetDungeonProgress(dungeonIndex));
	}

	/// <summary>
	/// Pays one ticket and starts the fight; the enemy counts per group are shown as they spawn.
	/// </summary>
	public void EnterDungeon(int numDungeon, int num, int difficulty)
	{
		BTLocalUser.Instance.SpendToken(TOKEN.DUNGEON_TICKET, new BTDouble(1));
		if (!_upgradeC.IsExist((int)TOKEN.DUNGEON_TICKET))
		{
			_upgradeC.StartUpgradeWithRemainTime((int)TOKEN.DUNGEON_TICKET, Defs.TIME_REFRESH_DUNGEON_TOKEN);
		}

		_currDungeon = numDungeon;
		_currSub = num;
		_currDifficulty = difficulty;
		BTLocalUser.Instance.SetLastOpenDungeonNum(numDungeon);

		// The data manager reuses its list, so the groups are copied.
		_enemyGroups.Clear();
		_enemyGroups.AddRange(BTDataManager.Instance.GetDungeonEnemy(numDungeon, num + difficulty * 10));
		_panelEnemyNum.SetActive(true);
		for (int i = 0; i < _enemyNums.Length; ++i)
		{
			_enemyNums[i].gameObject.SetActive(i < _enemyGroups.Count);
			SendEnemyNum(i);
		}

		BTLocalUser.Instance.SaveMB();

		BTGameController.Instance.StartDungeonBattle(numDungeon, num, difficulty);
	}

	/// <summary>
	/// End of the dungeon fight. A win pays the dungeon's reward token (plus the bought bonus) and
	/// unlocks the next entry when the last unlocked one was cleared.
	/// </summary>
	public void EndDungeon(bool isWin)
	{
		_panelEnemyNum.SetActive(false);
		if (isWin)
		{
			int packed = _currSub + _currDifficulty * 10;
			DungeonParam param = BTDataManager.Instance.GetDungeonParam(_currDungeon, packed);
			BTDouble reward = new BTDouble(param.RewardF, param.RewardJ);
			BTDouble extraReward = new BTDouble(reward);
			extraReward.Multiple(BTLocalUser.Instance.GetNumBuyShopItem(8));
			extraReward.Multiple(100);
			extraReward.ShiftUnitDown(1);
			reward.Add(extraReward);
			BTLocalUser.Instance.AddToken(TOKEN.SURVIVE_TICKET + _currDungeon, reward);

			BTDungeonData data = _dungeonDatas[_currDungeon];
			if (packed == GetDungeonProgress(_currDungeon))
			{
				data._progress++;
				if (data._progress >= Defs.MAX_SUB_DUNGEON)
				{
					if (data._difficulty < Defs.MAX_DIFFICULTY_DUNGEON - 1)
					{
						data._difficulty++;
						data._progress = 0;
					}
					else
					{
						data._progress = Defs.MAX_SUB_DUNGEON - 1;
					}
				}
			}

			PopupManager.Instance.Show(POPUP.WIN_DUNGEON, (uint)_currDungeon, reward, null);
		}
		else
		{
			PopupManager.Instance.Show(POPUP.DEFEATED, 0, 0, null);
		}

		BTLocalUser.Instance.SaveMB();
	}

	/// <summary>
	/// Fills the tickets to the cap and stops the refill timer.
	/// </summary>
	public void MakeDungeonTicketFull()
	{
		BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble(BTLocalUser.Instance.GetDungoneTotalTicketNum()), true);

		if (_upgradeC.IsExist((int)TOKEN.DUNGEON_TICKET))
		{
			_upgradeC.ForceClear((int)TOKEN.DUNGEON_TICKET);
		}

		BTLocalUser.Instance.SaveMB();
	}

	public void NotifySpawnEnemy(int minionIndex)
	{
		for (int i = 0; i < _enemyGroups.Count; ++i)
		{
			StageMinion group = _enemyGroups[i];
			if (group._mIndex == minionIndex && group._mNum > 0)
			{
				group._mNum--;
				_enemyGroups[i] = group;
				SendEnemyNum(i);
				return;
			}
		}
	}

	public void RegistRecievr_EnemyNum(int index, GameObject reciever)
	{
		_enemyNumRecievers[index] = reciever;
		SendEnemyNum(index);
	}

	void SendEnemyNum(int index)
	{
		if (index < _enemyGroups.Count && _enemyNumRecievers[index] != null)
		{
			_enemyNumRecievers[index].SendMessage("NotifyNum", _enemyGroups[index]._mNum);
		}
	}

	/// <summary>
	/// Ticket refill: one ticket, and the next 10 minutes start while still below the cap.
	/// </summary>
	public void CompleteMethod(int index)
	{
		BTLocalUser.Instance.AddToken(TOKEN.DUNGEON_TICKET, new BTDouble(1));

		if (!IsFullTicket())
		{
			_upgradeC.StartUpgradeWithRemainTime(index, Defs.TIME_REFRESH_DUNGEON_TOKEN);
		}
	}
}
