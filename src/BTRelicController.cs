using UnityEngine;
using System.Collections.Generic;
using BT_DB;
using Tacticsoft;

/// <summary>
/// 유물 컨트롤러입니다. 보유 유물, 유물 상점, 장비 슬롯과 유물/퀘스트/환생 효과의 합계를 관리합니다.
/// The relic deck is the row of gear slots: a relic on the deck sits in the slot of its GearIndex.
/// The deck, inventory and shop lists show a CellRelic a row.
/// </summary>
public class BTRelicController : BTItemController, ITableViewDataSource
{
    public CellRelic _cellPrefab;

    /// <summary>
    /// One slot view per Defs.GEAR_INDEX, in that order.
    /// </summary>
    public EquipGearUI[] _equipGears;

    /// <summary>
    /// Effect sums indexed by Defs.RELIC_EFFECT, rebuilt by CalcAllEffects.
    /// </summary>
    int[] _effects;

    public override void Init()
    {
        base.Init();

        _ticketToken = TOKEN.RELIC_TICKET;
        _effects = new int[(int)Defs.RELIC_EFFECT.MAX];

        List<FB_BT_SAVE.FBRelicInfo> loaded = BTLocalUser.Instance.GetLoadedRelicData();
        for (int i = 0; i < loaded.Count; ++i)
        {
            FB_BT_SAVE.FBRelicInfo info = loaded[i];
            _items[info.Id] = new BTRelicData(info.Id, info.Index, info.Rank, info.Reinforce, info.IsOnDeck);
        }

        _shopItemIndexList.AddRange(BTLocalUser.Instance.GetLoadedShopRelicData());

        // As for minions: the refill timer only runs below one ticket.
        if (!BTLocalUser.Instance.IsFullToken(_ticketToken, 1))
        {
            double remain = BTLocalUser.Instance.GetLoadedTicketEndTime(_ticketToken) - Formula.GetUnixTimeStampUTC();
            _upgradeC.StartUpgradeWithRemainTime((int)_ticketToken, remain);
        }

        for (int i = 0; i < _equipGears.Length; ++i)
        {
            _equipGears[i].Init((Defs.GEAR_INDEX)i);
        }

        _tableMain.dataSource = this;
        _tableInven.dataSource = this;
        _tableShop.dataSource = this;

        ReloadItems();
        ReloadMainTableV();

        // The quest controller is not built yet, so the quest buffs come from the loaded quest info.
        CalcEffects(true);
    }

    /// <summary>
    /// Recomputes every effect sum and tells the quest list to redraw its costs and rewards.
    /// </summary>
    public void CalcAllEffects()
    {
        CalcEffects(false);

        BTGameController.Instance.m_questC.Notify_RelicEffects();
    }

    /// <summary>
    /// Relics on the deck or in a gear slot add EffectV + EffectUp x level; quests up to the quest
    /// buff level whose level reached BuffLevActive add their buff; each rebirth level adds the
    /// rebirth quest buff.
    /// </summary>
    void CalcEffects(bool isLoadedQuest)
    {
        for (int i = 0; i < _effects.Length; ++i)
        {
            _effects[i] = 0;
        }

        var enumer = _items.GetEnumerator();
        while (enumer.MoveNext())
        {
            BTItem item = enumer.Current.Value;
            if (!item._isOnDeck && !IsOnDeck(item.GetId()))
                continue;

            RelicParam param = BTDataManager.Instance.GetRelicInfo(item._index);
            if (param.Effect != (int)Defs.RELIC_EFFECT.NONE)
            {
                _effects[param.Effect] += param.EffectV + param.EffectUp * item._reinforce.GetValue();
            }
        }

        int buffLevel = BTLocalUser.Instance.GetLevel_QuestBuff();
        int questsNum = BTDataManager.Instance.GetQuestsNum();
        for (int i = 0; i <= buffLevel && i < questsNum; ++i)
        {
            int level = 0;
            if (isLoadedQuest)
            {
                FB_BT_SAVE.FBQuestInfo info = BTLocalUser.Instance.GetLoadedQuestInfo(i);
                if (info != null)
                    level = info.Lev;
            }
            else
            {
                level = BTGameController.Instance.m_questC.GetQuestData(i)._level.GetValue();
            }

            QuestParam qP = BTDataManager.Instance.GetQuestInfo(i);
            if (level + 1 >= qP.BuffLevActive && qP.BuffIndex != (int)Defs.RELIC_EFFECT.NONE)
            {
                _effects[qP.BuffIndex] += qP.BuffValue;
            }
        }

        int rebirthLevel = BTLocalUser.Instance.GetLevel_RebirthStage50();
        _effects[(int)Defs.RELIC_EFFECT.QUEST_GOLD_INCREASE] += Defs.UNIT_BUFF_REBIRTH_QUEST_GOLD_INCREASE * rebirthLevel;
        _effects[(int)Defs.RELIC_EFFECT.QUEST_TIME_DECREASE] += Defs.UNIT_BUFF_REBIRTH_QUEST_TIME_DECREASE * rebirthLevel;
        _effects[(int)Defs.RELIC_EFFECT.QUEST_UPGRADE_COST_DECREASE] += Defs.UNIT_BUFF_REBIRTH_QUEST_UPGRADE_COST_DECREASE * rebirthLevel;
    }

    public int GetEffectValue(Defs.RELIC_EFFECT effect)
    {
        return _effects[(int)effect];
    }

    public int GetQuestGoldIncreaseEffect()
    {
        return _effects[(int)Defs.RELIC_EFFECT.QUEST_GOLD_INCREASE];
    }

    public int GetQuestTimeDecreaseEffect()
    {
        return _effects[(int)Defs.RELIC_EFFECT.QUEST_TIME_DECREASE];
    }

    public int GetQuestOpenDecreaseEffect()
    {
        return _effects[(int)Defs.RELIC_EFFECT.QUEST_OPEN_DECREASE];
    }

    public int GetQuestUpgradeCostDecreaseEffect()
    {
        return _effects[(int)Defs.RELIC_EFFECT.QUEST_UPGRADE_COST_DECREASE];
    }

    public int GetSpawnTimeDecreaseEffect()
    {
        return _effects[(int)Defs.RELIC_EFFECT.SPAWN_TIME_DECREASE];
    }

    public int GetEffectAtk(Defs.SPECIES species, bool isRanger)
    {
        return GetEffectUnit(Defs.RELIC_EFFECT.ATK_INCREASE, Defs.RELIC_EFFECT.MELEE_ATK_INCREASE, Defs.RELIC_EFFECT.RANGER_ATK_INCREASE, Defs.RELIC_EFFECT.HUMAN_ATK_INCREASE, species, isRanger);
    }

    public int GetEffectDef(Defs.SPECIES species, bool isRanger)
    {
        return GetEffectUnit(Defs.RELIC_EFFECT.DEF_INCREASE, Defs.RELIC_EFFECT.MELEE_DEF_INCREASE, Defs.RELIC_EFFECT.RANGER_DEF_INCREASE, Defs.RELIC_EFFECT.HUMAN_DEF_INCREASE, species, isRanger);
    }

    public int GetEffectHP(Defs.SPECIES species, bool isRanger)
    {
        return GetEffectUnit(Defs.RELIC_EFFECT.HP_INCREASE, Defs.RELIC_EFFECT.MELEE_HP_INCREASE, Defs.RELIC_EFFECT.RANGER_HP_INCREASE, Defs.RELIC_EFFECT.HUMAN_HP_INCREASE, species, isRanger);
    }

    /// <summary>
    /// General + melee or ranged + species. The species effects come in ATK, DEF, HP triples per
    /// species in Defs.SPECIES order, starting at the human one.
    /// </summary>
    int GetEffectUnit(Defs.RELIC_EFFECT general, Defs.RELIC_EFFECT melee, Defs.RELIC_EFFECT ranger, Defs.RELIC_EFFECT human, Defs.SPECIES species, bool isRanger)
    {
        int total = _effects[(int)general];
        total += isRanger ? _effects[(int)ranger] : _effects[(int)melee];
        if (species < Defs.SPECIES.MAX)
        {
            total += _effects[(int)human + 3 * (int)species];
        }
        return total;
    }

    /// <summary>
    /// Decrease effects are shown as the real percentage (one decimal), others as they are.
    /// </summary>
    public float GetDisplayEffectValue(Defs.RELIC_EFFECT effect, int effectValue)
    {
        switch (effect)
        {
            case Defs.RELIC_EFFECT.QUEST_TIME_DECREASE:
            case Defs.RELIC_EFFECT.QUEST_OPEN_DECREASE:
            case Defs.RELIC_EFFECT.QUEST_UPGRADE_COST_DECREASE:
            case Defs.RELIC_EFFECT.SPAWN_TIME_DECREASE:
            case Defs.RELIC_EFFECT.COST_MINION_UPGRADE_DECREASE:
                return Formula.ConvertDisplayDecreasePercent1000(effectValue) / 10f;
        }
        return effectValue;
    }

    /// <summary>
    /// True while the relic is equipped in a gear slot.
    /// </summary>
    public bool IsOnDeck(uint relicId)
    {
        BTGearRelic[] gears = BTLocalUser.Instance._gearRelics;
        for (int i = 0; i < gears.Length; ++i)
        {
            if (gears[i]._statusGear != STATUS_GEAR.LOCKED && gears[i]._idRelic == relicId)
                return true;
        }
        return false;
    }

    /// <summary>
    /// True when an owned relic for this gear slot is not equipped yet.
    /// </summary>
    public bool HasGearEquipAvailable(Defs.GEAR_INDEX gearIndex)
    {
        var enumer = _items.GetEnumerator();
        while (enumer.MoveNext())
        {
            BTItem item = enumer.Current.Value;
            if (BTDataManager.Instance.GetRelicInfo(item._index).GearIndex == (int)gearIndex && !IsOnDeck(item.GetId()))
                return true;
        }
        return false;
    }

    /// <summary>
    /// The relic deck: its list and the row of gear slots.
    /// </summary>
    public override void ReloadMainTableV()
    {
        base.ReloadMainTableV();

        BTGearRelic[] gears = BTLocalUser.Instance._gearRelics;
        for (int i = 0; i < _equipGears.Length; ++i)
        {
            BTGearRelic gear = gears[i];
            if (gear._statusGear == STATUS_GEAR.LOCKED)
            {
                _equipGears[i].Lock();
            }
            else if (gear._idRelic != 0 && _items.ContainsKey(gear._idRelic))
            {
                _equipGears[i].Equip(gear._idRelic);
            }
            else
            {
                _equipGears[i].Open();
            }
        }
    }

    protected override RevParam GetRevolutionInfo(int index)
    {
        return BTDataManager.Instance.GetRevolutionRelicInfo(index);
    }

    /// <summary>
    /// The evolved relic joins the inventory, shown by the evolution effect; the gear slots of the
    /// consumed relics open again.
    /// </summary>
    protected override void EndRevolution(int index, int revIndex)
    {
        ChangedItems();

        PopupManager.Instance.ClosePopupIfAlive(POPUP.RELIC_REVOLUTION);
        PopupManager.Instance.ClosePopupIfAlive(POPUP.RELIC_DETAIL);
        PopupManager.Instance.Show(POPUP.FX_REV_RELIC, (uint)revIndex, index);
    }

    /// <summary>
    /// "effect: value%" of a relic index at a level, as a gear slot shows it.
    /// </summary>
    public string GetEffectDesc(int index, int lv)
    {
        RelicParam relicInfo = BTDataManager.Instance.GetRelicInfo(index);
        string name = BTDataManager.Instance.GetLocalizedString("re" + relicInfo.Effect.ToString());
        return string.Format("{0}: {1}%", name, GetDisplayEffectValue((Defs.RELIC_EFFECT)relicInfo.Effect, relicInfo.EffectV + relicInfo.EffectUp * lv));
    }

    /// <summary>
    /// Inventory to deck: the relic goes into the gear slot of its GearIndex, which must be bought
    /// and empty.
    /// </summary>
    public void EquipGear(uint itemId)
    {
        BTItem item = GetData(itemId);
        int gear = BTDataManager.Instance.GetRelicInfo(item._index).GearIndex;
        STATUS_GEAR status = BTLocalUser.Instance._gearRelics[gear]._statusGear;
        if (status != STATUS_GEAR.OPEN)
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0, (int)(status == STATUS_GEAR.LOCKED ? PopupCommon.DESC.LOCK_RELIC_SLOT : PopupCommon.DESC.NO_EMPTY_RELIC_SLOT));
            return;
        }
        item._isOnDeck = true;
        BTLocalUser.Instance.AssignGearRelic(gear, STATUS_GEAR.EQUIP, itemId);
        ChangedItems();
    }

    /// <summary>
    /// Deck to inventory, while the inventory has room; its gear slot opens.
    /// </summary>
    protected override void PrepareMoveToInven(BTItem item)
    {
        if (GetCountOnInven() >= BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_RELIC))
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.FULL_INVEN_RELIC);
            return;
        }
        item._isOnDeck = false;
        ChangedItems();
    }

    /// <summary>
    /// The inventory relics that fit a gear slot.
    /// </summary>
    public List<uint> GetIdsForGear(int gear)
    {
        ReloadInvenList();
        return _invenItemList.FindAll(id => BTDataManager.Instance.GetRelicInfo(_items[id]._index).GearIndex == gear);
    }

    /// <summary>
    /// The relics changed: a gear slot whose relic left the deck opens again, and lists, slots, the
    /// inventory count and the effects follow; the player is saved.
    /// </summary>
    void ChangedItems()
    {
        BTGearRelic[] gears = BTLocalUser.Instance._gearRelics;
        for (int i = 0; i < gears.Length; ++i)
        {
            BTItem item = GetData(gears[i]._idRelic);
            if (gears[i]._statusGear == STATUS_GEAR.EQUIP && (item == null || !item._isOnDeck))
            {
                BTLocalUser.Instance.AssignGearRelic(i, STATUS_GEAR.OPEN, 0);
            }
        }

        ReloadItems();
        ReloadMainTableV();
        ReloadInvenTableV();
        ReloadShopTableV();
        CalcAllEffects();
        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_RELIC);
        BTLocalUser.Instance.SaveMB();
    }

    /// <summary>
    /// A shop relic costs CostF x 1000^CostJ of its Token (a dungeon material).
    /// </summary>
    BTDouble GetCostShopRelic(RelicParam param)
    {
        return new BTDouble(param.CostF, param.CostJ);
    }

    /// <summary>
    /// Buys shop entry row for its token; it leaves the shop and joins the inventory.
    /// </summary>
    protected override void BuyItem(int row)
    {
        BTShopItem shopItem = _shopItemIndexList[row];
        RelicParam param = BTDataManager.Instance.GetRelicInfo(shopItem._index);
        if (!BTLocalUser.Instance.IsFullToken((TOKEN)param.Token, GetCostShopRelic(param)))
            return;

        if (GetCountOnInven() >= BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_RELIC))
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.FULL_INVEN_RELIC);
            return;
        }

        _shopItemIndexList.RemoveAt(row);
        AddNewItem(shopItem._index);
        BTLocalUser.Instance.SpendToken((TOKEN)param.Token, GetCostShopRelic(param));
        ChangedItems();
    }

    protected override void ShowDetailItem(uint itemID, int index)
    {
        PopupManager.Instance.Show(POPUP.RELIC_DETAIL, itemID, GetData(itemID)._index);
    }

    /// <summary>
    /// A shop row's frame shows the relic's detail with its evolution recipe; an owned row's frame
    /// its own detail, and its button moves it between deck and inventory.
    /// </summary>
    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        CellRelic cell = tableView.GetReusableCell(_cellPrefab.reuseIdentifier) as CellRelic;
        if (cell == null)
        {
            cell = Instantiate(_cellPrefab);
        }
        if (tableView == _tableShop)
        {
            int relicIndex = _shopItemIndexList[row]._index;
            RelicParam param = BTDataManager.Instance.GetRelicInfo(relicIndex);
            cell.Reset(relicIndex, 0, () => PopupManager.Instance.Show(POPUP.RELIC_DETAIL, 0, relicIndex), (TOKEN)param.Token, GetCostShopRelic(param), () => BuyItem(row));
            return cell;
        }

        BTItem item = GetData(GetList(tableView)[row]);
        cell.Reset(item._index, item._reinforce.GetValue(), () => ShowDetail(item.GetId()), TOKEN.NONE, null, () =>
        {
            if (item._isOnDeck)
                PrepareMoveToInven(item);
            else
                EquipGear(item.GetId());
        });
        return cell;
    }

    /// <summary>
    /// A new relic goes to the inventory at level 0.
    /// </summary>
    protected override void AddNewItem(int itemShopIndex)
    {
        uint id = Formula.GetLocalID();
        while (!CheckNewID(id))
        {
            id = Formula.GetLocalID();
        }

        RelicParam param = BTDataManager.Instance.GetRelicInfo(itemShopIndex);
        _items[id] = new BTRelicData(id, itemShopIndex, param.Rank, 0, false);
    }

    /// <summary>
    /// The random box: for Defs.COST_RELIC_DIA diamonds, a relic of a rolled rank joins the
    /// inventory, shown by the box effect.
    /// </summary>
    public void ClickRandomBox()
    {
        PopupManager.Instance.Show(POPUP.RANDOM_BOX_PURCHASE, (uint)Defs.COST_RELIC_DIA, (int)PopupCommonDia.DESC.BUY_RELIC_BY_DIA, () =>
        {
            ReloadInvenList();
            if (_invenItemList.Count >= BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_RELIC))
            {
                PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.FULL_INVEN_RELIC);
                return;
            }

            SpendDia(Defs.COST_RELIC_DIA, () =>
            {
                int relicIndex = BTDataManager.Instance.GetRandomRelicIndex_fromRank(_relicSystem.GetRankRandom());
                AddNewItem(relicIndex);
                ChangedItems();

                PopupManager.Instance.ClosePopupIfAlive(POPUP.RANDOM_BOX_PURCHASE);
                PopupManager.Instance.Show(POPUP.FX_RANDOM_BOX, (uint)relicIndex, 0);
            });
        });
    }

    /// <summary>
    /// The relic leaves, and the gear slot that held it is emptied; it pays nothing back.
    /// </summary>
    public override void SellItem(uint itemId)
    {
        RemoveItem(itemId);
        ChangedItems();

        PopupManager.Instance.ClosePopupIfAlive(POPUP.SELL_RELIC);
        PopupManager.Instance.ClosePopupIfAlive(POPUP.RELIC_DETAIL);
    }

    /// <summary>
    /// Ten relics of rolled ranks; each entry gets at most three draws to avoid a duplicate.
    /// </summary>
    protected override void ShuffleRandomItems()
    {
        while (_shopItemIndexList.Count < Defs.MAX_NUM_RELIC_SHOP)
        {
            int rank = _relicSystem.GetRankRandom();
            int relicIndex = -1;
            for (int tries = 0; tries < 3; ++tries)
            {
                relicIndex = BTDataManager.Instance.GetRandomRelicIndex_fromRank(rank);
                if (!_shopItemIndexList.Exists(x => x._index == relicIndex))
                    break;
            }

            _shopItemIndexList.Add(new BTShopItem(relicIndex, TYPE_SHOP_ITEM.NORMAL));
        }
    }
}
