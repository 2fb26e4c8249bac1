/*
 * Shows the player's save code and uploads the local user data when the confirm button is pressed.
 * If the FIRST_STAGE50 tutorial flag is set, the upload is preceded by a PRE_SAVE request, and
 * NotifyReq performs the serialize-and-upload once that reply arrives; otherwise the upload
 * happens straight from the click. The SAVE reply either shows an error popup or puts the returned
 * code into the label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupOptionSave : MonoBehaviour, IPopup
{
	public Text _tCode;
	public Button _btnConfirm;

	public void Awake(){
	}
	
	public void GoActive(){
		string tmpCode = BTLocalUser.Instance.GetTmpCode ();
		// An empty stored code leaves the label's existing text unchanged.
		if (tmpCode != string.Empty) {
			_tCode.text = tmpCode;
		}

		_btnConfirm.interactable = true;
		// GoActive re-adds the handler on every call, so clearing first keeps one tap from sending
		// several requests.
		_btnConfirm.onClick.RemoveAllListeners();
		_btnConfirm.onClick.AddListener(() => 
		{
			// 일부 기능 사용했는지 50스테이지 테스트인지? 체크
			bool isTUT50 = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
			if(isTUT50){
				// 일부 기능 사용했다면 로그인해서 code받고 진행
				BTLambdaAPI.Instance.CallPreSave();
				BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.PRE_SAVE, gameObject);
			}
				else{
				bool isSuccess;
				string saveData = SAVELOAD_4.SaveUserData(out isSuccess, true); 
				if(!isSuccess){
					PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.FAIL_SAVE);
					return;
				}

				BTLambdaAPI.Instance.CallSave(saveData);
				BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.SAVE, gameObject);
				// This stops repeat uploads until GoActive re-enables the button. A serialization
				// failure returns before this point, so the button stays usable for a retry.
				_btnConfirm.interactable = false;
			}
		});

		
	}
	public void GoActive(UnityEngine.Events.UnityAction action){
	}
	
	public void NotifyReq(System.Collections.IDictionary dict){
		// The reply names its request kind as a number under "req".
		BT_REQUEST req = (BT_REQUEST)Convert.ToInt32(dict["req"]);
		if(req==BT_REQUEST.PRE_SAVE){
			bool isSuccess;
			string saveData = SAVELOAD_4.SaveUserData(out isSuccess, true); 
			if(!isSuccess){
				PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.FAIL_SAVE);
				return;
			}
			
			BTLambdaAPI.Instance.CallSave(saveData);
			BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.SAVE, gameObject);
			_btnConfirm.interactable = false;
		}
		else if(req==BT_REQUEST.SAVE){
			// fail
			if(dict.Contains("errorCode")){
				// Error code 1 maps to SAVE_ERROR_0 and any other value to SAVE_ERROR_1, and the
				// button stays disabled in both cases.
				int errorCode = Convert.ToInt32(dict["errorCode"]);
				if(errorCode == 1){
					PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.SAVE_ERROR_0);
				}
				else{
					PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.SAVE_ERROR_1);
				}
				return;
			}
			
			// success(WAIT_FOR_SAVE)
			string sCode = Convert.ToString(dict["code"]);
			_tCode.text = sCode;
		}
	}

}
