using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Lists up to _imgs.Length owned relics to pick one; it serves two popups. RELIC_SLOT_CHANGE
/// ("Relic Slot Change", index a Defs.GEAR_INDEX): the inventory relics of that gear, and a pick
/// equips it in the slot. RELIC_REV_CHANGE ("Relic Change", index a material's relic index, with an
/// action): its owned copies, and a pick makes it the evolution's material, then runs the action,
/// as PopupMinionRevChange does for minions.
/// </summary>
public class PopupRelicChange : MonoBehaviour, IPopup
{
	public Image[] _imgs;
	FrameRelic[] _frames;

	public void GoActive()
	{
		BTRelicController relicC = BTGameController.Instance.m_relicC;
		Reset(relicC.GetIdsForGear(GetComponent<PanelParam>().GetParamIndex()), id =>
		{
			PopupManager.Instance.CloseLastPopup();
			relicC.EquipGear(id);
		});
	}

	public void GoActive(UnityAction action)
	{
		BTRelicController relicC = BTGameController.Instance.m_relicC;
		int index = GetComponent<PanelParam>().GetParamIndex();
		Reset(relicC.GetIdsFromIndex(index), id =>
		{
			relicC.ChangeRevMaterial(index, id);
			relicC.CalcRevMedals();
			PopupManager.Instance.CloseLastPopup();
			action();
		});
	}

	/// <summary>
	/// The frames are made at the first call, one in each image; frames past the ids are hidden.
	/// </summary>
	void Reset(List<uint> ids, UnityAction<uint> onPick)
	{
		if (_frames == null)
		{
			_frames = new FrameRelic[_imgs.Length];
			for (int i = 0; i < _imgs.Length; ++i)
			{
				GameObject obj = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
				obj.transform.SetParent(_imgs[i].transform);
				_frames[i] = obj.GetComponent<FrameRelic>();
			}
		}

		for (int i = 0; i < _frames.Length; ++i)
		{
			if (i < ids.Count)
			{
				uint id = ids[i];
				BTItem item = BTGameController.Instance.m_relicC.GetData(id);
				_frames[i].Reset(item._index, item._reinforce.GetValue(), true, () => onPick(id));
			}
			else
			{
				_frames[i].Hide();
			}
		}
	}
}
