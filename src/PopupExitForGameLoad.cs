/*
 * Quits the application three seconds after GoActive through a timer. It also quits when Escape is
 * held once DELAY_KEY_PRESS seconds have elapsed since activation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


using BT;

public class PopupExitForGameLoad : MonoBehaviour, IPopup 
{
	private const float DELAY_KEY_PRESS = 0.5f;
	private float elapsedTimeKey;
	public PopupExitForGameLoad()
	{
	}
	public void GoActive()
	{
		// Resetting the counter makes the Escape delay count from each activation.
		elapsedTimeKey = 0.0f;
		// The timer names the Exit method by string, so the two must stay in step.
		BTGameController.Instance.Start_Timer(gameObject, "Exit", 3.0f, false, null);
	}
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion	
	void Update()
	{
		elapsedTimeKey += Time.deltaTime;
		if( Input.GetKey(KeyCode.Escape) && elapsedTimeKey >= DELAY_KEY_PRESS)
		{
			elapsedTimeKey = 0;
			Application.Quit();
			return;
		}		
	}
	void Exit()
	{
		Application.Quit();
	}
}
