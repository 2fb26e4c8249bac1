using UnityEngine;
using System.Collections.Generic;
using BT_DB;
using Tacticsoft;

/// <summary>
/// 부하(미니언) 컨트롤러입니다. 덱과 인벤토리의 미니언, 미니언 상점, 레벨업과 진화를 관리합니다.
/// It feeds the three lists of the scene: the deck and the inventory (a CellMinion a row) and the
/// shop (a CellShopMinion a row).
/// </summary>
public class BTMyDeckController : BTItemController, ITableViewDataSource
{
    public CellMinion _cellPrefab;
    public CellShopMinion _cellShopPrefab;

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

        _tableMain.dataSource = this;
        _tableInven.dataSource = this;
        _tableShop.dataSource = this;

        // Gold decides which level-up and buy buttons can be pressed.
        BTLocalUser.Instance.RegistDisplayToken(TOKEN.GOLD, gameObject);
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

        // The level rises first, so the rows that the spent gold redraws show it.
        data._level += upgradeUnit;
        BTLocalUser.Instance.SpendToken(TOKEN.GOLD, cost);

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
    /// The evolved minion is shown by the evolution effect; the used minion's detail closes.
    /// </summary>
    protected override void EndRevolution(int index, int revIndex)
    {
        BTGameController.Instance.NotifyChangeDeck();

        PopupManager.Instance.ClosePopupIfAlive(POPUP.MINION_REVOLUTION);
        PopupManager.Instance.ClosePopupIfAlive(POPUP.MINION_DETAIL);
        PopupManager.Instance.Show(POPUP.FX_REV_MINION, (uint)revIndex, index);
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
    /// <summary>
    /// Gold changed: the shown rows redraw their buttons in place (a held level-up button keeps its
    /// row), and the shop list is drawn again.
    /// </summary>
    public void ChangedTokenNum(BTDouble num)
    {
        ResetVisibleCells(_tableMain);
        ResetVisibleCells(_tableInven);
        if (_tableShop.gameObject.activeInHierarchy)
        {
            ReloadShopTableV();
        }
    }

    void ResetVisibleCells(TableView tableView)
    {
        if (!tableView.gameObject.activeInHierarchy)
            return;

        var vr = tableView.visibleRowRange;
        for (int i = vr.from; i < vr.from + vr.count; ++i)
        {
            CellMinion cell = tableView.GetCellAtRow(i) as CellMinion;
            if (cell != null)
            {
                cell.ResetDisplay();
            }
        }
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        if (tableView == _tableShop)
        {
            CellShopMinion shopCell = tableView.GetReusableCell(_cellShopPrefab.reuseIdentifier) as CellShopMinion;
            if (shopCell == null)
            {
                shopCell = Instantiate(_cellShopPrefab);
            }
            int minionIndex = _shopItemIndexList[row]._index;
            shopCell.Reset(minionIndex, GetCostShopMinion(minionIndex), () => BuyItem(row));
            return shopCell;
        }

        CellMinion cell = tableView.GetReusableCell(_cellPrefab.reuseIdentifier) as CellMinion;
        if (cell == null)
        {
            cell = Instantiate(_cellPrefab);
        }
        BTMinionData data = GetData(GetList(tableView)[row]) as BTMinionData;
        cell.Reset(data, () =>
        {
            if (data._isOnDeck)
                PrepareMoveToInven(data);
            else
                OnUseItem(data.GetId());
        });
        return cell;
    }

    /// <summary>
    /// A shop minion costs the gold of its rank (Defs.COST_MINION).
    /// </summary>
    public BTDouble GetCostShopMinion(int minionIndex)
    {
        return new BTDouble(Defs.COST_MINION[BTDataManager.Instance.GetMinionInfo(minionIndex).Rank]);
    }

    /// <summary>
    /// Buys shop entry row for its gold; it leaves the shop and joins the deck, or the inventory when
    /// the deck is full.
    /// </summary>
    protected override void BuyItem(int row)
    {
        BTShopItem shopItem = _shopItemIndexList[row];
        BTDouble cost = GetCostShopMinion(shopItem._index);
        if (!BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, cost))
            return;

        if (GetCountOnDeck() >= BTLocalUser.Instance.GetSize(SUB_TOKEN.DECK_MINION) && GetCountOnInven() >= BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION))
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.FULL_INVEN_MINION);
            return;
        }

        _shopItemIndexList.RemoveAt(row);
        AddNewItem(shopItem._index);
        BTLocalUser.Instance.SpendToken(TOKEN.GOLD, cost);
        ChangedItems();
    }

    /// <summary>
    /// Deck to inventory, while the inventory has room.
    /// </summary>
    protected override void PrepareMoveToInven(BTItem item)
    {
        if (GetCountOnInven() >= BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION))
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.FULL_INVEN_MINION);
            return;
        }
        item._isOnDeck = false;
        ChangedItems();
    }

    /// <summary>
    /// Inventory to deck, while the deck has room.
    /// </summary>
    protected override void OnUseItem(uint itemId)
    {
        if (GetCountOnDeck() >= BTLocalUser.Instance.GetSize(SUB_TOKEN.DECK_MINION))
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.FULL_DECK_MINION);
            return;
        }
        GetData(itemId)._isOnDeck = true;
        ChangedItems();
    }

    /// <summary>
    /// The minions changed: lists, counts and the field follow, and the player is saved.
    /// </summary>
    void ChangedItems()
    {
        ReloadItems();
        ReloadMainTableV();
        ReloadInvenTableV();
        ReloadShopTableV();
        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.DECK_MINION);
        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_MINION);
        BTGameController.Instance.NotifyChangeDeck();
        BTLocalUser.Instance.SaveMB();
    }

    protected override void ShowDetailItem(uint itemID, int index)
    {
        PopupManager.Instance.Show(POPUP.MINION_DETAIL, itemID, GetData(itemID)._index);
    }

    /// <summary>
    /// Medals of a minion's reinforce, which come back when it is sold or withdrawn (as when it is
    /// consumed by an evolution).
    /// </summary>
    public BTDouble GetReinforceMedals(uint itemId)
    {
        return BTDataManager.Instance.GetCostReinforce_from_to(0, GetData(itemId)._reinforce.GetValue());
    }

    /// <summary>
    /// The minion leaves and the medals of its reinforce come back.
    /// </summary>
    public override void SellItem(uint itemId)
    {
        BTLocalUser.Instance.AddToken(TOKEN.MEDAL, GetReinforceMedals(itemId));
        RemoveItem(itemId);

        PopupManager.Instance.ClosePopupIfAlive(POPUP.SELL_MINION);
        PopupManager.Instance.ClosePopupIfAlive(POPUP.MINION_DETAIL);
        ChangedItems();
    }

    /// <summary>
    /// For Defs.COST_WITHDRAW_MEDAL diamonds the medals of the minion's reinforce come back and it
    /// stays, at reinforce 0.
    /// </summary>
    public void WithdrawMedal(uint itemId)
    {
        SpendDia(Defs.COST_WITHDRAW_MEDAL, () =>
        {
            BTLocalUser.Instance.AddToken(TOKEN.MEDAL, GetReinforceMedals(itemId));
            GetData(itemId)._reinforce.Assign(0);

            PopupManager.Instance.ClosePopupIfAlive(POPUP.WITHDRAW_MINION);
            PopupManager.Instance.ClosePopupIfAlive(POPUP.MINION_DETAIL);
            ChangedItems();
        });
    }
}
