/*
 * Lists the mail controller's mail in a TableView and keeps the no-mail label in step with that
 * list. When mail is already loaded, GoActive reloads the table at once. Otherwise it requests
 * mail from the Lambda API and registers this object to be told when the request finishes.
 * NotifyReq handles the replies: a take-mail reply refreshes only the visible cells, and a
 * get-mail reply toggles the empty label and reloads every row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

using Tacticsoft;
public class PopupMailBox : MonoBehaviour ,IPopup, ITableViewDataSource{
	public TableViewCell m_cellPrefab;
	public TableView m_tableView;

    public Text _tNoneMail;


	void Awake()
	{
	}

	
	public void GoActive()
	{
        bool isLoaded = BTGameController.Instance.m_mailC.IsLoadedMail();
		// The data source is set before any ReloadData, so the table reads its rows from this
		// popup.
		m_tableView.dataSource = this;
		
		if (isLoaded == true)
		{
            m_tableView.ReloadData();
            if (BTGameController.Instance.m_mailC._mails.Count == 0)
            {
                _tNoneMail.gameObject.SetActive(true);
            }
            else
            {
                _tNoneMail.gameObject.SetActive(false);
            }
		}
		else
		{
            BTLambdaAPI.Instance.CallStartGetMail();
            BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.GET_MAIL, gameObject);
		}
        // This registration happens on every open, whether or not mail was already loaded.
        BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.TAKE_MAIL, gameObject);
	}

    public void GoActive(UnityEngine.Events.UnityAction action)
    {

    }

    public void RefreshMsg()
    {
        BTLambdaAPI.Instance.CallStartGetMail();
        BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.GET_MAIL, gameObject);
    }



	public void NotifyReq(IDictionary dict)
    {
        // The request kind arrives as a number under "req" and is cast back to BT_REQUEST.
        BT_REQUEST req = (BT_REQUEST)(Convert.ToInt32(dict["req"]));
        if (req == BT_REQUEST.TAKE_MAIL)
        {
            // receive mail
			Range vr = m_tableView.visibleRowRange;

			// Only rows in the visible range are refreshed; a from of 4 with a count of 6 covers
			// rows 4 to 9. Rows that scroll in later are filled by Reset in
			// GetCellForRowInTableView.
			for (int i = vr.from; i < (vr.from + vr.count); ++i)
			{
				var visibleCell = m_tableView.GetCellAtRow(i);
				if (visibleCell != null)
				{
					CellMail mail = visibleCell as CellMail;
                    mail.ResetDisplay();
				}
			}
        }
        else if (req == BT_REQUEST.GET_MAIL)
        {
            if (BTGameController.Instance.m_mailC._mails.Count == 0)
            {
                _tNoneMail.gameObject.SetActive(true);
            }
            else
            {
                _tNoneMail.gameObject.SetActive(false);
            }
            m_tableView.ReloadData();
        }
    }

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
        return BTGameController.Instance.m_mailC._mails.Count;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		// Row height scales with screen width, so a width of 1080 pixels gives about 152.1.
		return Screen.width/7.1f;
		
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // A pooled cell is reused when one exists, and the prefab is instantiated otherwise;
        // either way Reset fills the cell for this row.
        CellMail cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellMail;
		if (cell == null) {
            cell = (CellMail)Instantiate(m_cellPrefab);
		}

        // mail
        BTMail mail = BTGameController.Instance.m_mailC._mails[row];

        cell.Reset(mail);

		return cell;
	}

	public void TableViewCellVisibilityChanged(int row, bool isVisible)
	{
		Debug.Log(string.Format("Row {0} visibility changed to {1}", row, isVisible));
	}
}
