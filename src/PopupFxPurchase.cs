/*
 * Plays a purchase effect for the shop item given by the parameter index, showing its icon and a
 * localized message with the item name. A coroutine closes the popup after 1.8 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

public class PopupFxPurchase : MonoBehaviour, IPopup 
{
	// ui
	public Animator _aniFx;
	public Image _imgFrame;
	public Text _tDesc;
	
	void Awake()
	{
	}
	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		int paramIndex = param.GetParamIndex();
		
		_imgFrame.sprite = BTGameController.Instance.m_spriteProvider._iconShop[paramIndex];
		_tDesc.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiShopPurchaseDesc"), BTDataManager.Instance.GetLocalizedString(string.Format("shop{0}", paramIndex)));
		
		_aniFx.SetTrigger("purchase");
		
		// Unity stops this coroutine if the object is deactivated first, in which case the close
		// never runs.
		StartCoroutine(DelayClosePopup());
	}
	private IEnumerator DelayClosePopup()
	{
		yield return new WaitForSeconds(1.8f);
		// Closing through ClosePopupIfAlive tolerates the popup having been closed already.
		PopupManager.Instance.ClosePopupIfAlive(POPUP.FX_PURCHASE);
	}
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion
}
