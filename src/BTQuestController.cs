/*
 * Runs the quest list. It rebuilds each quest's state from the loaded save, times running quests
 * through the BTUpgradeController on the same object, and serves as the data source for a
 * Tacticsoft TableView. Costs, rewards and durations are recomputed on each call from
 * BTDataManager parameters and the relic controller's effects. Quests whose index is below
 * _indexNextAuto are auto quests. CompleteQuest restarts them, and auto slots are bought in order,
 * one index at a time. Init must run first; Reset then sets _isInited, and from that point Update
 * refreshes the visible rows and the top menu's auto buttons every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Tacticsoft;

public class BTQuestController : MonoBehaviour, ITableViewDataSource
{
    /// <summary>
    /// Set only at the end of Reset. Until then Update returns at once, so no row or button is
    /// refreshed against an empty list.
    /// </summary>
    bool _isInited = false;
    BTGameController m_gc;
    public TopMenuQuest _topMenuQuest;
    BTUpgradeController _upgradeC;
    /// <summary>
    /// One entry per quest. The list position is the quest index, which is also the table row and
    /// the key passed to the upgrade controller.
    /// </summary>
    List<QuestData> _questDataList;
    /// <summary>
    /// Number of auto quests bought. Rows 0 to _indexNextAuto-1 run automatically, and this value
    /// is the next index the top menu offers for purchase.
    /// </summary>
    int _indexNextAuto = 0;
    BTNotifier _notifier;

    public TableViewCell m_cellPrefab;
    public TableView m_tableView;
    /// <summary>
    /// Gold granted for offline auto runs during the last Reset. It is kept so that
    /// ShowUpOfflineReport can display the same amount later.
    /// </summary>
    BTDouble _autoReward;

    /// <summary>
    /// Finds the game controller among the parents and the upgrade controller on this object, then
    /// fills the list via Reset. The table's data source is set only after that, so its first row
    /// query finds a full list.
    /// </summary>
    public void Init()
    {
        m_gc = GetComponentInParent<BTGameController>();

        _upgradeC = GetComponent<BTUpgradeController>();
        _upgradeC.Init(0.06f);

        _questDataList = new List<QuestData>();
        _notifier = new BTNotifier();

        Reset();

        m_tableView.dataSource = this;
    }

    

    /// <summary>
    /// Rebuilds every QuestData from the loaded save and restarts quest timers. For auto quests it
    /// also pays gold for the runs that fit into the time since the last saved report.
    /// </summary>
    public void Reset()
    {
        _questDataList.Clear();

        _indexNextAuto = BTLocalUser.Instance.GetLoadedQuestNextAutoIndex();

        double lastReportTime = BTLocalUser.Instance.GetLoadedQuestLastTime();

        int questsNum = BTDataManager.Instance.GetQuestsNum();
        // Current timestamp. It is compared with both the saved last report time and each quest's
        // saved end time.
        double endTime = Formula.GetUnixTimeStampUTC();

        _autoReward = new BTDouble(0);

        for (int i = 0; i < questsNum; ++i)
        {
            FB_BT_SAVE.FBQuestInfo qInfo = BTLocalUser.Instance.GetLoadedQuestInfo(i);
            QuestData qData = null;
            if (qInfo != null)
            {
                // Duration comes from the quest parameters after the relic time effect, so a
                // change in relics changes the offline loop count.
                BT_DB.QuestParam qP = BTDataManager.Instance.GetQuestInfo(i);
                double currT = GetCurrTimeQuest(qP);

                // Auto status is derived from the saved next-auto index, not from the per-quest
                // save info.
                bool isAuto = (i < _indexNextAuto);
                qData = new QuestData(i, qInfo.IsOpened, isAuto, qInfo.Lev);

                if (isAuto)
                {
                    double offlineTime = endTime - lastReportTime;
                    // Offline time is capped at 43200 in the timestamp's units, so a long absence
                    // pays no more than that.
                    offlineTime = Mathf.Min(43200f, (float)offlineTime);
                    // Whole runs that fit into the offline time. Example: 1000 offline with currT
                    // 30 gives 33.3, which truncates to 33 runs paid at the current level's
                    // reward.
                    double numLoop = offlineTime / currT;
                    int iNumLoop = 0;
                    // The clamp keeps the double-to-int cast from overflowing when currT is very
                    // small compared with the offline time.
                    if (numLoop > int.MaxValue)
                    {
                        iNumLoop = int.MaxValue;
                    }
                    else
                    {
                        iNumLoop = (int)numLoop;
                    }
                    if (iNumLoop > 0)
                    {
                        BTDouble reward = GetCurrReward(qP, qInfo.Lev);
                        reward.Multiple(iNumLoop);

                        _autoReward.Add(reward);
                    }

                    // A saved end time still in the future resumes with the time left, capped at
                    // one full duration. Otherwise a fresh full run starts, because auto quests
                    // never stay idle.
                    if (qInfo.Time > endTime)
                    {
                        double t = qInfo.Time - endTime;
                        if (t > currT)
                            t = currT;
                        _upgradeC.StartUpgradeWithRemainTime(i, t, false);
                    }
                    else
                    {
                        _upgradeC.StartUpgradeWithRemainTime(i, currT, false);
                    }
                }
                else if(qInfo.IsDoing)
                {
                    // A manual quest that was running resumes with its time left, capped at currT.
                    double t = qInfo.Time - endTime;
                    if (t > currT)
                        t = currT;
                    // An end time already passed would give zero or a negative value, so a tiny
                    // positive time is used instead. The finished quest is still handed to the
                    // upgrade controller.
                    if (t <= 0) t = 0.1;
                    _upgradeC.StartUpgradeWithRemainTime(i, t, false);
                }
            }
            else
            {
                // Quests without save info start closed, manual and at level 0.
                qData = new QuestData(i, false, false, 0);
            }
            _questDataList.Add(qData);
        }

        // The summed reward is applied only when at least one auto quest exists. It is scaled by
        // 600 and shifted down one unit step before being added to gold.
        if (_indexNextAuto > 0)
        {
            _autoReward.Multiple(600);
            _autoReward.ShiftUnitDown(1);

            BTLocalUser.Instance.AddToken(TOKEN.GOLD, _autoReward);
        }

        _topMenuQuest.ChangeAutoIndex(_indexNextAuto);

        _isInited = true;
    }

    /// <summary>
    /// Picks one of three popups. Auto gold plus offline march when both apply, gold only, or march
    /// only. With no auto quests and offlineStage 0, nothing is shown.
    /// </summary>
    public void ShowUpOfflineReport(int offlineStage)
    {
        Debug.Log("ShowUpOfflineReport : " + offlineStage);
        if (_indexNextAuto > 0 && offlineStage > 0)
        {
            PopupManager.Instance.Show(POPUP.REPORT_OFFLINE_MARCH_GOLD,
                (uint)offlineStage,
                _autoReward.GetStringNum());
        }
        else if (_indexNextAuto > 0)
        {
            PopupManager.Instance.Show(POPUP.REPORT_GOLD,
                0,
                _autoReward.GetStringNum());
        }
        else if (offlineStage > 0)
        {
            PopupManager.Instance.Show(POPUP.REPORT_OFFLINE_MARCH,
                (uint)offlineStage,
                0);
        }
    }

    /// <summary>
    /// Resets every quest to closed, manual and level 0, and resets the auto count to zero. It also
    /// stops all timers and redraws the table. _autoReward and the save are left as they are.
    /// </summary>
    public void Clear()
    {
        _questDataList.Clear();
        _indexNextAuto = 0;
        _topMenuQuest.ChangeAutoIndex(_indexNextAuto);

        int questsNum = BTDataManager.Instance.GetQuestsNum();
        for (int i = 0; i < questsNum; ++i)
        {
            QuestData qData = new QuestData(i, false, false, 0);
            _questDataList.Add(qData);
        }

        _upgradeC.ForceClearAll();

        m_tableView.ReloadData();
    }

    public void ReloadData()
    {
        m_tableView.ReloadData();
    }

    void Update()
    {
        if (!_isInited) return;

        // A pending relic-effect notification forces a full reload while the table is visible, so
        // costs and rewards are recomputed with the new effects.
        bool hasNotify = CheckNotify_RelicEffect();
        if (m_tableView.gameObject.activeInHierarchy && hasNotify)
        {
            m_tableView.ReloadData();
        }
        
        if(m_tableView.gameObject.activeInHierarchy)
        {
            // Only the visible rows are refreshed each frame. Rows outside this range have no cell
            // to update.
            UnityEngine.SocialPlatforms.Range range = m_tableView.visibleRowRange;
            for (int i = range.from; i < range.from + range.count; ++i)
            {
                TableViewCell tvc = m_tableView.GetCellAtRow(i);
                if (tvc != null)
                {
                    QuestData qData = _questDataList[i];
                    BT_DB.QuestParam qP = BTDataManager.Instance.GetQuestInfo(i);
                    var qe = tvc as QuestElement;

                    // Opened rows enable their upgrade button against the cost of one level.
                    // Closed rows enable their open button against the open cost.
                    if (qData._isOpened)
                    {
                        qe.DisButtonUpgrade(BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, GetCurrUpgradeCost(qP, qData._level.GetValue(), 1)));
                    }
                    else
                    {
                        qe.DisButtonOpen(BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, GetCurrOpenCost(qP)));
                    }

                    qe.DoUpdate(Time.deltaTime);
                }
            }
        }

        

        // Refreshes the top menu's buy-auto controls for the next index. If that quest is not
        // opened yet, both buttons are disabled. Once every quest is auto, the else branch
        // disables them for good.
        if (_indexNextAuto < _questDataList.Count)
        {
            var qData = _questDataList[_indexNextAuto];
            var qP = BTDataManager.Instance.GetQuestInfo(_indexNextAuto);
            BTDouble autoCost = new BTDouble(qP.AutoCostF, qP.AutoCostJ);

            if (!qData._isOpened)
            {
                _topMenuQuest.DisButton(false);
                _topMenuQuest.DisDiaButton(false);
            }
            else
            {
                if (BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, autoCost))
                {
                    _topMenuQuest.DisButton(true);
                }
                else
                {
                    _topMenuQuest.DisButton(false);
                }

                if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, qP.AutoCostDia))
                {
                    _topMenuQuest.DisDiaButton(true);
                }
                else
                {
                    _topMenuQuest.DisDiaButton(false);
                }
            }

            _topMenuQuest.m_TCostAuto.text = autoCost.GetStringNum();
            _topMenuQuest.m_TCostAutoDia.text = string.Format("{0}", qP.AutoCostDia);
        }
        else
        {
            _topMenuQuest.DisButton(false);
            _topMenuQuest.DisDiaButton(false);
        }
    }

    /// <summary>
    /// Spends gold to open a quest and saves. If gold is short, nothing changes. The cell animation
    /// is played only when the row's cell exists.
    /// </summary>
    void ClickOpenQuest(int index)
    {
        BT_DB.QuestParam qP = BTDataManager.Instance.GetQuestInfo(index);
        BTDouble openCost = GetCurrOpenCost(qP);

        if (!BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, openCost))
        {
            return;
        }

        TableViewCell tvc = m_tableView.GetCellAtRow(index);
        if (tvc != null)
        {
            var qe = tvc as QuestElement;
            qe.DisplayOpen();
        }

        _questDataList[index]._isOpened = true;

        BTLocalUser.Instance.SpendToken(TOKEN.GOLD, openCost);
        BTLocalUser.Instance.SaveMB();
    }

    /// <summary>
    /// Starts one manual run. It is ignored if the quest is closed or its timer is already running,
    /// which prevents double starts.
    /// </summary>
    void ClickStartQuest(int index)
    {
        if (!_questDataList[index]._isOpened)
        {
            return;
        }

        if (_upgradeC.IsUpgrading(index))
        {
            return;
        }

        TableViewCell tvc = m_tableView.GetCellAtRow(index);
        if (tvc != null)
        {
            var qe = tvc as QuestElement;
            qe.DisplayStart();
        }

        var qP = BTDataManager.Instance.GetQuestInfo(index);
        int currTime = GetCurrTimeQuest(qP);
        _upgradeC.StartUpgradeWithRemainTime(qP.Index, currTime, false);
    }

    public void ClickUpgrade(int row, int add = 1)
    {
        UpgradeBy(row, add);
    }

    /// <summary>
    /// The buff counts as active when level + 1 reaches BuffLevActive. Example: BuffLevActive 10 is
    /// met at level 9.
    /// </summary>
    public bool GetCurrentIndexQuestBuffOn(int index, out int currLev, out int wantLev)
    {
        QuestData qD = _questDataList[index];
        var qP = BTDataManager.Instance.GetQuestInfo(index);

        bool isBuffOn = (qD._level.GetValue() + 1 >= qP.BuffLevActive);
        currLev = qD._level.GetValue();
        wantLev = qP.BuffLevActive;

        return isBuffOn;
    }

    /// <summary>
    /// The level before the upgrade is captured so the buff threshold crossing can be detected
    /// after UpgradeQuest runs.
    /// </summary>
    void UpgradeBy(int index, int add)
    {
        var qD = _questDataList[index];
        int prevLev = qD._level.GetValue();

        bool isLevelUped = UpgradeQuest(index, add);

        TableViewCell tvc = m_tableView.GetCellAtRow(index);
        if (tvc != null)
        {
            var qData = _questDataList[index];
            var qP = BTDataManager.Instance.GetQuestInfo(index);

            var qe = tvc as QuestElement;

            int buffLevel = BTLocalUser.Instance.GetLevel_QuestBuff();

            bool isBuffOn = false;

            // Quests with an index above the player's quest-buff level never show the buff,
            // whatever their level.
            if (index > buffLevel)
            {
                qe.DisplayUpgrade(qData, qP, isBuffOn, isLevelUped);
            }
            else
            {
                isBuffOn = (qData._level.GetValue() + 1 >= qP.BuffLevActive);
                qe.DisplayUpgrade(qData, qP, isBuffOn, isLevelUped);

                // Fires only on the upgrade that crosses the threshold. Example: with
                // BuffLevActive 10, going from level 8 to level 9 recalculates relic effects and
                // redraws the visible rows, because their costs and rewards change.
                if (prevLev + 1 < qP.BuffLevActive && qData._level.GetValue() + 1 >= qP.BuffLevActive)
                {
                    BTGameController.Instance.m_relicC.CalcAllEffects();
                    RefreshCellVisiable();
                }
            }
        }
    }

    /// <summary>
    /// Redraws every visible row with current values. Opened rows get the same buff rule as
    /// UpgradeBy, and closed rows get a fresh open cost.
    /// </summary>
    public void RefreshCellVisiable()
    {
        UnityEngine.SocialPlatforms.Range range = m_tableView.visibleRowRange;
        for (int i = range.from; i < range.from + range.count; ++i)
        {
            TableViewCell tvc = m_tableView.GetCellAtRow(i);
            if (tvc != null)
            {
                QuestData qData = _questDataList[i];
                BT_DB.QuestParam qP = BTDataManager.Instance.GetQuestInfo(i);
                QuestElement qe = tvc as QuestElement;

                if (qData._isOpened)
                {
                    int buffLevel = BTLocalUser.Instance.GetLevel_QuestBuff();
                    bool isBuffOn = false;
                    if (qData._index <= buffLevel)
                    {
                        isBuffOn = (qData._level.GetValue() + 1 >= qP.BuffLevActive);
                    }
                    qe.DisplayUpgrade(qData, qP, isBuffOn, false);

                }
                else
                {
                    BTDouble openCost = GetCurrOpenCost(qP);
                    qe.UpdateOpen(openCost);
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the quest is opened and the gold for all add levels was spent.
    /// Otherwise nothing is spent and the level stays the same.
    /// </summary>
    bool UpgradeQuest(int index, int add)
    {
        if (!_questDataList[index]._isOpened)
        {
            return false;
        }


        QuestData qD = _questDataList[index];
        BT_DB.QuestParam qP = BTDataManager.Instance.GetQuestInfo(index);

        BTDouble upgradeCost = GetCurrUpgradeCost(qP, qD._level.GetValue(), add);

        if (!BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, upgradeCost))
        {
            return false;
        }

        BTLocalUser.Instance.SpendToken(TOKEN.GOLD, upgradeCost);
        qD.LevelUp(add);

        return true;
    }

    /// <summary>
    /// Same gold check as UpgradeQuest but without spending. It does not check whether the quest is
    /// opened.
    /// </summary>
    public bool IsPossibleUpgrade(int index, int add)
    {
        var qD = _questDataList[index];
        BT_DB.QuestParam qP = BTDataManager.Instance.GetQuestInfo(index);

        BTDouble upgradeCost = GetCurrUpgradeCost(qP, qD._level.GetValue(), add);

        if (!BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, upgradeCost))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Buys the next auto slot with gold. It requires a remaining index whose quest is opened and
    /// enough gold. The cost comes from qP, which was read before AutoStartQuest advances the
    /// index.
    /// </summary>
    public void ClickAutoStartQuest()
    {
        if (_questDataList.Count <= _indexNextAuto)
        {
            return;
        }

        if (!_questDataList[_indexNextAuto]._isOpened)
        {
            return;
        }

        BT_DB.QuestParam qP = BTDataManager.Instance.GetQuestInfo(_indexNextAuto);

        if (!BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, new BTDouble(qP.AutoCostF, qP.AutoCostJ)))
        {
            return;
        }

        AutoStartQuest();

        BTLocalUser.Instance.SpendToken(TOKEN.GOLD, new BTDouble(qP.AutoCostF, qP.AutoCostJ));
        BTLocalUser.Instance.SaveMB();
    }

    public void ClickAutoDiaStartQuest()
    {
        if (_questDataList.Count <= _indexNextAuto)
        {
            return;
        }

        if (!_questDataList[_indexNextAuto]._isOpened)
        {
            return;
        }

        BT_DB.QuestParam qP = BTDataManager.Instance.GetQuestInfo(_indexNextAuto);

        if (!BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, new BTDouble(qP.AutoCostDia)))
        {
            return;
        }

        // Once this tutorial flag is set, the diamond purchase goes through
        // BTLambdaAPI.CallAutoQuest. No diamonds are spent and no quest is started here. Otherwise
        // diamonds are spent and the quest starts locally.
        bool isCheated = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
        if (isCheated)
        {
            BTLambdaAPI.Instance.CallAutoQuest(qP.AutoCostDia);
        }
        else
        {
            BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(qP.AutoCostDia));
            AutoStartQuest();
            BTLocalUser.Instance.SaveMB();
        }
    }

    /// <summary>
    /// Starts the next auto quest and saves without spending any token. This is the local step for
    /// the CallAutoQuest path.
    /// </summary>
    public void ResponseAutoQuest()
    {
        AutoStartQuest();
        BTLocalUser.Instance.SaveMB();
    }

    public int GetQuestNum()
    {
        return _questDataList.Count;
    }

    public QuestData GetQuestData(int index)
    {
        return _questDataList[index];
    }

    /// <summary>
    /// A quest missing from the upgrade controller reports not doing, with the current time as its
    /// end time.
    /// </summary>
    public void GetDoingInfo(int index, out bool isDoing, out double endTime)
    {
        isDoing = _upgradeC.IsExist(index);

        if (isDoing)
        {
            endTime = _upgradeC.GetEndTime(index);
        }
        else
        {
            endTime = Formula.GetUnixTimeStampUTC();
        }
    }

    public int GetAutoQuestNextIndex()
    {
        return _indexNextAuto;
    }

    /// <summary>
    /// Finds the last quest in the unbroken run of opened quests from index 0. It then returns that
    /// quest's reward divided by its duration. If quest 0 is closed, the fixed value 10 is
    /// returned.
    /// </summary>
    public BTDouble GetLastRewardsPer1Sec()
    {
        int lastIndex = -1;
        for(int i = 0; i < _questDataList.Count; ++i)
        {
            QuestData qD = _questDataList[i];
            if (!qD._isOpened)
            {
                break;
            }
            lastIndex = i;
        }

        if (lastIndex == -1)
        {
            return new BTDouble(10);
        }

        QuestData qData = _questDataList[lastIndex];
        BT_DB.QuestParam qP = BTDataManager.Instance.GetQuestInfo(lastIndex);

        BTDouble reward = GetCurrReward(qP, qData._level.GetValue());
        int currTime = GetCurrTimeQuest(qP);

        return CalcBTNum_Divide_Int_Appropriately(reward, currTime);
    }

    /// <summary>
    /// Marks the current next-auto quest as auto and starts its first run, then advances the index.
    /// Callers must first make sure the index is still inside the list.
    /// </summary>
    void AutoStartQuest()
    {
        int indexNextAuto = _indexNextAuto;
        var qD = this._questDataList[indexNextAuto];
        qD._isAuto = true;

        TableViewCell tvc = m_tableView.GetCellAtRow(indexNextAuto);
        if (tvc != null)
        {
            QuestElement qe = tvc as QuestElement;
            qe.DisplayStart();
        }

        var qP = BTDataManager.Instance.GetQuestInfo(indexNextAuto);
        int currTime = GetCurrTimeQuest(qP);
        _upgradeC.StartUpgradeWithRemainTime(qP.Index, currTime, false);
        _indexNextAuto++;

        _topMenuQuest.ChangeAutoIndex(_indexNextAuto);
    }

    /// <summary>
    /// Sums the cost of each level bought. Example: base c, level 4 and add 3 give c×5 + c×6 + c×7
    /// = 18c. The relic decrease is then applied, and any result at or below zero becomes 1.
    /// </summary>
    public BTDouble GetCurrUpgradeCost(BT_DB.QuestParam prmQuest, int level, int add = 1)
    {
        BTDouble cost = new BTDouble(prmQuest.CostUpgradeF, prmQuest.CostUpgradeJ);

        BTDouble currCost = new BTDouble(0);
        for (int i = 0; i < add; ++i)
        {
            BTDouble tmpCost = new BTDouble(cost);
            tmpCost.Multiple(level + i + 1);
            currCost.Add(tmpCost);
        }

        int decreaseCostEffect = m_gc.m_relicC.GetQuestUpgradeCostDecreaseEffect();
        currCost.DecreaseEffect(decreaseCostEffect);
        if (currCost.IsLessEqual(new BTDouble(0)))
        {
            return new BTDouble(1);
        }

        return currCost;
    }

    BTDouble GetCurrOpenCost(BT_DB.QuestParam prmQuest)
    {
        BTDouble cost = new BTDouble(prmQuest.OpenF, prmQuest.OpenJ);
        int decreaseCostEffect = m_gc.m_relicC.GetQuestOpenDecreaseEffect();
        cost.DecreaseEffect(decreaseCostEffect);
        return cost;
    }

    /// <summary>
    /// Per-level reward increase, with the relic gold effect applied.
    /// </summary>
    public BTDouble GetCurrRewardPlus(BT_DB.QuestParam prmQuest)
    {
        BTDouble reward = new BTDouble(prmQuest.RewardLevupF, prmQuest.RewardLevupJ);
        int increaseRewardEffect = m_gc.m_relicC.GetQuestGoldIncreaseEffect();
        reward.IncreaseEffect(increaseRewardEffect);
        return reward;
    }

    /// <summary>
    /// Base reward plus level times the per-level increase, with the same relic gold effect on both
    /// parts. Example: base 100, increase 20 and level 3 give 160 before the effects.
    /// </summary>
    public BTDouble GetCurrReward(BT_DB.QuestParam prmQuest, int level)
    {
        BTDouble rewardPlus = GetCurrRewardPlus(prmQuest);
        BTDouble reward = new BTDouble(prmQuest.RewardF, prmQuest.RewardJ);
        int increaseRewardEffect = m_gc.m_relicC.GetQuestGoldIncreaseEffect();
        reward.IncreaseEffect(increaseRewardEffect);

        BTDouble currGold = new BTDouble(rewardPlus);
        currGold.Multiple(level);
        reward.Add(currGold);

        return reward;
    }

    /// <summary>
    /// Quest duration after the relic time decrease. It is used for every timer, ratio and offline
    /// loop count here.
    /// </summary>
    int GetCurrTimeQuest(BT_DB.QuestParam prmQuest)
    {
        int increaseSpeedEffect = m_gc.m_relicC.GetQuestTimeDecreaseEffect();
        int currTime = Formula.DecreaseEffect(prmQuest.Time, increaseSpeedEffect);
        return currTime;
    }

    /// <summary>
    /// Only flags the change. Update picks it up on the next frame and reloads the table.
    /// </summary>
    public void Notify_RelicEffects()
    {
        _notifier.Notify();
    }

    bool CheckNotify_RelicEffect()
    {
        int dummy = 0;
        return _notifier.Check(out dummy);
    }

    /// <summary>
    /// Pays the current reward. For manual quests it plays the completion display on the visible
    /// cell. Auto quests are restarted at once with a full duration, which keeps them looping.
    /// </summary>
    public void CompleteQuest(int index)
    {
        QuestData qData = _questDataList[index];

        BT_DB.QuestParam qP = BTDataManager.Instance.GetQuestInfo(index);
        BTDouble reward = GetCurrReward(qP, qData._level.GetValue());

        BTLocalUser.Instance.AddToken(TOKEN.GOLD, reward);

        if (!qData._isAuto)
        {
            TableViewCell tvc = m_tableView.GetCellAtRow(index);
            if (tvc != null)
            {
                var qe = tvc as QuestElement;
                int currTime = GetCurrTimeQuest(qP);
                qe.DisplayCompleteQuest(currTime);
            }
        }

        bool isAuto = (index < _indexNextAuto);
        if (isAuto)
        {
            BT_DB.QuestParam qC = BTDataManager.Instance.GetQuestInfo(index);
            double currTime = GetCurrTimeQuest(qC);
            _upgradeC.StartUpgradeWithRemainTime(index, currTime, false);
        }
    }

    /// <summary>
    /// Updates the progress bar only when the row is visible. Example: duration 60 with 15
    /// remaining gives elapsed 45 and ratio 0.75. The clamp keeps the ratio between 0 and 1.
    /// </summary>
    public void UpdateQuest(int index)
    {
        UnityEngine.SocialPlatforms.Range vRange = m_tableView.visibleRowRange;
        if (vRange.from <= index && index < vRange.from + vRange.count)
        {
            TableViewCell tvc = m_tableView.GetCellAtRow(index);
            if (tvc != null)
            {
                var qe = tvc as QuestElement;
                double remainTime = _upgradeC.GetRemainTime(index);
                var qC = BTDataManager.Instance.GetQuestInfo(index);
                int currTime = GetCurrTimeQuest(qC);
                double elapsedT = Mathf.Clamp((float)(currTime - remainTime), 0, currTime);
                float ratio = (float)(elapsedT / currTime);
                qe.UpdateTime(ratio, (int)remainTime);
            }
        }

    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return _questDataList.Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Row height follows screen width. For example, 1080 pixels wide gives about 177 per row.
        return Screen.width / 6.1f;
    }

    /// <summary>
    /// Reuses a pooled cell when one exists, or instantiates the prefab. It then fills the cell
    /// with current costs, rewards and timer progress.
    /// </summary>
    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        QuestData qData = _questDataList[row];
        BT_DB.QuestParam qP = BTDataManager.Instance.GetQuestInfo(row);

        var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as QuestElement;
        if (cell == null)
        {
            cell = Instantiate(m_cellPrefab) as QuestElement;
        }

        cell.textName.text = BTDataManager.Instance.GetLocalizedString(String.Format("q{0}", qData._index));

        BTDouble openCost = GetCurrOpenCost(qP);
        BTDouble upgradeCost = GetCurrUpgradeCost(qP, qData._level.GetValue(), 1);
        BTDouble rewardLevUp = GetCurrRewardPlus(qP);
        BTDouble reward = GetCurrReward(qP, qData._level.GetValue());


        float ratio = 0.0f;
        // Idle rows show the full duration with zero progress.
        int remainTime = GetCurrTimeQuest(qP);
        bool isUpgrading = false;
        if (_upgradeC.IsUpgrading(row))
        {
            double remainTimeD = _upgradeC.GetRemainTime(row);
            int currTime = GetCurrTimeQuest(qP);
            double elapsedT = Mathf.Clamp((float)(currTime - remainTimeD), 0, currTime);
            ratio = (float)(elapsedT / currTime);
            remainTime = (int)remainTimeD;
            isUpgrading = true;
        }

        cell.Reset(qData, openCost, upgradeCost, rewardLevUp, reward, isUpgrading, ratio, remainTime);

        // The row is copied into a local so each listener uses its own row index. Removing old
        // listeners first stops a reused cell from firing the handlers of earlier rows.
        int index = row;
        cell.btnOpen.onClick.RemoveAllListeners();
        cell.btnOpen.onClick.AddListener(delegate ()
        {
            // Row 0 also drives the first-open tutorial arrow and popup before the normal open
            // logic runs.
            if (index == 0)
            {
                UnactiveArrowOpen();
                var isDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_QUEST_OPEN);
                if (!isDone)
                {
                    BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_PRESS_QUEST_OPEN, 0.01f);
                }
            }   
            ClickOpenQuest(index); 
        }
        );

        cell.btnStart.onClick.RemoveAllListeners();
        cell.btnStart.onClick.AddListener(delegate ()
        {
            // Row 0 also drives the first-start tutorial arrow and popup before the normal start
            // logic runs.
            if (index == 0)
            {
                UnactiveArrowStart();
                var isDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_QUEST_START);
                if (!isDone)
                {
                    BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_PRESS_QUEST_START, 0.1f);
                }
            }
            ClickStartQuest(index); 
        }
        );

        return cell;
    }


    /// <summary>
    /// When a row becomes visible, its cell is told so it can refresh itself.
    /// </summary>
    public void TableViewCellVisibilityChanged(int row, bool isVisible)
    {
        Debug.Log(String.Format("Row {0} visibility changed to {1}", row, isVisible));
        if(isVisible)
        {            
            var cell = m_tableView.GetCellAtRow(row) as QuestElement;
            cell.NotifyBecameVisible();
        }
    }

    //Quest arrow Open / start
    public void ActiveQuestArrowOpen_Conditionally()
    {
        // The tutorial arrows exist only on row 0. Nothing happens if that row has no cell right
        // now.
        QuestElement cell = m_tableView.GetCellAtRow(0) as QuestElement;
        if (cell != null)
        {
            cell.ActiveArrowOpen();
        }
    }
    public void ActiveQuestArrowStart_Conditionally()
    {
        QuestElement cell = m_tableView.GetCellAtRow(0) as QuestElement;
        if (cell != null)
        {
            cell.ActiveArrowStart();
        }
    }

    //비활성화
    void UnactiveArrowOpen()
    {
        QuestElement cell = m_tableView.GetCellAtRow(0) as QuestElement;
        if (cell != null)
        {
            cell.UnactiveArrowOpen();
        }
    }
    void UnactiveArrowStart()
    {
        QuestElement cell = m_tableView.GetCellAtRow(0) as QuestElement;
        if (cell != null)
        {
            cell.UnactiveArrowStart();
        }
    }

    /// <summary>
    /// Multiplies by 1000000 / sec, then shifts two unit steps down. Example: sec 30 gives a
    /// multiplier of 33333. sec is raised to at least 1 to avoid division by zero, and the
    /// multiplier to at least 1 when sec is over 1000000.
    /// </summary>
    BTDouble CalcBTNum_Divide_Int_Appropriately(BTDouble num, int sec)
    {
        BTDouble div_num = new BTDouble(num);
        if (sec < 1)
        {
            sec = 1;
        }

        int multiplier = 1000000 / sec;
        if (multiplier < 1)
        {
            multiplier = 1;
        }

        div_num.Multiple(multiplier);
        div_num.ShiftUnitDown(2);

        return div_num;
    }
}
