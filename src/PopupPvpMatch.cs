/*
 * Wires the fight and change buttons on each show, then either draws the current opponent or asks
 * BTPVPController for a match. Drawing reads the controller's last enemy and shows one minion icon
 * per enemy minion, hiding the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The matched opponent: name, flag, rating, the rating won or lost, and their deck. Opened before a
/// match exists it asks for one; BTPVPController refreshes it when the match arrives.
/// </summary>
public class PopupPvpMatch : MonoBehaviour, IPopup
{
	public Text _tName;
	public Image _imgFlag;
	public Text _tRating;
	public Text _tWinRating;
	public Text _tLoseRating;
	public Text _tReinforce;
	public Image[] _imgMinions;
	public Button _btnFight;
	public Button _btnChange;

	public void GoActive()
	{
		// Listeners are replaced on every show, so reopening the popup doesn't stack handlers.
		_btnFight.onClick.RemoveAllListeners();
		_btnFight.onClick.AddListener(() =>
		{
			BTGameController.Instance.m_pvpC.RequestPVPStart();
		});

		_btnChange.onClick.RemoveAllListeners();
		_btnChange.onClick.AddListener(() =>
		{
			BTGameController.Instance.m_pvpC.RequestPVPMatch(true);
		});

		if (BTGameController.Instance.m_pvpC.IsAlreadyMatched())
		{
			RefreshWithMatchedEnemy();
		}
		else
		{
			BTGameController.Instance.m_pvpC.RequestPVPMatch(false);
		}
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}

	public void RefreshWithMatchedEnemy()
	{
		BTPVPController pvpC = BTGameController.Instance.m_pvpC;

		_tName.text = pvpC.GetLastEnemyName();
		_imgFlag.sprite = pvpC.GetFlagSprite(pvpC._enemyNation);
		_tRating.text = string.Format("{0}", pvpC.GetLastEnemyRating());
		_tWinRating.text = string.Format("+{0}", pvpC._winRating);
		// Unlike the win rating, the lose rating gets no added sign.
		_tLoseRating.text = string.Format("{0}", pvpC._loseRating);
		_tReinforce.text = string.Format("+{0}", pvpC.GetCurrentEnemyAverageReinforce());

		List<PvpEnemyData> minions = pvpC._pvpMinions;
		// Extra images are hidden. For example, with 3 enemy minions and 5 images, images 0-2 show
		// icons and 3-4 are turned off.
		for (int i = 0; i < _imgMinions.Length; ++i)
		{
			if (i < minions.Count)
			{
				_imgMinions[i].gameObject.SetActive(true);
				_imgMinions[i].sprite = BTGameController.Instance.m_spriteProvider._iconMinions[minions[i]._index];
			}
			else
			{
				_imgMinions[i].gameObject.SetActive(false);
			}
		}
	}
}
