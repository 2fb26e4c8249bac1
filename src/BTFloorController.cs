using UnityEngine;
using UnityEngine.UI;
using BT_DB;
using UnityEngine.Events;

/// <summary>
/// Runs stage transitions as a curtain fade out and in, with a chance to skip an extra stage.
/// </summary>
public class BTFloorController : MonoBehaviour {

	public UnityEvent onCurtainClose = new UnityEvent();

	private const float TIME_CURTAIN = 2f;

	public Image _curtainImg;					/** the image what consist of whole cut of a stage */
	public Text _floorT;						/** stage text in a head panel. it used all functions related to 'floor' */

	public Image _panelHead;					/** the head, top panel of ingame */
	public Button _btnPvp;						/** pvp button on head panel */
	public Button _btnDailyQuest;				/** daily quest button on head panel */

	public Image _panelSkip;
	public Text _tSkipTitle;
	public Text _tSkipDesc;

	private bool _isClosing;					/** check displaying new floor is closing status. closing time is TIME_CURTAIN */
	private bool _isOpening;					/** check displaying new floor is opening status. opening time is TIME_CURTAIN */
	private float _elapsedTime;					/** elapsed time after displaying new floor. expires when arrived TIME_CURTAIN to each new floor step */
	private float _elapsedTimeForSkip;
	private bool _isStageSkip;
	private bool _isShowingSkip;


	#region BTController
	public void Init()
	{
		_isClosing = false;
		_isOpening = false;
		_isStageSkip = false;
		_isShowingSkip = false;

		_floorT.text = string.Format("STAGE {0}", BTLocalUser.Instance.GetCurrentFloor());

		_panelSkip.gameObject.SetActive(false);
		_tSkipTitle.text = string.Empty;
		_tSkipDesc.text = string.Empty;
	}

	/// <summary>
	/// Refreshs the display data of floor
	/// </summary>
	public void RefreshDisplay()
	{
		_floorT.text = string.Format("STAGE {0}", BTLocalUser.Instance.GetCurrentFloor());
	}
	#endregion

	/// <summary>
	/// Called when click the rebirth button
	/// </summary>
	public void RebirthFloor(int resetStage = 1)
	{
		BTLocalUser.Instance.ClearFloor(resetStage);
		BTLocalUser.Instance.SaveMB();
		PlayerPrefs.Save();

		DisplayNewFloor();
	}

	/// <summary>
	/// Gos the next floor whenever clear a curretn stage
	/// increase stage count
	/// </summary>
	public void GoNextFloor()
	{
		int stage = BTLocalUser.Instance.GetCurrentFloor();

		// 스테이지 스킵 구매횟수, 스테이지 스킵 아이템 구매횟수
		// 스테이지 스킵 확률을 조절
		int skipPurchaseCount = BTLocalUser.Instance.GetNumBuyShopItem((int)SHOP_ITEM._4_STAGESKIP);
		// Each stage-skip purchase adds 2 percentage points of skip chance.
		int skipChance = skipPurchaseCount * 2;

		BuffMinion buffMinion = BTGameController.Instance.m_myDeckC.GetBuffMinion();
		// Minion buff contributes at most 20 points.
		int skipBuff = Mathf.Min(buffMinion._buffStageSkip, Defs.MAX_BUFF_STAGE_SKIP);	// 최대 스킵 수 20으로 제한

		skipChance += skipBuff;

		// Range 0..99, so a chance of 100 or more always skips.
		int ran = Random.Range(0, 100);
		if (ran < skipChance)
		{
			++stage;

			_isStageSkip = true;
		}

		// Speed-up roll only happens when no skip occurred and the speed state is not already
		// active.
		if (!_isStageSkip && !BTGameController.Instance.m_shopC.IsSpeed5State())
		{
			//배속5x버프
			//최대버프 20_%로 제한
			int speed5Chance = Mathf.Min(buffMinion._buffSpeed5, Defs.MAX_BUFF_SPEED5);
			int ranSpeed5 = Random.Range(0, 100);
			if (ranSpeed5 < speed5Chance)
			{
				BTGameController.Instance.m_shopC.ProvideSpeed5((int)SPEED5Cost.NORMALUP);//600 secs
			}
		}

		// Always advances one stage, so a skip moves two in total.
		++stage;

		BTLocalUser.Instance.SetCurrentFloor(stage);
		int maxThisTimeStage = BTLocalUser.Instance.GetMaxThisTimeStage();
		// Records the highest stage reached this run.
		if (maxThisTimeStage < stage)
		{
			BTLocalUser.Instance.SetMaxThisTimeStage(stage);
		}
		// A best stage over all rebirths is posted to the leaderboard.
		if (BTLocalUser.Instance.GetScore_maxStage() < stage)
		{
			BTLocalUser.Instance.SetScore_maxStage(stage);
			BTPlayGameManager.Instance.SendScore_MaxStage(stage);
		}

		BTLocalUser.Instance.SaveMB();
		// Saved before the fade starts so the new stage persists even if the app closes
		// mid-transition.
		PlayerPrefs.Save();

		DisplayNewFloor();
	}

	/// <summary>
	/// Gos the prev floor.
	/// </summary>
	public void GoPrevFloor()
	{
		_isStageSkip = false;

		int stage = BTLocalUser.Instance.GetCurrentFloor();
		// Stage never goes below 1.
		if (stage <= 1)
		{
			stage = 1;
		}
		else
		{
			--stage;
		}

		BTLocalUser.Instance.SetCurrentFloor(stage);
		BTLocalUser.Instance.SaveMB();
		PlayerPrefs.Save();

		DisplayNewFloor();
	}

	/// <summary>
	/// Gos the current floor.
	/// </summary>
	public void GoCurrentFloor()
	{
		int stage = BTLocalUser.Instance.GetCurrentFloor();
		BTLocalUser.Instance.SetCurrentFloor(stage);

		BTLocalUser.Instance.SaveMB();
		PlayerPrefs.Save();

		DisplayNewFloor();
	}

	/// <summary>
	/// Test_s the go floor.
	/// </summary>
	/// <param name="floor">Floor.</param>
	public void Test_GoFloor(int floor)
	{
		int now = BTLocalUser.Instance.GetCurrentFloor();

		if (now < floor)
		{
			BTLocalUser.Instance.SetMaxThisTimeStage(floor);
		}
		BTLocalUser.Instance.SetCurrentFloor(floor);

		BTLocalUser.Instance.SaveMB();
		PlayerPrefs.Save();

		DisplayNewFloor();
	}

	/// <summary>
	/// Activate or Deactivate head panel what consist home, pvp, dailyquest. default is always activated
	/// </summary>
	/// <param name="isOn">If set to <c>true</c> is on.</param>
	public void ActiveHeadPanel(bool isOn)
	{
		_panelHead.gameObject.SetActive(isOn);
		_btnPvp.gameObject.SetActive(isOn);
		_btnDailyQuest.gameObject.SetActive(isOn);
	}

	/// <summary>
	/// display curtain eftc for moveing new floor.
	/// this function is default for proceeding.
	/// </summary>
	private void DisplayNewFloor()
	{
		// Starts a fade-to-opaque; Update drives the rest of the transition.
		_isClosing = true;
		_isOpening = false;

		_curtainImg.gameObject.SetActive(true);

		_elapsedTime = 0f;

		int stage = BTLocalUser.Instance.GetCurrentFloor();
		_floorT.text = string.Format("STAGE {0}", stage);
	}

	/// <summary>
	/// Stops the display new floor if set force new update, this function is called
	/// </summary>
	public void StopDisplayNewFloor()
	{
		_isClosing = false;
		_isOpening = false;

		_curtainImg.gameObject.SetActive(false);

		_elapsedTime = 0f;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		if (_isClosing)
		{
			Color col = _curtainImg.color;

			_elapsedTime = _elapsedTime + Time.deltaTime;
			float timeRate = _elapsedTime / TIME_CURTAIN;
			float alpha = Mathf.Lerp(0f, 1f, timeRate);
			_curtainImg.color = new Color(col.r, col.g, col.b, alpha);

			// Threshold instead of exactly 1 because the lerp clamps but timing comes from summed
			// frame deltas.
			if (alpha > 0.999f)
			{
				if (_isStageSkip && !_isShowingSkip)
				{
					_elapsedTimeForSkip = 0.0f;
					_isShowingSkip = true;

					_panelSkip.gameObject.SetActive(true);

					int skipPurchaseCount = BTLocalUser.Instance.GetNumBuyShopItem((int)SHOP_ITEM._4_STAGESKIP);
					// Shows only the purchase share of the chance, not the minion buff.
					int successProb = skipPurchaseCount * 2;
					string title = string.Format("{0}(<color=#851111FF>{1}%</color>)", BTDataManager.Instance.GetLocalizedString("uiSkipTitle"), successProb);
					_tSkipTitle.text = title;

					int stage = BTLocalUser.Instance.GetCurrentFloor();
					string desc = string.Format(BTDataManager.Instance.GetLocalizedString("uiSkipStage"), stage);
					_tSkipDesc.text = desc;
				}

				// Curtain stays closed for 3 seconds while the skip panel shows, then the next
				// frame proceeds to opening.
				if (_isShowingSkip)
				{
					_elapsedTimeForSkip = _elapsedTimeForSkip + Time.deltaTime;
					if (_elapsedTimeForSkip > 3.0f)
					{
						_isStageSkip = false;
						_isShowingSkip = false;
					}
				}
				else
				{
					_isClosing = false;

					_isOpening = true;
					_elapsedTime = 0f;

					// Only normal stages are told the curtain closed; dungeon and PVP runs are
					// not.
					if (BTGameController.Instance.GetTypeIngame() == TYPE_INGAME.NORMAL)
					{
						onCurtainClose.Invoke();
					}
				}
			}
		}
		else if (_isOpening)
		{
			_panelSkip.gameObject.SetActive(false);

			Color col = _curtainImg.color;

			_elapsedTime = _elapsedTime + Time.deltaTime;
			float timeRate = _elapsedTime / TIME_CURTAIN;
			float alpha = Mathf.Lerp(1f, 0f, timeRate);
			_curtainImg.color = new Color(col.r, col.g, col.b, alpha);

			if (alpha < 0.001f)
			{
				_isOpening = false;

				_curtainImg.gameObject.SetActive(false);
			}			
		}
	}

	/// <summary>
	/// Clicks the rebirth button, do validate confirm for only clearing greater than 30 Stage
	/// </summary>
	public void ClickRebirthButton()
	{//stage 30 이상일때만 다시 태어나기가 가능
	 // 이를 위해 검사
		int floor = BTLocalUser.Instance.GetCurrentFloor();
		// Rebirth needs stage 30 or higher; otherwise a common popup is shown and nothing else
		// happens.
		bool isRebirthPossible = (floor >= Defs.STAGE_NUM_CAN_REBIRTH);

		// Rebirth를 위한 check on 스테이지 30
		if (!isRebirthPossible)
		{
			PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.NOT_ENOUGH_STAGE, null);
			return;
		}

		// Tutorial 을 완료해야 REBIRTH 가능
		bool isTutorialDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
		// Without the tutorial flag the click is silently ignored.
		if (isTutorialDone)
		{
			// [유저환생] 유저 환생 버튼을 눌렀을 때
			PopupManager.Instance.Show(POPUP.REBIRTH, 0, 0);
		}
		else
		{
			return;
		}
	}
}
