/*
 * Coupon popup that reads the shared coupon buffer, checks it locally, sends it to the server and
 * shows the outcome. GoActive wires the confirm button and registers once for coupon value
 * changes, which refresh the text through Notify. NotifyReq turns the reply into a warning or
 * reward line and clears the buffer on success.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

//---------------------------------------------------------------------------
/// <summary>
/// 이벤트팝업
/// </summary>
public class PopupOptionCoupon : BTValueReciever, IPopup {
	public Text _currCoupon;
	public Text _lastCoupon;
	public Text _tWarnning;
	public Button _btnConfirm;

	bool isLoad = false; // 중복 등록 방지용..

	// Use this for initialization
	void Start () {
		BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.COUPON_USE, gameObject);
	}

	public void GoActive(){
		if(!isLoad){
			BTValueChangeDetector.Instance.Regist(GAME_VALUE.COUPON, this);
			isLoad = true;
		}

		// Clearing first keeps repeated openings from stacking several ClickCoupon handlers on the
		// button.
		_btnConfirm.onClick.RemoveAllListeners();
		_btnConfirm.onClick.AddListener(ClickCoupon);

		_currCoupon.text = BTGameController.Instance.m_couponC.GetCurrCouponText();
		
		string last = BTLocalUser.Instance.GetLastCoupon();
		// A stored last coupon shorter than 7 characters, including an empty one, is shown as
		// blank.
		if(last.Length < 7){
			_lastCoupon.text = string.Empty;
		}else{
			_lastCoupon.text = last;
		}
		
		_tWarnning.gameObject.SetActive(false);
	}

	public void GoActive(UnityAction action){}

	/// <summary>
	/// 값이 변했을때.
	/// </summary>
	public override void Notify(int value){
		_currCoupon.text = BTGameController.Instance.m_couponC.GetCurrCouponText();
		_tWarnning.gameObject.SetActive(false);
	}

	void ClickCoupon(){
		string currCode = BTGameController.Instance.m_couponC.GetCurrCouponText();
		// 사용한 쿠폰.
		if(currCode == BTLocalUser.Instance.GetLastCoupon()){
			_tWarnning.gameObject.SetActive(true);
			_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiAlreadyUsedCoupon");
			return;
		}
		if(currCode.Length == 0){
			_tWarnning.gameObject.SetActive(true);
			_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiCouponEmpty");
			return;
		}

		// 디버그용 콘솔실행.
		if(currCode == "KTSH1PC00L"){
			Console cons = Camera.main.GetComponent<Console>();
			cons.ShowToggle();
			return;
		}

		// Only exactly 8 characters are sent, although the buffer takes up to 10; e.g. a
		// 9-character entry gets the error-0 message.
		if(currCode.Length != 8){
			_tWarnning.gameObject.SetActive(true);
			_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiCouponError0");
			return;
		}

		BTLambdaAPI.Instance.CallUseCoupon(currCode);
	}

	/// <summary>
	/// 람다 리퀘스트가 처리됨을 통보받음.
	/// </summary>
	public void NotifyReq(IDictionary dict){
		BT_REQUEST req = (BT_REQUEST)System.Convert.ToInt32(dict["req"]);
		// The warning line is made visible for every reply, so it carries both errors and the
		// reward message.
		_tWarnning.gameObject.SetActive(true);

		if(req == BT_REQUEST.COUPON_USE){
			if(dict.Contains("errorCode")){
				int errorCode = System.Convert.ToInt32(dict["errorCode"]);
				// Codes 2 and 4 give the same already-used message, and any other value outside 0
				// to 4 falls to the error-5 text.
				if(errorCode == 0){
					_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiCouponError0");
				}else if(errorCode == 1){
					_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiCouponError1");
				}else if(errorCode == 2){
					_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiAlreadyUsedCoupon");
				}else if(errorCode == 3){
					_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiCouponError3");
				}else if(errorCode == 4){
					_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiAlreadyUsedCoupon");
				}else{
					_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiCouponError5");
				}

				return;
			}

			int token = System.Convert.ToInt32(dict["token"]);
			int value = System.Convert.ToInt32(dict["value"]);
			// The reward name comes from a key built from the token number, e.g. token 3 looks up
			// "token_3"; the format then receives value first, then that name.
			string resStr = BTDataManager.Instance.GetLocalizedString(string.Format("token_{0}", token));

			_tWarnning.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiCouponGet"), value, resStr);
			
			string last = BTLocalUser.Instance.GetLastCoupon();
			if(last.Length < 7){
				_lastCoupon.text = string.Empty;
			}else{
				_lastCoupon.text = last;
			}

			BTGameController.Instance.m_couponC.Reset();
			_currCoupon.text = BTGameController.Instance.m_couponC.GetCurrCouponText();
		}
	}
}
