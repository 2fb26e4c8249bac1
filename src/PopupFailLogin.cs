/*
 * Holds only a description Text and a Button reference, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupFailLogin : MonoBehaviour 
{
	public Text _desc;
	public Button _btn;
}
