/*
 * Implements the popup interface with two GoActive methods that do nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class PopupDefeat : MonoBehaviour, IPopup
{
    public int _popupIndex;

    public void GoActive()
    {
    }

    public void GoActive(UnityAction action)
    {
    }
}
