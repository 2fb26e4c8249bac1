/*
 * Drives one row of a scrolling quest list. Reset fills the row from a quest's data and the
 * caller's open cost, progress and upgrading flag, and picks either the locked look (open button,
 * muted colors) or the opened look (upgrade button, plus a start button or a static image). Later
 * calls such as DisplayOpen, DisplayStart, DisplayCompleteQuest, UpdateTime and DisplayUpgrade
 * change parts of the row in place. DisplayUpgrade with its effect flag counts quick repeated
 * upgrades; the third inside the spread window slides out two bulk-upgrade buttons whose steps
 * SlideOn chooses. DoUpdate advances the timers that close the slide or expire the count.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class QuestElement : TableViewCell
{
    /// <summary>
    /// Seconds, counted from the first counted upgrade, in which the third upgrade must land to
    /// open the slide.
    /// </summary>
    private const float DURATION_FOR_SPREAD = 2f;
    /// <summary>
    /// Seconds of elapsed time on the shared timer after which DoUpdate closes an open slide.
    /// </summary>
    private const float DURATION_FOR_POINT = 5f;
    /// <summary>
    /// Set by Reset; the upgrade listener reads it at click time, so a recycled cell upgrades
    /// whichever quest it last showed.
    /// </summary>
    private int _questIndex;
    public Text _txtLev;
    public Image imgNotOpen;
    public Button btnOpen;
    public Text txtOpenCost;
    public Image imgStart;
    public Button btnStart;
    public Text txtStart;
    public Text textName;
    public Slider sliderTime;
    public Text textTime;
    public Button btnUpgrade;
    public QuestUpgradeButton btnUpgrade1;
    public QuestUpgradeButton btnUpgrade2;
    public Animator m_fxBtnUpgrade1;
    public Animator m_fxBtnUpgrade2;
    public Text textUpgradeCost;
    public Text textReward;
    public Text textUpgradeReward;
    public Button btnInfo;
    public Animator m_fxUpgrade;
    public Text _tuiBuff;
    public Text _tBuffOnOff;
    public BtnLongContinue _btnQuestUp;
    /// <summary>
    /// Cached in Awake; the enabled state of the upgrade and open buttons is set through these
    /// rather than through Button.interactable.
    /// </summary>
    private DisableButton _disBtnUpgrade;
    private DisableButton _disBtnOpen;

    public GameObject _fxStartArrow;
    public GameObject _fxOpenArrow;

    /// <summary>
    /// True while the bulk buttons are out.
    /// </summary>
    private bool _isStatusSlide;
    private bool _isCountingForSlide;
    /// <summary>
    /// One timer shared by both phases: it measures the spread window while counting and the idle
    /// time while the slide is open.
    /// </summary>
    private float _elapsForSlide;
    private int _countForSlide;
    /// <summary>
    /// Steps for btnUpgrade2 and btnUpgrade1, chosen in SlideOn and used by their Reset calls.
    /// </summary>
    private int _up2Unit;
    private int _up1Unit;
    /// <summary>
    /// Set when SlideOn shows buttons that fill up to the buff goal; SlideOff clears it.
    /// </summary>
    private bool _isStatusBuffSlide;

    /// <summary>
    /// Reset and the button helpers use the DisableButton components cached here, so Awake must
    /// have run before the first Reset.
    /// </summary>
    public void Awake()
    {
        _fxStartArrow.SetActive(false);
        _fxOpenArrow.SetActive(false);
        _disBtnUpgrade = btnUpgrade.GetComponent<DisableButton>();
        _disBtnOpen = btnOpen.GetComponent<DisableButton>();
    }


    public void NotifyBecameVisible()
    {
    }

    /// <summary>
    /// Rebuilds the whole row for quest qd. per is written to the time slider and remainTime to the
    /// time text. The row's listeners are rebound and its slide state is cleared, so a recycled
    /// cell starts clean.
    /// </summary>
    public void Reset(QuestData qd, BTDouble curOpen, BTDouble curUpgradeCost, BTDouble curRewardPlus, BTDouble curReward, bool isUpgrading, float per, int remainTime)
    {
        _questIndex = qd._index;

        //update open/upgrade
        btnOpen.gameObject.SetActive(!qd._isOpened);
        btnUpgrade.gameObject.SetActive(qd._isOpened);

        //image
        imgStart.sprite = BTGameController.Instance.m_spriteProvider._iconQuests[qd._index];
        imgNotOpen.sprite = BTGameController.Instance.m_spriteProvider._iconQuestsDisable[qd._index];
        // Both buttons start disabled here; UpdateOpen and DisplayUpgrade below re-enable them
        // when IsFullToken reports enough gold for the cost.
        if (qd._isOpened)
        {
            _disBtnUpgrade.Interactable(false);
            // With isUpgrading the static image replaces the start button, the same look
            // DisplayStart gives.
            if (isUpgrading)
            {
                imgStart.gameObject.SetActive(true);
                btnStart.gameObject.SetActive(false);
            }
            else
            {
                imgStart.gameObject.SetActive(false);
                btnStart.gameObject.SetActive(true);
                txtStart.text = BTDataManager.Instance.GetLocalizedString("uiQuestStart");
            }
            imgNotOpen.gameObject.SetActive(false);
            btnInfo.interactable = true;
            // DisplayOpen sets the same opened colors, and both places must stay in step.
            textName.color = new Color(54f / 255f, 34f / 255f, 9f / 255f);
            textReward.color = Color.white;
            textTime.color = Color.white;
        }
        else
        {
            _disBtnOpen.Interactable(false);
            btnStart.gameObject.SetActive(false);
            imgStart.gameObject.SetActive(true);
            imgNotOpen.gameObject.SetActive(true);
            btnInfo.interactable = false;
            textName.color = new Color(161f / 255f, 127f / 255f, 87f / 255f);
            textReward.color = new Color(133f / 255f, 96f / 255f, 51f / 255f);
            textTime.color = new Color(133f / 255f, 96f / 255f, 51f / 255f);
        }
        UpdateOpen(curOpen);
        BT_DB.QuestParam prmQ = BTDataManager.Instance.GetQuestInfo(qd._index);
        // Buff counts as on once the stored level plus one reaches BuffLevActive, e.g. stored 9
        // with BuffLevActive 10 gives 10 >= 10, on.
        bool isBuffOn = qd._level.GetValue() + 1 >= prmQ.BuffLevActive;
        DisplayUpgrade(qd, prmQ, isBuffOn);
        UpdateTime(per, remainTime);
        // The local copy pins the index of this Reset for the info lambda, unlike _questIndex,
        // which is read when clicked.
        var prepindex = qd._index;
        // Clearing first stops repeated Resets on the same cell from stacking popup handlers.
        btnInfo.onClick.RemoveAllListeners();
        btnInfo.onClick.AddListener(() =>
        {
            PopupManager.Instance.Show(POPUP.QUEST_DETAIL, 0, prepindex);
        });

        // Hides any upgrade effect left playing from the quest this cell showed before.
        m_fxUpgrade.gameObject.SetActive(false);

        //arrow
        UnactiveArrowStart();
        // Both arrows are hidden first so that only the tutorial branch below can turn one back
        // on.
        UnactiveArrowOpen();
        var isGameStart = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_GAME_START);
        // Tutorial arrows appear only on the first quest while it is not running, after game
        // start, until the stage-50 tutorial is done; the open arrow comes before the start arrow.
        if (prepindex == 0 && isGameStart && !isUpgrading)
        {
            bool isDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
            if (!isDone)
            {
                bool PressedOpen = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_QUEST_OPEN);
                if (!PressedOpen)
                {
                    ActiveArrowOpen();
                }
                else
                {
                    bool PressedStart = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_QUEST_START);
                    if (!PressedStart)
                    {
                        ActiveArrowStart();
                    }
                }
            }
        }

        //click
        btnUpgrade.onClick.RemoveAllListeners();
        // Each click upgrades by a single level.
        btnUpgrade.onClick.AddListener(() =>
        {
            BTGameController.Instance.m_questC.ClickUpgrade(_questIndex, 1);
        });

        // Bulk buttons are hidden and all slide counters zeroed directly, without calling
        // SlideOff.
        btnUpgrade1.gameObject.SetActive(false);
        btnUpgrade2.gameObject.SetActive(false);
        _isStatusSlide = false;
        _isCountingForSlide = false;
        _elapsForSlide = 0;
        _countForSlide = 0;
        _isStatusBuffSlide = false;
    }

    /// <summary>
    /// Hides an upgrade effect still active when the cell is re-enabled; the null check lets this
    /// run before the Animator is assigned.
    /// </summary>
    void OnEnable()
    {
        if (m_fxUpgrade != null && m_fxUpgrade.gameObject.activeInHierarchy)
        {
            m_fxUpgrade.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the start button again, empties the slider and shows time as the remaining seconds.
    /// </summary>
    public void DisplayCompleteQuest(int time)
    {
        txtStart.text = BTDataManager.Instance.GetLocalizedString("uiQuestStart");
        btnStart.gameObject.SetActive(true);
        imgStart.gameObject.SetActive(false);
        UpdateTime(0, time);
    }

    /// <summary>
    /// Swaps the start button for the static image, the reverse of DisplayCompleteQuest.
    /// </summary>
    public void DisplayStart()
    {
        btnStart.gameObject.SetActive(false);
        imgStart.gameObject.SetActive(true);
    }

    /// <summary>
    /// Switches a locked row to the opened look without a full Reset. The upgrade button stays
    /// disabled until a later DisplayUpgrade re-checks gold.
    /// </summary>
    public void DisplayOpen()
    {
        btnOpen.gameObject.SetActive(false);
        btnUpgrade.gameObject.SetActive(true);
        DisButtonUpgrade(false);
        txtStart.text = BTDataManager.Instance.GetLocalizedString("uiQuestStart");
        btnStart.gameObject.SetActive(true);
        imgStart.gameObject.SetActive(false);
        imgNotOpen.gameObject.SetActive(false);
        textName.color = new Color(54f / 255f, 34f / 255f, 9f / 255f);
        textReward.color = Color.white;
        textTime.color = Color.white;
        btnInfo.interactable = true;
    }

    /// <summary>
    /// Cost is for one level from the stored level, shown next to the reward and its increment.
    /// With withUpgradeFx the effect plays and the upgrade counts toward the slide.
    /// </summary>
    public void DisplayUpgrade(QuestData qd, BT_DB.QuestParam prmQuest, bool isBuffOn, bool withUpgradeFx = false)
    {
        //토탈 레벨 표시
        int curLevel = qd.GetLevelDisplay();
        BTDouble curUpgradeCost = BTGameController.Instance.m_questC.GetCurrUpgradeCost(prmQuest, qd._level.GetValue(), 1);
        BTDouble curRewardPlus = BTGameController.Instance.m_questC.GetCurrRewardPlus(prmQuest);
        BTDouble curReward = BTGameController.Instance.m_questC.GetCurrReward(prmQuest, qd._level.GetValue());
        _txtLev.text = string.Format("Lv.{0}", curLevel);
        UpdateUpgrade(curUpgradeCost);
        UpdateReward(curRewardPlus, curReward);
        if (withUpgradeFx)
        {
            m_fxUpgrade.gameObject.SetActive(true);
            m_fxUpgrade.SetTrigger("upgrade");
            ClickUpgradeForSlide();
            // While the slide is open, each upgrade restarts its timer and both bulk buttons are
            // refreshed for the new level.
            if (_isStatusSlide)
            {
                int cur;
                int goal;
                // Once a buff-goal slide sees the goal reached, the slide closes; the DisplayReset
                // calls below still run on the hidden buttons.
                if (_isStatusBuffSlide && BTGameController.Instance.m_questC.GetCurrentIndexQuestBuffOn(_questIndex, out cur, out goal))
                {
                    SlideOff();
                    _isStatusSlide = false;
                    _isCountingForSlide = false;
                    _countForSlide = 0;
                    _elapsForSlide = 0;
                }
                btnUpgrade1.DisplayReset(qd._level.GetValue());
                btnUpgrade2.DisplayReset(qd._level.GetValue());
            }
        }

        // Reset every call so a label cleared for a higher quest shows again when the cell is
        // recycled.
        _tuiBuff.color = new Color(128f / 255f, 85f / 255f, 31f / 255f);
        int maxLevQ = BTLocalUser.Instance.GetLevel_QuestBuff();
        // With maxLevQ 3: quest 4 shows the grey lock text, quests 5 and up hide both labels, and
        // quests 0 to 3 show ON or OFF.
        if (_questIndex == maxLevQ + 1)
        {
            _tBuffOnOff.text = BTDataManager.Instance.GetLocalizedString("uiLock");
            _tBuffOnOff.color = new Color(192f / 255f, 192f / 255f, 192f / 255f);
        }
        else if (_questIndex > maxLevQ)
        {
            _tuiBuff.color = Color.clear;
            _tBuffOnOff.color = Color.clear;
        }
        else
        {
            if (isBuffOn)
            {
                _tBuffOnOff.text = BTDataManager.Instance.GetLocalizedString("uiON");
                _tBuffOnOff.color = new Color(0.5f, 0.7f, 0.09f);
            }
            else
            {
                _tBuffOnOff.text = BTDataManager.Instance.GetLocalizedString("uiOFF");
                _tBuffOnOff.color = Color.white;
            }
        }
    }

    public void UpdateTime(float per, int remainTime)
    {
        sliderTime.value = per;
        textTime.text = BTFormatter.GetFormatedTimeHMS(remainTime);
    }

    /// <summary>
    /// Passing true makes the button interactable.
    /// </summary>
    public void DisButtonUpgrade(bool isOn)
    {
        _disBtnUpgrade.Interactable(isOn);
    }

    public void DisButtonOpen(bool isOn)
    {
        _disBtnOpen.Interactable(isOn);
    }

    /// <summary>
    /// The open button is enabled only when IsFullToken reports the gold covers curOpenCost.
    /// </summary>
    public void UpdateOpen(BTDouble curOpenCost)
    {
        DisButtonOpen(BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, curOpenCost));
        txtOpenCost.text = string.Format("{0}", curOpenCost.GetStringNum());
    }

    private void UpdateUpgrade(BTDouble curUpgradeCost)
    {
        DisButtonUpgrade(BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, curUpgradeCost));
        textUpgradeCost.text = curUpgradeCost.GetStringNum();
    }

    /// <summary>
    /// The increment is wrapped in a rich-text color tag, which renders only when the Text has rich
    /// text enabled.
    /// </summary>
    private void UpdateReward(BTDouble curRewardPlus, BTDouble curReward)
    {
        textUpgradeReward.text = string.Format("{0}<color=#ffd618>(+{1})</color>", BTDataManager.Instance.GetLocalizedString("uiUpgrade"), curRewardPlus.GetStringNum());
        textReward.text = curReward.GetStringNum();
    }

    /// <summary>
    /// Add dt to whichever timer is active: the open slide or the counting window.
    /// </summary>
    public void DoUpdate(float dt)
    {
        if (_isStatusSlide)
        {
            _elapsForSlide += dt;
            // When the slide opens, the timer is not reset, so a slide opened 1.5 s into the
            // window closes after 3.5 s more without another upgrade.
            if (_elapsForSlide > DURATION_FOR_POINT)
            {
                SlideOff();
                _isStatusSlide = false;
                _isCountingForSlide = false;
                _countForSlide = 0;
                _elapsForSlide = 0;
            }
        }
        else
        {
            if (_isCountingForSlide)
            {
                _elapsForSlide += dt;
                // Window expired: the count starts again from zero at the next upgrade.
                if (_elapsForSlide > DURATION_FOR_SPREAD)
                {
                    _isCountingForSlide = false;
                    _countForSlide = 0;
                    _elapsForSlide = 0;
                }
            }
        }
    }

    /// <summary>
    /// Upgrade 1 starts the window with count 1, upgrade 2 makes count 2, and upgrade 3 makes count
    /// 3 &gt; 2 and opens the slide. While the slide is open, an upgrade only restarts its timer.
    /// </summary>
    private void ClickUpgradeForSlide()
    {
        if (_isStatusSlide)
        {
            _elapsForSlide = 0;
            return;
        }
        _countForSlide++;
        if (_isCountingForSlide)
        {
            if (_countForSlide > 2)
            {
                SlideOn();
                _isStatusSlide = true;
            }
        }
        else
        {
            _isCountingForSlide = true;
            _elapsForSlide = 0;
        }
    }

    /// <summary>
    /// For quests above the buff level, or when the buff goal is already on, the steps are the
    /// largest of 10000, 1000 and 100 for which IsPossibleUpgrade returns true, paired with 100, 50
    /// and 10; the default is 100 and 10.
    /// </summary>
    private void SlideOn()
    {
        int curMaxLev = BTLocalUser.Instance.GetLevel_QuestBuff();
        int cur;
        int goal;
        bool isBuffGoalOn = BTGameController.Instance.m_questC.GetCurrentIndexQuestBuffOn(_questIndex, out cur, out goal);

        if (_questIndex > curMaxLev)
        {
            //unique
            if (BTGameController.Instance.m_questC.IsPossibleUpgrade(_questIndex, 10000))
            {
                _up2Unit = 10000;
                _up1Unit = 100;
            }
            else if (BTGameController.Instance.m_questC.IsPossibleUpgrade(_questIndex, 1000))
            {
                _up2Unit = 1000;
                _up1Unit = 50;
            }
            else if (BTGameController.Instance.m_questC.IsPossibleUpgrade(_questIndex, 100))
            {
                _up2Unit = 100;
                _up1Unit = 10;
            }
            else
            {
                _up2Unit = 100;
                _up1Unit = 10;
            }

            btnUpgrade1.gameObject.SetActive(true);
            btnUpgrade2.gameObject.SetActive(true);

            btnUpgrade1.Reset(_questIndex, cur, _up1Unit);
            btnUpgrade2.Reset(_questIndex, cur, _up2Unit);

            m_fxBtnUpgrade1.SetTrigger("slide");
            m_fxBtnUpgrade2.SetTrigger("slide");
        }
        else if (isBuffGoalOn)
        {
            if (BTGameController.Instance.m_questC.IsPossibleUpgrade(_questIndex, 10000))
            {
                _up2Unit = 10000;
                _up1Unit = 100;
            }
            else if (BTGameController.Instance.m_questC.IsPossibleUpgrade(_questIndex, 1000))
            {
                _up2Unit = 1000;
                _up1Unit = 50;
            }
            else if (BTGameController.Instance.m_questC.IsPossibleUpgrade(_questIndex, 100))
            {
                _up2Unit = 100;
                _up1Unit = 10;
            }
            else
            {
                _up2Unit = 100;
                _up1Unit = 10;
            }
            btnUpgrade1.gameObject.SetActive(true);
            btnUpgrade2.gameObject.SetActive(true);
            btnUpgrade1.Reset(_questIndex, cur, _up1Unit);
            btnUpgrade2.Reset(_questIndex, cur, _up2Unit);

            m_fxBtnUpgrade1.SetTrigger("slide");
            m_fxBtnUpgrade2.SetTrigger("slide");
        }
        else
        {
            //buff Max
            _isStatusBuffSlide = true;
            // Levels left before the goal: cur 37 with goal 50 gives 12, so the buttons show +10
            // and +12. Below 10 only the first button appears, with the remainder. The buff flag
            // makes the buttons recompute their steps.
            int remainUp = goal - cur - 1;
            if (remainUp >= 10)
            {
                _up2Unit = remainUp;
                _up1Unit = 10;
                btnUpgrade1.gameObject.SetActive(true);
                btnUpgrade2.gameObject.SetActive(true);
                btnUpgrade1.Reset(_questIndex, cur, _up1Unit, false);
                btnUpgrade2.Reset(_questIndex, cur, _up2Unit, true);

                m_fxBtnUpgrade1.SetTrigger("slide");
                m_fxBtnUpgrade2.SetTrigger("slide");
            }
            else
            {
                _up1Unit = remainUp;
                btnUpgrade1.gameObject.SetActive(true);
                btnUpgrade1.Reset(_questIndex, cur, _up1Unit, true);

                m_fxBtnUpgrade1.SetTrigger("slide");
            }
        }
    }
    /// <summary>
    /// Callers reset the slide counters themselves after this.
    /// </summary>
    private void SlideOff()
    {
        _isStatusBuffSlide = false;
        btnUpgrade1.gameObject.SetActive(false);
        btnUpgrade2.gameObject.SetActive(false);
    }

    /// <summary>
    /// The arrow helpers toggle the tutorial arrow objects; Reset hides both before deciding which
    /// to show.
    /// </summary>
    public void ActiveArrowStart()
    {
        _fxStartArrow.SetActive(true);
        _fxStartArrow.SetActive(true);
    }
    public void UnactiveArrowStart()
    {
        _fxStartArrow.SetActive(false);
    }
    public void ActiveArrowOpen()
    {
        _fxOpenArrow.SetActive(true);
    }
    public void UnactiveArrowOpen()
    {
        _fxOpenArrow.SetActive(false);
    }
}
