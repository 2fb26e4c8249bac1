/*
 * Keeps the owned items in a table keyed by id, and from it builds a sorted deck list (items
 * flagged _isOnDeck) and an inventory list (all the rest) that feed the deck and inventory
 * TableViews. A separate shop list feeds the shop table. A refresh ticket, _ticketToken, is timed
 * through the BTUpgradeController; spending a ticket or paying diamonds rerolls the shop, either
 * locally or through a server call. Evolution is staged in BTRevolutionData by ResetRevolution and
 * the material calls, then Revolution removes the target and its materials, grants medals and asks
 * the subclass to add the evolved item. Init must run before anything else, because it creates
 * every collection and helper.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using BT_DB;
using Tacticsoft;

/// <summary>
/// 아이템을 관리하는 컨트롤러입니다.
/// 공용적으로 사용할 부분만 정의함으로서, 항목설정에 따라 보유하는 아이템 종류에 따른 아이템 리스트별 컨트롤러 상위 클래스로 사용됩니다.
/// </summary>
public class BTItemController : MonoBehaviour
{
    /// <summary>
    /// Owned items by id. The id lists below are rebuilt from this table, so it is the only source
    /// for lookups and counts.
    /// </summary>
    protected Dictionary<uint, BTItem> _items;
    /// <summary>
    /// The deck and inventory id lists are refreshed only by ReloadMainList and ReloadInvenList,
    /// not on each change to _items, so they stay stale until those run.
    /// </summary>
    protected List<uint> _mainItemList;
    protected List<uint> _invenItemList;
    /// <summary>
    /// Cleared on every shop reset and refilled by ShuffleRandomItems.
    /// </summary>
    protected List<BTShopItem> _shopItemIndexList;


    protected BTRelicSystem _relicSystem;

    /// <summary>
    /// A buffer reused by GetIdsFromIndex: each call clears and refills this same list, so a list
    /// returned earlier changes under its holder.
    /// </summary>
    protected List<uint> _revolutionIdList;
    protected BTRevolutionData _revolutionData;

    protected BTUpgradeController _upgradeC;
    /// <summary>
    /// Its enum value also serves as the timer key in _upgradeC. When it is TOKEN.MINION_TICKET,
    /// evolution counts achievements and RemoveItem sends minion sub-token notices.
    /// </summary>
    protected TOKEN _ticketToken;

    /// <summary>
    /// False sorts the inventory with compareUp and true with compareDown; ClickChangeSortUpDown
    /// flips it.
    /// </summary>
    private bool _isInvenSortDown = false;
    public TopMenuItem _topMenu;

    /// <summary>
    /// The deck, inventory and shop lists; the subclass is their data source and makes the cells.
    /// </summary>
    public TableView _tableMain;
    public TableView _tableInven;
    public TableView _tableShop;

    /// <summary>
    /// Needs a BTUpgradeController on the same GameObject, or the Init call below throws. Overrides
    /// should call this first, since every list is created here.
    /// </summary>
    public virtual void Init()
    {
        _upgradeC = GetComponent<BTUpgradeController>();
        _upgradeC.Init(0.3f);

        _items = new Dictionary<uint, BTItem>();
        _mainItemList = new List<uint>();
        _invenItemList = new List<uint>();
        _shopItemIndexList = new List<BTShopItem>();

        _revolutionIdList = new List<uint>();
        _revolutionData = new BTRevolutionData();

        _relicSystem = new BTRelicSystem();
        _relicSystem.Init();

        _topMenu.Init();
    }

    /// <summary>
    /// Rebuilds both id lists but does not redraw the tables.
    /// </summary>
    public void ReloadItems()
    {
        ReloadMainList();
        ReloadInvenList();
    }

    protected void ResetShopItemList()
    {
        _shopItemIndexList.Clear();

        ShuffleRandomItems();
    }

    /// <summary>
    /// Sorts by rank, highest first, then by reinforce, highest first. Ranks 3 and 5:
    /// 5.CompareTo(3) is positive, so the rank-5 item comes first. At equal rank, reinforce 2
    /// against 7 puts the 7 first. Both ids must be in _items, or the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    int compareUp(uint x, uint y)
    {
        BTItem a = _items[x];
        BTItem b = _items[y];

        int aRank = a._rank;
        int bRank = b._rank;

        if (aRank == bRank)
        {
            int aReinforce = a._reinforce.GetValue();
            return b._reinforce.GetValue().CompareTo(aReinforce);
        }

        return bRank.CompareTo(aRank);
    }

    /// <summary>
    /// The exact reverse of compareUp: rank ascending, then reinforce ascending.
    /// </summary>
    int compareDown(uint x, uint y)
    {
        BTItem a = _items[x];
        BTItem b = _items[y];

        int aRank = a._rank;
        int bRank = b._rank;

        if (aRank == bRank)
        {
            int aReinforce = a._reinforce.GetValue();
            int bReinforce = b._reinforce.GetValue();
            return aReinforce.CompareTo(bReinforce);
        }
        return aRank.CompareTo(bRank);
    }

    /// <summary>
    /// List.Sort is not stable, so items with equal rank and reinforce may swap places between
    /// reloads.
    /// </summary>
    public void ReloadMainList()
    {
        _mainItemList.Clear();

        var enumer = _items.GetEnumerator();
        while (enumer.MoveNext())
        {
            if (enumer.Current.Value._isOnDeck)
            {
                _mainItemList.Add(enumer.Current.Key);
            }
        }

        _mainItemList.Sort(compareUp);
    }

    public void ReloadInvenList()
    {
        _invenItemList.Clear();

        var enumer = _items.GetEnumerator();
        while (enumer.MoveNext())
        {
            if (!enumer.Current.Value._isOnDeck)
            {
                _invenItemList.Add(enumer.Current.Key);
            }
        }

        if (_isInvenSortDown)
        {
            _invenItemList.Sort(compareDown);
        }
        else
        {
            _invenItemList.Sort(compareUp);
        }
    }

    /// <summary>
    /// Scans _items instead of using _mainItemList, so the count is right even when that list is
    /// stale.
    /// </summary>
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

    /// <summary>
    /// For example, 12 items with 5 on the deck gives 7.
    /// </summary>
    public int GetCountOnInven()
    {
        return _items.Count - GetCountOnDeck();
    }

    /// <summary>
    /// Returns a new list, so callers may reorder it without touching _items; the BTItem objects
    /// themselves are shared.
    /// </summary>
    public List<BTItem> GetAllItemList()
    {
        return new List<BTItem>(_items.Values);
    }

    /// <summary>
    /// Matches the item's type index (_index), not its id, and is true if any copy is owned.
    /// </summary>
    public bool HasMinionIndex(int minionIndex)
    {
        var enumer = _items.GetEnumerator();
        while (enumer.MoveNext())
        {
            if (enumer.Current.Value._index == minionIndex)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the live list, not a copy, so the next shop reset empties it for any holder.
    /// </summary>
    public List<BTShopItem> GetShopList()
    {
        return _shopItemIndexList;
    }

    public double GetShopEndTime()
    {
        return _upgradeC.GetEndTime((int)_ticketToken);
    }

    /// <summary>
    /// Returns every owned id of this type index, sorted by ascending reinforce, so the last entry
    /// is the most reinforced copy; ResponseRevoluetion relies on this. The list is empty when no
    /// copy is owned.
    /// </summary>
    public List<uint> GetIdsFromIndex(int index)
    {
        _revolutionIdList.Clear();

        var enumer = _items.GetEnumerator();
        while (enumer.MoveNext())
        {
            if (enumer.Current.Value._index == index)
            {
                _revolutionIdList.Add(enumer.Current.Key);
            }
        }

        _revolutionIdList.Sort(compareByReinforce);

        return _revolutionIdList;
    }

    /// <summary>
    /// Ignores rank, since the ids compared here all share one type index.
    /// </summary>
    int compareByReinforce(uint x, uint y)
    {
        BTItem a = _items[x];
        BTItem b = _items[y];

        int aReilnforce = a._reinforce.GetValue();
        int bReinforce = b._reinforce.GetValue();

        return aReilnforce.CompareTo(bReinforce);
    }



    /////////////////////////////////////////////////////////////////////////
    /// 버튼 클릭 이벤트
    /////////////////////////////////////////////////////////////////////////
    public void ClickRefreshToken()
    {
        // With no ticket in hand, the refresh costs diamonds scaled by the time left on the refill
        // timer.
        if (!BTLocalUser.Instance.IsFullToken(_ticketToken, 1))
        {
            int costDia = Defs.NUM_DIA_FOR_REFRESH;

            float remain = (float)_upgradeC.GetRemainTime((int)_ticketToken);
            // Seconds are turned into hours rounded to one decimal. For 5400 s: 1.5 h, hr 15,
            // intHr 15, so the cost is 1.5 times the base. For 120 s: 0.033 h rounds to 0, giving
            // 0, which Mathf.Max raises to 20.
            float hr = remain / (float)3600;
            hr *= 10;

            int intHr = Mathf.RoundToInt(hr);

            costDia = (int)(costDia * (intHr * 0.1f));
            costDia = Mathf.Max(20, costDia);

            // The diamond balance is checked only when the popup is confirmed.
            PopupManager.Instance.Show(POPUP.COMMON_DIAMOND, (uint)costDia, 0, () =>
            {
                if (!BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, costDia))
                {
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 0);
                }
                else
                {
                    // On the server path the server does the spending, and the popup is closed by
                    // the response handlers through ClosePopupIfAlive, not here.
                    if (BTLocalUser.Instance.GetIsSynchServer())
                    {
                        RequestRefreshToken(costDia);

                        CBAnalytics.Instance.EventMinionRefreshShop(false);
                    }
                    else
                    {
                        // Spending diamonds does not change the ticket count, so running
                        // RefreshToken before the spend does not alter its timer decision.
                        RefreshToken();

                        BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(costDia));

                        PopupManager.Instance.CloseLastPopup();

                        CBAnalytics.Instance.EventMinionRefreshShop(false);
                    }
                }
            });

            return;
        }


        // A ticket is available: the server call gets 0 diamonds. Locally the ticket is spent
        // first, so RefreshToken sees the lower count and starts the refill timer if tickets are
        // no longer full.
        if (BTLocalUser.Instance.GetIsSynchServer())
        {
            RequestRefreshToken(0);

            CBAnalytics.Instance.EventMinionRefreshShop(true);
        }
        else
        {
            BTLocalUser.Instance.SpendToken(_ticketToken, new BTDouble(1));
            RefreshToken();

            CBAnalytics.Instance.EventMinionRefreshShop(true);
        }
    }

    /// <summary>
    /// When tickets are not full, the refill timer restarts at the full Defs.TIME_REFRESH_TOKEN;
    /// any running timer is cleared first so the new one replaces it. The shop is then rerolled and
    /// redrawn.
    /// </summary>
    public void RefreshToken()
    {
        if (!BTLocalUser.Instance.IsFullToken(_ticketToken, 1))
        {
            if (_upgradeC.IsExist((int)_ticketToken))
            {
                _upgradeC.ForceClear((int)_ticketToken);
            }

            _upgradeC.StartUpgradeWithRemainTime((int)_ticketToken, Defs.TIME_REFRESH_TOKEN, false);
        }

        ResetShopItemList();
        ReloadShopTableV();
    }

    void RequestRefreshToken(int useDia)
    {
        // useDia is 0 for a ticket refresh or the diamond cost otherwise, and the controller is
        // passed along with the call.
        BTLambdaAPI.Instance.CallUseTicketShopMinion(useDia, _ticketToken, this);
    }

    /// <summary>
    /// Adopts the server's ticket count and replaces the local timer only when remainTime is above
    /// 0; at 0 any running timer is kept. It does not reroll the shop.
    /// </summary>
    public void ResponseResetShopTicket(int shopTicket, int remainTime)
    {
        PopupManager.Instance.ClosePopupIfAlive(POPUP.COMMON_DIAMOND);

        BTLocalUser.Instance.AssignToken(_ticketToken, new BTDouble(shopTicket));

        if (remainTime > 0)
        {
            _upgradeC.ForceClear((int)_ticketToken);
            _upgradeC.StartUpgradeWithRemainTime((int)_ticketToken, remainTime);
        }

        BTLocalUser.Instance.SaveMB();
    }

    /// <summary>
    /// Applies the same state as ResponseResetShopTicket, then rerolls and redraws the shop and
    /// also flushes PlayerPrefs.
    /// </summary>
    public void ResponseUseicket(int shopTicket, int remainTime)
    {
        PopupManager.Instance.ClosePopupIfAlive(POPUP.COMMON_DIAMOND);

        BTLocalUser.Instance.AssignToken(_ticketToken, new BTDouble(shopTicket));

        if (remainTime > 0)
        {
            _upgradeC.ForceClear((int)_ticketToken);
            _upgradeC.StartUpgradeWithRemainTime((int)_ticketToken, remainTime);
        }

        ResetShopItemList();
        ReloadShopTableV();

        BTLocalUser.Instance.SaveMB();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each tab switch rebuilds its list before reloading the table, because the lists do not
    /// follow changes to _items.
    /// </summary>
    public void ClickGotoInven()
    {
        ReloadInvenList();
        ReloadInvenTableV();
    }

    public void ClickGotoMain()
    {
        ReloadMainList();
        ReloadMainTableV();
    }

    public void ClickGotoSub()
    {
        ReloadShopTableV();
    }

    /////////////////////////////////////////////////////////////////////////
    /// 기타 이벤트 
    /////////////////////////////////////////////////////////////////////////
    public bool CheckNewID(uint newID)
    {
        // True means the id is still free.
        if (_items.ContainsKey(newID))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A slot button: subToken is the SUB_TOKEN whose place grows (minion deck, minion inventory or
    /// relic inventory).
    /// </summary>
    public void ClickSlotBuy(int subToken)
    {
        PopupManager.Instance.Show(POPUP.SLOT_BUY, 0, subToken);
    }

    /// <summary>
    /// Spends diamonds, then runs done: through the server after FIRST_STAGE50 (the server keeps the
    /// balance then), locally before it. Without the diamonds it shows the popup that says so.
    /// </summary>
    public static void SpendDia(int cost, UnityAction done)
    {
        if (!BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, cost))
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.NOT_ENOUGH_DIA);
        }
        else if (BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50))
        {
            BTLambdaAPI.Instance.CallSpendDia(cost, done);
        }
        else
        {
            BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(cost));
            done();
        }
    }

    /// <summary>
    /// Flips the order, rebuilds and redraws the inventory, then passes the new direction to the
    /// top menu.
    /// </summary>
    public void ClickChangeSortUpDown()
    {
        _isInvenSortDown = !_isInvenSortDown;

        ReloadInvenList();
        ReloadInvenTableV();

        _topMenu.SortUpDown(_isInvenSortDown);
    }

    public void ClearMaterial()
    {
        // These helpers only forward to _revolutionData, which holds the staged evolution between
        // ResetRevolution and Revolution.
        _revolutionData.Clear();
    }

    public void AddRevMaterial(int index, uint id)
    {
        _revolutionData.AddRevMaterial(index, id);
    }

    public void ChangeRevMaterial(int index, uint id)
    {
        _revolutionData.ChangeRevMaterial(index, id);
    }

    public void AddMedals(TOKEN token, BTDouble medal)
    {
        _revolutionData.AddMedals(token, medal);
    }

    /// <summary>
    /// Prepares the evolution of the item id by its recipe (BTRevolutionData.Reset).
    /// </summary>
    public virtual void ResetRevolution(uint id)
    {
        // The id must be owned: GetData returns null for an unknown id and ._index would then
        // throw. When the index has no recipe, param is null and no medals are calculated.
        RevParam param = GetRevolutionInfo(GetData(id)._index);
        _revolutionData.Reset(id, param, this);
        if (param != null)
        {
            CalcRevMedals();
        }
    }

    /// <summary>
    /// The evolution recipe of an item index: the minion table here, the relic table for relics.
    /// </summary>
    protected virtual RevParam GetRevolutionInfo(int index)
    {
        return BTDataManager.Instance.GetRevolutionMinionInfo(index);
    }

    /// <summary>
    /// Empty here; a subclass computes the medals, for example through AddMedals.
    /// </summary>
    public virtual void CalcRevMedals()
    {
    }

    public uint GetRevolutionTargetId()
    {
        return _revolutionData._targetId;
    }

    public uint GetRevMaterialIdFromIndex(int index)
    {
        return _revolutionData.GetRevMaterialIdFromIndex(index);
    }

    public BTRevolutionData GetRevolutionData()
    {
        return _revolutionData;
    }

    /// <summary>
    /// Needs a target staged by ResetRevolution whose index has a recipe; param.RevIndex is read
    /// only after the target and materials are removed. Steps: remove materials, remove the target,
    /// pay medals, add the evolved item, then refresh.
    /// </summary>
    public void Revolution()
    {
        BTItem targetItem = GetData(_revolutionData._targetId);

        RevParam param = GetRevolutionInfo(targetItem._index);

        Dictionary<int, uint> materials = _revolutionData.GetMaterials();
        var enumer = materials.GetEnumerator();
        while (enumer.MoveNext())
        {
            RemoveItem(enumer.Current.Value);
        }

        //최종 타겟 삭제
        RemoveItem(_revolutionData._targetId);

        BTDouble medal = _revolutionData.GetTotalMedals(1);

        BTLocalUser.Instance.AddToken(TOKEN.MEDAL, medal);

        int targetIndex = param.RevIndex;

        AddNewItem(targetIndex);

        // Only controllers whose ticket is the minion ticket count evolution achievements.
        if (_ticketToken == TOKEN.MINION_TICKET)
        {
            int revTotalNum = BTLocalUser.Instance.GetArchievement_totalRev();
            ++revTotalNum;
            BTLocalUser.Instance.SetArchievement_totalRev(revTotalNum);

            BTPlayGameManager.Instance.SendArch_Rev(revTotalNum);
        }

        // Owned items changed, so relic effects are recomputed before the lists are redrawn.
        BTGameController.Instance.m_relicC.CalcAllEffects();

        //메인 리스트 다시 보여준다.
        ReloadMainList();
        ReloadMainTableV();

        //인벤리스트 다시 보여준다.
        ReloadInvenList();
        ReloadInvenTableV();

        CBAnalytics.Instance.EventMinionRevolution(targetIndex);
    }

    /// <summary>
    /// Evolution paid (locally or by the server): the prepared target and materials become the
    /// evolved item. The reply names only the index; without a prepared target of that index the
    /// strongest owned copy evolves.
    /// </summary>
    public void ResponseRevoluetion(int index)
    {
        // When nothing matching the reply's index is staged, the most reinforced copy is staged
        // instead; it is the last id, since GetIdsFromIndex sorts ascending. At least one copy
        // must be owned, or ids[ids.Count - 1] throws.
        BTItem target = GetData(_revolutionData._targetId);
        if (target == null || target._index != index)
        {
            List<uint> ids = GetIdsFromIndex(index);
            ResetRevolution(ids[ids.Count - 1]);
        }

        Revolution();
        EndRevolution(index, GetRevolutionInfo(index).RevIndex);

        BTLocalUser.Instance.SaveMB();
    }

    /// <summary>
    /// After an evolution: the subclass closes its popups and shows its evolution effect.
    /// </summary>
    protected virtual void EndRevolution(int index, int revIndex)
    {
    }

    /// <summary>
    /// Called when the refill timer finishes: reports -1 under key index + 1000, adds one ticket,
    /// and starts the timer again while tickets are still not full.
    /// </summary>
    public void CompleteMethod(int index)
    {
        BTValueChangeDetector.Instance.Detect_Value_Int(index + 1000, -1);

        BTLocalUser.Instance.AddToken(_ticketToken, new BTDouble(1));

        if (!BTLocalUser.Instance.IsFullToken(_ticketToken, 1))
        {
            _upgradeC.StartUpgradeWithRemainTime((int)_ticketToken, Defs.TIME_REFRESH_TOKEN);
        }

    }

    /// <summary>
    /// Each tick reports the remaining seconds under the same index + 1000 key that CompleteMethod
    /// uses.
    /// </summary>
    public void UpdateMethod(int index)
    {
        int remain = (int)_upgradeC.GetRemainTime(index);

        BTValueChangeDetector.Instance.Detect_Value_Int(index + 1000, remain);
    }
    /////////////////////////////////////////////////////////////////////////
    /// 세터 / 게터 함수 
    /////////////////////////////////////////////////////////////////////////
    public BTItem GetData(uint itemId)
    {
        // Returns null for an unknown id, so callers that read fields from the result need an
        // owned id.
        if (_items.ContainsKey(itemId))
        {
            return _items[itemId];
        }

        return null;
    }

    /// <summary>
    /// An absent id is ignored, but minion controllers still send their notices. The id lists are
    /// not updated here.
    /// </summary>
    protected void RemoveItem(uint itemId)
    {
        if (_items.ContainsKey(itemId))
        {
            _items.Remove(itemId);
        }

        if (_ticketToken == TOKEN.MINION_TICKET)
        {
            BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.DECK_MINION);
            BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_MINION);
        }
    }
    /////////////////////////////////////////////////////////////////////////
    /// Imp 함수. 오버라이딩으로 구현해야 함. 
    /////////////////////////////////////////////////////////////////////////
    public virtual void ReloadMainTableV()
    {
        _tableMain.ReloadData();
    }

    protected virtual void ReloadShopTableV()
    {
        _tableShop.ReloadData();
    }

    public virtual void ReloadInvenTableV()
    {
        _tableInven.ReloadData();
    }

    /// <summary>
    /// Any view other than _tableMain maps to the inventory list; the shop table is handled
    /// separately by GetNumberOfRowsForTableView.
    /// </summary>
    protected List<uint> GetList(TableView tableView)
    {
        return tableView == _tableMain ? _mainItemList : _invenItemList;
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        if (tableView == _tableShop)
            return _shopItemIndexList.Count;
        return GetList(tableView).Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every row has the same height: screen width / 6.1, so about 177 px on a 1080 px wide
        // screen.
        return Screen.width / 6.1f;
    }

    protected virtual void PrepareMoveToInven(BTItem item)
    {
    }

    public void ShowDetail(uint itemID)
    {
        ShowDetailItem(itemID, 0);
    }

    /// <summary>
    /// The base version only logs; subclasses do the selling.
    /// </summary>
    public virtual void SellItem(uint itemId)
    {
        UnityEngine.Debug.Log("SellItem id:" + itemId);
    }

    protected virtual void BuyItem(int row)
    {
    }

    protected virtual void ShuffleRandomItems()
    {
    }

    protected virtual void AddNewItem(int itemShopIndex)
    {
    }

    protected virtual void ShowDetailItem(uint itemID, int index)
    {
    }

    protected virtual void OnUseItem(uint itemId)
    {
    }

    public void TableViewCellVisibilityChanged(int row, bool isVisible)
    {
        UnityEngine.Debug.Log(string.Format("Row {0} visibility changed to {1}", row, isVisible));
    }
}
