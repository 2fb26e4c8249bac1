using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// One language of the option list, in its own script; the chosen one is marked. Picking a language
/// saves it as PlayerPrefs "lang", which BTDataManager reads when the game starts.
/// </summary>
public class CellLanguage : TableViewCell
{
	// Indexed by LANGUAGE: ENGLISH, KOREA, JAPAN, CHINA_TRAD.
	static readonly string[] LANGUAGE_NAMES = { "English", "한국어", "日本語", "繁體中文" };

	public Text _tName;
	public GameObject _goCheck;
	public Button _btn;

	public void Reset(int row)
	{
		_tName.text = LANGUAGE_NAMES[row];
		_goCheck.SetActive(PlayerPrefs.GetInt("lang", (int)LANGUAGE.NONE) == row);

		_btn.onClick.RemoveAllListeners();
		_btn.onClick.AddListener(() =>
		{
			PlayerPrefs.SetInt("lang", row);
			PlayerPrefs.Save();
			PopupManager.Instance.CloseLastPopup();
		});
	}
}
