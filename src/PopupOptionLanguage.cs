using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;
using Tacticsoft;

//---------------------------------------------------------------------------
/// <summary>
/// 언어선택
/// </summary>
public class PopupOptionLanguage : MonoBehaviour, IPopup, ITableViewDataSource {
	public Text _tTitle;
	
	/// <summary>
	/// Table Cell Prefab.
	/// </summary>
	public TableViewCell m_cellPrefab;
	
	/// <summary>
	/// Table View.
	/// </summary>
	public TableView m_tableView;
	bool isLoaded = false;
	List<LANGUAGE> _langList;

	void Awake(){
	}

	/// <summary>
	/// The title is set on every open so it follows the current language.
	/// </summary>
	public void GoActive(){
		_tTitle.text = BTDataManager.Instance.GetLocalizedString("uiLanguage");

		if(!isLoaded){
			List<LANGUAGE> langList = new List<LANGUAGE>();
			// Walks the enum from ENGLISH while its integer value is below 4; this assumes the
			// languages are numbered in order.
			for (LANGUAGE i = LANGUAGE.ENGLISH; (int)i < 4; ++i){
				langList.Add(i);
			}
		
			isLoaded = true;
		}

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
		// This fixed row count must match the number of languages the cells can show.
		return 4;
	}
	
	/// <summary>
	/// Gets the height for the row in table view.
	/// </summary>
	/// <param name="tableView">Table view.</param>
	/// <param name="row">Row.</param>
	public float GetHeightForRowInTableView(TableView tableView, int row){
        // On a 1080-pixel-wide screen each row is about 118.7 pixels.
        return Screen.width/9.1f;
	}
	
	/// <summary>
	/// Gets the cell for row in table view.
	/// </summary>
	/// <returns>The cell for row in table view.</returns>
	/// <param name="tableView">Table view.</param>
	/// <param name="row">Row.</param>
	public TableViewCell GetCellForRowInTableView(TableView tableView, int row){
		CellLanguage cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellLanguage;
		if (cell == null){
			cell = Instantiate(m_cellPrefab) as CellLanguage;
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
	}
	
}
