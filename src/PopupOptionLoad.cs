/*
 * Load-code popup that reads the save-load buffer from the coupon controller, sends it to the
 * server and applies the reply. Either confirm button checks the length, disables itself and
 * starts a plain or rebirth load. NotifyReq shows an error popup, switches into rebirth mode with
 * an empty buffer, or overwrites local user data from a versioned save.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;

//---------------------------------------------------------------------------
/// <summary>
/// 불러오기.
/// </summary>
public class PopupOptionLoad : BTValueReciever, IPopup {
	public Text _currCode;
	public Button _btnConfirm;
	public Button _btnConfirmRebirth;
	public Button _btnClose;
	public Text _tDesc;
	public Text _tTitle;

	bool isLoad = false; // 중복 등록 방지용..

	// Use this for initialization
	void Start () {
		BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.LOAD, gameObject);
	}

	public void GoActive(){
		// Registering once keeps repeated openings from adding this receiver to the value detector
		// again.
		if(!isLoad){
			RegistVCDPrivate();
			isLoad = true;
		}

		_tTitle.text = BTDataManager.Instance.GetLocalizedString("uiLoadOption");
		_tTitle.color = Color.white;
		// Each opening returns to plain mode: plain confirm shown and enabled, rebirth confirm
		// hidden, white title.
		_btnConfirm.interactable = true;
		_btnConfirm.gameObject.SetActive(true);
		_btnConfirm.onClick.RemoveAllListeners();
		_btnConfirm.onClick.AddListener(ClickLoad);

		_btnConfirmRebirth.interactable = true;
		_btnConfirmRebirth.gameObject.SetActive(false);

		_btnConfirmRebirth.onClick.RemoveAllListeners();
		_btnConfirmRebirth.onClick.AddListener(ClickLoadRebirth);

		_tDesc.text = BTDataManager.Instance.GetLocalizedString("uiLoadDesc");

		SetCurrCodePrivate();
	}

	void RegistVCDPrivate(){
		// 값 변화 감지 등록.
		BTValueChangeDetector.Instance.Regist(GAME_VALUE.USER_LOAD_CODE, this);
	}

	void SetCurrCodePrivate(){
		_currCode.text = BTGameController.Instance.m_couponC.Load_GetCurrLoadCodeText();
	}

	public void GoActive(UnityAction action){

	}

	/// <summary>
	/// 값이 변했을때.
	/// </summary>
	public override void Notify(int value){
		_currCode.text = BTGameController.Instance.m_couponC.Load_GetCurrLoadCodeText();
	}

	void ClickLoad(){
		string code = BTGameController.Instance.m_couponC.Load_GetCurrLoadCodeText();

		// Codes of 8 to 10 characters pass, since the buffer stops at 10; shorter ones get the
		// input-failure popup with no server call.
		if(code.Length < 8){
			PopupManager.Instance.Show( POPUP.COMMON , 0 , (int)COMMON_TYPE.LOAD_FAIL_INPUT , null);
			return;
		}
		// The button stays disabled until NotifyReq enables it again, blocking a second request
		// meanwhile.
		_btnConfirm.interactable = false;
		BTLambdaAPI.Instance.CallLoad(code);
	}

	void ClickLoadRebirth(){
		string code = BTGameController.Instance.m_couponC.Load_GetCurrLoadCodeText();

		if(code.Length < 8){
			PopupManager.Instance.Show( POPUP.COMMON , 0 , (int)COMMON_TYPE.LOAD_FAIL_INPUT , null);
			return;
		}
		_btnConfirmRebirth.interactable = false;
		BTLambdaAPI.Instance.CallLoadRebirth(code);
	}


	/// <summary>
	/// 람다 리퀘스트가 처리됨을 통보받음.
	/// </summary>
	public void NotifyReq(IDictionary dict){
		BT_REQUEST req = (BT_REQUEST)System.Convert.ToInt32(dict["req"]);
		// Both buttons are re-enabled for any reply, before its type or error is checked.
		_btnConfirm.interactable = true;
		_btnConfirmRebirth.interactable = true;

		if(req == BT_REQUEST.LOAD){
			if(dict.Contains("errorCode")){
				int error = System.Convert.ToInt32(dict["errorCode"]);
				// Errors 1 and 2 get their own popups; every other error value shows the
				// server-failure popup.
				if(error == 1){
					// 코드 없음.
					PopupManager.Instance.Show( POPUP.COMMON , 0 , (int)COMMON_TYPE.LOAD_FAIL_NA , null);
				}else if(error == 2){
					// 사용한 코드.
					PopupManager.Instance.Show( POPUP.COMMON , 0 , (int)COMMON_TYPE.LOAD_FAIL_USED , null);
				}else{
					PopupManager.Instance.Show( POPUP.COMMON , 0 , (int)COMMON_TYPE.SERVER_FAIL , null);
				}
			}else if(dict.Contains("abcde123")){
				// 코드가 존재하는.. 환생코드인 경우..
				_btnConfirm.gameObject.SetActive(false);
				// The rebirth confirm replaces the plain one and the buffer is cleared, so
				// ClickLoadRebirth needs a newly entered code.
				_btnConfirmRebirth.gameObject.SetActive(true);
				_tDesc.text = BTDataManager.Instance.GetLocalizedString("uiLoadRebirthDesc");
				
				BTGameController.Instance.m_couponC.Load_Reset();
				_currCode.text = BTGameController.Instance.m_couponC.Load_GetCurrLoadCodeText();

				_tTitle.text = BTDataManager.Instance.GetLocalizedString("uiLoadOptionRebirth");
				_tTitle.color = Color.green;
			}else if(dict.Contains("is_rebirth_code")){
				// 환생코드... 복원한 전용 코드.
				_btnClose.interactable = false;
				
				string strData = Convert.ToString(dict["data"]);
				int cver = Convert.ToInt32(dict["ver"]);

				Debug.Log(" ver : " + cver);

				// The version picks the overwrite routine and the stored "imtmp_0" value: ver 0 to
				// 3 store ver+1, e.g. ver 2 uses SAVELOAD_2 and stores 3, while any other ver uses
				// SAVELOAD_4 and stores 0.
				if(cver == 0){
					SAVELOAD_0.OverWriteUserData(strData);
					PlayerPrefs.SetInt("imtmp_0", 1);
				}else if(cver == 1){
					SAVELOAD_1.OverWriteUserData(strData);
					PlayerPrefs.SetInt("imtmp_0", 2);
				}else if(cver == 2){
					SAVELOAD_2.OverWriteUserData(strData);
					PlayerPrefs.SetInt("imtmp_0", 3);
				}else if(cver == 3){
					SAVELOAD_3.OverWriteUserData(strData);
					PlayerPrefs.SetInt("imtmp_0", 4);
				}else{
					SAVELOAD_4.OverWriteUserData(strData);
					PlayerPrefs.SetInt("imtmp_0", 0);
				}

				BTLocalUser.Instance.DisableSaveData();
				
				PopupManager.Instance.Show( POPUP.LOAD_COMPLETE , 0 , 0 , null);
			}else{
				// As in the branch above, the close button stays disabled, since nothing in this
				// class enables it again.
				_btnClose.interactable = false;

				// Only this branch reads the code, which CallLoadUsed sends back once the data is
				// written.
				string code = Convert.ToString(dict["code"]);
				string strData = Convert.ToString(dict["data"]);
				int cver = Convert.ToInt32(dict["ver"]);

				Debug.Log(" ver : " + cver);

				// Same version mapping as the rebirth-code branch above.
				if(cver == 0){
					SAVELOAD_0.OverWriteUserData(strData);
					PlayerPrefs.SetInt("imtmp_0", 1);
				}else if(cver == 1){
					SAVELOAD_1.OverWriteUserData(strData);
					PlayerPrefs.SetInt("imtmp_0", 2);
				}else if(cver == 2){
					SAVELOAD_2.OverWriteUserData(strData);
					PlayerPrefs.SetInt("imtmp_0", 3);
				}else if(cver == 3){
					SAVELOAD_3.OverWriteUserData(strData);
					PlayerPrefs.SetInt("imtmp_0", 4);
				}else{
					SAVELOAD_4.OverWriteUserData(strData);
					PlayerPrefs.SetInt("imtmp_0", 0);
				}

				BTLocalUser.Instance.DisableSaveData();

				BTLambdaAPI.Instance.CallLoadUsed(code);

				PopupManager.Instance.Show( POPUP.COMMON , 0 , (int)COMMON_TYPE.LOAD_SUCCESS_USED , null);
			}
		}
	}
}
