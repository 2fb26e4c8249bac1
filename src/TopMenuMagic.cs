using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Top bar of the spell list: the three deck slots. Slots up to unlockMagicIndex are open; a locked
/// slot offers the unlock, an empty open slot the choice of a spell, a filled slot to release its
/// spell.
/// </summary>
public class TopMenuMagic : MonoBehaviour
{
	public Image[] _imgSlots;
	public GameObject[] _goLocks;
	public Button[] _btnSlots;

	public void Reset(int unlockMagicIndex, Dictionary<int, int> decks)
	{
		for (int i = 0; i < _btnSlots.Length; ++i)
		{
			_btnSlots[i].onClick.RemoveAllListeners();

			bool isLocked = i > unlockMagicIndex;
			_goLocks[i].SetActive(isLocked);

			if (decks.ContainsKey(i))
			{
				int magicIndex = decks[i];
				_imgSlots[i].gameObject.SetActive(true);
				_imgSlots[i].sprite = BTGameController.Instance.m_spriteProvider._iconMagic[magicIndex];
				_btnSlots[i].onClick.AddListener(() =>
				{
					PopupManager.Instance.Show(POPUP.MAGIC_RELEASE, 0, magicIndex);
				});
			}
			else
			{
				_imgSlots[i].gameObject.SetActive(false);
				int slotNum = i;
				_btnSlots[i].onClick.AddListener(() =>
				{
					if (isLocked)
						PopupManager.Instance.Show(POPUP.MAGIC_UNLOCK, 0, 0);
					else
						PopupManager.Instance.Show(POPUP.MAGIC_SELECT, 0, slotNum);
				});
			}
		}
	}
}
