/*
 * Shows the daily quest list and a countdown to the next quest set, both read from the game
 * controller's daily quest component. GoActive clears the badge, sets the countdown text and binds
 * the table. Each frame, Update refreshes only the visible cells and the countdown. While the
 * remaining time is zero or less, it shows the new-quests message and calls MakeFullDailyQuest.
 */
using Tacticsoft;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class PopupDailyQuest : MonoBehaviour, IPopup, ITableViewDataSource
{
    public Text _tDesc;

    public TableViewCell m_cellPrefab;
    public TableView m_tableView;

    void Awake()
    {
    }

    void Update()
    {
        // 화면에 보이는 애들만 갱신해주자.
        Range visible_range = m_tableView.visibleRowRange;
        // Covers rows from visible_range.from through from + count - 1, so off-screen cells are
        // never updated.
        for (int i = visible_range.from; i < visible_range.from + visible_range.count; i++)
        {
            TableViewCell current_cell = m_tableView.GetCellAtRow(i);
            // Skips rows in the visible range that have no cell at the moment.
            if (current_cell != null)
            {
                // get The control
                CellDailyQuest cell_quest = current_cell as CellDailyQuest;

                cell_quest.UpdateCell();
            }
        }

        // The int cast drops any fractional part before the time is formatted as hours, minutes
        // and seconds.
        int remainSec = (int)BTGameController.Instance.m_dailyQuestC.GetRemainTime();
        if (remainSec > 0)
        {
            _tDesc.text = string.Format("{0}: {1}", BTDataManager.Instance.GetLocalizedString("uiRemainTime"), BTFormatter.GetFormatedTimeHMS(remainSec));
        }
        else
        {
            _tDesc.text = BTDataManager.Instance.GetLocalizedString("uiGetNewDailyQuests");
            BTGameController.Instance.m_dailyQuestC.MakeFullDailyQuest();
        }
    }

    public void GoActive()
    {
        // Opening the popup clears the daily quest badge.
        BTGameController.Instance.m_dailyQuestC.ResetBadge();

        int remainSec = (int)BTGameController.Instance.m_dailyQuestC.GetRemainTime();
        if (remainSec > 0)
        {
            _tDesc.text = string.Format("{0}: {1}", BTDataManager.Instance.GetLocalizedString("uiRemainTime"), BTFormatter.GetFormatedTimeHMS(remainSec));
        }
        else
        {
            _tDesc.text = BTDataManager.Instance.GetLocalizedString("uiGetNewDailyQuests");
            BTGameController.Instance.m_dailyQuestC.MakeFullDailyQuest();
        }
        m_tableView.dataSource = this;
        m_tableView.ReloadData();
    }

    public void GoActive(UnityAction action)
    {
    }

    //////////////////////////////////////
    // Table view 관련
    //////////////////////////////////////
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // One row per quest in the controller's list, so the cells index that list directly by
        // row.
        return BTGameController.Instance.m_dailyQuestC._dailyQuestList.Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Rows are half the screen width tall.
        return Screen.width / 2f;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        CellDailyQuest cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellDailyQuest;
        if (cell == null)
        {
            cell = (CellDailyQuest)Instantiate(m_cellPrefab);
        }
        // cell 셋팅
        DailyQuest quest = BTGameController.Instance.m_dailyQuestC._dailyQuestList[row];

        // The cell gets its quest, its row and the table.
        cell.Reset(quest, row, m_tableView);

        return cell;
    }

    public void TableViewCellVisibilityChanged(int row, bool isVisible)
    {
        Debug.Log(string.Format("Row {0} visibility changed to {1}", row, isVisible));
    }
}
