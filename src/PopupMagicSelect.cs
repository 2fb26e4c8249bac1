using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Popup that puts a spell on the deck slot of the PanelParam index (an empty open slot of the
/// spell list's top menu). Each frame shows one spell; an opened spell on no slot can be picked,
/// and the select button puts the picked one on the slot.
/// </summary>
public class PopupMagicSelect : MonoBehaviour, IPopup
{
	public FrameMagic[] _frames;
	public Text _tMagicName;
	public Button _btnSelect;

	int _selectedIndex;

	public void GoActive()
	{
		int slotNum = GetComponent<PanelParam>().GetParamIndex();
		BTMagicController magicC = BTGameController.Instance.m_magicC;

		_selectedIndex = -1;
		_tMagicName.text = "";
		for (int i = 0; i < _frames.Length; ++i)
		{
			int magicIndex = i;
			bool isFree = magicC.IsOpened(i) && !magicC.IsOnDeck(i);
			_frames[i].Reset(i, isFree, isFree ? (UnityAction)(() => Pick(magicIndex)) : null);
		}

		_btnSelect.onClick.RemoveAllListeners();
		_btnSelect.onClick.AddListener(() =>
		{
			if (_selectedIndex < 0)
			{
				PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.NOT_SELECT_ANY_MAGIC);
				return;
			}

			magicC.SelectMagicSlot(_selectedIndex, slotNum);
			PopupManager.Instance.CloseLastPopup();
		});
	}

	void Pick(int magicIndex)
	{
		_selectedIndex = magicIndex;
		_tMagicName.text = BTDataManager.Instance.GetLocalizedString(string.Format("magic{0}", magicIndex));
	}

	public void GoActive(UnityAction action)
	{
	}
}
