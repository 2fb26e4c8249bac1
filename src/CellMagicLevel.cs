using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// One row of the magic level list: a level and what the spell does at it; the spell's current
/// level is marked.
/// </summary>
public class CellMagicLevel : TableViewCell
{
	public Text _tLevel;
	public Text _tDesc;
	public GameObject _goCurrent;

	/// <summary>
	/// row is the stored level (0..9), shown one higher.
	/// </summary>
	public void Reset(int magicIndex, int row)
	{
		_tLevel.text = string.Format("Lv.{0}", row + 1);
		_goCurrent.SetActive(BTGameController.Instance.m_magicC.GetMagicLevel(magicIndex) == row);

		int val0, val1, val2;
		BTDataManager.Instance.GetParamFromLev(magicIndex, row, out val0, out val1, out val2);

		// The same format rules as PopupMagicLevelList uses for the current level.
		string sMagicDesc = BTDataManager.Instance.GetLocalizedString(string.Format("magicDesc{0}", magicIndex));
		if (magicIndex == 0)
		{
			string strMonsterName = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", val0));
			_tDesc.text = string.Format(sMagicDesc, val1, strMonsterName);
		}
		else if (magicIndex == 1)
		{
			BTDouble arrowDamage = new BTDouble(val0, val1);
			_tDesc.text = string.Format(sMagicDesc, val2, arrowDamage.GetStringNum());
		}
		else if (magicIndex == 2)
		{
			BTDouble healAmount = new BTDouble(val0, val1);
			_tDesc.text = string.Format(sMagicDesc, healAmount.GetStringNum());
		}
		else if (magicIndex == 5)
		{
			BTDouble dmg = new BTDouble(val0, val1);
			_tDesc.text = string.Format(sMagicDesc, dmg.GetStringNum(), val2 * 0.1f);
		}
		else if (magicIndex == 7)
		{
			_tDesc.text = string.Format(sMagicDesc, val0 * 0.1f, val1, val2);
		}
		else if (magicIndex == 3 || magicIndex == 4 || magicIndex == 6 || magicIndex == 9)
		{
			_tDesc.text = string.Format(sMagicDesc, val0 * 0.1f);
		}
		else
		{
			_tDesc.text = string.Format(sMagicDesc, val0, val1, val2);
		}
	}
}
