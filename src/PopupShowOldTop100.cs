/*
 * Shows a past league's top-100 ranking in a table. GoActive clears the controller's shared
 * old-ranking list and requests that league's data; ResponseOldTop100 sorts the list and redraws,
 * with row counts and cells read from it.
 */
using UnityEngine;
using System.Collections.Generic;

using Tacticsoft;

using UnityEngine.UI;

public class PopupShowOldTop100 : MonoBehaviour, IPopup, ITableViewDataSource 
{
	public Text 			m_tTitle;
	public TableViewCell 	m_cellPrefab;
	public TableView		m_tableView;

	public List<PvpRanking> _pvpTop100;
	
	bool isLoaded = false;
	
	void Awake()
	{
	}
	
	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam> ();
		int idx = param.GetParamIndex();	
		
		// The panel index is shown plus one, so index 0 appears as 1 in the title.
		m_tTitle.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiLeagueResult"), idx+1);

		
		BTGameController.Instance.m_pvpC.ClearOldRankingTop100();

		m_tableView.dataSource = this;
		// Reloading after the clear shows an empty table until the response arrives.
		m_tableView.ReloadData();

		BTLambdaAPI.Instance.CallPvpGetOldTop100( idx );
	}


   
    public void GoActive( UnityEngine.Events.UnityAction action)
    {

    }
	

	public void ResponseOldTop100()
	{
		BTGameController.Instance.m_pvpC.SortOldTop100();
		m_tableView.ReloadData();
	}

	public int GetNumberOfRowsForTableView(TableView tableView)
	{	    
		return BTGameController.Instance.m_pvpC._pvpOldTop100.Count;
	}
	
	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		// At screen width 950, rows 0–9 are 100 high and later rows about 79.
		if(row < 10)
			return Screen.width / 9.5f ;
		
		return Screen.width / 12.0f ;
	}
	
	
	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		// Reuses an off-screen cell when available, else instantiates the prefab.
		CellShowOldTop100 cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellShowOldTop100;
		if (cell == null) {
			cell = ((CellShowOldTop100)Instantiate(m_cellPrefab));
		}	     
		
		var pvpRanking = BTGameController.Instance.m_pvpC._pvpOldTop100[row];
		
		cell.Reset(pvpRanking, row);
		
		return cell;
	}

	public void TableViewCellVisibilityChanged(int row, bool isVisible)
	{	
		Debug.Log("Row "+row.ToString()+" visibility changed to "+isVisible);
	}  
}
