/*
 * Option popup that, on activation, shows the user id once the FIRST_STAGE50 tutorial flag is set
 * and blanks the field otherwise.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//---------------------------------------------------------------------------
/// <summary>
/// 옵션.
/// </summary>
public class PopupOption : MonoBehaviour, IPopup {
	
	public Text _tUid;

	void Start () {
		
	}

	public void GoActive(){
		bool isStage50Done = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);

		if(isStage50Done){
			_tUid.text = BTLocalUser.Instance.GetUserId ();
		}else{
			_tUid.text = string.Empty;
		}
	}
	public void GoActive(UnityAction action){}
}
