/*
 * Toggles a button's interactivity and greys its one or two labels when off, restoring their set
 * colours when on.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableButton : MonoBehaviour {
	public Button _btn;
	public Text _T1, _T2;
	public Color _originColor1 = Color.white, _originColor2 = Color.white;

	// Use this for initialization
	void Start () 
	{
	
	}

	public void Interactable( bool isOn ){
		_btn.interactable = isOn;
		if (isOn) {
			_T1.color = _originColor1;
			// The second label is optional.
			if (_T2) {
				_T2.color = _originColor2;
			}
		} else {
			_T1.color = Color.gray;
			if (_T2) {
				_T2.color = Color.gray;
			}
		}
	}
}
