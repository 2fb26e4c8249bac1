using UnityEngine.UI;

/// <summary>
/// One player of the current top 100, drawn like a ranking row, with the reward of that place.
/// </summary>
public class CellPvpTop100 : CellPvpRanking
{
	public Text _tReward;

	public void Reset(PvpRanking ranking, int row, int reward)
	{
		Reset(ranking, row);
		_tReward.text = string.Format("{0}", reward);
	}
}
