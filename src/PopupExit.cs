/*
 * Popup with no setup work; its Exit method quits the application through Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


using BT;

public class PopupExit : MonoBehaviour, IPopup 
{
	private const float DELAY_KEY_PRESS = 0.5f;

	public void GoActive()
	{			
	}
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion	
	public void Exit()
	{
		Application.Quit();
	}
}
