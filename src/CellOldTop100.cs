using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// One past season of the league history; a tap opens that season's top 100.
/// </summary>
public class CellOldTop100 : TableViewCell
{
	public Text _tSeason;
	public Button _btn;

	/// <summary>
	/// row is the zero-based season, shown one higher as PopupShowOldTop100 does.
	/// </summary>
	public void Reset(int row)
	{
		_tSeason.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiLeagueResult"), row + 1);

		_btn.onClick.RemoveAllListeners();
		_btn.onClick.AddListener(() =>
		{
			PopupManager.Instance.Show(POPUP.OLD_LEAGUE_TOP100_SHOW, 0, row);
		});
	}
}
