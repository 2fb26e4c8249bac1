/*
 * Mail button that opens the mail popup, and hides itself at start until the FIRST_STAGE50
 * tutorial is done.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameMail : MonoBehaviour {
	void Start()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(()=>
		                        {
			PopupManager.Instance.Show(POPUP.MAIL, 0, 0);
		});

		bool tutoDone = BTLocalUser.Instance.GetTutorialDone (TUTORIAL_INDEX.FIRST_STAGE50);
		if(false == tutoDone)
			gameObject.SetActive (false);
	}
}
