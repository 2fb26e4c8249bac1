/*
 * Plays a magic effect for the magic whose number is the parameter index, showing its icon and
 * localized name. A timer closes the popup after 1.3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class PopupFxMagic : MonoBehaviour, IPopup 
{
	// ui
	public Animator _aniFx;
	public Image _imgMagic;
	public Text _tMagicName;
	void Awake()
	{
	}
	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		int paramIndex = param.GetParamIndex();
		
		// The index is used directly into the magic icon array, so it must lie within that array.
		_imgMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[paramIndex];
		_tMagicName.text = BTDataManager.Instance.GetLocalizedString(string.Format("magic{0}", paramIndex));
		
		_aniFx.SetTrigger("magic");
		
		BTGameController.Instance.m_magicC.Stop_Timer(gameObject, "DelayClosePopup");
		// Stop then start keeps only one pending close per popup.
		BTGameController.Instance.m_magicC.Start_Timer(gameObject, "DelayClosePopup", 1.3f, false, null);
	}
	public void DelayClosePopup()
	{
		PopupManager.Instance.ClosePopupIfAlive(POPUP.FX_MAGIC);
	}	
	
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion
}
