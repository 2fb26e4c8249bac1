using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Head of the league ranking tab: the player's league, its rating range and its rewards.
/// </summary>
public class TopMenuPvpRanking : MonoBehaviour
{
	public Text _tGround;
	public Text _tRating;
	public Text _tRewardDia;
	public Text _tRewardHonor;

	public void Reset(int ground, int minRating, int maxRating, int rewardDia, int rewardHonor)
	{
		_tGround.text = BTDataManager.Instance.GetLocalizedString(string.Format("uiGround{0}", ground));
		_tRating.text = string.Format("{0} ~ {1}", minRating, maxRating);
		_tRewardDia.text = string.Format("{0}", rewardDia);
		_tRewardHonor.text = string.Format("{0}", rewardHonor);
	}
}
