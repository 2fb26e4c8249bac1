using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// One language of the option list, in its own script; the chosen one is marked. Picking a language
/// asks CONFIRM_LANGUAGE to switch to it.
/// </summary>
public class CellLanguage : TableViewCell
{
	// Indexed by LANGUAGE: ENGLISH, KOREA, JAPAN, CHINA_TRAD.
	public static readonly string[] LANGUAGE_NAMES = { "English", "한국어", "日本語", "繁體中文" };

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
			PopupManager.Instance.Show(POPUP.CONFIRM_LANGUAGE, 0, row);
		});
	}
}
