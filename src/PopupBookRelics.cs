/*
 * Lists every relic in the data table in a table view, six per row, sorted by descending rank and
 * then by ascending gear index. GoActive builds the sorted index list once, then sets itself as
 * the table's data source and reloads. The table's callbacks map each row and column to a list
 * position and fill the cell parts from it.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine.UI;

public class PopupBookRelics : MonoBehaviour, IPopup, ITableViewDataSource
{
    const int NUM_PARTS = 6;

    public TableViewCell m_cellPrefab;
    public TableView m_tableView;

    protected List<int> _relicIndexList;
    bool _isLoaded = false;

    void Awake()
    {
    }

    public void GoActive()
    {
        if (false == _isLoaded)
        {
            _relicIndexList = new List<int>();
            int total_number = BTDataManager.Instance.GetRelicNum();
            for (int i = 0; i < total_number; i++)
            {
                // Every table index from 0 to the relic count minus one is listed; none are
                // filtered out.
                _relicIndexList.Add(i);
            }
            _relicIndexList.Sort(CompareRank);

            _isLoaded = true;
        }

        m_tableView.dataSource = this;
        m_tableView.ReloadData();
    }

    int CompareRank(int rindexX, int rindexY)
    {
        BT_DB.RelicParam infoX = BTDataManager.Instance.GetRelicInfo(rindexX);
        BT_DB.RelicParam infoY = BTDataManager.Instance.GetRelicInfo(rindexY);

        int rankX = infoX.Rank;
        int rankY = infoY.Rank;
        // Within one rank, relics are ordered by gear index ascending; higher ranks come first.
        if (rankX == rankY)
        {
            int gearX = infoX.GearIndex;
            int gearY = infoY.GearIndex;
            return gearX.CompareTo(gearY);
        }
        else
        {
            return rankY.CompareTo(rankX);
        }
    }

    public void GoActive(UnityAction action)
    {
    }

    //////////////////////////////////////
    // Table view 관련
    //////////////////////////////////////
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Rounds up: 20 relics give (20 + 5) / 6 = 4 rows, the last holding two relics.
        int num_rows = (_relicIndexList.Count + NUM_PARTS - 1) / NUM_PARTS;

        return num_rows;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return Screen.width / 7.1f;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        CellBookRelic cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellBookRelic;
        if (cell == null)
        {
            cell = (CellBookRelic)Instantiate(m_cellPrefab);
        }

        for (int i = 0; i < NUM_PARTS; i++)
        {
            CellPartBookRelic part = cell._parts[i];

            // Row 1, column 4 reads list position 4 + 6 = 10.
            int index_to_list = i + (row * NUM_PARTS);
            if (index_to_list < _relicIndexList.Count)
            {
                int relic_index = _relicIndexList[index_to_list];
                part.SetItem(relic_index);
            }
            else
            {
                // Clearing unused parts keeps a reused cell from showing a relic from its earlier
                // row.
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
