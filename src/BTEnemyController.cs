/*
 * Builds the enemy roster for floors, dungeons and PVP matches, storing one BTMinionData per enemy
 * under a fresh id in _itemDict, and schedules each spawn on a "RecallMinion" timer of the game
 * controller. Every Reset method first returns the previous roster's data objects to a stack pool.
 * It then draws ids until the deck's CheckNewID accepts one, fills a pooled object and registers
 * the minion index with AddServantToPool. Spawns are staggered in time and happen only while the
 * game controller reports it is preparing. For PVP, relic bonuses are summed per EFFECT slot, and
 * the GetEffect methods add up the matching slots. Init must run first, since it creates every
 * container.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BT_DB;

/// <summary>
/// Pairs a minion table index with the number of copies a stage or dungeon spawns; the Reset
/// methods loop _mNum times per entry.
/// </summary>
public struct StageMinion
{
	public int _mIndex;
	public int _mNum;

	public StageMinion(int index, int num)
	{
		_mIndex = index;
		_mNum = num;
	}

	public void Reset(int index, int num)
	{
		_mIndex = index;
		_mNum = num;
	}
};


public class BTEnemyController : MonoBehaviour {

	private BTGameController m_gc;

	private Dictionary<uint, BTItem> _itemDict;			/** temp information of enemys (just add & clear, not using remove) */
	/// <summary>
	/// One summed relic bonus per EFFECT value, indexed by the enum cast to int.
	/// </summary>
	private List<int> m_currEffectValueList;
	private List<uint> _shuffleIdList;					/** just for suffle index. it is shared container, Do it must be clear */

	private Stack<BTMinionData> _poolMinionData;		/** use minionData pool. caching data and pushing when reset _itemDict */
	/// <summary>
	/// Filled only by ResetForPVP with each enemy's position in the PVP list, which RecallMinion
	/// passes on to SpawnMinion.
	/// </summary>
	private Dictionary<uint, int> _idToNumDict;			/** key id, value num from request file */

	#region BTController
	public void Init()
	{
		m_gc = BTGameController.Instance;

		_itemDict = new Dictionary<uint, BTItem>();
		_idToNumDict = new Dictionary<uint, int>();

		m_currEffectValueList = new List<int>();
		_shuffleIdList = new List<uint>();

		_poolMinionData = new Stack<BTMinionData>();
		// Pre-fills the pool, so the first ten draws reuse these objects.
		LoadMinionData();

		// The list is sized here, once, to EFFECT.MAX zeros; CalcAllEnemyEffects only overwrites
		// existing slots, so every index below EFFECT.MAX stays valid.
		for (int i = 0; i < (int)EFFECT.MAX; ++i)
		{
			m_currEffectValueList.Add(0);
		}
	}

	/// <summary>
	/// Every field is overwritten by Reset before a pooled entry is used, in each caller.
	/// </summary>
	private void LoadMinionData(int count = 10)
	{
		for (int i = 0; i < count; ++i)
		{
			BTMinionData m = new BTMinionData(0, -1, 0, 0, 0, false);
			_poolMinionData.Push(m);
		}
	}

	private BTMinionData ReuseMinionData()
	{
		// An empty pool grows by another ten, so Pop always has an entry to return.
		if (_poolMinionData.Count <= 0)
		{
			LoadMinionData();
		}

		return _poolMinionData.Pop();
	}

	private void TrashMinionData(BTMinionData md)
	{
		_poolMinionData.Push(md);
	}

	/// <summary>
	/// BTMinionData list 초기화
	/// </summary>
	private void ClearMinionDataDict()
	{
		// Each stored value goes back to the pool before the dictionary is emptied, so the next
		// roster can reuse it.
		foreach(BTItem element in _itemDict.Values)
		{
			TrashMinionData(element as BTMinionData);
		}
		_itemDict.Clear();
	}
	#endregion

	public void ResetForFloor()
	{
		ClearMinionDataDict();

		int floor = BTLocalUser.Instance.GetCurrentFloor();
		List<StageMinion> sList = BTDataManager.Instance.GetStageMinions(floor);

		// Stage enemies grow one level per floor, e.g. floor 5 gives 6.
		int level = floor * 1 + 1;
		int reinforce = 0;

		for (int i = 0; i < sList.Count; ++i)
		{
			StageMinion sInfo = sList[i];
			int mIndex = sInfo._mIndex;
			MinionParam mInfo = BTDataManager.Instance.GetMinionInfo(mIndex);

			for (int j = 0; j < sInfo._mNum; ++j)
			{
				// Keep drawing sequential ids until m_myDeckC.CheckNewID returns true for one.
				uint idMinion = m_gc.GetSeqIdForEnemy();
				while (!m_gc.m_myDeckC.CheckNewID(idMinion))
				{
					idMinion = m_gc.GetSeqIdForEnemy();
				}

				BTMinionData minionData = ReuseMinionData();
				minionData.Reset(idMinion, mIndex, mInfo.Rank, level, reinforce, false);
				// Indexer assignment rather than Add, so a repeated id overwrites its entry
				// instead of throwing.
				_itemDict[idMinion] = minionData;

				m_gc.AddServantToPool(mIndex);
			}
		}

		_shuffleIdList.Clear();

		// Inserting each key at a random position in 0..Count shuffles the order; Unity's int
		// Random.Range excludes its max, so Count + 1 lets a key land at the end. For example,
		// with two keys placed, the third goes to index 0, 1 or 2.
		foreach (var pair in _itemDict)
		{
			int randomIndex = Random.Range(0, _shuffleIdList.Count + 1);
			_shuffleIdList.Insert(randomIndex, pair.Key);
		}

		int currentTime = 0;
		// for recall
		for (int i = 0; i < _shuffleIdList.Count; ++i)
		{
			uint minionId = _shuffleIdList[i];

			// Base intervals start at 2 and grow by 1 or 2 each step (Range(1,3) gives 1 or 2).
			// Gaps of 1 then 2 give intervals 2, 3 and 5.
			ReserveRecallMinion(minionId, currentTime + 2);
			currentTime = currentTime + Random.Range(1, 3);
		}
	}

	public void ResetForDungeon(int num, int subNum, int difficulty)
	{
		ClearMinionDataDict();

		// Difficulty selects a block of ten sub-ids: sub 3 at difficulty 2 looks up 23.
		int subDif = subNum + (difficulty * 10);
		DungeonParam dParam = BTDataManager.Instance.GetDungeonParam(num, subDif);
		List<StageMinion> sList = BTDataManager.Instance.GetDungeonEnemy(num, subDif);

		int level = 0;
		int reinforce = dParam.Reinforce;

		for (int i = 0; i < sList.Count; ++i)
		{
			StageMinion sInfo = sList[i];
			int mIndex = sInfo._mIndex;
			MinionParam mInfo = BTDataManager.Instance.GetMinionInfo(mIndex);

			for (int j = 0; j < sInfo._mNum; ++j)
			{
				uint idMinion = m_gc.GetSeqIdForEnemy();
				while (!m_gc.m_myDeckC.CheckNewID(idMinion))
				{
					idMinion = m_gc.GetSeqIdForEnemy();
				}

				BTMinionData minionData = ReuseMinionData();
				minionData.Reset(idMinion, mIndex, mInfo.Rank, level, reinforce, false);
				_itemDict[idMinion] = minionData;

				m_gc.AddServantToPool(mIndex);
			}
		}

		_shuffleIdList.Clear();

		foreach (var pair in _itemDict)
		{
			int randomIndex = Random.Range(0, _shuffleIdList.Count + 1);
			_shuffleIdList.Insert(randomIndex, pair.Key);
		}

		int currentTime = 0;

		// for recall
		for (int i = 0; i < _shuffleIdList.Count; ++i)
		{
			uint minionId = _shuffleIdList[i];

			// Base intervals start at 1 here, so after ReserveRecallMinion's jitter and clamp the
			// first dungeon enemy can appear after 0.1 s.
			ReserveRecallMinion(minionId, currentTime+1);
			currentTime = currentTime + Random.Range(1, 3);
		}
	}

	public void ResetForPVP()
	{
		ClearMinionDataDict();
		_idToNumDict.Clear();

		List<PvpEnemyData> infoList = BTGameController.Instance.m_pvpC._pvpMinions;

		// Relic totals are rebuilt for the new opponent before its roster is created.
		CalcAllEnemyEffects();

		for (int i = 0; i < infoList.Count; ++i)
		{
			PvpEnemyData info = infoList[i];
			int mIndex = info._index;

			// invalid index protection
			int maxIndex = BTDataManager.Instance.GetMinionMaxIndex();
			// An index beyond the minion table is replaced by a random LEGEND-rank minion.
			if (maxIndex < mIndex)
			{
				mIndex = BTDataManager.Instance.GetRandomMinionIndex_fromRank((int)RANK.LEGEND);
			}

			// The PVP entry's _level is passed in Reset's reinforce slot, with level fixed at 0.
			int currAddNum = info._level;

			MinionParam mInfo = BTDataManager.Instance.GetMinionInfo(mIndex);

			uint idMinion = m_gc.GetSeqIdForEnemy();
			while (!m_gc.m_myDeckC.CheckNewID(idMinion))
			{
				idMinion = m_gc.GetSeqIdForEnemy();
			}

			BTMinionData minionData = ReuseMinionData();
			minionData.Reset(idMinion, mIndex, mInfo.Rank, 0, currAddNum, false);
			_itemDict[idMinion] = minionData;
			// Add throws on a duplicate id; it records list position i for RecallMinion.
			_idToNumDict.Add(idMinion, i);

			m_gc.AddServantToPool(mIndex);
		}

		int gapTime = 0;

		// for recall
		foreach (var pair in _itemDict)
		{
			// PVP keeps dictionary enumeration order, with no shuffle; intervals start at 2 and
			// grow by 1 or 2.
			ReserveRecallMinion(pair.Value.GetId(), (gapTime + 2));
			gapTime = gapTime + Random.Range(1, 3);
		}
	}

	public void ReserveRecallMinion(uint minionId, int interval = 8)
	{
		// Outside the preparing phase the call does nothing.
		if (!m_gc.IsPreparing())
		{
			return;
		}

		if (_itemDict.ContainsKey(minionId))
		{
			// Cancel any pending timer for this id first, so rescheduling replaces it rather than
			// adding a second spawn.
			m_gc.Stop_Timer(gameObject, "RecallMinion", minionId);

			var temp = _itemDict[minionId] as BTMinionData;
			// Both bounds are ints, so the int overload returns a whole number from interval-2 to
			// interval+1. The default 8 gives 6–9 s; interval 1 gives -1 to 2, which the clamp
			// raises to at least 0.1 s.
			float delay = UnityEngine.Random.Range(interval - 2, interval + 2);
			delay = Mathf.Clamp(delay, 0.1f, delay);
			m_gc.Start_Timer(gameObject, "RecallMinion", delay, false, minionId);
		}
	}

	public void RecallMinion(uint minionId)
	{
		// Re-checked here because the timer can fire after the preparing phase has ended.
		if (!m_gc.IsPreparing())
		{
			return;
		}

		if (_itemDict.ContainsKey(minionId))
		{
			var minionData = _itemDict[minionId] as BTMinionData;

			if (BTGameController.Instance.GetTypeIngame() == TYPE_INGAME.PVP)
			{
				// Entries exist only when ResetForPVP built the roster.
				int num = _idToNumDict[minionData.GetId()];
				m_gc.SpawnMinion(Defs.BTALLY_TYPE.ENEMY, minionData, true, num);
			}
			else
			{
				m_gc.SpawnMinion(Defs.BTALLY_TYPE.ENEMY, minionData);
			}

			if (BTGameController.Instance.GetTypeIngame() == TYPE_INGAME.DUNGEON)
			{
				BTGameController.Instance.m_dungeonC.NotifySpawnEnemy(minionData._index);
			}
		}
	}

	/// <summary>
	/// Builds the dungeon boss like a roster entry but spawns it at once and returns the actor. Its
	/// data never enters _itemDict, so ClearMinionDataDict does not return it to the pool.
	/// </summary>
	public BTBaseActor RecallBoss(int num, int subNum, int difficulty)
	{
		int subDif = subNum + (difficulty * 10);
		DungeonParam dParam = BTDataManager.Instance.GetDungeonParam(num, subDif);

		int level = 0;
		int reinforce = dParam.Reinforce;

		MinionParam mInfo = BTDataManager.Instance.GetMinionInfo(dParam.BossIndex);
		uint idMinion = m_gc.GetSeqIdForEnemy();
		while (!m_gc.m_myDeckC.CheckNewID(idMinion))
		{
			idMinion = m_gc.GetSeqIdForEnemy();
		}

		BTMinionData minionData = ReuseMinionData();
		minionData.Reset(idMinion, dParam.BossIndex, mInfo.Rank, level, reinforce, false);
		return m_gc.SpawnDungeonBoss(Defs.BTALLY_TYPE.ENEMY, minionData);
	}

	/// <summary>
	/// Zeroes every slot, then adds each relic's base value plus per-level growth. EffectV 10,
	/// EffectUp 3 and level 4 give 22.
	/// </summary>
	private void CalcAllEnemyEffects()
	{
		List<PvpEnemyData> relicList = BTGameController.Instance.m_pvpC._pvpRelics;

		for (int i = 0; i < m_currEffectValueList.Count; ++i)
		{
			m_currEffectValueList[i] = 0;
		}

		for (int i = 0; i < relicList.Count; ++i)
		{
			PvpEnemyData info = relicList[i];
			RelicParam rParams = BTDataManager.Instance.GetRelicInfo(info._index);
			int effectType = rParams.Effect;
			// RelicParam holds one effect: a relic has no secondary one.
			int effectTypeOther = (int)EFFECT.NONE;

			int effectValue = rParams.EffectV + rParams.EffectUp * info._level;

			// Relics with the same effect type stack additively.
			int updateValue = m_currEffectValueList[effectType];
			updateValue = updateValue + effectValue;
			m_currEffectValueList[effectType] = updateValue;

			if (effectTypeOther != (int)EFFECT.NONE)
			{
				int effectValueOther = rParams.EffectV + rParams.EffectUp * info._level;
				updateValue = m_currEffectValueList[effectTypeOther];
				updateValue = updateValue + effectValueOther;
				m_currEffectValueList[effectTypeOther] = updateValue;
			}
		}
	}

	/// <summary>
	/// The bonus is the general slot plus the range or close slot plus the species slot; unlisted
	/// species add nothing. POINT_HP 5, POINT_HP_RANGE 3 and POINT_HP_BREED_ELF 2 give 10 for an
	/// elf ranger.
	/// </summary>
	public int GetEffectHP(Defs.SPECIES species, bool isRanger)
	{
		int totalEffect = 0;

		totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_HP)];
		if (isRanger)
		{
			totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_HP_RANGE)];
		}
		else
		{
			totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_HP_CLOSE)];
		}
		switch (species)
		{
			case Defs.SPECIES.HUMAN:
				totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_HP_BREED_HUMAN)];
				break;
			case Defs.SPECIES.ELF:
				totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_HP_BREED_ELF)];
				break;
			case Defs.SPECIES.ORC:
				totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_HP_BREED_ORC)];
				break;
			case Defs.SPECIES.UNDEAD:
				totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_HP_BREED_UNDEAD)];
				break;
			default:
				break;
		}
		return totalEffect;
	}

	/// <summary>
	/// Same sum as GetEffectHP, using the attack slots.
	/// </summary>
	public int GetEffectAtk(Defs.SPECIES species, bool isRanger)
	{
		int totalEffect = 0;

		totalEffect += m_currEffectValueList[((int)EFFECT.POINT_ATK)];
		if (isRanger)
		{
			totalEffect += m_currEffectValueList[((int)EFFECT.POINT_ATK_RANGE)];
		}
		else
		{
			totalEffect += m_currEffectValueList[((int)EFFECT.POINT_ATK_CLOSE)];
		}
		switch (species)
		{
			case Defs.SPECIES.HUMAN:
				totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_ATK_BREED_HUMAN)];
				break;
			case Defs.SPECIES.ELF:
				totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_ATK_BREED_ELF)];
				break;
			case Defs.SPECIES.ORC:
				totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_ATK_BREED_ORC)];
				break;
			case Defs.SPECIES.UNDEAD:
				totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_ATK_BREED_UNDEAD)];
				break;
			default:
				break;
		}
		return totalEffect;
	}

	/// <summary>
	/// Same sum as GetEffectHP, using the defence slots.
	/// </summary>
	public int GetEffectDef(Defs.SPECIES species, bool isRanger)
	{
		int totalEffect = 0;

		totalEffect += m_currEffectValueList[((int)EFFECT.POINT_DEF)];
		if (isRanger)
		{
			totalEffect += m_currEffectValueList[((int)EFFECT.POINT_DEF_RANGE)];
		}
		else
		{
			totalEffect += m_currEffectValueList[((int)EFFECT.POINT_DEF_CLOSE)];
		}
		switch (species)
		{
			case Defs.SPECIES.HUMAN:
				totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_DEF_BREED_HUMAN)];
				break;
			case Defs.SPECIES.ELF:
				totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_DEF_BREED_ELF)];
				break;
			case Defs.SPECIES.ORC:
				totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_DEF_BREED_ORC)];
				break;
			case Defs.SPECIES.UNDEAD:
				totalEffect = totalEffect + m_currEffectValueList[((int)EFFECT.POINT_DEF_BREED_UNDEAD)];
				break;
			default:
				break;
		}
		return totalEffect;
	}

}
