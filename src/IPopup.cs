using UnityEngine.Events;

/// <summary>
/// What PopupManager calls on a popup each time it is shown; the action is the caller's, when one
/// was passed.
/// </summary>
public interface IPopup
{
	void GoActive();

	void GoActive(UnityAction action);
}
