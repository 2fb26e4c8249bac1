using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Minions or relics held against the size of their place (minion deck or inventory, relic
/// inventory): registers with BTLocalUser, which sends NotifyChangeSubToken when the place grows or
/// what it holds changes.
/// </summary>
public class IngameSubToken : MonoBehaviour {

	public SUB_TOKEN _subToken;

	Text _tNum;

	void Start () {
		_tNum = GetComponent<Text>();
		BTLocalUser.Instance.RegistDisplayLevel(_subToken, gameObject);
	}

	// Changes while it was hidden were not sent to it.
	void OnEnable () {
		if (_tNum != null) {
			BTLocalUser.Instance.RequestResetSubToken(_subToken, gameObject);
		}
	}

	public void NotifyChangeSubToken(int level) {
		BTItemController items = (_subToken == SUB_TOKEN.INVEN_RELIC) ? BTGameController.Instance.m_relicC : BTGameController.Instance.m_myDeckC;
		int count = (_subToken == SUB_TOKEN.DECK_MINION) ? items.GetCountOnDeck() : items.GetCountOnInven();
		_tNum.text = string.Format("{0}/{1}", count, BTLocalUser.Instance.GetSize(_subToken));
	}
}
