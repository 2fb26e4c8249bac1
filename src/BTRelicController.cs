using UnityEngine;
using System.Collections.Generic;
using BT_DB;

/// <summary>
/// 유물 컨트롤러입니다. 보유 유물, 유물 상점, 장비 슬롯과 유물/퀘스트/환생 효과의 합계를 관리합니다.
/// </summary>
public class BTRelicController : BTItemController
{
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
    /// The relic deck view is the row of gear slots.
    /// </summary>
    public override void ReloadMainTableV()
    {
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

    /// <summary>
    /// Prepares the evolution of itemId by its recipe (BTRevolutionData.Reset).
    /// </summary>
    public override void ResetRevolution(uint id)
    {
        RevParam param = BTDataManager.Instance.GetRevolutionRelicInfo(GetData(id)._index);
        _revolutionData.Reset(id, param, this);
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
                ReloadInvenList();
                ReloadInvenTableV();

                PopupManager.Instance.ClosePopupIfAlive(POPUP.RANDOM_BOX_PURCHASE);
                PopupManager.Instance.Show(POPUP.FX_RANDOM_BOX, (uint)relicIndex, 0);
                BTLocalUser.Instance.SaveMB();
            });
        });
    }

    /// <summary>
    /// The relic leaves, and the gear slot that held it is emptied; it pays nothing back.
    /// </summary>
    public override void SellItem(uint itemId)
    {
        BTGearRelic[] gears = BTLocalUser.Instance._gearRelics;
        for (int i = 0; i < gears.Length; ++i)
        {
            if (gears[i]._statusGear != STATUS_GEAR.LOCKED && gears[i]._idRelic == itemId)
            {
                BTLocalUser.Instance.AssignGearRelic(i, STATUS_GEAR.OPEN, 0);
            }
        }
        RemoveItem(itemId);
        ReloadItems();
        ReloadMainTableV();
        ReloadInvenTableV();
        CalcAllEffects();

        PopupManager.Instance.ClosePopupIfAlive(POPUP.SELL_RELIC);
        PopupManager.Instance.ClosePopupIfAlive(POPUP.RELIC_DETAIL);
        BTLocalUser.Instance.SaveMB();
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
