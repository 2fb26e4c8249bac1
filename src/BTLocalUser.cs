/*
 * Holds the local player's state as one Unity singleton that lasts across scene loads: token
 * balances, sub-token levels, floor progress, tutorial flags, shop counters and the lists that
 * save loaders fill, plus the UI objects that show tokens. The Instance getter creates the object
 * and runs InitAll. InitAll allocates every container, then loads saved data or, if that fails,
 * fills starting values through ResetUser. Token and sub-token changes are pushed by SendMessage
 * to registered display objects that are active. SaveMB writes the state when the app pauses or
 * the exit popup opens, and Update handles the Escape key in build scene 1. Banner ad helpers and
 * two private arithmetic self-tests sit alongside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System.Text;

public class BTLocalUser : MonoBehaviour {
	/// <summary>
	/// Minimum seconds between two handled Escape presses; Update compares elapsedTimeKey against
	/// it.
	/// </summary>
	private const float DELAY_KEY_PRESS = 0.3f;

	/// <summary>
	/// Balances indexed by casting a TOKEN value to int; InitAll creates 14 slots, so every TOKEN
	/// used as an index must be below 14.
	/// </summary>
	BTDouble[] _tokens;
	/// <summary>
	/// Levels indexed by casting a SUB_TOKEN value to int, three slots; GetSize turns a level into
	/// a capacity.
	/// </summary>
	int[] _subTokens;
	int _dumDia;

	/// <summary>
	/// One list of display objects per token, parallel to _tokens and also 14 long.
	/// </summary>
	List<List<GameObject>> _displayTokenGO;
	/// <summary>
	/// One list of display objects per sub-token, parallel to _subTokens.
	/// </summary>
	List<List<GameObject>> _displayLevelGO;
	
	double _loadedLastUpdateTime;
	/// <summary>
	/// End times in Unix seconds (UTC), indexed like _tokens; ResetUser sets four ticket slots, and
	/// the other slots stay 0 unless SetLoadedTicketEndTime writes them.
	/// </summary>
	double[] _loadedEndTimeTickets;

	List<FB_BT_SAVE.FBQuestInfo> _loadedQuestInfo;
	int _loadedAutoQuestNextIndex;
	double _loadedQuestLastTime;
	List<BTMinionData> _loadedMinionList;
	List<BTShopItem> _loadedShopMinionList;
	List<FB_BT_SAVE.FBRelicInfo> _loadedRelicList;
	List<BTShopItem> _loadedShopRelicList;
	List<BTMagicData> _loadedMagicList;
	int _loadedUnlockMagicIndex;
	List<BTDungeonInfo> _loadedDungeonInfo;
	double _loadedSearchDungeonTime;
	double _loadedTimeAttendReward;
	List<FB_BT_SAVE.FBDailyQuestInfo> _loadedDailyQuestInfo;
	double _loadedDailyQuestTime;

	/// <summary>
	/// Ten equipment slots; ResetUser opens slots 0, 3, 6 and 7 and locks the rest.
	/// </summary>
	public BTGearRelic[] _gearRelics;

	string _platformID;
	string _id;
	string _name;
	BTSafeInt _currentFloor;
	int _currentMaxFloor;
	bool _temporarilyPvpVictory;
	string _lastCoupon;
	string _code;
	bool _disableSaveData;
	/// <summary>
	/// Kept within 0..4 by SetLastOpenDungeonNum.
	/// </summary>
	int _lastOpenDungeonNum;
	int _diffUTC;
	int _abusing;
	int _archTotalReinforce;
	int _archTotalRev;
	int _archTotalMedal;
	int _archTotalRebirth;
	int _levelRebirthStage50;
	int _levelQuestBuff;
	int _lastMaxStage;
	int _scoreMaxStage;
	int _medalsThisRebirthTemp;
	/// <summary>
	/// 42 purchase counters indexed by shop item number; GetDungoneTotalTicketNum reads one of
	/// them.
	/// </summary>
	BTSafeInt[] _numBuyShopItem;
	int _loadedShopSpeed2Time;
	int _loadedShopPowerup10Time;
	double _loadedShopGetGoldTime;
	double _loadedShopSpeed5;
	bool[] _tutorials;
	/// <summary>
	/// Becomes true through SetIsSynchServer; only InitAll sets it back to false.
	/// </summary>
	bool _isSynchServer;

	public StringBuilder _sb;

	private static BTLocalUser instance;

	/// <summary>
	/// Seconds since the last handled Escape press; it grows every frame and is reset to 0 when a
	/// press is handled in scene 1.
	/// </summary>
	private float elapsedTimeKey;

	#region AD
	BannerView _bannerView;
	#endregion

	#region AD INIT
	public int loaded_t_shop_m;
	public int loaded_rtime_shop_m;
	public int loaded_t_shop_r;
	public int loaded_rtime_shop_r;
	#endregion
	
	/// <summary>
	/// Builds all containers, then loads or resets the data, then sets the session-only fields. The
	/// order matters because ResetUser and the setters write into these lists and arrays, which
	/// must already exist.
	/// </summary>
	public void InitAll() {
		
		_temporarilyPvpVictory = false;

		_displayTokenGO = new List<List<GameObject>>();
		_displayLevelGO = new List<List<GameObject>>();

		_loadedQuestInfo = new List<FB_BT_SAVE.FBQuestInfo>();
		_loadedMinionList = new List<BTMinionData>();
		_loadedRelicList = new List<FB_BT_SAVE.FBRelicInfo>();
		_loadedShopMinionList = new List<BTShopItem>();
		_loadedShopRelicList = new List<BTShopItem>();
		_loadedMagicList = new List<BTMagicData>();
		_loadedDungeonInfo = new List<BTDungeonInfo>();
		_loadedDailyQuestInfo = new List<FB_BT_SAVE.FBDailyQuestInfo>();
		_gearRelics = new BTGearRelic[10];
		_currentFloor = new BTSafeInt(0);

		// Each token gets a zero balance and an empty display list, so _tokens and _displayTokenGO
		// stay the same length.
		_tokens = new BTDouble[14];
		for (int i=0; i<14; i++) {
			_tokens[i] = new BTDouble(0);
			_displayTokenGO.Add(new List<GameObject>());
		}


		_subTokens = new int[3];
		for (int i=0; i<3; i++) {
			_subTokens[i] = 0;
			_displayLevelGO.Add(new List<GameObject>());
		}
		
		_loadedEndTimeTickets = new double[14];
		

		//아이템 구매
		_numBuyShopItem = new BTSafeInt[42];
		for (int i=0; i<42; i++) {
			_numBuyShopItem[i] = new BTSafeInt(0);
		}

		// One flag per tutorial, sized by TUTORIAL_INDEX.MAX; all start false.
		_tutorials = new bool[(int)TUTORIAL_INDEX.MAX];

		// When no save data loads, ResetUser supplies starting values instead.
		if (LoadMB() == false) {
			ResetUser();
		}
		

		
		//그 외 초기화
		_medalsThisRebirthTemp = 0;
		_code = string.Empty;
		_disableSaveData = false;
		_diffUTC = 0;
		_abusing = 0;
		_sb = new StringBuilder();

		_isSynchServer = false;
	}

	/// <summary>
	/// Puts the player back to a new-game state: it clears the loaded lists and sets starting
	/// balances, ticket timers, starting minions, gear slots, freshly rolled shops, magic entries,
	/// dungeons, account defaults and tutorial flags.
	/// </summary>
	public void ResetUser() {

		// Empties all eight loaded lists first. This is why the magic list below is appended to
		// without its own Clear.
		Instance.ClearLoadUserInfoLists();

		//토큰
		_tokens[(int)TOKEN.GOLD].AssignIntNum(100); //골드
		_tokens[(int)TOKEN.MEDAL].AssignIntNum(50);
		_tokens[(int)TOKEN.DIAMOND].AssignIntNum(100);
		_tokens[(int)TOKEN.HONOR].AssignIntNum(0);
		_tokens[(int)TOKEN.MATERIAL_0].AssignIntNum(5);
		_tokens[(int)TOKEN.MATERIAL_1].AssignIntNum(5);
		_tokens[(int)TOKEN.MATERIAL_2].AssignIntNum(5);
		_tokens[(int)TOKEN.MATERIAL_3].AssignIntNum(5);
		_tokens[(int)TOKEN.MATERIAL_4].AssignIntNum(5);
		_tokens[(int)TOKEN.DUNGEON_TICKET].AssignIntNum(1);

		// Ticket end times are Unix seconds in UTC. The dungeon and PVP tickets end 600 s (10 min)
		// from now, and the minion and relic tickets end 3600 s (1 h) from now.
		_loadedEndTimeTickets[(int)TOKEN.DUNGEON_TICKET] = Formula.GetUnixTimeStampUTC() + 600;
		_loadedEndTimeTickets[(int)TOKEN.MINION_TICKET] = Formula.GetUnixTimeStampUTC() + 3600;
		_loadedEndTimeTickets[(int)TOKEN.RELIC_TICKET] = Formula.GetUnixTimeStampUTC() + 3600;
		_loadedEndTimeTickets[(int)TOKEN.PVP_TICKET] = Formula.GetUnixTimeStampUTC() + 600;

		//퀘스트
		_loadedAutoQuestNextIndex = 0;
		// Quest timing starts from the current UTC time.
		_loadedQuestLastTime = Formula.GetUnixTimeStampUTC();
		
		//부하
		_loadedMinionList.Clear();
		
		// The four starting minions. Each gets a local ID that differs from the others made in
		// this loop; the ID is drawn again from Formula.GetLocalID on a collision.
		List<int> initMinions = new List<int>{6, 16, 39, 81};
		List<uint> usingUniqueInitMaterial = new List<uint>();
		for (int i=0; i<initMinions.Count; i++) {
			int indexMinion = initMinions[i];
			BT_DB.MinionParam minion = BTDataManager.Instance.GetMinionInfo(indexMinion);
			uint localUnique = Formula.GetLocalID();
			while (usingUniqueInitMaterial.Contains(localUnique)) {
				localUnique = Formula.GetLocalID();
			}
			usingUniqueInitMaterial.Add(localUnique);
			BTMinionData data = new BTMinionData(localUnique, indexMinion, minion.Rank, 0, 0, true);
			_loadedMinionList.Add(data);
		}
		
		//유물
		for (int i=0; i<10; i++) {
			// Slots 0, 3, 6 and 7 start open and empty; every other slot starts locked.
			if (i==0 || i==3 || i==6 || i==7) {
				_gearRelics[i] = new BTGearRelic(STATUS_GEAR.OPEN, 0);
			}
			else {
				_gearRelics[i] = new BTGearRelic(STATUS_GEAR.LOCKED, 0);
			}
		}
		
		// relicSystem supplies the rank rolled for each shop slot below.
		BTRelicSystem relicSystem = new BTRelicSystem();
		relicSystem.Init();

		//상점
		_loadedShopMinionList.Clear();
		
		// Fills the minion shop to Defs.MAX_NUM_MINION_SHOP entries. For each slot a rank is
		// rolled and an index is drawn for that rank, and an index already in the shop is drawn
		// again. After the third draw the loop stops and keeps the last index even if it repeats,
		// so the shop can hold duplicates.
		while (_loadedShopMinionList.Count<Defs.MAX_NUM_MINION_SHOP) {
			int magicCircleRankRandom = relicSystem.GetRankRandom();
			bool isDuplecate = false;
			int minionIndex = -1;
			int numTryDuplecate = 0;
			do {
				numTryDuplecate++;
				isDuplecate = false;
				minionIndex = BTDataManager.Instance.GetRandomMinionIndex_fromRank(magicCircleRankRandom);
				for (int i=0; i<_loadedShopMinionList.Count; i++) {
					BTShopItem searchMinion = _loadedShopMinionList[i];
					if (searchMinion._index==minionIndex) {
						isDuplecate = true;
						break;
					}
				}
				if (numTryDuplecate>2) {
					break;
				}
			} while (isDuplecate==true);
			
			BTShopItem item = new BTShopItem(minionIndex, TYPE_SHOP_ITEM.NORMAL);
			_loadedShopMinionList.Add(item);
		}
		
		_loadedShopRelicList.Clear();
		//유물 상점
		while (_loadedShopRelicList.Count<Defs.MAX_NUM_RELIC_SHOP) {
			int magicCircleRankRandom = relicSystem.GetRankRandom();
			
			//아이템이 그 동안 중복 안되게끔
			bool isDuplecate = false;
			int relicIndex = -1;
			int numTryDuplecate = 0;
			do {
				numTryDuplecate++;
				isDuplecate = false;
				relicIndex = BTDataManager.Instance.GetRandomRelicIndex_fromRank(magicCircleRankRandom);
				for (int i=0; i<_loadedShopRelicList.Count; i++) {
					BTShopItem searchRelic = _loadedShopRelicList[i];
					if (searchRelic._index==relicIndex) {
						isDuplecate = true;
						break;
					}
				}
				if (numTryDuplecate>2) {
					break;
				}
			} while (isDuplecate==true);
			
			BTShopItem item = new BTShopItem(relicIndex, TYPE_SHOP_ITEM.NORMAL);
			_loadedShopRelicList.Add(item);
		}

		//마법진
		_loadedUnlockMagicIndex = 0;
		for (int i=0; i<Defs.TOTAL_MAGICS; i++) {
			BTMagicData data;
			if (i==0) {
				data = new BTMagicData(i, true, 0, 0, 0);
			}
			else {
				data = new BTMagicData(i, false, 0, -1, 0);
			}
			_loadedMagicList.Add(data);
		}
		
		//던전
		_loadedDungeonInfo.Clear();
		// Dungeon 0 starts open with a time of now + 86,400 s (1440 × 60, one day); the other
		// dungeons start closed, stamped with the current time.
		for (int i=0; i<Defs.MAX_DUNGEON; i++) {
			BTDungeonInfo info;
			if (i==0) { //보물 던전
				info = new BTDungeonInfo(true, Formula.GetUnixTimeStampUTC()+1440*60, 0, 0);
			}
			else {
				info = new BTDungeonInfo(false, Formula.GetUnixTimeStampUTC(), 0, 0);
			}
			_loadedDungeonInfo.Add(info);
		}
		_loadedSearchDungeonTime = 0;
		_loadedTimeAttendReward = 0;
		
		//계정
		_id = "770414";
		_name = "nobody";
				
		// Floor and max floor both restart at 1; the coupon "0" matches what GetLastCoupon reports
		// for a short or empty coupon.
		_currentFloor = new BTSafeInt(1);
		_currentMaxFloor = 1;
		_lastCoupon = "0";
		
		_archTotalReinforce = 0;
		_archTotalRev = 0;
		_archTotalMedal = 0;
		_archTotalRebirth = 0;
		_scoreMaxStage = 0;
		
		_levelRebirthStage50 = 0;
		_levelQuestBuff = 0;

		for (int i=0; i<(int)TUTORIAL_INDEX.MAX; i++) {
			_tutorials[i] = false;
		}
	}


	/// <summary>
	/// Creates the singleton on first use. AddComponent runs Awake at once, which assigns instance
	/// and keeps the object across scenes before InitAll runs. Because instance is already set, the
	/// call to Instance inside ResetUser returns this same object.
	/// </summary>
	public static BTLocalUser Instance {
		get {
			if (instance == null) {				
				var go = new GameObject("BTLocalUser");
				instance = go.AddComponent<BTLocalUser>();
				instance.InitAll();
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// The first instance is kept across scene loads. A later duplicate destroys only its own
	/// component, and its GameObject stays.
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (instance != this) {
			Debug.LogError("A singleton already exists! Destroying new one.");
			Destroy(this);
		}
	}
	
	/// <summary>
	/// Saves when the app goes to the background and forwards pause and resume to the Vungle SDK.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if (pause) {
			SaveMB();
			Vungle.onPause();
		}
		else {
			Vungle.onResume();
    	}
	}
	
	/// <summary>
	/// Escape is handled only in build scene 1 and only after DELAY_KEY_PRESS seconds. In any other
	/// scene the press is ignored and the timer keeps growing.
	/// </summary>
	void Update() {
		elapsedTimeKey += Time.deltaTime;
		if (Input.GetKey(KeyCode.Escape)==true && elapsedTimeKey>=DELAY_KEY_PRESS) {
			int sceneIndex = SceneManager.GetActiveScene().buildIndex;
			if (sceneIndex==1) {
				elapsedTimeKey = 0;
				GameObject showedCompletePopup = PopupManager.Instance.FindShowedPopup(POPUP.LOAD_COMPLETE);
				GameObject showedQuitPopup = PopupManager.Instance.FindShowedPopup(POPUP.EXIT);
				GameObject showedNotMatchingPopup = PopupManager.Instance.FindShowedPopup(POPUP.NOT_MATCHING_DEVICE);
				// Closes the top popup unless that popup is the load-complete or device-mismatch
				// one. While either is on top, the key does nothing here.
				if (PopupManager.Instance.IsPopup()==true && showedCompletePopup!=PopupManager.Instance.GetLastPopup() && showedNotMatchingPopup!=PopupManager.Instance.GetLastPopup()) {
					PopupManager.Instance.CloseLastPopup();
				}
				else if (showedCompletePopup!=null && showedCompletePopup==PopupManager.Instance.GetLastPopup()) { //완료 팝업 있는 상태
				}
				else if (showedNotMatchingPopup!=null && showedNotMatchingPopup==PopupManager.Instance.GetLastPopup()) { //폰 변경 있는 상태
				}
				else if (showedQuitPopup==null) {
					// Reached when no earlier branch matched and no exit popup is found. The
					// banner is shown and the state saved before the exit popup opens.
					ShowBanner();
					SaveMB();
					PopupManager.Instance.Show(POPUP.EXIT, 0, 0, null);
				}
			}
		}
	}


    /// <summary>
    /// Creates the medium-rectangle banner at the top only once and reuses it afterward. Each call
    /// loads a new ad and hides the view, so the ad waits unseen until ShowBanner.
    /// </summary>
    public void RequestBanner() {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        if (_bannerView == null) {
            _bannerView = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.Top);
        }
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        _bannerView.LoadAd(request);

        _bannerView.Hide();
    }
    /// <summary>
    /// Needs RequestBanner to have run first, since _bannerView is created only there.
    /// </summary>
    public void ShowBanner() {
        _bannerView.Show();
    }
    /// <summary>
    /// Hides the view and starts loading another ad into it, so the next ShowBanner has a freshly
    /// requested ad.
    /// </summary>
    public void HideBanner() {
        _bannerView.Hide();
        RequestBanner();
    }

	
	/// <summary>
	/// _dumDia is a plain counter kept apart from the DIAMOND token; nothing here moves it into
	/// _tokens.
	/// </summary>
	public int GetDumDia() {
		return _dumDia;
	}
	
	public void SetDumDia(int dumDia) {
		_dumDia = dumDia;
	}
	
	public void AddDumDia(int addDumDia) {
		_dumDia += addDumDia;
	}
	
	public void ResetDumDia() {
		_dumDia = 0;
	}

	
	#region TOKEN
	/// <summary>
	/// Replaces the balance. Displays are told only when isNotyfy is true, so a silent assign
	/// leaves them showing the old value until the next notification.
	/// </summary>
	public void AssignToken(TOKEN token, BTDouble num, bool isNotyfy = false) {
		_tokens[(int)token].AssignNumer(num);

		if (isNotyfy) {
			NotifyTokenChanged(token);
		}
	}
	
	/// <summary>
	/// Notifies the displays but, unlike the BTDouble overload, raises no GET_TOKEN value event.
	/// </summary>
	public void AddToken(TOKEN token, string addNum) {
		_tokens[(int)token].Add(addNum);
		
		NotifyTokenChanged(token);
	}
	
	public void AddToken(TOKEN token, BTDouble num) {
		_tokens[(int)token].Add(num);
		
		NotifyTokenChanged(token);
		// The fly-ins of this token (FXGetToken) show a gain; adding 0 only refreshes the displays.
		if (num.IsBiggerEqual(new BTDouble(1))) {
			// The event id is GAME_VALUE.GET_TOKEN plus the token's index, so each token has its
			// own id.
			BTValueChangeDetector.Instance.Detect_Value_String((int)GAME_VALUE.GET_TOKEN + (int)token, num.GetStringNum());
		}
	}
	
	/// <summary>
	/// No balance check is made here; IsFullToken is the test for whether the balance covers an
	/// amount.
	/// </summary>
	public void SpendToken(TOKEN token, BTDouble num) {
		_tokens[(int)token].Sub(num);
		NotifyTokenChanged(token);
	}
	
	public BTDouble GetToken(TOKEN token) {
		return _tokens[(int)token];
	}
	
	
	/// <summary>
	/// Unix UTC seconds; pairs with SetLoadedTicketEndTime using the same index.
	/// </summary>
	public double GetLoadedTicketEndTime(TOKEN token) {
		return _loadedEndTimeTickets[(int)token];
	}

	public void SetLoadedTicketEndTime(TOKEN token, double time) {
		_loadedEndTimeTickets[(int)token] = time;
	}
	
	/// <summary>
	/// Sets gold to 0 and refreshes the gold displays.
	/// </summary>
	public void ClearGold() {
		_tokens[(int)TOKEN.GOLD].AssignIntNum(0);
		
		NotifyTokenChanged(TOKEN.GOLD);
	}
	
	/// <summary>
	/// Sends the current balance at once so a new display starts correct; the object stays in the
	/// list for later notifications.
	/// </summary>
	public void RegistDisplayToken(TOKEN token, GameObject obj) {
		_displayTokenGO[(int)token].Add(obj);
		obj.SendMessage("ChangedTokenNum", _tokens[(int)token]);
	}
	
	/// <summary>
	/// A one-off refresh that does not register the object, for example for a display that missed
	/// changes while it was inactive.
	/// </summary>
	public void RequestResetToken(TOKEN token, GameObject obj) {
		obj.SendMessage("ChangedTokenNum", _tokens[(int)token]);
	}

	public bool IsFullToken(TOKEN token, int intNum) {
		BTDouble num = new BTDouble(intNum);
		return IsFullToken(token, num);
	}
	
	/// <summary>
	/// True when the balance is at least num: with 100 gold, a num of 100 gives true and a num of
	/// 101 gives false.
	/// </summary>
	public bool IsFullToken(TOKEN token, BTDouble num) {
		if (_tokens[(int)token].IsBiggerEqual(num)==false) {
			return false;
		}
		return true;
	}
	
	//토큰변화됨알리기
	private void NotifyTokenChanged(TOKEN token) {
		// Only active registered displays get the new balance. An inactive one keeps its old
		// number until it calls RequestResetToken or a change arrives while it is active.
		List<GameObject> dList = _displayTokenGO[(int)token];
		
		for (int i=0; i<dList.Count; ++i) {
			GameObject obj = dList[i];
			if (obj.activeInHierarchy == true) {
				obj.SendMessage("ChangedTokenNum", _tokens[(int)token]);
			}
		}
	}
	#endregion
	
	
	
	public bool GetIsSynchServer() {
		return _isSynchServer;
	}
	
	/// <summary>
	/// One-way: there is no setter back to false.
	/// </summary>
	public void SetIsSynchServer() {
		_isSynchServer = true;
	}
	
	//AD
	public void SetShopInfos(int t_shop_m, int rtime_shop_m, int t_shop_r, int rtime_shop_r) {
		// Stored as given, with no checks.
		this.loaded_t_shop_m = t_shop_m;
		this.loaded_rtime_shop_m = rtime_shop_m;
		this.loaded_t_shop_r = t_shop_r;
		this.loaded_rtime_shop_r = rtime_shop_r;
	}
	
	
	#region 계정
	public string GetPlaformId() {
		return _platformID;
	}
	public string GetUserId() {
		return _id;
	}
	public string GetUserName() {
		return _name;
	}
	public int GetCurrentFloor() {
		return _currentFloor.GetValue();
	}
	public int GetMaxThisTimeStage() {
		return _currentMaxFloor;
	}
	
	public void SetPlatformId(string platformID) {
		_platformID = platformID;
	}
	public void SetUserId(string id) {
		_id = id;
	}
	public void SetName(string name) {
		_name = name;
	}
	public void SetCurrentFloor(int f) {
		// Values of 0 or below become 1, so both 0 and -3 give floor 1. A new BTSafeInt is created
		// for the value.
		if (f<=0) f = 1;
		_currentFloor = new BTSafeInt(f);
	}
	public void AddCurrentFloor(int f) {
		// Unlike SetCurrentFloor, this applies no lower bound.
		_currentFloor += f;
	}
	public void SetMaxThisTimeStage(int maxF) {
		_currentMaxFloor = maxF;
	}
	public void ClearFloor(int resetStage = 1) {
		// Resets the current floor and the max floor together, to 1 by default.
		_currentFloor = new BTSafeInt(resetStage);
		_currentMaxFloor = resetStage;
	}
	
	public void SaveTemporarilyPvpVictory() {
		_temporarilyPvpVictory = true;
	}
	public void ClearTemporarilyPvpVictory() {
		_temporarilyPvpVictory = false;
	}
	public bool GetTemporarilyPvpVictory() {
		return _temporarilyPvpVictory;
	}
	
	public string GetLastCoupon() {
		// Any coupon shorter than 7 characters is reported as "0".
		if (_lastCoupon.Length<7) return "0";
		return _lastCoupon;
	}
	public void SetLastCoupon(string lastCoupon) {
		if (lastCoupon.Length<7) _lastCoupon = "0";
		_lastCoupon = lastCoupon;
	}
	public void SetTmpCode(string code) {
		_code = code;
	}
	public string GetTmpCode() {
		return _code;
	}

	public void SetLastOpenDungeonNum(int lastOpenDungeonNum) { 
		// Clamps to 0..4: -2 becomes 0 and 9 becomes 4.
		if (lastOpenDungeonNum<0) lastOpenDungeonNum=0;
		if (lastOpenDungeonNum>=5) lastOpenDungeonNum = 4;
		_lastOpenDungeonNum = lastOpenDungeonNum;
	}
	public int GetLastOpenDungeonNum() {
		return _lastOpenDungeonNum;
	}
	public void SetDiffUTC(int diffUTC) {
		_diffUTC = diffUTC;
	}
	public int GetDiffUTC() {
		return _diffUTC;
	}
	public void SetAbusingFlag(int abusing) {
		_abusing = abusing;
	}
	public int GetAbusingFlag() {
		return _abusing;
	}
	
	public int GetArchievement_totalReinforce() {
		return _archTotalReinforce;
	}
	public void SetArchievement_totalReinforce(int archTotalReinforce) {
		_archTotalReinforce = archTotalReinforce;
	}
	public int GetArchievement_totalRev() {
		return _archTotalRev;
	}
	public void SetArchievement_totalRev(int archTotalRev) {
		_archTotalRev = archTotalRev;
	}
	public int GetArchievement_totalMedal() {
		return _archTotalMedal;
	}
	public void SetArchievement_totalMedal(int archTotalMedal) {
		_archTotalMedal = archTotalMedal;
	}
	public int GetArchievement_totalRebirth() {
		return _archTotalRebirth;
	}
	public void SetArchievement_totalRebirth(int archTotalRebirth) {
		_archTotalRebirth = archTotalRebirth;
	}
	
	public int GetLevel_RebirthStage50() {
		return _levelRebirthStage50;
	}
	public void SetLevel_RebirthStage50(int levelRebirthStage50) {
		_levelRebirthStage50 = levelRebirthStage50;
	}
	public int GetLevel_QuestBuff() {
		return _levelQuestBuff;
	}
	public void SetLevel_QuestBuff(int levelQuestBuff) {
		_levelQuestBuff = levelQuestBuff;
	}
	
	public int GetLastMaxStage() {
		return _lastMaxStage;
	}
	
	public void SetLastMaxStage(int lastMaxStage) {
		_lastMaxStage = lastMaxStage;
	}
	
	public int GetScore_maxStage() {
		return _scoreMaxStage;
	}
	
	public void SetScore_maxStage(int scoreMaxStage) {
		_scoreMaxStage = scoreMaxStage;
	}
	
	public void SetRebirthMedals_ForLogTemp(int medal) {
		_medalsThisRebirthTemp = medal;
	}
	public int GetRebirthMedals_ForLogTemp() {
		return _medalsThisRebirthTemp;
	}
	#endregion
	
	#region DB

	/// <summary>
	/// Saves only in build scene 1 and only while DisableSaveData has not blocked saving, writing
	/// through SAVELOAD_4. On failure it shows an error popup and returns with "imtmp_0" unchanged.
	/// On success it sets "imtmp_0" to 0, which makes LoadMB skip its temporary-data branches.
	/// </summary>
	public void SaveMB() {
		int sceneIndex = SceneManager.GetActiveScene().buildIndex;
		if (sceneIndex!=1) return;
		if (_disableSaveData==true) return;

		bool isOk;
		SAVELOAD_4.SaveUserData(out isOk, false);
		if (isOk==false) {
			PopupManager.Instance.Show(POPUP.COMMON, 0, (int)ENUM_FUNTION._63_CANNOT_SAVE_USER_DATA, null);
			return;
		}
		
		//정상인 세이브 번호
		PlayerPrefs.SetInt("imtmp_0", 0);
		
	}
	/// <summary>
	/// When the PlayerPrefs flag "imtmp_0" is 1 to 4, the LoadTmpUserData of SAVELOAD_0 to
	/// SAVELOAD_3 is chosen: 1 picks SAVELOAD_0 and 4 picks SAVELOAD_3. Value 3 first deletes the
	/// key "dat", and value 4 deletes "dat" and "dat3". A false result makes InitAll call
	/// ResetUser.
	/// </summary>
	private bool LoadMB() {
		int temporaryErrorSaveFileNumber = PlayerPrefs.GetInt("imtmp_0", 0);
		if (temporaryErrorSaveFileNumber==1) {
			return SAVELOAD_0.LoadTmpUserData();
		}
		else if (temporaryErrorSaveFileNumber==2) {
			return SAVELOAD_1.LoadTmpUserData();
		}
		else if (temporaryErrorSaveFileNumber==3) {
			PlayerPrefs.DeleteKey("dat");
			return SAVELOAD_2.LoadTmpUserData();
		}
		else if (temporaryErrorSaveFileNumber==4) {
			PlayerPrefs.DeleteKey("dat");
			PlayerPrefs.DeleteKey("dat3");
			return SAVELOAD_3.LoadTmpUserData();
		}
		

		// Any other flag value, including the 0 written by a successful save, falls through to
		// here. The highest-numbered loader whose file exists is used: with SAVELOAD_4 and
		// SAVELOAD_2 files both present, SAVELOAD_4 loads. SAVELOAD_0 is tried when none exists.
		if (SAVELOAD_4.IsExistFile()==true) {
			return SAVELOAD_4.LoadUserData();
		}
		else if (SAVELOAD_3.IsExistFile()==true) {
			return SAVELOAD_3.LoadUserData();
		}
		else if (SAVELOAD_2.IsExistFile()==true) {
			return SAVELOAD_2.LoadUserData();
		}
		else if (SAVELOAD_1.IsExistFile()==true) {
			return SAVELOAD_1.LoadUserData();
		}
		else {
			return SAVELOAD_0.LoadUserData();
		}
		
	}
	
	/// <summary>
	/// Clears the eight loaded lists only; it leaves the balances, gear slots and scalar fields
	/// untouched.
	/// </summary>
	public void ClearLoadUserInfoLists() {
		_loadedQuestInfo.Clear();
		_loadedMinionList.Clear();
		_loadedShopMinionList.Clear();
		_loadedRelicList.Clear();
		_loadedShopRelicList.Clear();
		_loadedMagicList.Clear();
		_loadedDungeonInfo.Clear();
		_loadedDailyQuestInfo.Clear();
	}
	
	
	
	//퀘스트
	public FB_BT_SAVE.FBQuestInfo GetLoadedQuestInfo(int index) {
		// An index past the end gives null; a negative index still throws from the List indexer.
		if (index >= _loadedQuestInfo.Count) {
			return null;
		}
		return _loadedQuestInfo[index];
	}
	public void ClearLoadedQuestInfo() {
		_loadedQuestInfo.Clear();
	}
	public void AddLoadedQuestInfo(FB_BT_SAVE.FBQuestInfo info) {
		_loadedQuestInfo.Add(info);
	}
	public int GetLoadedQuestNextAutoIndex() {
		return _loadedAutoQuestNextIndex;
	}
	public void SetLoadedQuestNextAutoIndex(int autoIndex) {
		_loadedAutoQuestNextIndex = autoIndex;
	}
	public double GetLoadedQuestLastTime() {
		return _loadedQuestLastTime; 
	}
	public void SetLoadedQuestLastTime(double time) {
		_loadedQuestLastTime = time;
	}
	
	
	public void ClearLoadedDailyQuestInfo() {
		_loadedDailyQuestInfo.Clear();
	}
	public FB_BT_SAVE.FBDailyQuestInfo GetLoadedDailyQuestInfo(int index) {
		// Same bounds rule as GetLoadedQuestInfo.
		if (index >= _loadedDailyQuestInfo.Count) {
			return null;
		}
		return _loadedDailyQuestInfo[index];
	}
	public void AddLoadedDailyQuestInfo(FB_BT_SAVE.FBDailyQuestInfo info) {
		_loadedDailyQuestInfo.Add(info);
	}
	public double GetLoadedDailyQuestTime() {
		return _loadedDailyQuestTime;
	}
	public void SetLoadedDailyQuestTime(double time) {
		_loadedDailyQuestTime = time;
	}
	
	
	
	//던전
	public BTDungeonInfo GetLoadedDungeonInfo(int num) {
		// Same bounds rule: past the end gives null.
		if (num >= _loadedDungeonInfo.Count) {
			return null;
		}
		return _loadedDungeonInfo[num];
	}
	public void ClearLoadedDungeonInfo() {
		_loadedDungeonInfo.Clear();
	}
	public void AddLoadedDungeonInfo(BTDungeonInfo dungeonInfo) {
		_loadedDungeonInfo.Add(dungeonInfo);
	}
	public double GetLoadedSearchDugeonInfo() {
		return _loadedSearchDungeonTime;
	}
	public void SetLoadedSearchDugeonInfo(double time) {
		_loadedSearchDungeonTime = time;
	}
	
	
	
	//부하,상점
	public List<BTMinionData> GetLoadedMinionData() {
		// Returns the stored list itself, so a caller's changes alter this object's list.
		return _loadedMinionList;
	}
	public void ClearLoadedMinionData() {
		_loadedMinionList.Clear();
	}
	public void AddLoadedMinionData(BTMinionData data) {
		_loadedMinionList.Add(data);
	}
	public List<BTShopItem> GetLoadedShopMinionData() {
		return _loadedShopMinionList;
	}
	public void ClearLoadedShopMinionData() {
		_loadedShopMinionList.Clear();
	}
	public void AddLoadedShopMinionData(BTShopItem shopItem) {
		_loadedShopMinionList.Add(shopItem);
	}
	
	
	
	//마법진
	public List<BTMagicData> GetLoadedMagicData() {
		// Returns the stored list itself; ResetUser builds one entry per Defs.TOTAL_MAGICS.
		return _loadedMagicList;
	}
	public void ClearLoadedMagicData() {
		_loadedMagicList.Clear();
	}
	public void AddLoadedMagicData(BTMagicData data) {
		_loadedMagicList.Add(data);
	}
	public int GetLoadedUnlockMagicIndex() {
		return _loadedUnlockMagicIndex;
	}
	public void SetLoadedUnlockMagicIndex(int magicIndex) {
		_loadedUnlockMagicIndex = magicIndex;
	}
	
	
	
	//유물,상점
	public List<FB_BT_SAVE.FBRelicInfo> GetLoadedRelicData() {
		return _loadedRelicList;
	}
	public void ClearLoadedRelicData() {
		_loadedRelicList.Clear();
	}
	public void AddLoadedRelicData(FB_BT_SAVE.FBRelicInfo info) {
		_loadedRelicList.Add(info);
	}
	public List<BTShopItem> GetLoadedShopRelicData() {
		return _loadedShopRelicList;
	}
	public void ClearLoadedShopRelicData() {
		_loadedShopRelicList.Clear();
	}
	public void AddLoadedShopRelicData(BTShopItem shopItem) {
		_loadedShopRelicList.Add(shopItem);
	}
	public void AssignGearRelic(int index, FB_BT_SAVE.FBEquipGearInfo info) {
		// A status of 1 with relic id 0 becomes an OPEN slot holding 0; any other pair is cast
		// straight to STATUS_GEAR with its relic id.
		if (info.Status==1 && info.RelicId==0) {
			_gearRelics[index] = new BTGearRelic(STATUS_GEAR.OPEN, 0);
		}
		else {
			_gearRelics[index] = new BTGearRelic((STATUS_GEAR)info.Status, info.RelicId);
		}
		
	}
	public void AssignGearRelic(int index, STATUS_GEAR status, uint rid) {
		_gearRelics[index] = new BTGearRelic(status, rid);
	}

	
	//상점
	public BTSafeInt[] GetNumBuyShopItems() {
		// Returns the counter array itself rather than values.
		return _numBuyShopItem;
	}
	public void SetNumBuyShopItem(int index, int v) {
		// The index must be within 0..41, the size set in InitAll.
		_numBuyShopItem[index].Assign(v); 
	}
	public int GetNumBuyShopItem(int index) {
		return _numBuyShopItem[index].GetValue(); 
	}
	public int GetLoadedShopSpeed2Time() {
		return _loadedShopSpeed2Time;
	}
	public void SetLoadedShopSpeed2Time(int loadedShopSpeed2Time) {
		_loadedShopSpeed2Time = loadedShopSpeed2Time; 
	}
	public int GetLoadedShopPowerup10Time() {
		return _loadedShopPowerup10Time;
	}
	public void SetLoadedShopPowerup10Time(int loadedShopPowerup10Time) {
		_loadedShopPowerup10Time = loadedShopPowerup10Time;
	}
	
	public double GetLoadedShopGetGoldTime() {
		return _loadedShopGetGoldTime;
	}
	public void SetLoadedShopGetGoldTime(double loadedShopGetGoldTime) {
		_loadedShopGetGoldTime = loadedShopGetGoldTime;
	}
	public double GetLoadedShopSpeed5() {
		return _loadedShopSpeed5;
	}
	public void SetLoadedShopSpeed5(double loadedShopSpeed5) {
		_loadedShopSpeed5 = loadedShopSpeed5;
	}
	


	
	public double GetLoadedLastUpdateTime() {
		return _loadedLastUpdateTime;
	}
	public void SetLoadedLastUpdateTime(double time) {
		_loadedLastUpdateTime = time;
	}
	

	/// <summary>
	/// One base ticket plus one for each purchase of that shop item: 2 purchases give 3.
	/// </summary>
	public int GetDungoneTotalTicketNum() {
		int numBought = GetNumBuyShopItem((int)glo_Main.Shop3Item.Shop3Item_0007_global_ticket);
		return 1 + numBought;
	}


	
	

	/// <summary>
	/// The deck size grows by one per level, and the minion or relic inventory grows by its
	/// UNIT_ADD step per level. For example, inventory level 2 gives NUM_INVEN_MINION_BASE + 2 ×
	/// UNIT_ADD_INVEN_MINION.
	/// </summary>
	public int GetSize(SUB_TOKEN subToken) {
		if (subToken == SUB_TOKEN.DECK_MINION) {
			return Defs.NUM_DECK_BASE + _subTokens[(int)SUB_TOKEN.DECK_MINION];
		}
		else if (subToken == SUB_TOKEN.INVEN_MINION) {
			return Defs.NUM_INVEN_MINION_BASE + _subTokens[(int)SUB_TOKEN.INVEN_MINION]*Defs.UNIT_ADD_INVEN_MINION;
		}
		else if (subToken == SUB_TOKEN.INVEN_RELIC) {
			return Defs.NUM_INVEN_RELIC_BASE + _subTokens[(int)SUB_TOKEN.INVEN_RELIC]*Defs.UNIT_ADD_INVEN_RELIC;
		}
		// Any other SUB_TOKEN value gets -1.
		return -1;
	}
	
	public int GetSubToken(SUB_TOKEN subToken) {
		return _subTokens[(int)subToken];
	}
	
	/// <summary>
	/// Sets the level without notifying displays, unlike AddSubToken.
	/// </summary>
	public void AssignSubToken(SUB_TOKEN subToken, int num) {
		_subTokens[(int)subToken] = num;
	}
	
	public void AddSubToken(SUB_TOKEN subToken) {
		// Raises the level by exactly one and pushes the new level to active displays.
		++_subTokens[(int)subToken];
		
		NotifySubTokenChanged(subToken);
	}
	
	public void RegistDisplayLevel(SUB_TOKEN subToken, GameObject obj) {
		// Sends the current level at once and keeps the object registered.
		_displayLevelGO[(int)subToken].Add(obj);
		obj.SendMessage("NotifyChangeSubToken", _subTokens[(int)subToken]);
	}
	
	public void RequestResetSubToken(SUB_TOKEN subToken, GameObject obj) {
		obj.SendMessage("NotifyChangeSubToken", _subTokens[(int)subToken]);
	}

	/// <summary>
	/// As with tokens, inactive displays are skipped and keep their old level until
	/// RequestResetSubToken or a later change while active.
	/// </summary>
	public void NotifySubTokenChanged(SUB_TOKEN subToken) {
		List<GameObject> dList = _displayLevelGO[(int)subToken];
		
		for (int i=0; i<dList.Count; ++i) {
			GameObject obj = dList[i];
			if (obj.activeInHierarchy == true) {
				obj.SendMessage("NotifyChangeSubToken", _subTokens[(int)subToken]);
			}
		}
	}



	
	/// <summary>
	/// While disabled, SaveMB returns early; AbleSaveData or InitAll turns saving back on.
	/// </summary>
	public void DisableSaveData() {
		_disableSaveData = true;
	}
	public void AbleSaveData() {
		_disableSaveData = false;
	}



	public double GetLoadedTimeAttendReward() {
		return _loadedTimeAttendReward;
	}

	public void SetLoadedTimeAttendReward(double time) {
		_loadedTimeAttendReward = time;
	}



	public bool GetTutorialDone(TUTORIAL_INDEX tutoralIndex) {
		// The index must be below TUTORIAL_INDEX.MAX.
		return _tutorials[(int)tutoralIndex];
	}

	public void SetTutorialDone(TUTORIAL_INDEX tutoralIndex, bool done) {
		//튜토리얼
		_tutorials[(int)tutoralIndex] = done;
	}
	#endregion


	/// <summary>
	/// Self-check for BTNumber that logs an error when the formatted text differs from the expected
	/// text. Calls whose results are not compared only exercise the operation.
	/// </summary>
	private void TestBTNumber() {
		BTNumber a = new BTNumber(0);
		BTNumber b = new BTNumber(1);
		BTNumber c = new BTNumber(1234567);
		BTNumber d = new BTNumber("1,234,567,890");
		BTNumber f = new BTNumber("1,010,000,000,000,000,000,000,000,010,001,890");
		
		// The expected format is three-digit groups joined by commas with the top group
		// zero-padded: 1 gives "001" and 1234567 gives "001,234,567".
		if (b.GetData() != "001") {
			Debug.LogError("wrong " + b.GetData());
		}
		if (a.GetData() != "000") {
			Debug.LogError("wrong " + a.GetData());
		}
		
		if (c.GetData() != "001,234,567") {
			Debug.LogError("wrong " + c.GetData());
		}
		
		// 0 + 1,234,567 must give "001,234,567".
		a.Add(c);
		
		if (a.GetData() != "001,234,567") {
			Debug.LogError("wrong " + a.GetData());
		}
		
		
		a.Add(d);
		a.Add(f);
		a.Sub(d);
		a.Sub(c);
		a.Sub(d);
		a.Sub(d);
		
		
		// Reassigning an existing number must give "000" for 0 and "001" for 1, whatever it held
		// before.
		BTNumber aa = new BTNumber(123400998);
		aa.AssignIntNum(0);
		if (aa.GetData() != "000") {
			Debug.LogError("wrong " + aa.GetData());
		}
		aa.AssignIntNum(1);
		if (aa.GetData() != "001") {
			Debug.LogError("wrong " + aa.GetData());
		}
		aa.AssignNumer(new BTNumber(0));
		if (aa.GetData() != "000") {
			Debug.LogError("wrong " + aa.GetData());
		}
		
		if (d.IsBiggerEqual(a)) {
		}
		
		
		BTNumber aaa = new BTNumber(1001);
		BTNumber bbb = new BTNumber(1002);
		BTNumber ccc = new BTNumber(20000);
		BTNumber ddd = new BTNumber(3001231);
		BTNumber eee = new BTNumber(3001231);
		
		if (aaa.IsBiggerEqual(bbb)) {
		}
		
		if (bbb.IsBiggerEqual(ccc)) {
		}
		
		if (ccc.IsBiggerEqual(ddd)) {
		}
		
		if (ddd.IsBiggerEqual(eee)==false) {
		}
		
		new BTNumber(1234567890).Multiple(123);
		new BTNumber(948275957).Multiple(999);
		new BTNumber(412323).Multiple(0);
		new BTNumber(1234).Multiple(4321);
		new BTNumber(92482759).Multiple(4353444);
		
		BTNumber abc = new BTNumber("42,432,234,433,618,271,996");
		abc.Multiple(69696);
		abc.Multiple(10);
		abc.Multiple(100);
		abc.Multiple(1000);
	}

	/// <summary>
	/// Self-check for BTDouble in the same style: mismatches are logged as errors, and the other
	/// calls only run or print through Debug.Log.
	/// </summary>
	private void TestBTDouble() {
		BTDouble abc0101 = new BTDouble(1234000);
		BTDouble abc0102 = new BTDouble(new BTDouble(1234000));
		BTDouble abc0103 = new BTDouble(1234000, 0);
		BTDouble abc0104 = new BTDouble("001,234,000");
		BTDouble abc0105 = new BTDouble(1234, 1);
		BTDouble abc0106 = new BTDouble("234,900,001,001,234,000,001,234,000");
		BTDouble abc0107 = new BTDouble("0");
		BTDouble abc0108 = new BTDouble(123456);
		BTDouble abc0109 = new BTDouble(1234567);

		// All five construction forms above are expected to produce "001,234,000".
		if (abc0101.GetData()!="001,234,000") Debug.LogError("wrong " + abc0101.GetData());
		if (abc0102.GetData()!="001,234,000") Debug.LogError("wrong " + abc0102.GetData());
		if (abc0103.GetData()!="001,234,000") Debug.LogError("wrong " + abc0103.GetData());
		if (abc0104.GetData()!="001,234,000") Debug.LogError("wrong " + abc0104.GetData());
		if (abc0105.GetData()!="001,234,000") Debug.LogError("wrong " + abc0105.GetData());
		
		int int1 = abc0101.GetInt1000ForSecure();
		long int2 = abc0101.GetLongForSecure();
		
		BTDouble ttt0101 = new BTDouble(1);
		ttt0101.Sub(1);
		ttt0101.Add(1);
		
		Debug.Log("aaa1 : " + abc0101.GetData());
		int aaa11Index;
		int aaa11 = abc0101.FindHigh2Unit_IntNum(out aaa11Index);
		Debug.Log("bbb1 : " + ttt0101.GetData());
		int bbb11 = ttt0101.FindHigh2Unit_IntNum(out aaa11Index);
		Debug.Log("ccc1 : " + abc0106.GetData());
		int ccc11 = abc0106.FindHigh2Unit_IntNum(out aaa11Index);
		Debug.Log("ddd1 : " + abc0107.GetData());
		int ddd11 = abc0107.FindHigh2Unit_IntNum(out aaa11Index);
		Debug.Log("eee1 : " + abc0108.GetData());
		int eee11 = abc0108.FindHigh2Unit_IntNum(out aaa11Index);
		Debug.Log("fff1 : " + abc0109.GetData());
		int fff11 = abc0109.FindHigh2Unit_IntNum(out aaa11Index);
		
		
		BTNumber aaa13 = new BTNumber(1234000);
		BTNumber bbb13 = new BTNumber(1234);
		BTNumber ccc13 = new BTNumber(123456);
		BTNumber ddd13 = new BTNumber(1234567); 
		
		BTNumber aaa12 = new BTNumber(abc0101.GetData()); 
		BTNumber bbb12 = new BTNumber(ttt0101.GetData()); 
		BTNumber ccc12 = new BTNumber(abc0106.GetData()); 
		BTNumber ddd12 = new BTNumber(abc0107.GetData());
		BTNumber eee12 = new BTNumber(abc0108.GetData());
		BTNumber fff12 = new BTNumber(abc0109.GetData());
		
		// These lines only print values for inspection; no result is checked.
		Debug.Log("aaan high2 : " + aaa12.GetHigh2Unit(1));
		Debug.Log("bbbn high2 : " + bbb12.GetHigh2Unit(0));
		Debug.Log("cccn high2 : " + ccc12.GetHigh2Unit(7));
		Debug.Log("dddn high2 : " + ddd12.GetHigh2Unit(0));
		Debug.Log("eeen high2 : " + eee12.GetHigh2Unit(0));
		Debug.Log("fffn high2 : " + fff12.GetHigh2Unit(1));
		Debug.Log("fffn high22 : " + fff12.GetHigh2Unit(0));
		Debug.Log("fffn high222 : " + fff12.GetHigh2Unit(2));
		
		int fff12Index;
		int fff122 = fff12.FindHigh2Unit_IntNum(out fff12Index);
		Debug.Log("fffn highIntNum : " + fff122 + " m_firstUnitIndex : " + fff12Index);
		
		
		int aaa12ff;
		int aaa12jj;
		aaa12.GetIntNum_jiSu(out aaa12ff, out aaa12jj);
		Debug.Log("aaan ff : " + aaa12ff + " jj : " + aaa12jj);
		bbb12.GetIntNum_jiSu(out aaa12ff, out aaa12jj);
		Debug.Log("bbbn ff : " + aaa12ff + " jj : " + aaa12jj);
		ccc12.GetIntNum_jiSu(out aaa12ff, out aaa12jj);
		Debug.Log("cccn ff : " + aaa12ff + " jj : " + aaa12jj);
		ddd12.GetIntNum_jiSu(out aaa12ff, out aaa12jj);
		Debug.Log("dddn ff : " + aaa12ff + " jj : " + aaa12jj);
		eee12.GetIntNum_jiSu(out aaa12ff, out aaa12jj);
		Debug.Log("eeen ff : " + aaa12ff + " jj : " + aaa12jj);
		fff12.GetIntNum_jiSu(out aaa12ff, out aaa12jj);
		Debug.Log("fffn ff : " + aaa12ff + " jj : " + aaa12jj);
		
		abc0101.GetIntNum_jiSu(out aaa12ff, out aaa12jj);
		ttt0101.GetIntNum_jiSu(out aaa12ff, out aaa12jj);
		abc0106.GetIntNum_jiSu(out aaa12ff, out aaa12jj);
		abc0107.GetIntNum_jiSu(out aaa12ff, out aaa12jj);
		abc0108.GetIntNum_jiSu(out aaa12ff, out aaa12jj);
		abc0109.GetIntNum_jiSu(out aaa12ff, out aaa12jj);

		
		BTDouble aaa = new BTDouble(0);
		BTDouble bbb = new BTDouble(1);
		BTDouble ccc = new BTDouble(22);
		BTDouble ddd = new BTDouble(1234567);
		BTDouble eee = new BTDouble("1,234,567,890");
		BTDouble fff = new BTDouble("1,010,000,000,000,000,000,000,000,010,001,890");

		// Small values keep the padded form: 22 gives "022" and 0 gives "000".
		if (bbb.GetData()!="001") Debug.LogError("wrong " + bbb.GetData());
		if (ccc.GetData()!="022") Debug.LogError("wrong " + ccc.GetData());
		if (aaa.GetData()!="000") Debug.LogError("wrong " + aaa.GetData());
		if (ddd.GetData()!="001,234,567") Debug.LogError("wrong " + ddd.GetData());
		
		aaa.Add(ddd);
		
		if (aaa.GetData()!="001,234,567") Debug.LogError("wrong " + aaa.GetData());
		
		aaa.Add(eee);
		aaa.Add(1);
		aaa.Add(2);
		aaa.Sub(2);
		
		aaa.Sub(0);

		aaa.ShiftUnitDown(1);aaa.ShiftUnitDown(2);
		
		aaa.Add(fff);
		ddd.Multiple(2);
		ddd.ShiftUnitUp(1);
		ddd.Sub(1);
		ddd.Sub("469,133,999");
		aaa.Sub(eee);
		aaa.Sub(ddd);
		aaa.Sub(eee);
		aaa.Sub(eee);
		
		
		BTDouble aa = new BTDouble(123400998);
		aa.AssignIntNum(0);
		// As in TestBTNumber, assigning 0, then 1, then a new 0 must give "000", "001" and "000".
		if (aa.GetData() != "000") {
			Debug.LogError("wrong " + aa.GetData());
		}
		aa.AssignIntNum(1);
		if (aa.GetData() != "001") {
			Debug.LogError("wrong " + aa.GetData());
		}
		aa.AssignNumer(new BTDouble(0));
		if (aa.GetData() != "000") {
			Debug.LogError("wrong " + aa.GetData());
		}
		
		if (eee.IsBiggerEqual(aaa)) {
		}
		
		
		BTDouble aaa011 = new BTDouble(1001);
		BTDouble bbb011 = new BTDouble(1002);
		BTDouble ccc011 = new BTDouble(20000);
		BTDouble ddd011 = new BTDouble(3001231);
		BTDouble eee011 = new BTDouble(3001231);
		
		if (aaa011.IsBiggerEqual(bbb011)) {
		}
		
		if (bbb011.IsBiggerEqual(ccc011)) {
		}
		
		if (ccc011.IsBiggerEqual(ddd011)) {
		}
		
		if (ddd011.IsBiggerEqual(eee011)==false) {
		}
		
		new BTDouble(1234567890).Multiple(123);
		new BTDouble(948275957).Multiple(999);
		new BTDouble(412323).Multiple(0);
		new BTDouble(1234).Multiple(4321);
		new BTDouble(92482759).Multiple(4353444);
		
		BTDouble abc1123 = new BTDouble("42,432,234,433,618,271,996");
		abc1123.Multiple(69696);
		abc1123.Multiple(10);
		abc1123.Multiple(100);
		abc1123.Multiple(1000);
	}

}
