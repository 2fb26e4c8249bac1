/*
 * Drives one relic gear slot as equipped, locked or open. Init must run before Equip, Lock or
 * Open, because it creates the relic frame they all use. Equip shows the relic and its effect
 * text; Lock and Open hide the frame and point the slot's button at a buy or change popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipGearUI : MonoBehaviour {
	public Image _img;
	public Image _lock;
	public Text _tDesc;
	public Image _imgBadge;

	FrameRelic _frameRelic;
	Button _btn;
	uint _relicId;
	Defs.GEAR_INDEX _gearIndex = Defs.GEAR_INDEX.NONE;

	void Awake()
	{
		_btn = GetComponent<Button>();
	}

	public void Init(Defs.GEAR_INDEX equipGearIndex)
	{
		_gearIndex = equipGearIndex;
		_imgBadge.gameObject.SetActive(false);

		Object prefab = Resources.Load("UI/Common/Frame Relic");
		GameObject resultObj = Instantiate(prefab) as GameObject;
		resultObj.transform.SetParent(_img.transform);
		resultObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		Image img = resultObj.GetComponent<Image>();
		// Stretches the frame to fill the parent image exactly, using full anchors and zero
		// offsets.
		img.rectTransform.anchorMin = new Vector2(0.0f, 0.0f);
		img.rectTransform.anchorMax = new Vector2(1.0f, 1.0f);
		img.rectTransform.offsetMin = new Vector2(0.0f, 0.0f);
		img.rectTransform.offsetMax = new Vector2(0.0f, 0.0f);

		_frameRelic = resultObj.GetComponent<FrameRelic>();
	}

	public void Equip(uint relicId)
	{
		_relicId = relicId;
		// Reset Frame
		BTItem equipRelicInfo = BTGameController.Instance.m_relicC.GetData(_relicId);
		int index = equipRelicInfo._index;
		int lv = equipRelicInfo._reinforce.GetValue();

		// The frame handles its own clicks, opening the relic detail popup for this id and index.
		_frameRelic.Reset(index, lv, true, () =>
		{
			PopupManager.Instance.Show(POPUP.RELIC_DETAIL, _relicId, index);
		});

		// Enable Equip
		_lock.gameObject.SetActive(false);
		_tDesc.gameObject.SetActive(true);

		BT_DB.RelicParam relicInfo = BTDataManager.Instance.GetRelicInfo(index);
		_imgBadge.gameObject.SetActive(false);
		string name = BTDataManager.Instance.GetLocalizedString("re" + relicInfo.Effect.ToString());
		int effectValue = relicInfo.EffectV;
		int upValue = relicInfo.EffectUp;
		// The effect grows linearly with reinforce level; for example, EffectV 10, EffectUp 2 and
		// level 3 give 16.
		effectValue += upValue * lv;
		string desc = string.Format("<color=#FFFFFFFF>{0}:</color> {1}%", name, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)relicInfo.Effect, effectValue));
		_tDesc.text = desc;

		// Clears listeners left by an earlier Lock or Open, so an equipped slot's button does
		// nothing by itself.
		_btn.onClick.RemoveAllListeners();
	}

	public void Lock()
	{
		_frameRelic.Hide();

		// Set Lock
		_lock.gameObject.SetActive(true);
		_tDesc.gameObject.SetActive(false);

		_btn.onClick.RemoveAllListeners();
		_btn.onClick.AddListener(()=>
		{
			PopupManager.Instance.Show(POPUP.RELIC_SLOT_BUY, 0, _gearIndex);
		});

		// The badge shows when the relic controller reports an equip available for this gear
		// index.
		if(BTGameController.Instance.m_relicC.HasGearEquipAvailable(_gearIndex))
		{
			_imgBadge.gameObject.SetActive(true);
		}
		else
		{
			_imgBadge.gameObject.SetActive (false);
		}
	}

	public void Open()
	{
		_frameRelic.Hide();

		_lock.gameObject.SetActive(false);
		_tDesc.gameObject.SetActive(false);

		_btn.onClick.RemoveAllListeners();
		_btn.onClick.AddListener(() => {
			PopupManager.Instance.Show(POPUP.RELIC_SLOT_CHANGE, 0, _gearIndex);
		});

		if(BTGameController.Instance.m_relicC.HasGearEquipAvailable(_gearIndex))
		{
			_imgBadge.gameObject.SetActive(true);
		}
		else
		{
			_imgBadge.gameObject.SetActive (false);
		}
	}
}
