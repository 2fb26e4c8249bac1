using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Result of a won league fight (WIN_PVP): the rating gained, passed as the param, and the honor
/// earned, passed as the index.
/// </summary>
public class PopupWinPvp : MonoBehaviour, IPopup
{
	public Text _tRating;
	public Text _tHonor;

	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		_tRating.text = string.Format("+{0}", param.GetParam());
		_tHonor.text = string.Format("{0}", param.GetParamIndex());
	}

	public void GoActive(UnityAction action)
	{
	}
}
