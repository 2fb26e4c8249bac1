/*
 * Fills the user-info popup on activation with five labelled lines read from the local user: name,
 * id, total rebirths, max stage and total medals.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//---------------------------------------------------------------------------
/// <summary>
/// 유저 정보
/// </summary>
public class PopupOptionInfo : MonoBehaviour, IPopup {
	
	public Text _tName;
	public Text _tId;
	public Text _tTotalRebirth;
	public Text _tMaxStage;
	public Text _tTotalMedals;

	public void GoActive(){
		// Each line pairs a localized label with its value wrapped in a white rich-text color tag.
		_tName.text = string.Format("{0}: <color=#ffffff>{1}</color>",
		                            BTDataManager.Instance.GetLocalizedString("uiName"),
		                            BTLocalUser.Instance.GetUserName());
		_tId.text = string.Format("{0}: <color=#ffffff>{1}</color>",
		                          BTDataManager.Instance.GetLocalizedString("uiId"),
		                          BTLocalUser.Instance.GetUserId());
		// The n0 format groups thousands and drops decimals, e.g. 12345 becomes "12,345" under a
		// culture that uses commas.
		_tTotalRebirth.text = string.Format("{0}: <color=#ffffff>{1:n0}</color>",
		                                    BTDataManager.Instance.GetLocalizedString("uiTotalRebirth"),
		                                    BTLocalUser.Instance.GetArchievement_totalRebirth());
		_tMaxStage.text = string.Format("{0}: <color=#ffffff>{1:n0}</color>",
		                                BTDataManager.Instance.GetLocalizedString("uiMaxStage"),
		                                BTLocalUser.Instance.GetScore_maxStage());
		_tTotalMedals.text = string.Format("{0}: <color=#ffffff>{1:n0}</color>",
		                                   BTDataManager.Instance.GetLocalizedString("uiTotalMedals"),
		                                   BTLocalUser.Instance.GetArchievement_totalMedal());
	}
	public void GoActive(UnityAction action){}
}
