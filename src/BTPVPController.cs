/*
 * Holds the client side of the PVP league: the player's ground, rating and tickets, the matched
 * enemy's deck, and the record, ranking and top-100 lists behind three table views. Each Request
 * or Call method sends a call through BTLambdaAPI, and a matching Response method stores what the
 * server sent back and refreshes menus, popups or tables. Countdowns run as numbered slots in a
 * BTUpgradeController. CompleteMethod and UpdateMethod take a slot index and act on it: refilling
 * tickets, ending a battle that runs out of time, or casting the enemy's next magic. Init must run
 * before anything else, because it creates every list, the flag pool and the timer controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Tacticsoft;

public class BTPVPController : MonoBehaviour, ITableViewDataSource
{
    /// <summary>
    /// These constants are slot ids for timers in _upgradeC and, plus 3000, keys sent to
    /// BTValueChangeDetector. For example, INDEX_REMAIN_TIME 3 gives key 3003, the ticket refill
    /// countdown. The literal keys 3001, 3002 and 3005 used with rating, tickets and ground line up
    /// with INDEX_RATING, INDEX_TICKET and INDEX_LEAGUE_GROUND in the same way.
    /// </summary>
    private const int INDEX_RATING = 1;
    private const int INDEX_TICKET = 2;
    private const int INDEX_REMAIN_TIME = 3;
    private const int INDEX_ING_TIME = 4;
    private const int INDEX_LEAGUE_GROUND = 5;
    private const int INDEX_ENEMY_MAGIC_SPAWN = 6;

    /// <summary>
    /// Seconds between enemy magic casts, drawn with the float Random.Range, so a delay falls
    /// between 1 and 8. While the enemy is silenced, CompleteMethod retries after half the minimum,
    /// 0.5 seconds.
    /// </summary>
    private const float TIME_MIN_SPAWN_MAGIC = 1f;
    private const float TIME_MAX_SPAWN_MAGIC = 8f;

    public TableViewCell m_recordCellPrefab;
    public TableView m_recordTableView;
    public TableViewCell m_rankingCellPrefab;
    public TableView m_rankingTableView;

    public GameObject m_goLeague;
    public GameObject m_goMyRanking;
    public GameObject m_goRecord;
    public GameObject m_goTop100;

    public TopMenuPvpRanking _topMenuPvpRanking;
    public GameObject m_rankingGuide;


    public TableView m_top100TableView;
    public TableViewCell m_top100CellPrefab;

    /// <summary>
    /// Caches flag sprites by nation code, loaded from Resources at "flags/&lt;code&gt;".
    /// GetFlagSprite returns null for any code that was never pooled or whose sprite failed to
    /// load.
    /// </summary>
    Dictionary<string, Sprite> _poolFlags;

    /// <summary>
    /// _isMatched is set by a match response and cleared by the start response. _numMatch counts
    /// match responses since the last RequestPVPStart, and every match request sends it.
    /// </summary>
    bool _isMatched;
    int _numMatch;

    /// <summary>
    /// Set by ResponseBojoStart or ResponsePVPEnter and reset to false by Init.
    /// </summary>
    bool _isSetPvpInfo;
    public int _ground;
    public int _rating;
    public string _nation;
    public int _tickets;
    public int _leagueVer;
    public int _leagueNum;
    /// <summary>
    /// These two are stored exactly as the enter, match and start responses deliver them.
    /// </summary>
    public int _secCloseLeague;
    public int _weekNumRemain;
    /// <summary>
    /// Rating change on a win or a loss against the current enemy, as sent in the match response.
    /// </summary>
    public int _winRating;
    public int _loseRating;

    bool _isInfoLoaded;

    /// <summary>
    /// Identity of the last matched enemy. RequestPVPEnd sends the uid, name, ground and rating
    /// back with the battle result.
    /// </summary>
    string _enemyUid;
    string _enemyName;
    int _enemyRating;
    int _enemyGround;
    int _enemyLeagueVer;
    public string _enemyNation;

    /// <summary>
    /// Win and loss counts for attack and defence, copied from the match response for the player
    /// and for the enemy.
    /// </summary>
    public int _winAtkNum;
    public int _loseAtkNum;
    public int _winDefNum;
    public int _loseDefNum;

    public int _enemyWinAtkNum;
    public int _enemyLoseAtkNum;
    public int _enemyWinDefNum;
    public int _enemyLoseDefNum;


    BTUpgradeController _upgradeC;
    public BTLoadingPVP _loadingPvp;
    public BTPvp _pvpMenu;

    /// <summary>
    /// The enemy deck decoded from the match response, one index and level per entry. The order of
    /// _pvpMagics is also the cast order and the magic button order.
    /// </summary>
    public List<PvpEnemyData> _pvpMinions;
    public List<PvpEnemyData> _pvpRelics;
    public List<PvpEnemyData> _pvpMagics;

    /// <summary>
    /// _pvpRecords, _pvpRankings and _pvpTop100 feed the three table views. _pvpOldTop100 is only
    /// filled and sorted here, for the old top-100 popup.
    /// </summary>
    public List<PvpRecord> _pvpRecords;
    public List<PvpRanking> _pvpRankings;
    public List<PvpRanking> _pvpTop100;
    public List<PvpRanking> _pvpOldTop100;

    /// <summary>
    /// Reward for each top-100 position, where index 0 is first place. ClearTop100Reward sizes it
    /// to 100 zeros before AddRankingTop100Reward fills it.
    /// </summary>
    public List<int> _pvpTop100RewardList;


    /// <summary>
    /// Only the FlagLoaded methods set these. Once a flag is true, its tab shows the cached list
    /// without sending a new request.
    /// </summary>
    bool _isLoadedRecord;
    bool _isLoadedRanking;
    bool _isLoadedTop100;
    /// <summary>
    /// The button loops index slots 0 to 2, so this array needs at least three buttons.
    /// _fireEnemyMagicIndex points at the next enemy magic to cast and resets to 0 on each start
    /// response.
    /// </summary>
    public BtnMagic[] _pvpEnemyMagicButtons;
    int _fireEnemyMagicIndex;

    /// <summary>
    /// Creates every list and the flag pool, and initialises the BTUpgradeController on the same
    /// GameObject with 0.3f. Any Add, Response or timer call made before this would find null
    /// collections.
    /// </summary>
    public void Init()
    {
        _pvpRecords = new List<PvpRecord>();
        _pvpRankings = new List<PvpRanking>();
        _pvpOldTop100 = new List<PvpRanking>();
        _pvpTop100 = new List<PvpRanking>();
        _poolFlags = new Dictionary<string, Sprite>();
		_pvpTop100RewardList = new List<int> ();


        _upgradeC = GetComponent<BTUpgradeController>();
        _upgradeC.Init(0.3f);

        _pvpMinions = new List<PvpEnemyData>();
        _pvpRelics = new List<PvpEnemyData>();
        _pvpMagics = new List<PvpEnemyData>();

        _isSetPvpInfo = false;

        // Puts the "00" flag into the pool before any nation arrives.
        DefaultPushFlagIntoPool();
    }


    /// <summary>
    /// Shows only the league panel; no request and no table reload. A call with isOn false does
    /// nothing, so a toggle's off event leaves the panels as they are.
    /// </summary>
    public void ToggleTabLeague(bool isOn)
    {
        if (isOn)
        {
            m_goLeague.SetActive(true);
            m_goMyRanking.SetActive(false);
            m_goRecord.SetActive(false);
            m_goTop100.SetActive(false);
        }
    }

    /// <summary>
    /// On first open, sends a records request and switches panels only if the call returns true.
    /// The table is bound later, in ResponsePvpRecord, once FlagLoadedRecord has run. Later opens
    /// bind and reload from the cached list. If the call fails, the current panel stays visible.
    /// </summary>
    public void ToggleTabRecord(bool isOn)
    {
        if (isOn)
        {
            if (_isLoadedRecord)
            {
                m_goLeague.SetActive(false);
                m_goMyRanking.SetActive(false);
                m_goTop100.SetActive(false);
                m_goRecord.SetActive(true);

                m_recordTableView.dataSource = this;
                m_recordTableView.ReloadData();
            }
            else
            {
                bool isOk = BTLambdaAPI.Instance.CallPvpGetRecords();
                if (isOk)
                {
                    m_goLeague.SetActive(false);
                    m_goMyRanking.SetActive(false);
                    m_goTop100.SetActive(false);
                    m_goRecord.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as the records tab. In the request path, ResponsePvpRanking later decides
    /// between the guide and the table.
    /// </summary>
    public void ToggleTabRanking(bool isOn)
    {
        if (isOn)
        {
            if (_isLoadedRanking)
            {
                m_goLeague.SetActive(false);
                m_goMyRanking.SetActive(true);
                m_goTop100.SetActive(false);
                m_goRecord.SetActive(false);

                if (_ground == 0) // 본인의 nation의 리그등급이 없을 떄
                {
                    m_rankingGuide.SetActive(true);
                    m_rankingTableView.gameObject.SetActive(false);
                }
                else
                {
                    m_rankingTableView.gameObject.SetActive(true);
                    m_rankingTableView.dataSource = this;
                    m_rankingTableView.ReloadData();
                    m_rankingGuide.SetActive(false);
                }
            }
            else
            {
                bool isOk = BTLambdaAPI.Instance.CallPvpGetRanking();
                if (isOk)
                {
                    m_goLeague.SetActive(false);
                    m_goMyRanking.SetActive(true);
                    m_goTop100.SetActive(false);
                    m_goRecord.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as the records tab, for the top-100 list.
    /// </summary>
    public void ToggleTabTop100(bool isOn)
    {
        if (isOn)
        {
            if (_isLoadedTop100)
            {
                m_goLeague.SetActive(false);
                m_goMyRanking.SetActive(false);
                m_goTop100.SetActive(true);
                m_goRecord.SetActive(false);

                m_top100TableView.dataSource = this;
                m_top100TableView.ReloadData();
            }
            else
            {
                bool isOk = BTLambdaAPI.Instance.CallPvpGetTop100();
                if (isOk)
                {
                    m_goLeague.SetActive(false);
                    m_goMyRanking.SetActive(false);
                    m_goTop100.SetActive(true);
                    m_goRecord.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Appends with no duplicate check. The caller clears first with ClearRecords to replace the
    /// list.
    /// </summary>
    public void AddRecord(PvpRecord record)
    {
        _pvpRecords.Add(record);
    }

    public void ClearRecords()
    {
        _pvpRecords.Clear();
    }

    public bool IsLoadedRecord()
    {
        return _isLoadedRecord;
    }

    /// <summary>
    /// Sorts ascending by _diffTime, so diffs of 30, 5 and 120 end up as 5, 30, 120.
    /// </summary>
    public void FlagLoadedRecord()
    {
        _isLoadedRecord = true;

        _pvpRecords.Sort (CompareTime);
    }

    /// <summary>
    /// Pools the nation's flag before storing the entry, so a cell can fetch it with GetFlagSprite.
    /// </summary>
    public void AddRanking(PvpRanking ranking)
    {
        PushFlagIntoPool(ranking._nation);

        _pvpRankings.Add(ranking);
    }

    public void AddRankingTop100(PvpRanking ranking)
    {
        PushFlagIntoPool(ranking._nation);

        _pvpTop100.Add(ranking);
    }

    /// <summary>
    /// Resets the list to exactly 100 zeros, one per top-100 position.
    /// </summary>
    public void ClearTop100Reward()
    {
        _pvpTop100RewardList.Clear();
        for (int i = 0; i < 100; ++i) {
            _pvpTop100RewardList.Add(0);
        }
    }

    /// <summary>
    /// Writes reward into every position below sunwi unless that position already holds a larger
    /// value, so overlapping bands keep the highest. For example, (10, 500) and (3, 1000), in
    /// either order, leave positions 0 to 2 at 1000 and 3 to 9 at 500. The indexer write needs the
    /// list sized first by ClearTop100Reward.
    /// </summary>
    public void AddRankingTop100Reward(int sunwi, int reward)
    {
        for (int i = 0; i < sunwi; ++i) {
            if (_pvpTop100RewardList.Count > i && _pvpTop100RewardList[i] > reward)
                continue;
            
            _pvpTop100RewardList[i] = reward;
        }
    }

    public void AddOldRankingTop100(PvpRanking ranking)
    {
        PushFlagIntoPool(ranking._nation);

        _pvpOldTop100.Add(ranking);
    }

    public void ClearOldRankingTop100()
    {
        _pvpOldTop100.Clear();
    }

    /// <summary>
    /// Forwards only when the old top-100 popup is on screen; otherwise the response has no visible
    /// effect.
    /// </summary>
    public void ResponseOldTop100()
    {
        GameObject popup = PopupManager.Instance.FindShowedPopup(POPUP.OLD_LEAGUE_TOP100_SHOW);
        if (popup != null)
        {
            PopupShowOldTop100 showOldTop100 = popup.GetComponent<PopupShowOldTop100>();
            if (showOldTop100 != null)
            {
                showOldTop100.ResponseOldTop100();
            }
        }
    }

    /// <summary>
    /// Empties the ranking list and leaves _isLoadedRanking unchanged.
    /// </summary>
    public void CleaRankings()
    {
        _pvpRankings.Clear();
    }

    public void CleaTop100()
    {
        _pvpTop100.Clear();
    }

    public bool IsLoadedRanking()
    {
        return _isLoadedRanking;
    }

    public bool IsLoadedTop100()
    {
        return _isLoadedTop100;
    }

    /// <summary>
    /// Sorts by rating, highest first; see CompareRating.
    /// </summary>
    public void FlagLoadedRanking()
    {
        _isLoadedRanking = true;

        _pvpRankings.Sort(CompareRating);
    }

    public void FlagLoadedTop100()
    {
        _isLoadedTop100 = true;

        _pvpTop100.Sort(CompareRating);
    }

    public void SortOldTop100()
    {
        _pvpOldTop100.Sort(CompareRating);
    }

    private int CompareTime(PvpRecord itemX, PvpRecord itemY)
    {
        int x = itemX._diffTime;
        int y = itemY._diffTime;
        return x.CompareTo(y);
    }

    /// <summary>
    /// Comparing y to x reverses the order, so ratings 1200, 1500 and 900 sort as 1500, 1200, 900.
    /// List.Sort is not stable, so ties can end up in any order.
    /// </summary>
    private int CompareRating(PvpRanking itemX, PvpRanking itemY)
    {
        int y = itemY._rating;
        int x = itemX._rating;
        return y.CompareTo(x);
    }

    /// <summary>
    /// Sets only ground and rating and notifies no detector, unlike ResponsePVPEnter.
    /// </summary>
    public void ResponseBojoStart(int ground, int rating)
    {
        _ground = ground;
        _rating = rating;

        _isSetPvpInfo = true;
    }

    public bool IsSetPvpInfo()
    {
        return _isSetPvpInfo;
    }

    /// <summary>
    /// Builds three "[index:value,...]" strings from the current deck and sends them with the enter
    /// call. For example, deck minions with index 4 at reinforce 2 and index 7 at reinforce 0 give
    /// "[4:2,7:0]", and an empty deck gives "[]". The menu switch and the analytics event happen
    /// only if the call returns true.
    /// </summary>
    public void RequestPVPEnter()
    {
        StringBuilder builder = new StringBuilder();
        List<BTItem> list = BTGameController.Instance.m_myDeckC.GetAllItemList();
        // num counts the entries written so far, so a comma goes before every entry except the
        // first.
        int num = 0;
        builder.Append("[");
        for (int i = 0; i < list.Count; i++)
        {
            BTItem item = list[i];
            if (!item._isOnDeck)
            {
                continue;
            }

            if (num != 0)
            {
                builder.Append(",");
            }
            builder.Append(string.Format("{0}:{1}", item._index, item._reinforce.GetValue()));
            num++;
        }
        builder.Append("]");
        string minions = builder.ToString();

        builder = new StringBuilder();
        List<BTItem> relicList = BTGameController.Instance.m_relicC.GetAllItemList();
        num = 0;
        builder.Append("[");
        for (int i = 0; i < relicList.Count; i++)
        {
            BTItem relic = relicList[i];
            // A relic counts as on deck if either its own flag or the relic controller says so.
            if (!relic._isOnDeck && !BTGameController.Instance.m_relicC.IsOnDeck(relic.GetId()))
            {
                continue;
            }

            if (num != 0)
            {
                builder.Append(",");
            }
            builder.Append(string.Format("{0}:{1}", relic._index, relic._reinforce.GetValue()));
            num++;
        }
        builder.Append("]");
        string relics = builder.ToString();

        builder = new StringBuilder();
        List<BTMagicData> magicList = BTGameController.Instance.m_magicC.GetAllMagicDatas();
        num = 0;
        builder.Append("[");
        for (int i = 0; i < magicList.Count; i++)
        {
            BTMagicData magicData = magicList[i];
            // A _deckNum of -1 means the magic is left out of the string.
            if (magicData._deckNum == -1)
            {
                continue;
            }

            if (num != 0)
            {
                builder.Append(",");
            }
            builder.Append(string.Format("{0}:{1}", magicData._index, magicData._level));
            num++;
        }
        builder.Append("]");
        string magics = builder.ToString();

        bool isOk = BTLambdaAPI.Instance.CallPvpEnter(minions, relics, magics);

        if (isOk == false)
            return;

        _pvpMenu.ShowPvpMain();

        CBAnalytics.Instance.EventLeagueEnter ();
    }


    /// <summary>
    /// Stores the league state, pools the player's flag and marks the info as set. A remainTime
    /// above 0 replaces the ticket countdown; 0 or less leaves any running countdown alone. Then
    /// the detector gets rating, tickets, remainTime and ground, and the menu refreshes.
    /// </summary>
    public void ResponsePVPEnter(int ground, int rating, string nation, int tickets, int remainTime, int secCloseLeague, int leagueVer, int weekNumRemain, int leagueNum)
    {
        _ground = ground;
        _rating = rating;
        _nation = nation;
        PushFlagIntoPool(nation);

        _tickets = tickets;
        _secCloseLeague = secCloseLeague;
        _weekNumRemain = weekNumRemain;

        _leagueVer = leagueVer;
        _leagueNum = leagueNum;

        _isSetPvpInfo = true;

        if (remainTime > 0)
        {
            // ForceClear comes before the restart so the new remaining time replaces the old slot.
            _upgradeC.ForceClear(INDEX_REMAIN_TIME);
            _upgradeC.StartUpgradeWithRemainTime(INDEX_REMAIN_TIME, remainTime, false);
        }

        BTValueChangeDetector.Instance.Detect_Value_Int(3001, rating);
        BTValueChangeDetector.Instance.Detect_Value_Int(3002, tickets);
        BTValueChangeDetector.Instance.Detect_Value_Int(3003, remainTime);
        BTValueChangeDetector.Instance.Detect_Value_Int(3005, ground);

        _pvpMenu.RefreshInfo();


    }

    public void ResponseLeagueClose()
    {
        _pvpMenu.RefreshLeagueClose();
    }

    /// <summary>
    /// Sends the current _numMatch with the request. isForceChange also chooses which analytics
    /// event is logged.
    /// </summary>
    public void RequestPVPMatch(bool isForceChange)
    {
        BTLambdaAPI.Instance.CallPvpMatch(isForceChange, _numMatch);

        if (isForceChange)
            CBAnalytics.Instance.EventLeagueChangeEnemy ();
        else
            CBAnalytics.Instance.EventLeagueMatch ();

    }

    public void CountMatchTry()
    {
        _numMatch++;
    }

    /// <summary>
    /// Counts the try, stores the enemy and result numbers, then rebuilds the three enemy lists
    /// from "[index:level,...]" strings. For example, "[12:3,5:1]" gives (12,3) and (5,1). Each
    /// list is parsed in its own try block, so bad text in one leaves the others intact; entries
    /// added before an exception stay in the list.
    /// </summary>
    public void ResponsePVPMatch(string pvpUid, string enemyname, int enemyGround, int enemyRating, int winRating, int loseRating, string minions, string relics, string magics, int secCloseLeague, int weekNumRemain, int winAtk, int loseAtk, int winDef, int loseDef, int enemyWinAtk, int enemyLoseAtk, int enemyWinDef, int enemyLoseDef, int enemyLeagueVer, string enemyNation)
    {
        CountMatchTry();

        _isMatched = true;
        _winRating = winRating;
        _loseRating = loseRating;

        _enemyUid = pvpUid;
        _enemyName = enemyname;
        _enemyGround = enemyGround;
        _enemyRating = enemyRating;
        
        _winAtkNum = winAtk;
        _loseAtkNum = loseAtk;
        _winDefNum = winDef;
        _loseDefNum = loseDef;

        _enemyWinAtkNum = enemyWinAtk;
        _enemyLoseAtkNum = enemyLoseAtk;
        _enemyWinDefNum = enemyWinDef;
        _enemyLoseDefNum = enemyLoseDef;
        _enemyLeagueVer = enemyLeagueVer;
        _enemyNation = enemyNation;
        PushFlagIntoPool(enemyNation);

        _secCloseLeague = secCloseLeague;
        _weekNumRemain = weekNumRemain;

        // The lists are cleared even if parsing later fails, so no entries from a previous enemy
        // remain.
        _pvpMinions.Clear();
        _pvpRelics.Clear();
        _pvpMagics.Clear();

        try
        {
            // TrimStart and TrimEnd remove every leading '[' and trailing ']'. "[]" becomes an
            // empty string, which splits into a single empty piece; that piece has no ':' and is
            // skipped, so the list stays empty.
            string minionStr = minions.TrimStart(new char[] { '[' });
            minionStr = minionStr.TrimEnd(new char[] { ']' });
            string[] minionArr = minionStr.Split(new char[] { ',' });
            for (int i = 0; i < minionArr.Length; ++i)
            {
                string[] minionData = minionArr[i].Split(new char[] { ':' });
                // Pieces without exactly one ':' are skipped. A non-numeric part makes int.Parse
                // throw, which ends parsing for that list.
                if (minionData.Length == 2)
                {
                    int index = int.Parse(minionData[0]);
                    int level = int.Parse(minionData[1]);
                    _pvpMinions.Add(new PvpEnemyData(index, level));
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log (" Exception: " + e + " Log to server :" + minions);
        }
        try
        {
            string relicStr = relics.TrimStart(new char[] { '[' });
            relicStr = relicStr.TrimEnd(new char[] { ']' });
            string[] relicArr = relicStr.Split(new char[] { ',' });
            for (int i = 0; i < relicArr.Length; ++i)
            {
                string[] relicData = relicArr[i].Split(new char[] { ':' });
                if (relicData.Length == 2)
                {
                    int index = int.Parse(relicData[0]);
                    int level = int.Parse(relicData[1]);
                    _pvpRelics.Add(new PvpEnemyData(index, level));
                }
            }
        }
        catch (System.Exception e) {
            Debug.Log (" Exception: " + e + " Log to server :" + relics);
        }
        try
        {
            string magicStr = magics.TrimStart(new char[] { '[' });
            magicStr = magicStr.TrimEnd(new char[] { ']' });
            string[] magicArr = magicStr.Split(new char[] { ',' });
            for (int i = 0; i < magicArr.Length; ++i)
            {
                string[] magicData = magicArr[i].Split(new char[] { ':' });
                if (magicData.Length == 2)
                {
                    int index = int.Parse(magicData[0]);
                    int level = int.Parse(magicData[1]);
                    _pvpMagics.Add(new PvpEnemyData(index, level));
                }
            }
        }
        catch (System.Exception e) {
            Debug.Log (" Exception: " + e + " Log to server :" + magics);
        }

        // If the match popup is already open, it shows the new enemy; otherwise the popup is
        // opened.
        GameObject popup = PopupManager.Instance.FindShowedPopup(POPUP.PVP_MATCH);
        if (popup != null)
        {
            PopupPvpMatch pvpMatch = popup.GetComponent<PopupPvpMatch>();
            if (pvpMatch != null)
            {
                pvpMatch.RefreshWithMatchedEnemy();
            }
        }
        else
        {
            PopupManager.Instance.Show(POPUP.PVP_MATCH, 0u, 0);
        }
    }

    /// <summary>
    /// Zeroes the match counter. It then shows the loading screen and closes the match popup before
    /// sending the start call.
    /// </summary>
    public void RequestPVPStart()
    {
        _numMatch = 0;

        _loadingPvp.Show();
        PopupManager.Instance.ClosePopupIfAlive(POPUP.PVP_MATCH);

        BTLambdaAPI.Instance.CallPvpStart();
    }

    /// <summary>
    /// Clears the match, stores the ticket and league numbers, starts the battle timer for
    /// Defs.TIME_PVP_ING seconds and switches to the in-game menu.
    /// </summary>
    public void ResponsePVPStart(int tickets, int remainTime, int secCloseLeague, int weekNumRemain, int leagueNum)
    {
        _isMatched = false;

        _loadingPvp.Load();

        _tickets = tickets;
        _secCloseLeague = secCloseLeague;
        _weekNumRemain = weekNumRemain;
        _leagueNum = leagueNum;

        // Same ticket countdown handling as in ResponsePVPEnter.
        if (remainTime > 0)
        {
            _upgradeC.ForceClear(INDEX_REMAIN_TIME);
            _upgradeC.StartUpgradeWithRemainTime(INDEX_REMAIN_TIME, remainTime, false);
        }

        BTValueChangeDetector.Instance.Detect_Value_Int(3002, tickets);
        BTValueChangeDetector.Instance.Detect_Value_Int(3003, remainTime);

        _upgradeC.StartUpgradeWithRemainTime(INDEX_ING_TIME, Defs.TIME_PVP_ING, false);

        // Resets the cast cursor. With no enemy magics, no spawn timer starts, so CompleteMethod
        // never reaches its magic branch in this battle.
        _fireEnemyMagicIndex = 0;
        if (_pvpMagics.Count > 0)
        {
            float randomTime = Random.Range(TIME_MIN_SPAWN_MAGIC, TIME_MAX_SPAWN_MAGIC);
            _upgradeC.StartUpgradeWithRemainTime(INDEX_ENEMY_MAGIC_SPAWN, randomTime, false);
        }

        _pvpMenu.ShowPvpIngame();
    }

    /// <summary>
    /// Applies only tickets and the countdown; remainTime of 0 or less leaves the countdown
    /// running.
    /// </summary>
    public void ResponseSynchPvpInfo(int tickets, int remainTime)
    {
        _tickets = tickets;

        if (remainTime > 0)
        {
            _upgradeC.ForceClear(INDEX_REMAIN_TIME);
            _upgradeC.StartUpgradeWithRemainTime(INDEX_REMAIN_TIME, remainTime, false);
        }

        BTValueChangeDetector.Instance.Detect_Value_Int(3002, tickets);
        BTValueChangeDetector.Instance.Detect_Value_Int(3003, remainTime);
    }

    /// <summary>
    /// A win is saved locally before the end call, and ResponsePVPEnd clears it. The menu returns
    /// to main without waiting for the response.
    /// </summary>
    public void RequestPVPEnd(bool isVictory)
    {
        if (isVictory)
        {
            BTLocalUser.Instance.SaveTemporarilyPvpVictory();
        }

        BTLambdaAPI.Instance.CallPvpEnd(isVictory, _enemyUid, _enemyName, _enemyGround, _enemyRating);

        _pvpMenu.ShowPvpMain();
    }

    /// <summary>
    /// Stores the new ground and rating and notifies the detector. On a win, it shows the win popup
    /// with winRating, adds the honor token locally, asks the server to add dia and submits the
    /// rating as a score. Either way it clears the saved win, refreshes the menu and starts
    /// DelayEndTimer.
    /// </summary>
    public void ResponsePVPEnd(bool isVictory, int ground, int rating, int winRating)
    {
        _ground = ground;
        _rating = rating;

        BTValueChangeDetector.Instance.Detect_Value_Int(3001, rating);
        BTValueChangeDetector.Instance.Detect_Value_Int(3005, ground);

        if (isVictory)
        {
            PopupManager.Instance.Show(POPUP.WIN_PVP, (uint)winRating, Defs.REWARD_DIA_FOR_PVP_HORNOR);

            BTLocalUser.Instance.AddToken(TOKEN.HONOR, new BTDouble(Defs.REWARD_DIA_FOR_PVP_HORNOR));
            BTLambdaAPI.Instance.CallAddDia(Defs.REWARD_DIA_FOR_PVP_WIN);

            BTPlayGameManager.Instance.SendScore_MaxStage(rating);
        }
        else 
        {
            PopupManager.Instance.Show(POPUP.DEFEATED_PVP, 0u, 0);
        }

        BTLocalUser.Instance.ClearTemporarilyPvpVictory();
        _pvpMenu.RefreshInfo();

        StartCoroutine(DelayEndTimer());
    }

    public void ResponsePvpRecord()
    {
        if (_isLoadedRecord)
        {
            m_recordTableView.dataSource = this;
            m_recordTableView.ReloadData();
        }
    }

    /// <summary>
    /// Acts only once the ranking list is flagged as loaded. Ground 0 shows the guide instead of
    /// the table, and the remaining parameters go to the top ranking menu.
    /// </summary>
    public void ResponsePvpRanking(int ground, int groundMinRating, int groundMaxRating, int rewardDia, int rewardHonor)
    {
        if (_isLoadedRanking)
        {
            if (_ground == 0)
            {
                m_rankingGuide.SetActive(true);
                m_rankingTableView.gameObject.SetActive(false);
            }
            else
            {
                m_rankingTableView.gameObject.SetActive(true);
                m_rankingTableView.dataSource = this;
                m_rankingTableView.ReloadData();
                m_rankingGuide.SetActive(false);
            }
            _topMenuPvpRanking.Reset(ground, groundMinRating, groundMaxRating, rewardDia, rewardHonor);
        }
    }

    /// <summary>
    /// Acts only once the top-100 list is flagged as loaded, then shows and reloads the table.
    /// </summary>
    public void ResponseTop100()
    {
        if (_isLoadedTop100)
        {
            m_top100TableView.gameObject.SetActive(true);
            m_top100TableView.dataSource = this;
            m_top100TableView.ReloadData();
        }
    }

    /// <summary>
    /// Stops the refill countdown without restarting it and reports 0 for it.
    /// </summary>
    public void ResponsePvpMakeFullTicket(int ticket)
    {
        _tickets = ticket;

        _upgradeC.ForceClear(INDEX_REMAIN_TIME);

        BTValueChangeDetector.Instance.Detect_Value_Int(3002, ticket);
        BTValueChangeDetector.Instance.Detect_Value_Int(3003, 0);
    }

    /// <summary>
    /// After 0.3 seconds, clears the battle and enemy magic timers. The IsExist checks skip slots
    /// that have already ended.
    /// </summary>
    IEnumerator DelayEndTimer()
    {
        yield return new WaitForSeconds(0.3f);

        if(_upgradeC.IsExist(INDEX_ING_TIME))
            _upgradeC.ForceClear(INDEX_ING_TIME);

        if (_upgradeC.IsExist(INDEX_ENEMY_MAGIC_SPAWN))
            _upgradeC.ForceClear(INDEX_ENEMY_MAGIC_SPAWN);
    }


    public bool IsAlreadyMatched()
    {
        return _isMatched;
    }

    public bool IsLoaded()
    {
        return _isInfoLoaded;
    }

    public void SetLoaded(bool isLoaded)
    {
        _isInfoLoaded = isLoaded;
    }

    public string GetLastEnemyUid()
    {
        return _enemyUid;
    }

    public string GetLastEnemyName()
    {
        return _enemyName;
    }

    public int GetLastEnemyGround()
    {
        return _enemyGround;
    }

    public int GetLastEnemyRating()
    {
        return _enemyRating;
    }

    public int GetLastEnemyLeagueVer()
    {
        return _enemyLeagueVer;
    }

    /// <summary>
    /// First reports -1 under the finished slot's key. In the ticket slot, it adds one ticket and
    /// restarts the countdown while tickets stay below Defs.NUM_PVP_TICKET; with a cap of 5, going
    /// from 3 to 4 restarts it, while reaching 5 stops it. When the battle slot ends during a PVP
    /// fight, the fight counts as a defeat.
    /// </summary>
    public void CompleteMethod(int index)
    {
        BTValueChangeDetector.Instance.Detect_Value_Int(3000 + index, -1);

        if (index == INDEX_REMAIN_TIME)
        {
            _tickets = _tickets + 1;
            BTValueChangeDetector.Instance.Detect_Value_Int(3002, _tickets);

            if (_tickets < Defs.NUM_PVP_TICKET)
            {
                _upgradeC.StartUpgradeWithRemainTime(INDEX_REMAIN_TIME, Defs.TIME_REFRESH_PVP_TICKET, false);
            }
        }
        else if (index == INDEX_ING_TIME)
        {
            if (BTGameController.Instance.IsFighting())
            {
                TYPE_INGAME type = BTGameController.Instance.GetTypeIngame();
                if (type == TYPE_INGAME.PVP)
                {
                    BTGameController.Instance.Defeat_Battle();
                }
            }
        }
        else if (INDEX_ENEMY_MAGIC_SPAWN == index)
        {
            // While the enemy is silenced, the cast is delayed by 0.5 seconds and the cursor stays
            // put, so no magic is lost.
            if (BTGameController.Instance.m_magicC.IsSilentEnemy())
            {
                _upgradeC.StartUpgradeWithRemainTime(INDEX_ENEMY_MAGIC_SPAWN, TIME_MIN_SPAWN_MAGIC / 2, false);
                return;
            }

            // Casts magics in list order. The button with the same index switches off its
            // no-interactable state, matching how PrepareEnemyMagicBtns set it up.
            PvpEnemyData enemyMagic = _pvpMagics[_fireEnemyMagicIndex];

            _pvpEnemyMagicButtons[_fireEnemyMagicIndex].SetNoInteractableOn(false);
            _fireEnemyMagicIndex++;
            BTGameController.Instance.m_magicC.RunEnemyMagic(enemyMagic._index, enemyMagic._level);

            // The next cast is scheduled only while magics remain; after the last one, no spawn
            // timer runs.
            if (_pvpMagics.Count > _fireEnemyMagicIndex)
            {
                float randomTime = Random.Range(TIME_MIN_SPAWN_MAGIC, TIME_MAX_SPAWN_MAGIC);
                _upgradeC.StartUpgradeWithRemainTime(INDEX_ENEMY_MAGIC_SPAWN, randomTime, false);
            }
        }
    }

    /// <summary>
    /// Reports the remaining time cut to whole seconds, so 12.9 seconds is sent as 12.
    /// </summary>
    public void UpdateMethod(int index)
    {
        int time = (int)_upgradeC.GetRemainTime(index);
        BTValueChangeDetector.Instance.Detect_Value_Int(3000 + index, time);
    }

    /// <summary>
    /// Returns 0 when no refill countdown is running.
    /// </summary>
    public int GetTicketRemainTime()
    {
        if (_upgradeC.IsExist(INDEX_REMAIN_TIME))
        {
            return (int)_upgradeC.GetRemainTime(INDEX_REMAIN_TIME);
        }
        return 0;
    }

    public void RefreshRankings()
    {
        BTLambdaAPI.Instance.CallPvpGetRanking();
    }

    public void MakePvpTicketFull()
    {
        BTLambdaAPI.Instance.CallPvpMakeFullTicket();
    }

    public void RefreshRecords()
    {
        BTLambdaAPI.Instance.CallPvpGetRecords();
    }

    public void RefreshTop100()
    {
        BTLambdaAPI.Instance.CallPvpGetTop100();
    }

    /// <summary>
    /// Integer average of the enemy minion levels, truncated: levels 3, 4 and 4 give 11 / 3 = 3. An
    /// empty list returns 0 instead of dividing by zero.
    /// </summary>
    public int GetCurrentEnemyAverageReinforce() {
        int rf = 0;
        for (int i = 0; i < _pvpMinions.Count; ++i) {
            PvpEnemyData data = _pvpMinions[i];
            rf += data._level;
        }

        if (_pvpMinions.Count > 0)
            return rf / _pvpMinions.Count;
        else
            return 0;
    }

    /// <summary>
    /// Slot i shows enemy magic i with its no-interactable state on, until CompleteMethod casts it.
    /// Slots beyond the magic count are hidden and reset with index 0.
    /// </summary>
    public void PrepareEnemyMagicBtns()
    {
        for (int i = 0; i < 3; ++i)
        {
            if (_pvpMagics.Count > i)
            {
                PvpEnemyData enemyMagic = _pvpMagics[i];
                _pvpEnemyMagicButtons[i].gameObject.SetActive(true);
                _pvpEnemyMagicButtons[i].Init(enemyMagic._index);
                _pvpEnemyMagicButtons[i].SetNoInteractableOn(true);
            }
            else
            {
                _pvpEnemyMagicButtons[i].gameObject.SetActive(false);
                _pvpEnemyMagicButtons[i].Init(0);
                _pvpEnemyMagicButtons[i].SetNoInteractableOn(false);
            }
        }
    }

    /// <summary>
    /// Only slots that hold an enemy magic play the effect.
    /// </summary>
    public void AniFxSilentsEnemy()
    {
        for (int i = 0; i < 3; ++i)
        {
            if (_pvpMagics.Count > i)
            {
                _pvpEnemyMagicButtons[i].AniFxSilent();
            }
        }
    }

    /// <summary>
    /// Only slots that hold an enemy magic have their silence turned off.
    /// </summary>
    public void StopSilenceEnemy()
    {
        for (int i = 0; i < 3; ++i)
        {
            if (_pvpMagics.Count > i)
            {
                _pvpEnemyMagicButtons[i].disActiveSilent();
            }
        }
    }


    #region implemented abstract members of ITableViewDataSource
    /// <summary>
    /// Any view other than the record or ranking view gets the top-100 count.
    /// </summary>
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        if (tableView == m_recordTableView)
        {
            return _pvpRecords.Count;
        }
        else if (tableView == m_rankingTableView)
        {
            return _pvpRankings.Count;
        }
        else
        {
            return _pvpTop100.Count;
        }
    }

    /// <summary>
    /// Row heights scale with screen width: at 1080 pixels, 1080 / 9.5 is about 113.7. Top-100 rows
    /// from index 10 use / 12, which gives 90.
    /// </summary>
    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        if (tableView == m_recordTableView)
        {
            return (float)Screen.width / 9.5f;
        }
        else if (tableView == m_rankingTableView)
        {
            return (float)Screen.width / 9.5f;
        }
        else
        {
            if (row < 10)
                return (float)Screen.width / 9.5f;
            else
                return (float)Screen.width / 12f;
        }
    }

    /// <summary>
    /// Reuses a cell by the prefab's reuseIdentifier and instantiates a new one when none is free.
    /// </summary>
    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        if (tableView == m_recordTableView)
        {
            CellPvpRecord cell = tableView.GetReusableCell(m_recordCellPrefab.reuseIdentifier) as CellPvpRecord;

            if (cell == null)
            {
                cell = (CellPvpRecord)GameObject.Instantiate(m_recordCellPrefab);
            }

            PvpRecord record = _pvpRecords[row];
            cell.Reset(record);

            return cell;
        }
        else if (tableView == m_rankingTableView)
        {
            CellPvpRanking cell = tableView.GetReusableCell(m_rankingCellPrefab.reuseIdentifier) as CellPvpRanking;

            if (cell == null)
            {
                cell = (CellPvpRanking)GameObject.Instantiate(m_rankingCellPrefab);
            }

            PvpRanking ranking = _pvpRankings[row];

            cell.Reset(ranking, row);

            return cell;
        }
        else
        {
            CellPvpTop100 cell = tableView.GetReusableCell(m_top100CellPrefab.reuseIdentifier) as CellPvpTop100;

            if (cell == null)
            {
                cell = (CellPvpTop100)GameObject.Instantiate(m_top100CellPrefab);
            }

            PvpRanking ranking = _pvpTop100[row];

            // A row past the end of the reward list shows a reward of 0.
            int sunwiReward = 0;
            if (row < _pvpTop100RewardList.Count) {
                sunwiReward = _pvpTop100RewardList [row];
            }

            cell.Reset(ranking, row, sunwiReward);

            return cell;
        }
    }
    #endregion

    /// <summary>
    /// Unlike RequestPVPEnter, this takes every item that is a BTMinionData, deck or not, as
    /// index:reinforce:level. It also takes every relic and magic with no deck filter, and joins
    /// the three lists with " + ", for example "[4:2:10] + [1:0] + [3:2]".
    /// </summary>
    public string MakeAbusingLog()
    {
        StringBuilder builder = new StringBuilder();
        List<BTItem> list = BTGameController.Instance.m_myDeckC.GetAllItemList();
        int num = 0;
        builder.Append("[");
        for (int i = 0; i < list.Count; i++)
        {
            BTItem item = list[i];
            BTMinionData md = item as BTMinionData;
            if (md == null)
            {
                continue;
            }

            if (num != 0)
            {
                builder.Append(",");
            }
            builder.Append(string.Format("{0}:{1}:{2}", item._index, item._reinforce.GetValue(), md._level));
            num++;
        }
        builder.Append("]");
        builder.Append(" + ");
        string minions = builder.ToString();

        builder = new StringBuilder();
        List<BTItem> list2 = BTGameController.Instance.m_relicC.GetAllItemList();
        num = 0;
        builder.Append("[");
        for (int i = 0; i < list2.Count; i++)
        {
            BTItem item2 = list2[i];
            if (num != 0)
            {
                builder.Append(",");
            }
            builder.Append(string.Format("{0}:{1}", item2._index, item2._reinforce.GetValue()));
            num++;
        }
        builder.Append("]");
        builder.Append(" + ");
        string relics = builder.ToString();

        builder = new StringBuilder();
        List<BTMagicData> list3 = BTGameController.Instance.m_magicC.GetAllMagicDatas();
        num = 0;
        builder.Append("[");
        for (int i = 0; i < list3.Count; i++)
        {
            BTMagicData magicData = list3[i];
            if (num != 0)
            {
                builder.Append(",");
            }
            builder.Append(string.Format("{0}:{1}", magicData._index, magicData._level));
            num++;
        }
        builder.Append("]");
        string magics = builder.ToString();

        return minions + relics + magics;
    }

    #region private region
    /// <summary>
    /// Loads the "00" flag only once; if the sprite is missing, the pool stays without it.
    /// </summary>
    private void DefaultPushFlagIntoPool()
    {
        if (_poolFlags.ContainsKey("00"))
        {
            return;
        }

        Sprite flag = Resources.Load<Sprite>(string.Format("flags/{0}", "00"));
        if (flag != null)
        {
            _poolFlags.Add("00", flag);
        }
    }

    /// <summary>
    /// A code whose sprite fails to load is not cached, so each later call tries Resources.Load
    /// again.
    /// </summary>
    private void PushFlagIntoPool(string isoNation)
    {
        if (_poolFlags.ContainsKey(isoNation))
        {
            return;
        }

        Sprite flag = Resources.Load<Sprite>(string.Format("flags/{0}", isoNation));
        if (flag != null)
        {
            _poolFlags.Add(isoNation, flag);
        }
    }
    #endregion

    #region public region
    /// <summary>
    /// Returns null for any code not in the pool; callers must handle a missing flag.
    /// </summary>
    public Sprite GetFlagSprite(string isoNation)
    {
        if (_poolFlags.ContainsKey(isoNation))
        {
            return _poolFlags[isoNation];
        }

        return null;
    }
    #endregion
}
