/*
 * Shows a magic's name, level and parameter-filled description, and wires a button that releases
 * that magic's slot for diamonds. The magic index comes from the PanelParam on the same object.
 * The icon frame is created from a Resources prefab only on the first GoActive. The description
 * template is picked by magic index and filled with up to three integer parameters for the current
 * level, which are scaled or combined depending on the index. The GoActive overload that takes an
 * action does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMagicRelease : MonoBehaviour ,IPopup {

	FrameMagic _iconMagic;

	public Text _tMagicName;
	public Text _tMagicDesc;
	public CenterTokenNumber _tokenReleaseMagic;

	public Button _btnReleaseMagic;
	public Transform _panelIcon;
	bool _isStarted;

	void Awake()
	{
		_isStarted = false;
	}


	public void GoActive()
	{
		// The flag makes later opens reuse the same frame instead of adding another one under
		// _panelIcon.
		if (!_isStarted)
		{
			GameObject frameObj = GameObject.Instantiate(Resources.Load ("UI/Common/FrameMagic")) as GameObject;
			frameObj.transform.SetParent(_panelIcon);
			Image img = frameObj.GetComponent<Image>();
			// Zero offsets with anchors at 0.1 and 0.9 make the frame fill the middle 80% of
			// _panelIcon on each axis.
			img.rectTransform.offsetMin = new Vector2(0, 0);
			img.rectTransform.offsetMax = new Vector2(0, 0);
			img.rectTransform.anchorMin = new Vector2(0.1f, 0.1f);
			img.rectTransform.anchorMax = new Vector2(0.9f, 0.9f);
			_iconMagic = frameObj.GetComponent<FrameMagic>();
			_isStarted = true;
		}

		PanelParam param = GetComponent<PanelParam>();
		int magicIndex = param.GetParamIndex();
		this._tokenReleaseMagic.Reset(TOKEN.DIAMOND, Defs.COST_RELEASE_MAGIC);
		_iconMagic.Reset(magicIndex, true, null);
		// The shown level is the stored level plus one, so a stored 0 reads as Lv.1.
		_tMagicName.text = string.Format("{0}  <color=#FF8E16FF>Lv.{1}</color>"
		                                 , BTDataManager.Instance.GetLocalizedString("magic"+magicIndex)
		                                 ,BTGameController.Instance.m_magicC.GetMagicLevel(magicIndex)+1);
		_tMagicDesc.text = BTDataManager.Instance.GetLocalizedString("magic desc"+magicIndex);

		// The branches below switch on magicData._index, and GetParamFromLev uses
		// magicData._level, not the header's level lookup.
		BTMagicData magicData = BTGameController.Instance.m_magicC.GetMagicData(magicIndex);
		int lev = magicData._level;
		int param0;
		int param1;
		int param2;
		BTDataManager.Instance.GetParamFromLev(magicData._index, lev,out param0, out param1, out param2);
		string magicDesc = BTDataManager.Instance.GetLocalizedString(string.Format("magicDesc{0}", magicData._index));
		if (magicData._index == 0)
		{
			string monsterName = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", param0));
			_tMagicDesc.text = string.Format(magicDesc, param1, monsterName);
		}
		else if (magicData._index == 1)
		{

			// param0 and param1 are combined into a BTDouble that is shown through GetStringNum,
			// and param2 fills the first placeholder.
			BTDouble dmg =new BTDouble(param0, param1);
			_tMagicDesc.text = string.Format(magicDesc, param2, dmg.GetStringNum());
		}
		else if (magicData._index == 2)
		{
			BTDouble heal =new BTDouble(param0, param1);
			_tMagicDesc.text = string.Format(magicDesc, heal.GetStringNum());
		}
		else if (magicData._index == 3)
		{
			// The value is stored in tenths: a param0 of 25 shows as 2.5. The same scaling is used
			// for indices 4, 6, 7 and 9.
			_tMagicDesc.text = string.Format(magicDesc, (param0*0.1f));
		}
		else if (magicData._index == 7)
		{
			_tMagicDesc.text = string.Format(magicDesc, param0*0.1f, param1, param2);
		}
		else if (magicData._index == 5)
		{
			BTDouble dmg =new BTDouble(param0, param1);
			// param2 is also in tenths, so 15 becomes 1.5.
			float slowSec = param2 * 0.1f;
			_tMagicDesc.text = string.Format(magicDesc, dmg.GetStringNum(), slowSec);
		}
		else if (magicData._index == 4
		         || magicData._index ==6)
		{
			_tMagicDesc.text = string.Format(magicDesc, (param0*0.1f));
		}
		else if (magicData._index ==9)
		{
			_tMagicDesc.text = string.Format(magicDesc, param0*0.1f);
		}
		
		else
		{
			// Any index not handled above gets the three raw parameters unchanged.
			_tMagicDesc.text = string.Format(magicDesc, param0,param1,param2);
		}
		
		
		
		// Clearing the listeners first leaves a single handler even though GoActive runs on every
		// open, and the closure captures this open's magicIndex.
		this._btnReleaseMagic.onClick.RemoveAllListeners();
		this._btnReleaseMagic.onClick.AddListener(delegate {

			// This handler only checks that the user holds the cost; it does not deduct any
			// diamonds itself.
			if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, Defs.COST_RELEASE_MAGIC))
			{
				BTGameController.Instance.m_magicC.ReleaseMagicSlot(magicIndex);
				PopupManager.Instance.CloseLastPopup();
			}
			else
			{
				PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.NOT_ENOUGH_DIA);
			}
		});


	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{

	}

}
