using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A HUD counter of one token (gold, diamonds ...): registers with BTLocalUser, which sends it
/// ChangedTokenNum whenever that token changes.
/// </summary>
public class IngameToken : MonoBehaviour {

	public TOKEN _token;

	Text _tNum;

	void Start () {
		_tNum = GetComponent<Text>();
		BTLocalUser.Instance.RegistDisplayToken(_token, gameObject);
	}

	public void ChangedTokenNum(BTDouble num) {
		_tNum.text = num.GetStringNum();
	}
}
