/*
 * Manages UI popups as a stack over a shared popup root. The first time a POPUP value is
 * requested, Show loads its prefab from Resources, caches it and stretches it over the root. Show
 * then passes the item id and index through PanelParam, activates the popup through
 * IPopup.GoActive and pushes it onto _naviList. CloseLastPopup pops the most recent entry and
 * ClosePopupIfAlive removes a given one; both deactivate the root once the list empties. A
 * separate network loading overlay lives under the canvas and is shown and hidden outside the
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class PopupManager : MonoBehaviour {

	/// <summary>
	/// Open popups in the order they were first shown. The last element is treated as the top, so
	/// CloseLastPopup and GetLastPopup read from the end.
	/// </summary>
	private List<GameObject> _naviList;

	/// <summary>
	/// One instance per POPUP value, created on the first Show and reused afterwards. Entries are
	/// only ever added here, so a closed popup keeps its state for its next Show.
	/// </summary>
	private Dictionary<POPUP, GameObject> _popupHolder;

	/// <summary>
	/// Backing field for Instance, filled lazily by a scene search rather than assigned in Awake.
	/// </summary>
	private static PopupManager _popupManager;
	/// <summary>
	/// Root that every popup is parented under. Show activates it, and the close methods deactivate
	/// it when _naviList becomes empty.
	/// </summary>
	public GameObject _popupGO;
	/// <summary>
	/// Canvas that the net loading overlay is parented to, outside the popup root, so deactivating
	/// the root does not hide the overlay.
	/// </summary>
	public GameObject _canvusGO;

	/// <summary>
	/// Net loading overlay, null until the first ShowNetLoading creates it and reused after that.
	/// </summary>
	private GameObject _netLoading;

	/// <summary>
	/// Exit popup instance, kept so CloseLastPopup can recognize it and call HideBanner when it is
	/// the one being closed.
	/// </summary>
	private GameObject _goExit;

	/// <summary>
	/// Searches with FindObjectOfType only while the cached field is null or destroyed. If no
	/// active PopupManager exists, it logs an error and returns null.
	/// </summary>
	public static PopupManager Instance {
		get {
			if (!_popupManager) {
				_popupManager = FindObjectOfType (typeof(PopupManager)) as PopupManager;
				if (!_popupManager) {
					Debug.LogError ("There needs to be one active PopupManager script on a GameObject in your scene.");
				}
			}
			return _popupManager;
		}
	}

	/// <summary>
	/// Show and the close methods rely on these collections, so they must not run before this
	/// Awake.
	/// </summary>
	void Awake()
	{
		_netLoading = null;
		_naviList = new List<GameObject>();
		_popupHolder = new Dictionary<POPUP, GameObject>();
	}

	/// <summary>
    /// action은 옵셔널 파라미터. 팝업의 nav버튼을 누르면 호출될 콜백이다.
	/// </summary>
	public void Show(POPUP popupIndex, uint itemId, object index, UnityEngine.Events.UnityAction action = null)
	{
		//팝업의 루트는 활성화해준다.
		_popupGO.SetActive(true);

		//팝업에 대한 데이터홀더(상점, 보상, 인벤토리 등)가 아직 Instantiate되지 않았다면 Instantiate시킨다.
		GameObject popupObject = null;
		// Cache miss: the prefab for this POPUP value is loaded and instantiated once. Later calls
		// with the same value reuse the cached object in the else branch.
		if (_popupHolder.ContainsKey(popupIndex) == false)
		{
			// Each case maps a POPUP value to a prefab path under UI/Popup or UI/Fx. A value
			// without a case leaves popupObject null.
			switch (popupIndex)
            {
                case POPUP.MINION_DETAIL:
					popupObject = Instantiate(Resources.Load("UI/Popup/Minion Detail")) as GameObject;
					break;
				case POPUP.RELIC_DETAIL:
					popupObject = Instantiate(Resources.Load("UI/Popup/Relic Detail")) as GameObject;
					break;
				case POPUP.REBIRTH:
					popupObject = Instantiate(Resources.Load("UI/Popup/Rebirth")) as GameObject;
					break;
				case POPUP.MAGIC_UNLOCK:
					popupObject = Instantiate(Resources.Load("UI/Popup/Magic Unlock")) as GameObject;
					break;
				case POPUP.MAGIC_SELECT:
					popupObject = Instantiate(Resources.Load("UI/Popup/Magic Select")) as GameObject;
					break;
				case POPUP.MAGIC_RELEASE:
					popupObject = Instantiate(Resources.Load("UI/Popup/Magic Clear")) as GameObject;
					break;
				case POPUP.COMMON:
					popupObject = Instantiate(Resources.Load("UI/Popup/Common")) as GameObject;
					break;
				case POPUP.ITEM_PURCHASE:
					popupObject = Instantiate(Resources.Load("UI/Popup/Item Purchase")) as GameObject;
					break;
				case POPUP.RANDOM_BOX_PURCHASE:
					popupObject = Instantiate(Resources.Load("UI/Popup/Gacha Purchase")) as GameObject;
					break;
				case POPUP.OPTION:
					popupObject = Instantiate(Resources.Load("UI/Popup/Option")) as GameObject;
					break;
				case POPUP.MINION_REVOLUTION:
					popupObject = Instantiate(Resources.Load("UI/Popup/Minion Rev")) as GameObject;
					break;
				case POPUP.MINION_REV_CHANGE:
					popupObject = Instantiate(Resources.Load("UI/Popup/Minion Change")) as GameObject;
					break;
				case POPUP.COMMON_DIAMOND:
					popupObject = Instantiate(Resources.Load("UI/Popup/CommonDia")) as GameObject;
					break;
				case POPUP.SLOT_BUY:
					popupObject = Instantiate(Resources.Load("UI/Popup/Slot Purchase")) as GameObject;
					break;
				case POPUP.RELIC_SLOT_BUY:
					popupObject = Instantiate(Resources.Load("UI/Popup/Relic Slot Purchase")) as GameObject;
					break;
				case POPUP.RELIC_REVOLUTION:
					popupObject = Instantiate(Resources.Load("UI/Popup/Relic Rev")) as GameObject;
					break;
				case POPUP.RELIC_REV_CHANGE:
					popupObject = Instantiate(Resources.Load("UI/Popup/Relic Change")) as GameObject;
					break;
                case POPUP.PVP_MATCH:
					popupObject = Instantiate(Resources.Load("UI/Popup/Pvp Detail")) as GameObject;
					break;
				case POPUP.WIN_DUNGEON:
					popupObject = Instantiate(Resources.Load("UI/Popup/Result Win Dungeon")) as GameObject;
					break;
				case POPUP.WIN_PVP:
					popupObject = Instantiate(Resources.Load("UI/Popup/Result Win Pvp")) as GameObject;
					break;
				case POPUP.DEFEATED:
					popupObject = Instantiate(Resources.Load("UI/Popup/Result Lose")) as GameObject;
					break;
				case POPUP.MAGIC_LEVEL_LIST:
					popupObject = Instantiate(Resources.Load("UI/Popup/Magic Level List")) as GameObject;
					break;
                case POPUP.DUNGEON_DETAIL:
					popupObject = Instantiate(Resources.Load("UI/Popup/Dungeon Detail")) as GameObject;
					break;
				case POPUP.EXIT:
					popupObject = Instantiate(Resources.Load("UI/Popup/Exit")) as GameObject;
					_goExit = popupObject;
					break;
                case POPUP.QUEST_DETAIL:
					popupObject = Instantiate(Resources.Load("UI/Popup/Quest Detail")) as GameObject;
					break;
                case POPUP.RELIC_SLOT_CHANGE:
					popupObject = Instantiate(Resources.Load("UI/Popup/Relic Slot Change")) as GameObject;
					break;
                case POPUP.MAIL:
					popupObject = Instantiate(Resources.Load("UI/Popup/Mail Box")) as GameObject;
					break;
				case POPUP.REPORT_OFFLINE_MARCH_GOLD:
					popupObject = Instantiate(Resources.Load("UI/Popup/ReportOfflineMarchAndGold")) as GameObject;
					break;
				case POPUP.REPORT_OFFLINE_MARCH:
					popupObject = Instantiate(Resources.Load("UI/Popup/ReportOfflineMarch")) as GameObject;
					break;
				case POPUP.REPORT_GOLD:
					popupObject = Instantiate(Resources.Load("UI/Popup/ReportGold")) as GameObject;
					break;
                case POPUP.OPTION_INFO:
					popupObject = Instantiate(Resources.Load("UI/Popup/Option Info")) as GameObject;
					break;
                case POPUP.FX_PURCHASE:
					popupObject = Instantiate(Resources.Load("UI/Fx/FxPurchaseAfter")) as GameObject;
					break;
                case POPUP.FX_REV_MINION:
					popupObject = Instantiate(Resources.Load("UI/Fx/FxRevMinion")) as GameObject;
					break;
                case POPUP.FX_REV_RELIC:
					popupObject = Instantiate(Resources.Load("UI/Fx/FxRevRelic")) as GameObject;
					break;
                case POPUP.OPTION_COUPON:
					popupObject = Instantiate(Resources.Load("UI/Popup/Option Coupon")) as GameObject;
					break;
                case POPUP.NO_AD:
					popupObject = Instantiate(Resources.Load("UI/Popup/Notice Ad")) as GameObject;
					break;
                case POPUP.FX_MAGIC:
					popupObject = Instantiate(Resources.Load("UI/Fx/FxMagic")) as GameObject;
					break;
                case POPUP.DEFEATED_PVP:
					popupObject = Instantiate(Resources.Load("UI/Popup/Result Lose Pvp")) as GameObject;
					break;
				case POPUP.FX_DAILY_REWARD:
					popupObject = Instantiate(Resources.Load("UI/Fx/FxReward")) as GameObject;
					break;
				case POPUP.SAVE:
					popupObject = Instantiate(Resources.Load("UI/Popup/Option Save")) as GameObject;
					break;
				case POPUP.LOAD:
					popupObject = Instantiate(Resources.Load("UI/Popup/Option Load")) as GameObject;
					break;
				case POPUP.LOAD_COMPLETE:
					popupObject = Instantiate(Resources.Load("UI/Popup/ExitForGameLoad")) as GameObject;
					break;
				case POPUP.COMMON_STRICT:
					popupObject = Instantiate(Resources.Load("UI/Popup/Common Strict")) as GameObject;
					break;
				case POPUP.FX_RANDOM_BOX:
					popupObject = Instantiate(Resources.Load("UI/Fx/FxGachaRelic")) as GameObject;
					break;
				case POPUP.MINION_SPEC:
					popupObject = Instantiate(Resources.Load("UI/Popup/Minion Spec")) as GameObject;
					break;
				case POPUP.RELIC_SPEC:
					popupObject = Instantiate(Resources.Load("UI/Popup/Relic Spec")) as GameObject;
					break;
				case POPUP.SELL_MINION:
					popupObject = Instantiate(Resources.Load("UI/Popup/Minion Sell")) as GameObject;
					break;
				case POPUP.SELL_RELIC:
					popupObject = Instantiate(Resources.Load("UI/Popup/Relic Sell")) as GameObject;
					break;
				case POPUP.WITHDRAW_MINION:
					popupObject = Instantiate(Resources.Load("UI/Popup/Minion Withdraw")) as GameObject;
					break;
				case POPUP.LEV_REBIRTH:
					popupObject = Instantiate(Resources.Load("UI/Popup/RebirthLevel Detail")) as GameObject;
					break;
				case POPUP.FX_REBIRTH_BUFF:
					popupObject = Instantiate(Resources.Load("UI/Fx/FxRebirthBuff")) as GameObject;
					break;
				case POPUP.MINOR_VERSION_UPDATE:
					popupObject = Instantiate(Resources.Load("UI/Popup/MinorVersionUpdate")) as GameObject;
					break;
				case POPUP.PRIVACY_POPUP:
					popupObject = Instantiate(Resources.Load("UI/Popup/PrivacyPopup")) as GameObject;
					break;
				case POPUP.MAIL_DEAIL:
					popupObject = Instantiate(Resources.Load("UI/Popup/Mail Detail")) as GameObject;
					break;
				case POPUP.OPTION_LANGUAGE:
					popupObject = Instantiate(Resources.Load("UI/Popup/Option Language")) as GameObject;
					break;
				case POPUP.CONFIRM_LANGUAGE:
					popupObject = Instantiate(Resources.Load("UI/Popup/ConfirmLanguage")) as GameObject;
					break;
                case POPUP.BOOK_MINIONS:
                    popupObject = Instantiate(Resources.Load("UI/Popup/Minion Book")) as GameObject;
					break;
                case POPUP.BOOK_RELICS:
                    popupObject = Instantiate(Resources.Load("UI/Popup/Relic Book")) as GameObject;
					break;
                case POPUP.RELIC_REV_MATERIAL:
                    popupObject = Instantiate(Resources.Load("UI/Popup/Relic Rev Material")) as GameObject;
					break;
                case POPUP.OLD_LEAGUE_TOP100:
                    popupObject = Instantiate(Resources.Load("UI/Popup/Old Top100")) as GameObject;
					break;
                case POPUP.OLD_LEAGUE_TOP100_SHOW:
                    popupObject = Instantiate(Resources.Load("UI/Popup/Show Old Top100")) as GameObject;
					break;
                case POPUP.NOT_MATCHING_DEVICE:
                    popupObject = Instantiate(Resources.Load("UI/Popup/NotMatchingDevice")) as GameObject;
					break;
                case POPUP.MINION_REV_MATERIAL:
                    popupObject = Instantiate(Resources.Load("UI/Popup/Minion Rev Material")) as GameObject;
					break;
                case POPUP.DAILY_QUEST:
                   popupObject = Instantiate(Resources.Load("UI/Popup/Daily Quest")) as GameObject;
					break;
                case POPUP.FX_DAILY_QUEST:
                   popupObject = Instantiate(Resources.Load("UI/Fx/FxRewardDailyQuest")) as GameObject;
					break;
				default:
                    break;
            }

            // Parents the new popup under the root so it hides with the root. The prefab must have
            // an Image, whose RectTransform is anchored to both corners with zero offsets so it
            // fills the root.
            popupObject.transform.SetParent(_popupGO.transform);
			Image tmpImg = popupObject.GetComponent<Image>();
			tmpImg.rectTransform.anchorMin = new Vector2(0, 0);
			tmpImg.rectTransform.anchorMax = new Vector2(1, 1);
			tmpImg.rectTransform.offsetMin = new Vector2(0, 0);
			tmpImg.rectTransform.offsetMax = new Vector2(0, 0);
			// Cached only after the layout above, so that setup runs once per POPUP value.
			_popupHolder.Add(popupIndex, popupObject);
		}
		else
		{
			popupObject = _popupHolder[popupIndex];
		}

		//팝업창을 넘겨줄 때 아이템 Id와 enum을 보내줘서 팝업창에서 클릭시 파라미터를 보낼 수 있게한다.
		PanelParam panel = popupObject.GetComponent<PanelParam>();
		// Runs on every Show, cached or not, so a reused popup receives the current itemId and
		// index before it is activated. The prefab must carry a PanelParam.
		panel.SetParam(itemId, index);
		popupObject.SetActive(true);

		//popupManager의 마지막 자식으로 넣어준다.(가장 밑의 씬->팝업->네트워킹로딩팝업 순서대로 보이도록한다.)
		popupObject.transform.SetAsLastSibling();

		//팝업창에 스크립트에 명시된 초기화 함수를 실행해준다.
		IPopup popup = popupObject.GetComponent<IPopup>();

		if (action != null)
		{
			// GoActive runs after SetActive(true) and SetAsLastSibling, so the popup is already
			// visible and drawn on top when it initializes.
			popup.GoActive(action);
		}
		else
		{
			popup.GoActive();
		}

		#region 중복제거용 로그
		// Only logs. It warns when the popup being shown is already in _naviList, for example when
		// Show is called twice for one POPUP with no close in between.
		for (int i = 0; i < _naviList.Count; i++)
		{
			GameObject pushedGo = _naviList[i];
			if (pushedGo == popupObject) Debug.LogWarning("pushedGo: " + pushedGo + " _naviList.count: "+ _naviList.Count);
		}
		#endregion
		
		//stack에 popupObject를 넣어준다.
		if (!_naviList.Contains(popupObject))
		{
			// A popup already in the list keeps its original position. After it is re-shown,
			// CloseLastPopup may close a different popup than the one now drawn last.
			_naviList.Add(popupObject);
		}
	}

	public void CloseLastPopup()
	{
		// With nothing open, this only hides the root and returns.
		if (_naviList.Count <= 0)
        {
			_popupGO.SetActive(false);
			return;
        }
		// Top of the stack: with three open popups, index 2, the most recently added one, is
		// closed.
		int index = _naviList.Count - 1;
		GameObject tmpGO = _naviList[index];

		//종료 POPUP을 닫을 때는 다시 배너를 붙여야하기 때문에 예외처리를 해준다.
		if (_goExit != null && tmpGO == _goExit )
        {
			BTLocalUser.Instance.HideBanner();
        }

		// The instance is only deactivated, not destroyed, so it stays in _popupHolder for reuse
		// by Show.
		tmpGO.SetActive(false);

		_naviList.RemoveAt(index);

		//남은게 없으면 팝업관련 루트를 닫아준다.
		if (_naviList.Count == 0) _popupGO.SetActive (false);
	}

	public bool IsPopup()
    {
		// Counts only popups in _naviList; the net loading overlay is not included.
		if (_naviList.Count > 0)
        {
			return true;
        }

		return false;
    }

	public GameObject GetLastPopup()
    {
		if (_naviList.Count > 0)
        {
			// Returns the top without removing it; GetLastPopup gives null when nothing is open.
			int index = _naviList.Count - 1;
			GameObject tmpGO = _naviList[index];

			return tmpGO;
		}

		return null;
    }

	/// <summary>
	/// 열려있는 팝업이면 닫는다. 예를들어 랜덤박스 5개 $로 구매후 팝업을 닫을 때 사용.
	/// </summary>
	public void ClosePopupIfAlive(POPUP popupIndex)
    {
		// Does nothing when no popup is open, even if this type was created earlier.
		if (_naviList.Count == 0) return;
		if (_popupHolder.ContainsKey(popupIndex) == false) return;

		var thepopup = _popupHolder[popupIndex];
		// Unlike CloseLastPopup, this removes the popup from any position in the list and does not
		// call HideBanner for the Exit popup.
		thepopup.SetActive(false);
		if (_naviList.Contains(thepopup))
        {
			_naviList.Remove(thepopup);
        }

		if (_naviList.Count == 0) _popupGO.SetActive(false);
	}

	public GameObject FindShowedPopup(POPUP popupIndex)
    {
		// Returns the instance only while it is in _naviList. A popup that is cached but closed,
		// or was never created, gives null.
		if (_popupHolder.ContainsKey(popupIndex) == false)
        {
			return null;
        }

		var thepopup = _popupHolder[popupIndex];
		if (_naviList.Contains(thepopup))
        {
			return thepopup;
        }

		return null;
    }

	//NetLoading 팝업
	public void ShowNetLoading()
	{
		// The first call creates the overlay under the canvas; later calls only reactivate it.
		if (_netLoading == null)
		{
			_netLoading = Instantiate(Resources.Load("UI/Popup/NetLoading")) as GameObject;
            _netLoading.transform.SetParent(_canvusGO.transform);
			// Scale is set back to 1 after parenting. The Image RectTransform is then stretched to
			// fill the canvas, the same layout Show uses for popups.
			_netLoading.transform.localScale = new Vector3(1, 1, 1);
			Image tmpImg = _netLoading.GetComponent<Image>();
			tmpImg.rectTransform.anchorMin = new Vector2(0, 0);
			tmpImg.rectTransform.anchorMax = new Vector2(1, 1);
			tmpImg.rectTransform.offsetMin = new Vector2(0, 0);
			tmpImg.rectTransform.offsetMax = new Vector2(0, 0);
		}
		// The overlay is never added to _naviList, so IsPopup and the close methods ignore it.
		_netLoading.SetActive(true);
	}

	public void CloseNetLoading()
	{
		// Calling this before any ShowNetLoading does nothing. Otherwise the overlay is hidden but
		// kept for the next show.
		if (_netLoading == null)
			return;

		_netLoading.SetActive(false);
	}
}
