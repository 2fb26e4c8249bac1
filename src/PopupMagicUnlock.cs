/*
 * Opens a popup whose button unlocks a magic slot when the user holds enough diamonds for the slot
 * cost; otherwise it shows the not-enough-diamonds message.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMagicUnlock : MonoBehaviour , IPopup {


	public CenterTokenNumber _tokenBuyMagicSlot;
	public Button _btnMagicSlot;


	
	void Awake()
	{
		

        // The cost label is set only once, in Awake; reopening the popup does not refresh it.
        _tokenBuyMagicSlot.Reset(TOKEN.DIAMOND, Defs.COST_MAGIC_SLOT);

	}

	
	public void GoActive()
	{
		this._btnMagicSlot.onClick.RemoveAllListeners();
		this._btnMagicSlot.onClick.AddListener(delegate {

			if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, Defs.COST_MAGIC_SLOT))
			{
				BTGameController.Instance.m_magicC.UnlockMagicSlot();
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
