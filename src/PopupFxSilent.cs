/*
 * Plays the silent effect and schedules DelayClosePopup after a delay taken from the parameter
 * index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class PopupFxSilent : MonoBehaviour, IPopup 
{
	// ui
	public Animator _aniFx;

	void Awake()
	{
	}
	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		int paramIndex = param.GetParamIndex();
		// The index counts tenths of a second, so 15 gives a 1.5 second delay.
		float delaySec = paramIndex * 0.1f;

		_aniFx.SetTrigger("silent");
		
		BTGameController.Instance.m_magicC.Stop_Timer(gameObject, "DelayClosePopup");
		BTGameController.Instance.m_magicC.Start_Timer(gameObject, "DelayClosePopup", delaySec, false, null);
	}
	public void DelayClosePopup()
	{
	}	
	
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion
}
