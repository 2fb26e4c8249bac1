using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup that unlocks one more magic slot for 500 diamonds.
/// </summary>
public class PopupMagicUnlock : MonoBehaviour , IPopup {


	public CenterTokenNumber _tokenBuyMagicSlot;
	public Button _btnMagicSlot;


	
	void Awake()
	{
		

        // The displayed price is set once in Awake; it must match the 500 checked in the click
        // handler.
        _tokenBuyMagicSlot.Reset(TOKEN.DIAMOND, 500);

	}

	
	public void GoActive()
	{
		// Listeners are cleared so that reopening the popup does not register the unlock twice.
		this._btnMagicSlot.onClick.RemoveAllListeners();
		this._btnMagicSlot.onClick.AddListener(delegate {

			if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, 500))
			{
				BTGameController.Instance.m_magicC.UnlockMagicSlot();
				PopupManager.Instance.CloseLastPopup();
			}
			else
			{
				PopupManager.Instance.Show(POPUP.COMMON, 0, 0);
			}
		});
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{

	}

}
