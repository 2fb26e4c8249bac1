using UnityEngine;
using System.Collections.Generic;
using BT_DB;

/// <summary>
/// The game scene's controller; every m_* controller is set in the scene. Start brings up the data
/// and the player, runs each controller's Init, reports the offline march and starts the current
/// floor. Update runs the battle: a battle prepares while the enemies of its roster are still to
/// come, fights until one side has lost, and then moves on: a floor goes to the next floor on a win
/// and back one floor on a defeat, a dungeon or PVP fight reports its result and returns to the
/// current floor.
/// </summary>
public class BTGameController : MonoBehaviour, IWeapon {
	public const float FIELD_LENGTH = 1000f;			// the player's hero stands at x 0, the enemy side at x FIELD_LENGTH
	private const float FIELD_HEIGHT = 200f;			// minions walk on lanes y 0..FIELD_HEIGHT
	private const float SPAWN_OFFSET = 50f;				// minions appear this far in front of their side
	private const int TIME_OFFLINE_MAX = 43200;			// offline time counts up to 12 hours, as for quest gold
	private const int TIME_OFFLINE_STAGE = 600;			// one stage marched per 10 minutes offline

	private enum STATE {
		NONE,		// no battle: between floors, behind the curtain
		PREPARE,	// fighting while enemies of the roster are still to come
		FIGHT,		// every enemy has come
		END,		// decided, ended on the next frame
	}

	private static BTGameController instance;

	public BTQuestController		m_questC;
	public BTCouponController		m_couponC;
	public BTPVPController			m_pvpC;
	public BTMagicController		m_magicC;
	public BTMailController			m_mailC;
	public BTDailyQuestController	m_dailyQuestC;
	public BTMyDeckController		m_myDeckC;
	public BTRelicController		m_relicC;
	public BTDungeonController		m_dungeonC;
	public BTShopController			m_shopC;
	public BTBoxController			m_boxC;
	public BTTutorialController		m_tutoC;
	public BTSpriteProvider			m_spriteProvider;
	public BTFloorController		m_floorC;
	public BTEnemyController		m_enemyC;

	public GameObject				m_allObjects;		// parent of the battle objects and the spells
	public DisplayBar				m_stageBar;			// the enemies of the battle still to beat
	public GameObject[]				m_prefabWeapons;	// ranged weapons by MinionParam.AtkIndex / TowerParam.RangeIndex

	private bool _isInited;
	private BTTimerController m_timerC;

	private TYPE_INGAME _typeIngame = TYPE_INGAME.NORMAL;
	private STATE _state = STATE.NONE;
	private bool _isVictory;
	private int _numToSpawn;
	private int _numDungeon;
	private uint _seqIdEnemy;
	private uint _seqIdAbility;

	private BTBaseActor _hero;
	private BTBaseActor _enemyHero;
	private List<BTMinion> _allies = new List<BTMinion>();
	private List<BTMinion> _enemies = new List<BTMinion>();
	private List<uint> _respawnIds = new List<uint>();

	private Stack<BTMinion> _poolMinion = new Stack<BTMinion>();
	private Stack<BTAbility> _poolAbility = new Stack<BTAbility>();
	private Dictionary<int, BTPoolScript<BTWeapon>> _poolWeapons = new Dictionary<int, BTPoolScript<BTWeapon>>();

	public static BTGameController Instance {
		get { return instance; }
	}

	public static bool IsInited() {
		return instance != null && instance._isInited;
	}

	void Awake()
	{
		instance = this;

		GameObject objBuf = new GameObject("TimerController");
		objBuf.transform.parent = transform;
		m_timerC = objBuf.AddComponent<BTTimerController>();
	}

	void Start()
	{
		// The first access loads the player's save, or makes a new player, and the balance data.
		BTLocalUser.Instance.RequestBanner();

		for (int i = 0; i < Defs.BASE_NEEDED_NUM_EFFECTS_PER_GAME; ++i)
		{
			_poolAbility.Push(new BTAbility());
		}
		_hero = CreateActor<BTBaseActor>("Hero");
		_enemyHero = CreateActor<BTBaseActor>("EnemyHero");

		// Relics before quests: quest costs and rewards read the relic effects.
		m_relicC.Init();
		m_myDeckC.Init();
		m_shopC.Init();
		m_boxC.Init();
		m_dungeonC.Init();
		m_questC.Init();
		m_dailyQuestC.Init();
		m_magicC.Init();
		m_pvpC.Init();
		m_mailC.Init();
		m_couponC.Init();
		m_tutoC.Init();
		m_floorC.Init();
		m_enemyC.Init();

		m_floorC.onCurtainClose.AddListener(StartFloor);

		m_questC.ShowUpOfflineReport(MarchOffline());

		_isInited = true;
		m_boxC.CheckAttendReward();
		BTLambdaAPI.Instance.CallLogin();

		if (!BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_GAME_START))
		{
			m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_GAME_START, 0.5f);
		}

		m_floorC.RefreshDisplay();
		StartFloor();
	}

	/// <summary>
	/// Stages gained while the game was closed: one per TIME_OFFLINE_STAGE seconds of up to
	/// TIME_OFFLINE_MAX seconds, sped up by the deck minions' offline buff (percent, at most
	/// Defs.MAX_BUFF_OFFLINE_SPEED_UP). A new player, with no save time, gets none.
	/// </summary>
	private int MarchOffline()
	{
		double lastTime = BTLocalUser.Instance.GetLoadedLastUpdateTime();
		if (lastTime <= 0)
		{
			return 0;
		}

		double offlineTime = System.Math.Min(Formula.GetUnixTimeStampUTC() - lastTime, TIME_OFFLINE_MAX);
		int buff = Mathf.Min(m_myDeckC.GetBuffMinion()._buffOfflineSpeedUp, Defs.MAX_BUFF_OFFLINE_SPEED_UP);
		int stage = (int)(offlineTime * (100 + buff) / 100 / TIME_OFFLINE_STAGE);
		if (stage <= 0)
		{
			return 0;
		}

		BTLocalUser.Instance.AddCurrentFloor(stage);
		int floor = BTLocalUser.Instance.GetCurrentFloor();
		if (BTLocalUser.Instance.GetMaxThisTimeStage() < floor)
		{
			BTLocalUser.Instance.SetMaxThisTimeStage(floor);
		}
		return stage;
	}

	void Update()
	{
		if (!_isInited) return;

		// The shop's speed items run the whole game faster.
		if (m_shopC.IsSpeed5State())
			Time.timeScale = 5f;
		else if (m_shopC.IsSpeed2State())
			Time.timeScale = 2f;
		else
			Time.timeScale = 1f;

		if (_state == STATE.PREPARE && _numToSpawn <= 0)
		{
			_state = STATE.FIGHT;
		}
		if (_state == STATE.FIGHT && _enemies.Count == 0)
		{
			FinishBattle(true);
		}
		if (_state == STATE.END)
		{
			EndBattle();
		}
	}

	#region battle flow
	public TYPE_INGAME GetTypeIngame()		{ return _typeIngame; }
	public bool IsPreparing()				{ return _state == STATE.PREPARE; }
	public bool IsFighting()				{ return _state == STATE.PREPARE || _state == STATE.FIGHT; }

	/// <summary>
	/// Starts the current floor's battle; also the listener of the floor curtain.
	/// </summary>
	public void StartFloor()
	{
		ClearBattle();
		_typeIngame = TYPE_INGAME.NORMAL;
		m_floorC.ActiveHeadPanel(true);

		BeginBattle();
		m_enemyC.ResetForFloor();
		SpawnDeck();
	}

	/// <summary>
	/// Called by BTDungeonController.EnterDungeon once the ticket is spent. The dungeon's banned
	/// species stays out of the deck, and the fight is lost after Defs.TIME_DUNGEON_ING seconds.
	/// </summary>
	public void StartDungeonBattle(int numDungeon, int subNum, int difficulty)
	{
		ClearBattle();
		_typeIngame = TYPE_INGAME.DUNGEON;
		_numDungeon = numDungeon;
		m_floorC.StopDisplayNewFloor();
		m_floorC.ActiveHeadPanel(false);

		BeginBattle();
		m_enemyC.ResetForDungeon(numDungeon, subNum, difficulty);
		m_enemyC.RecallBoss(numDungeon, subNum, difficulty);
		SpawnDeck();

		Start_Timer(gameObject, "Defeat_Battle", Defs.TIME_DUNGEON_ING);
	}

	/// <summary>
	/// Starts the fight against the opponent of m_pvpC's last match (after ResponsePVPStart, which
	/// runs the PVP time limit). The opponent has a hero too.
	/// </summary>
	public void StartPVPBattle()
	{
		ClearBattle();
		_typeIngame = TYPE_INGAME.PVP;
		m_floorC.StopDisplayNewFloor();
		m_floorC.ActiveHeadPanel(false);

		BeginBattle();
		m_pvpC.PrepareEnemyMagicBtns();
		m_enemyC.ResetForPVP();
		SpawnDeck();
	}

	/// <summary>
	/// Ends the battle with no result (a rebirth): the curtain's StartFloor brings the next one.
	/// </summary>
	public void StopBattle()
	{
		_state = STATE.NONE;
		ClearBattle();
	}

	public void Defeat_Battle()
	{
		FinishBattle(false);
	}

	private void FinishBattle(bool isVictory)
	{
		if (!IsFighting()) return;

		_state = STATE.END;
		_isVictory = isVictory;
	}

	private void BeginBattle()
	{
		_state = STATE.PREPARE;
		_numToSpawn = 0;

		TowerParam tower = BTDataManager.Instance.Get_Tower_Info(0);
		_hero.gameObject.SetActive(true);
		_hero.ResetHero(this, Defs.BTALLY_TYPE.ALLIANCE, tower, new Vector2(0f, FIELD_HEIGHT / 2));
		if (_typeIngame == TYPE_INGAME.PVP)
		{
			_enemyHero.gameObject.SetActive(true);
			_enemyHero.ResetHero(this, Defs.BTALLY_TYPE.ENEMY, tower, new Vector2(FIELD_LENGTH, FIELD_HEIGHT / 2));
		}
	}

	private void EndBattle()
	{
		_state = STATE.NONE;
		ClearBattle();
		m_magicC.ResetMagicSilent();

		if (_typeIngame == TYPE_INGAME.NORMAL)
		{
			if (_isVictory)
			{
				m_floorC.GoNextFloor();
				if (BTLocalUser.Instance.GetCurrentFloor() >= 50 && !BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50))
				{
					m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_STAGE50, 0.5f);
				}
			}
			else
			{
				m_floorC.GoPrevFloor();
			}
			return;
		}

		// Back to the floors: the curtain closes and StartFloor runs. The result comes after.
		TYPE_INGAME typeEnded = _typeIngame;
		_typeIngame = TYPE_INGAME.NORMAL;
		m_floorC.ActiveHeadPanel(true);
		m_floorC.GoCurrentFloor();

		if (typeEnded == TYPE_INGAME.DUNGEON)
		{
			m_dungeonC.EndDungeon(_isVictory);
		}
		else
		{
			m_pvpC.RequestPVPEnd(_isVictory);
		}
	}

	/// <summary>
	/// Stops the battle's pending timers (enemy recalls, respawns, the dungeon limit) and takes every
	/// actor off the field.
	/// </summary>
	private void ClearBattle()
	{
		m_timerC.Stop_TimerAll(gameObject);
		m_timerC.Stop_TimerAll(m_enemyC.gameObject);
		_respawnIds.Clear();

		for (int i = 0; i < _allies.Count; ++i)
		{
			RecallMinion(_allies[i]);
		}
		_allies.Clear();
		for (int i = 0; i < _enemies.Count; ++i)
		{
			RecallMinion(_enemies[i]);
		}
		_enemies.Clear();

		_hero.Recall();
		_enemyHero.Recall();
	}

	/// <summary>
	/// A dead hero decides the battle. A dead enemy counts for the daily quests; a dead deck minion
	/// comes back after Defs.SPAWN_TIME seconds, shortened by the relics.
	/// </summary>
	public void NotifyDeath(BTBaseActor actor)
	{
		if (actor == _hero)
		{
			FinishBattle(false);
			return;
		}
		if (actor == _enemyHero)
		{
			FinishBattle(true);
			return;
		}

		BTMinion minion = (BTMinion)actor;
		if (minion.GetAllyIndex() == Defs.BTALLY_TYPE.ENEMY)
		{
			_enemies.Remove(minion);
			m_stageBar.SetHP(_numToSpawn + _enemies.Count);
			m_dailyQuestC.NotifyKillMinion(minion.GetIndex());
		}
		else
		{
			_allies.Remove(minion);
			if (minion.GetData()._isOnDeck)
			{
				uint id = minion.GetID();
				_respawnIds.Add(id);
				int spawnTime = Formula.DecreaseEffect(Defs.SPAWN_TIME, m_relicC.GetSpawnTimeDecreaseEffect());
				Start_Timer(gameObject, "RespawnMinion", spawnTime, false, id);
			}
		}
		RecallMinion(minion);
	}

	/// <summary>
	/// Timer callback for a dead deck minion.
	/// </summary>
	public void RespawnMinion(uint minionId)
	{
		_respawnIds.Remove(minionId);
		BTMinionData data = m_myDeckC.GetData(minionId) as BTMinionData;
		if (IsFighting() && data != null && IsDeckOnField(data))
		{
			SpawnMinion(Defs.BTALLY_TYPE.ALLIANCE, data);
		}
	}

	/// <summary>
	/// The deck changed: minions that left it leave the field, minions that joined it come in. A
	/// changed minion keeps its numbers until it comes back.
	/// </summary>
	public void NotifyChangeDeck()
	{
		if (!IsFighting()) return;

		List<uint> deckIds = new List<uint>();
		List<BTItem> list = m_myDeckC.GetAllItemList();
		for (int i = 0; i < list.Count; ++i)
		{
			BTMinionData data = list[i] as BTMinionData;
			if (data != null && IsDeckOnField(data))
			{
				deckIds.Add(data.GetId());
			}
		}

		for (int i = _allies.Count - 1; i >= 0; --i)
		{
			BTMinion minion = _allies[i];
			if (deckIds.Remove(minion.GetID()) == false)
			{
				_allies.RemoveAt(i);
				RecallMinion(minion);
			}
		}
		for (int i = 0; i < deckIds.Count; ++i)
		{
			if (!_respawnIds.Contains(deckIds[i]))
			{
				SpawnMinion(Defs.BTALLY_TYPE.ALLIANCE, m_myDeckC.GetData(deckIds[i]) as BTMinionData);
			}
		}
	}

	private void SpawnDeck()
	{
		// Each start has reserved its enemies before its deck comes in.
		float halfX;
		m_stageBar.InitBarInfo(_numToSpawn + _enemies.Count, Defs.SIZE_HP_BAR.TOO_BIG, out halfX);

		List<BTItem> list = m_myDeckC.GetAllItemList();
		for (int i = 0; i < list.Count; ++i)
		{
			BTMinionData data = list[i] as BTMinionData;
			if (data != null && IsDeckOnField(data))
			{
				SpawnMinion(Defs.BTALLY_TYPE.ALLIANCE, data);
			}
		}
	}

	/// <summary>
	/// On the deck, and not of the species the current dungeon bans.
	/// </summary>
	private bool IsDeckOnField(BTMinionData data)
	{
		if (!data._isOnDeck) return false;
		if (_typeIngame != TYPE_INGAME.DUNGEON) return true;

		MinionParam param = BTDataManager.Instance.GetMinionInfo(data._index);
		return (Defs.SPECIES)param.Species != Defs.GetDungeonBan(_numDungeon);
	}
	#endregion

	#region spawn
	public uint GetSeqIdForEnemy()
	{
		return ++_seqIdEnemy;
	}

	/// <summary>
	/// The enemy controller reserves one enemy: a minion object waits in the pool for it, with the
	/// ranged weapons it will need, and the battle prepares until it has come.
	/// </summary>
	public void AddServantToPool(int minionIndex)
	{
		++_numToSpawn;
		if (_poolMinion.Count < _numToSpawn)
		{
			BTMinion minion = CreateActor<BTMinion>("Minion");
			minion.gameObject.SetActive(false);
			_poolMinion.Push(minion);
		}

		MinionParam param = BTDataManager.Instance.GetMinionInfo(minionIndex);
		if (param.IsRanger != 0 && !_poolWeapons.ContainsKey(param.AtkIndex))
		{
			BTPoolScript<BTWeapon> pool = GetWeaponPool(param.AtkIndex);
			for (int i = 0; i < Defs.BASE_NEEDED_NUM_RANGE_WEAPON; ++i)
			{
				BTWeapon weapon = CreateWeapon(param.AtkIndex);
				pool.AddItemsToPool(weapon.gameObject, weapon);
			}
		}
	}

	/// <summary>
	/// Puts a minion on its side's end of the field. An enemy from the PVP opponent's list (isPvp)
	/// gets the opponent's relic effects and the lane of its slot num.
	/// </summary>
	public void SpawnMinion(Defs.BTALLY_TYPE ally, BTMinionData data, bool isPvp = false, int num = 0)
	{
		SpawnActor(ally, data, isPvp, num);
		if (ally == Defs.BTALLY_TYPE.ENEMY && _numToSpawn > 0)
		{
			--_numToSpawn;
		}
	}

	public BTBaseActor SpawnDungeonBoss(Defs.BTALLY_TYPE ally, BTMinionData data)
	{
		return SpawnActor(ally, data, false, 0);
	}

	private BTMinion SpawnActor(Defs.BTALLY_TYPE ally, BTMinionData data, bool isPvp, int num)
	{
		BTMinion minion = (_poolMinion.Count > 0) ? _poolMinion.Pop() : CreateActor<BTMinion>("Minion");
		minion.gameObject.name = (ally == Defs.BTALLY_TYPE.ALLIANCE) ? "Minion" : "Enemy";
		minion.gameObject.SetActive(true);

		float x = (ally == Defs.BTALLY_TYPE.ALLIANCE) ? SPAWN_OFFSET : FIELD_LENGTH - SPAWN_OFFSET;
		float y = isPvp ? (num % 5) * FIELD_HEIGHT / 4 : Random.Range(0f, FIELD_HEIGHT);
		minion.ResetMinion(this, ally, data, isPvp, new Vector2(x, y));

		if (ally == Defs.BTALLY_TYPE.ALLIANCE)
			_allies.Add(minion);
		else
			_enemies.Add(minion);
		return minion;
	}

	private T CreateActor<T>(string name) where T : BTBaseActor
	{
		GameObject actorObject = new GameObject(name);
		actorObject.transform.SetParent(m_allObjects.transform);
		((GameObject)Instantiate(Resources.Load("UI/Common/HpBar"))).transform.SetParent(actorObject.transform);
		return actorObject.AddComponent<T>();
	}

	private void RecallMinion(BTMinion minion)
	{
		minion.Recall();
		_poolMinion.Push(minion);
	}
	#endregion

	#region combat
	public static double ToValue(int f, int j)
	{
		return f * System.Math.Pow(1000d, j);
	}

	/// <summary>
	/// Damage = atk x atk / (atk + def), with the target's magic or physic defence: equal attack
	/// and defence halve the hit, and no hit is ever 0.
	/// </summary>
	public void Attack_Direct(BTBaseActor attacker, BTBaseActor target, int atkF, int atkJ, bool isMagicAtk)
	{
		if (target == null || !target.isDetectable()) return;
		// A shield spell blocks the hits of its kind.
		if (target.HasEffect(isMagicAtk ? Defs.TYPE_EFFECT.SHIELD_MAGIC : Defs.TYPE_EFFECT.SHIELD_PHYSIC)) return;

		double atk = ToValue(atkF, atkJ);
		if (atk <= 0) return;

		double def = target.GetDef(isMagicAtk);
		target.Damage(atk * atk / (atk + def));
	}

	public bool IsHero(BTBaseActor actor)
	{
		return actor != null && (actor == _hero || actor == _enemyHero);
	}

	public BTBaseActor GetHero()			{ return _hero; }
	public BTBaseActor GetEnemyHero()		{ return _enemyHero; }
	public List<BTMinion> GetMinions(Defs.BTALLY_TYPE ally)	{ return (ally == Defs.BTALLY_TYPE.ALLIANCE) ? _allies : _enemies; }

	/// <summary>
	/// The nearest detectable opponent of actor within reach, the opposite hero included; null if none.
	/// </summary>
	public BTBaseActor DetectNearEnemy(BTBaseActor actor, float reach)
	{
		BTBaseActor near = null;
		float nearDist = reach;
		List<BTMinion> opponents = actor.IsAlliance() ? _enemies : _allies;
		for (int i = 0; i < opponents.Count; ++i)
		{
			float dist = Vector2.Distance(actor.GetPos(), opponents[i].GetPos());
			if (dist <= nearDist && opponents[i].isDetectable())
			{
				near = opponents[i];
				nearDist = dist;
			}
		}

		BTBaseActor hero = actor.IsAlliance() ? _enemyHero : _hero;
		if (hero.isDetectable() && Vector2.Distance(actor.GetPos(), hero.GetPos()) <= nearDist)
		{
			near = hero;
		}
		return near;
	}

	/// <summary>
	/// A random detectable opponent of attacker; with isExceptHero the opposite hero is left out.
	/// </summary>
	public bool DetectRandomEnemy(BTBaseActor attacker, bool isExceptHero, out BTBaseActor target)
	{
		List<BTBaseActor> list = new List<BTBaseActor>();
		List<BTMinion> opponents = attacker.IsAlliance() ? _enemies : _allies;
		for (int i = 0; i < opponents.Count; ++i)
		{
			if (opponents[i].isDetectable())
				list.Add(opponents[i]);
		}

		BTBaseActor hero = attacker.IsAlliance() ? _enemyHero : _hero;
		if (!isExceptHero && hero.isDetectable())
		{
			list.Add(hero);
		}

		target = (list.Count > 0) ? list[Random.Range(0, list.Count)] : null;
		return target != null;
	}

	/// <summary>
	/// A free status effect, or null when all Defs.BASE_NEEDED_NUM_EFFECTS_PER_GAME are running.
	/// </summary>
	public BTAbility ReuseAbility()
	{
		return (_poolAbility.Count > 0) ? _poolAbility.Pop() : null;
	}

	public void TrashAbility(BTAbility ability)
	{
		_poolAbility.Push(ability);
	}

	public uint GetAbilityId()
	{
		return ++_seqIdAbility;
	}

	/// <summary>
	/// An active ranged weapon of kind weaponIndex from its pool.
	/// </summary>
	public BTWeapon ReuseWeapon(int weaponIndex)
	{
		BTWeapon weapon = GetWeaponPool(weaponIndex).ReuseItem();
		weapon.gameObject.SetActive(true);
		return weapon;
	}

	public void TrashRangeWeapon(BTWeapon weapon)
	{
		GetWeaponPool(weapon.GetSkillIndex()).TrashItem(weapon.gameObject, weapon);
	}

	private BTPoolScript<BTWeapon> GetWeaponPool(int weaponIndex)
	{
		BTPoolScript<BTWeapon> pool;
		if (!_poolWeapons.TryGetValue(weaponIndex, out pool))
		{
			pool = new BTPoolScript<BTWeapon>();
			pool.m_creator = () => CreateWeapon(weaponIndex);
			_poolWeapons.Add(weaponIndex, pool);
		}
		return pool;
	}

	private BTWeapon CreateWeapon(int weaponIndex)
	{
		GameObject weaponObject = Instantiate(m_prefabWeapons[weaponIndex]);
		weaponObject.transform.SetParent(m_allObjects.transform);
		BTWeapon weapon = weaponObject.GetComponent<BTWeapon>();
		weapon.InitInfo(weaponIndex, this);
		return weapon;
	}
	#endregion

	#region timer
	// It is pass method of timer control for easy use.
	public void Start_Timer(GameObject target, string func, float duration, bool isRepeat = false, object param = null)
	{
		m_timerC.Start_Timer(target, func, duration, isRepeat, param);
	}

	public void Stop_Timer(GameObject target, string func, object param = null)
	{
		m_timerC.Stop_Timer(target, func, param);
	}
	#endregion
}
