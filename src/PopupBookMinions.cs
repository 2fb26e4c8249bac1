/*
 * Lists every minion whose table entry is not a monster in a table view, six per row, with higher
 * ranks first. GoActive builds the sorted index list once, then sets itself as the table's data
 * source and reloads. The table then calls back for the row count and cells, and each cell maps
 * its row and column to a position in the list.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine.UI;

public class PopupBookMinions : MonoBehaviour, IPopup, ITableViewDataSource
{
    const int NUM_PARTS = 6;

    public TableViewCell m_cellPrefab;
    public TableView m_tableView;

    protected List<int> _minionIndexList;
    bool _isLoaded = false;

    void Awake()
    {
    }

    public void GoActive()
    {
        if (false == _isLoaded)
        {
            _minionIndexList = new List<int>();
            int total_number = BTDataManager.Instance.GetTotalMinionCount();
            for (int i = 0; i < total_number; i++)
            {
                BT_DB.MinionParam info = BTDataManager.Instance.GetMinionInfo(i);
                // Keeps only entries whose IsMonster is 0; the list holds table indexes, not
                // positions.
                if (0 == info.IsMonster)
                {
                    _minionIndexList.Add(i);
                }
            }
            // Sorted once; entries with equal rank compare as 0, and List.Sort does not keep their
            // table order.
            _minionIndexList.Sort(CompareRank);

            _isLoaded = true;
        }

        m_tableView.dataSource = this;
        m_tableView.ReloadData();
    }

    int CompareRank(int indexX, int indexY)
    {
        BT_DB.MinionParam infoX = BTDataManager.Instance.GetMinionInfo(indexX);
        BT_DB.MinionParam infoY = BTDataManager.Instance.GetMinionInfo(indexY);

        int rankX = infoX.Rank;
        int rankY = infoY.Rank;
        // Reversed comparison puts higher ranks first.
        return rankY.CompareTo(rankX);
    }

    public void GoActive(UnityAction action)
    {
    }

    //////////////////////////////////////
    // Table view 관련
    //////////////////////////////////////
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Rounds up so a partial last row still appears: 13 minions give (13 + 5) / 6 = 3 rows,
        // and an empty list gives 0.
        int num_rows = (_minionIndexList.Count + NUM_PARTS - 1) / NUM_PARTS;

        return num_rows;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Row height follows screen width so cells keep their shape across resolutions.
        return Screen.width / 7.1f;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        CellBookMinion cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellBookMinion;
        if (cell == null)
        {
            cell = (CellBookMinion)Instantiate(m_cellPrefab);
        }

        for (int i = 0; i < NUM_PARTS; i++)
        {
            CellPartBookMinion part = cell._parts[i];

            // Row 2, column 3 reads list position 3 + 12 = 15.
            int index_to_list = i + (row * NUM_PARTS);
            if (index_to_list < _minionIndexList.Count)
            {
                int minion_index = _minionIndexList[index_to_list];
                part.SetItem(minion_index);
            }
            else
            {
                // Parts past the end of the list are cleared so a reused cell shows no stale
                // minion.
                part.Clear();
            }
        }

        return cell;
    }

    public void TableViewCellVisibilityChanged(int row, bool isVisible)
    {
        Debug.Log(string.Format("Row {0} visibility changed to {1}", row, isVisible));
    }
}
