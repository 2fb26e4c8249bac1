/*
 * Shows one magic's icon and name together with a table of its levels. The table rows are filled
 * by CellMagicLevel cells through the table view data source methods. A description for the
 * current level is also built from three values looked up for that level. How those values are
 * formatted depends on which magic is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using BT;

public class PopupMagicLevelList : MonoBehaviour, IPopup, Tacticsoft.ITableViewDataSource
{
	public Image _imgMagic;
	public Text _tMaigicName;
	public Text _tLevDesc;
	public Tacticsoft.TableViewCell m_cellPrefab;
	public Tacticsoft.TableView m_tableView;
	public Image m_magicIcon;
	public Text m_magicName;

	private int _magicIndex;
	void Awake()
	{
	}

	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		// The parameter index selects the magic; the table callbacks read this field when building
		// rows.
		_magicIndex = param.GetParamIndex();

		m_magicIcon.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[_magicIndex];
		m_magicName.text = BTDataManager.Instance.GetLocalizedString(string.Format("magic{0}", _magicIndex));

		// The data source must be assigned before ReloadData so the table queries this object for
		// rows.
		m_tableView.dataSource = this;
		m_tableView.ReloadData();

		// datail
		_imgMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[_magicIndex];
		_tMaigicName.text = BTDataManager.Instance.GetLocalizedString(string.Format("magic{0}", _magicIndex));
		List<BTMagicData> listMagicData = BTGameController.Instance.m_magicC.GetAllMagicDatas();
		// The list is indexed by magic number, so it must hold an entry for every index shown.
		BTMagicData btMagicData = listMagicData[_magicIndex];

		int currLevel = btMagicData._level;
		int appliedVal0, appliedVal1, appliedVal2;
		// The three values for the current level come back through out parameters; their meaning
		// depends on the magic.
		BTDataManager.Instance.GetParamFromLev(_magicIndex, currLevel, out appliedVal0, out appliedVal1, out appliedVal2);
		
		string sMagicDesc = BTDataManager.Instance.GetLocalizedString(string.Format("magicDesc{0}", _magicIndex));
		if(_magicIndex == 0)		// summon threashhold
		{
			string strMonsterName = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", appliedVal0));
			// For magic 0 value 0 is a minion number turned into a localized name, and value 1 is
			// the first format argument.
			_tLevDesc.text = string.Format(sMagicDesc, appliedVal1, strMonsterName);
		}else if(_magicIndex == 1)	// retire threshhold
		{
			// Values 0 and 1 form the arrow damage and value 2 the first format argument.
			BTDouble arrowDamage = new BTDouble(appliedVal0, appliedVal1);
			_tLevDesc.text = string.Format(sMagicDesc, appliedVal2, arrowDamage.GetStringNum());
		}else if(_magicIndex == 2)	// instant gold
		{
			BTDouble healAmount = new BTDouble(appliedVal0, appliedVal1);
			_tLevDesc.text = string.Format(sMagicDesc, healAmount.GetStringNum());
		}else if(_magicIndex == 3)	// boss code
		{
			// Values stored in tenths are scaled for display, so 25 becomes 2.5.
			_tLevDesc.text = string.Format(sMagicDesc, appliedVal0 *0.1f);
		}else if(_magicIndex == 7)	//  max level code
		{
			_tLevDesc.text = string.Format(sMagicDesc, appliedVal0 *0.1f, appliedVal1, appliedVal2);
		}else if(_magicIndex == 5)	// damage code
		{
			// Values 0 and 1 form damage; value 2 is the slow time in tenths of a second.
			BTDouble dmg = new BTDouble(appliedVal0, appliedVal1);
			// A value of 30 gives a slow time of 3 seconds.
			float slowSec = appliedVal2*0.1f;
			_tLevDesc.text = string.Format(sMagicDesc, dmg.GetStringNum(), slowSec);
		}else if(_magicIndex == 4 || _magicIndex == 6)	// attack speed code
		{
			_tLevDesc.text = string.Format(sMagicDesc, appliedVal0 *0.1f);
		}else if(_magicIndex == 9)
		{
			_tLevDesc.text = string.Format(sMagicDesc, appliedVal0 *0.1f);		
		}else{
			// Magics not matched above get all three raw values as format arguments.
			_tLevDesc.text = string.Format(sMagicDesc, appliedVal0, appliedVal1, appliedVal2);				
		}
	}
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}

	public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
	{
		// Every magic shows the same number of rows, one per level up to the maximum.
		return Defs.MAX_MAGIC_LEVEL;
	}

	public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
	{
		// Row height scales with screen width, so a 710 pixel wide screen gives rows of 100.
		return Screen.width / 7.1f;
	}
	public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
	{
		// Cells are reused when the table has one spare, and a new one is instantiated from the
		// prefab only otherwise.
		CellMagicLevel cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellMagicLevel;
		if (cell == null)
		{
			cell = Instantiate(m_cellPrefab) as CellMagicLevel;
		}
		// Each cell is reset with the magic number and row so a reused cell shows the right level.
		cell.Reset(_magicIndex, row);
		return cell;
	}
	public void TableViewCellVisibilityChanged(int row, bool isVisible)
	{
		// Only logs the change; visibility does not affect the cells.
		Debug.Log(string.Format("Row {0} visibility changed to {1}", row, isVisible));
	}	
}
