using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// One past fight: the opponent, whether the player attacked or defended, the result and how long
/// ago it was.
/// </summary>
public class CellPvpRecord : TableViewCell
{
	public Text _tName;
	public Text _tRating;
	public Text _tAttack;
	public Text _tResult;
	public Text _tTime;

	public void Reset(PvpRecord record)
	{
		_tName.text = record._enemyName;
		_tRating.text = string.Format("{0}", record._enemyRating);
		_tAttack.text = BTDataManager.Instance.GetLocalizedString(record._isAttack ? "uiAttack" : "uiDefence");
		if (record._isVictory)
		{
			_tResult.text = BTDataManager.Instance.GetLocalizedString("uiVictory");
			_tResult.color = Color.green;
		}
		else
		{
			_tResult.text = BTDataManager.Instance.GetLocalizedString("uiDefeat");
			_tResult.color = Color.red;
		}
		_tTime.text = BTFormatter.GetFormatedTimeHMS(record._diffTime);
	}
}
