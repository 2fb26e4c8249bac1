using UnityEngine;
using System.Collections.Generic;
using BT_DB;

/// <summary>
/// 부하(미니언) 컨트롤러입니다. 덱과 인벤토리의 미니언, 미니언 상점, 레벨업과 진화를 관리합니다.
/// </summary>
public class BTMyDeckController : BTItemController
{
    BuffMinion _buffMinion;

    public override void Init()
    {
        base.Init();

        _ticketToken = TOKEN.MINION_TICKET;
        _buffMinion = new BuffMinion();

        List<BTMinionData> loaded = BTLocalUser.Instance.GetLoadedMinionData();
        for (int i = 0; i < loaded.Count; ++i)
        {
            BTMinionData data = loaded[i];
            _items[data.GetId()] = data;
        }

        _shopItemIndexList.AddRange(BTLocalUser.Instance.GetLoadedShopMinionData());

        // The refill timer only runs below one ticket; a timer that ran out while the game was
        // closed completes on the first update.
        if (!BTLocalUser.Instance.IsFullToken(_ticketToken, 1))
        {
            double remain = BTLocalUser.Instance.GetLoadedTicketEndTime(_ticketToken) - Formula.GetUnixTimeStampUTC();
            _upgradeC.StartUpgradeWithRemainTime((int)_ticketToken, remain);
        }

        ReloadItems();
    }

    public int GetCountOnDeck()
    {
        int count = 0;
        var enumer = _items.GetEnumerator();
        while (enumer.MoveNext())
        {
            if (enumer.Current.Value._isOnDeck)
                count++;
        }
        return count;
    }

    public int GetCountOnInven()
    {
        return _items.Count - GetCountOnDeck();
    }

    /// <summary>
    /// Gold for upgradeUnit levels from curLev: the sum of each single level's cost, less the
    /// relic minion-upgrade discount.
    /// </summary>
    public BTDouble GetCostLevupMinion(RANK rank, int curLev, int upgradeUnit)
    {
        BTDouble cost = new BTDouble(0);
        for (int i = 0; i < upgradeUnit; ++i)
        {
            cost.Add(BTDataManager.Instance.GetCostLevup1((int)rank, curLev + i));
        }

        int decreaseEffect = BTGameController.Instance.m_relicC.GetEffectValue(Defs.RELIC_EFFECT.COST_MINION_UPGRADE_DECREASE);
        cost.DecreaseEffect(decreaseEffect);
        return cost;
    }

    /// <summary>
    /// Level-up button released: raises the minion by upgradeUnit levels (the button already keeps
    /// it within the rank's max level) if the gold covers the cost.
    /// </summary>
    public void ClickEndLong(uint minionId, int upgradeUnit)
    {
        BTMinionData data = GetData(minionId) as BTMinionData;

        BTDouble cost = GetCostLevupMinion((RANK)data._rank, data._level, upgradeUnit);
        if (!BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, cost))
            return;

        BTLocalUser.Instance.SpendToken(TOKEN.GOLD, cost);
        data._level += upgradeUnit;

        BTGameController.Instance.NotifyChangeDeck();
        BTLocalUser.Instance.SaveMB();
    }

    /// <summary>
    /// Stage-skip, speed-up and offline-march buffs granted by the minions on the deck.
    /// </summary>
    public BuffMinion GetBuffMinion()
    {
        _buffMinion._buffStageSkip = 0;
        _buffMinion._buffSpeed5 = 0;
        _buffMinion._buffOfflineSpeedUp = 0;

        var enumer = _items.GetEnumerator();
        while (enumer.MoveNext())
        {
            BTItem item = enumer.Current.Value;
            if (!item._isOnDeck)
                continue;

            MinionParam param = BTDataManager.Instance.GetMinionInfo(item._index);
            _buffMinion._buffStageSkip += param.BuffStageSkip;
            _buffMinion._buffSpeed5 += param.BuffSpeed5;
            _buffMinion._buffOfflineSpeedUp += param.BuffOfflineSpeedUp;
        }

        return _buffMinion;
    }

    /// <summary>
    /// Evolution paid (locally or by the server): the prepared target and materials become the
    /// evolved minion, shown by the evolution effect.
    /// </summary>
    public void ResponseRevoluetion(int minionIndex)
    {
        RevParam param = BTDataManager.Instance.GetRevolutionMinionInfo(minionIndex);

        // The reply names only the minion index; without a prepared target of that index the
        // strongest owned copy evolves.
        BTItem target = GetData(_revolutionData._targetId);
        if (target == null || target._index != minionIndex)
        {
            List<uint> ids = GetIdsFromIndex(minionIndex);
            ResetRevolution(ids[ids.Count - 1]);
        }

        Revolution();
        BTGameController.Instance.NotifyChangeDeck();

        PopupManager.Instance.ClosePopupIfAlive(POPUP.MINION_REVOLUTION);
        PopupManager.Instance.Show(POPUP.FX_REV_MINION, (uint)param.RevIndex, minionIndex);

        BTLocalUser.Instance.SaveMB();
    }

    /// <summary>
    /// Prepares the evolution of itemId by its recipe (BTRevolutionData.Reset).
    /// </summary>
    public override void ResetRevolution(uint id)
    {
        RevParam param = BTDataManager.Instance.GetRevolutionMinionInfo(GetData(id)._index);
        _revolutionData.Reset(id, param, this);
        if (param != null)
        {
            CalcRevMedals();
        }
    }

    /// <summary>
    /// Medals paid back: the reinforce cost of the target and of every chosen material.
    /// </summary>
    public override void CalcRevMedals()
    {
        _revolutionData.ClearMedals();

        BTItem target = GetData(_revolutionData._targetId);
        if (target != null)
        {
            AddMedals(TOKEN.MEDAL, BTDataManager.Instance.GetCostReinforce_from_to(0, target._reinforce.GetValue()));
        }

        var enumer = _revolutionData.GetMaterials().GetEnumerator();
        while (enumer.MoveNext())
        {
            BTItem item = GetData(enumer.Current.Value);
            if (item != null)
            {
                AddMedals(TOKEN.MEDAL, BTDataManager.Instance.GetCostReinforce_from_to(0, item._reinforce.GetValue()));
            }
        }
    }

    /// <summary>
    /// A new minion joins the deck while it has room, otherwise the inventory.
    /// </summary>
    protected override void AddNewItem(int itemShopIndex)
    {
        uint id = Formula.GetLocalID();
        while (!CheckNewID(id))
        {
            id = Formula.GetLocalID();
        }

        MinionParam param = BTDataManager.Instance.GetMinionInfo(itemShopIndex);
        bool isOnDeck = GetCountOnDeck() < BTLocalUser.Instance.GetSize(SUB_TOKEN.DECK_MINION);
        _items[id] = new BTMinionData(id, itemShopIndex, param.Rank, 0, 0, isOnDeck);

        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.DECK_MINION);
        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_MINION);
    }

    /// <summary>
    /// Five minions of rolled ranks; each entry gets at most three draws to avoid a duplicate.
    /// </summary>
    protected override void ShuffleRandomItems()
    {
        while (_shopItemIndexList.Count < Defs.MAX_NUM_MINION_SHOP)
        {
            int rank = _relicSystem.GetRankRandom();
            int minionIndex = -1;
            for (int tries = 0; tries < 3; ++tries)
            {
                minionIndex = BTDataManager.Instance.GetRandomMinionIndex_fromRank(rank);
                if (!_shopItemIndexList.Exists(x => x._index == minionIndex))
                    break;
            }

            _shopItemIndexList.Add(new BTShopItem(minionIndex, TYPE_SHOP_ITEM.NORMAL));
        }
    }
}
