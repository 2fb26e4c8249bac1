/*
 * Shows a spinning network-wait overlay that escalates as the wait grows. Each enable restarts at
 * level 0, Update advances the timer, and ShowLevel swaps the message and background darkness;
 * nothing steps past level 3.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Page 없는 팝업
/// </summary>
public class PopupNetLoading : MonoBehaviour {

	public Transform _tr;
	private int _levShow;
	private float _elapsedTIme;

	public Text _txtWaiting;
	public Image _smallBG;
	public Image _BG;

	// Use this for initialization
	void Start () {
		

	}
	
	// Update is called once per frame
	void Update () {
		_tr.Rotate(new Vector3(0, 0, -180f * Time.deltaTime));

		// Both branches count real seconds: while paused the unscaled delta is used, otherwise
		// dividing deltaTime by timeScale undoes the scaling, so slow motion does not stretch the
		// wait.
		if(Time.timeScale == 0f){
			_elapsedTIme += Time.unscaledDeltaTime;
		}else{
			_elapsedTIme += Time.deltaTime / Time.timeScale;
		}
		
		// The timer restarts at each step, so levels appear at 6, 18 (6+12) and 38 (18+20) seconds
		// after enabling.
		if(_levShow == 0 && _elapsedTIme > 6f){
			ShowLevel(1);
			_elapsedTIme = 0;
		}else if(_levShow == 1 && _elapsedTIme > 12f){
			ShowLevel(2);
			_elapsedTIme = 0;

		}else if(_levShow == 2 && _elapsedTIme > 20f){
			ShowLevel(3);
			_elapsedTIme = 0;
		}
	}

	void OnEnable(){
		_elapsedTIme = 0;
		ShowLevel(0);
	}

	void ShowLevel(int lev){
		_levShow = lev;
		switch(lev){
		case 0:
			_txtWaiting.text = string.Empty;
			_smallBG.color = new Color(0, 0, 0, 0.5f);
			_BG.color = Color.clear;
			break;
		case 1:
			_txtWaiting.text = BTDataManager.Instance.GetLocalizedString("uiNetWaiting");
			_BG.color = new Color(0, 0, 0, 0.5f);
			_smallBG.color = Color.clear;
			break;
		case 2:
			_txtWaiting.text = BTDataManager.Instance.GetLocalizedString("uiNetWaitingDelayed");
			_BG.color = new Color(0, 0, 0, 0.6f);
			_smallBG.color = Color.clear;
			break;
		case 3:
			_txtWaiting.text = BTDataManager.Instance.GetLocalizedString("uiNetWaitingLast");
			_BG.color = new Color(0, 0, 0, 0.8f);
			_smallBG.color = Color.clear;
			break;
		default:
			_txtWaiting.text = "loading...";
			break;
		}
	}

}
