using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// One player of a league ranking: place, nation flag, name and rating. Rows come sorted by
/// rating, so the place is the row plus one.
/// </summary>
public class CellPvpRanking : TableViewCell
{
	public Text _tRank;
	public Image _imgFlag;
	public Text _tName;
	public Text _tRating;

	public void Reset(PvpRanking ranking, int row)
	{
		_tRank.text = string.Format("{0}", row + 1);
		_imgFlag.sprite = BTGameController.Instance.m_pvpC.GetFlagSprite(ranking._nation);
		_tName.text = ranking._name;
		_tRating.text = string.Format("{0}", ranking._rating);
	}
}
