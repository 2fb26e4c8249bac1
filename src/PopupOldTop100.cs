using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Past league table backed by a TableView whose rows are rebuilt each time the popup opens.
/// </summary>
public class PopupOldTop100 : MonoBehaviour, IPopup, ITableViewDataSource {
	/// <summary>
	/// Table Cell Prefab.
	/// </summary>
	public TableViewCell m_cellPrefab;
	
	/// <summary>
	/// Table View.
	/// </summary>
	public TableView m_tableView;

	private void Awake(){
	}

	public void GoActive(){
		// The data source is assigned before ReloadData, so the reload queries this popup for
		// rows.
		m_tableView.dataSource = this;
		m_tableView.ReloadData();
	}
	public void GoActive(UnityAction action){

	}

	/// <summary>
	/// Gets the number of rows for the table view.
	/// </summary>
	/// <param name="tableView">Table view.</param>
	public int GetNumberOfRowsForTableView(TableView tableView){
		// Row count follows the pvp controller's league count, read fresh on every reload.
		return BTGameController.Instance.m_pvpC._leagueNum;
	}

	/// <summary>
	/// Gets the height for the row in table view.
	/// </summary>
	/// <param name="tableView">Table view.</param>
	/// <param name="row">Row.</param>
	public float GetHeightForRowInTableView(TableView tableView, int row){
		// Row height scales with screen width; on a 1080-pixel-wide screen each row is 108 pixels.
		return Screen.width/10f;
	}
	
	/// <summary>
	/// Gets the cell for row in table view.
	/// </summary>
	/// <returns>The cell for row in table view.</returns>
	/// <param name="tableView">Table view.</param>
	/// <param name="row">Row.</param>
	public TableViewCell GetCellForRowInTableView(TableView tableView, int row){
		// A recycled cell is reused when available; a new one is made only when the pool is empty.
		// Reset(row) rebinds it either way.
		CellOldTop100 cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellOldTop100;
		if (cell == null){
			cell = Instantiate(m_cellPrefab) as CellOldTop100;
		}
		cell.Reset(row);
		
		return cell;
	}

	/// <summary>
	/// Tables the view cell visibility changed.
	/// </summary>
	/// <param name="row">Row.</param>
	/// <param name="isVisible">If set to <c>true</c> is visible.</param>
	public void TableViewCellVisibilityChanged(int row, bool isVisible){
		Debug.Log(string.Format("Row {0} visibility changed to {1}", row, isVisible));
	}
}
