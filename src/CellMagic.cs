using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// One row of the spell table. BTMagicController wires _btnOpen and _btnUpgrade; the icon button
/// opens the spell's level list.
/// </summary>
public class CellMagic : TableViewCell
{
	public Image _imgMagic;
	public Text _tName;
	public Text _tLevel;
	public Text _tOpenCost;
	public Text _tUpgradeCost;
	public Button _btnOpen;
	public Button _btnUpgrade;
	public Button _btnInfo;
	public Animator m_fxUpgrade;

	BTMagicData _data;

	public void Reset(BTMagicData data)
	{
		_data = data;

		int magicIndex = data._index;
		_btnInfo.onClick.RemoveAllListeners();
		_btnInfo.onClick.AddListener(() =>
		{
			PopupManager.Instance.Show(POPUP.MAGIC_LEVEL_LIST, 0, magicIndex);
		});

		ResetDisplay();
	}

	public void NotifyBecameVisible()
	{
		ResetDisplay();
	}

	/// <summary>
	/// Redraws from the spell's current state, so it also follows a level-up or a change of honor.
	/// </summary>
	public void ResetDisplay()
	{
		BT_DB.MagicParam bDB = BTDataManager.Instance.GetMagicInfo(_data._index);

		if (_data._isOpened)
			_imgMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[_data._index];
		else
			_imgMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagicDisable[_data._index];

		_tName.text = BTDataManager.Instance.GetLocalizedString(string.Format("magic{0}", _data._index));
		_tLevel.text = string.Format("Lv.{0}", _data.GetDisplayLevel());

		_btnOpen.gameObject.SetActive(!_data._isOpened);
		_btnUpgrade.gameObject.SetActive(_data._isOpened);
		_tOpenCost.text = string.Format("{0}", bDB.OpenCost);

		// Same cost and level cap as BTMagicController.ClickLeveUp.
		if (_data._level + 1 >= Defs.MAX_MAGIC_LEVEL)
		{
			_tUpgradeCost.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel");
			_btnUpgrade.interactable = false;
		}
		else
		{
			int cost = bDB.CostStart + (bDB.CostUnit * _data._level);
			_tUpgradeCost.text = string.Format("{0}", cost);
			_btnUpgrade.interactable = BTLocalUser.Instance.IsFullToken(TOKEN.HONOR, cost);
		}
	}

	public void FxUpgrade()
	{
		m_fxUpgrade.gameObject.SetActive(true);
		m_fxUpgrade.SetTrigger("upgrade");

		ResetDisplay();
	}
}
