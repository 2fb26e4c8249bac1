using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//---------------------------------------------------------------------------
/// <summary>
/// 언어변경 확인. The index is the chosen LANGUAGE. The text table is loaded once at the start, so
/// confirming saves the choice and the player and quits; the next start shows the new language.
/// </summary>
public class PopupConfirmLanguage : MonoBehaviour, IPopup {
	public Text _tDesc;
	public Button _btnConfirm;

	public void GoActive(){
		int lang = GetComponent<PanelParam>().GetParamIndex();
		_tDesc.text = string.Format("{0}\n{1}", CellLanguage.LANGUAGE_NAMES[lang], BTDataManager.Instance.GetLocalizedString("uiPopup66"));

		_btnConfirm.onClick.RemoveAllListeners();
		_btnConfirm.onClick.AddListener(() => {
			PlayerPrefs.SetInt("lang", lang);
			BTLocalUser.Instance.SaveMB();
			Application.Quit();
		});
	}
	public void GoActive(UnityAction action){}
}
