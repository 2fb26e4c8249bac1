/*
 * Meets the popup interface, but both activation methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.Events;

//---------------------------------------------------------------------------
/// <summary>
/// 광고 안보고 보상.
/// </summary>
public class PopupNoAds : MonoBehaviour, IPopup {
	public void GoActive(){}
	public void GoActive(UnityAction action){}
}
