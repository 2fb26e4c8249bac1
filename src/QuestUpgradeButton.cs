/*
 * A bulk-upgrade button shown by QuestElement's slide. Reset fixes its quest, step and buff-goal
 * mode, shows the step and cost, enables it only when gold covers the cost, and rebinds the click.
 * DisplayReset refreshes cost and state after the level changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestUpgradeButton : MonoBehaviour
{
    private DisableButton _disBtnUpgrade;
    private Button _btnUpgrade;
    public Text _tUpgradeUnit;
    public Text _tCost;
    private int _upgradeUnit;
    private int _indexQ;
    private bool _isBuffSlide;
    
	void Awake () 
    {
        _disBtnUpgrade = GetComponent<DisableButton>();
        _btnUpgrade = GetComponent<Button>();
	}
	
    /// <summary>
    /// The components are fetched here too if Awake has not yet cached them.
    /// </summary>
    public void Reset(int indexQ, int curLev, int upgradeUnit, bool isBuffSlide = false)
    {
        _indexQ = indexQ;
        _upgradeUnit = upgradeUnit;
        _isBuffSlide = isBuffSlide;
        if (_disBtnUpgrade == null)
        {
            _disBtnUpgrade = GetComponent<DisableButton>();
            _btnUpgrade = GetComponent<Button>();
        }
        BT_DB.QuestParam prmQ = BTDataManager.Instance.GetQuestInfo(indexQ);
        BTDouble curCost = BTGameController.Instance.m_questC.GetCurrUpgradeCost(prmQ, curLev, upgradeUnit);
        _tUpgradeUnit.text = string.Format("{0} +{1}", BTDataManager.Instance.GetLocalizedString("uiUpgrade"), upgradeUnit);
        _tCost.text = string.Format("{0}", curCost.GetStringNum());
        var isAbleUpgrade = BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, curCost);
        _disBtnUpgrade.Interactable(isAbleUpgrade);
        _btnUpgrade.onClick.RemoveAllListeners();
        // indexQ is captured from this call, but _upgradeUnit is read at click time, so a step
        // recomputed by DisplayReset takes effect without rebinding.
        _btnUpgrade.onClick.AddListener(() => 
        {
            BTGameController.Instance.m_questC.ClickUpgrade(indexQ, _upgradeUnit);
        });
    }

    /// <summary>
    /// In buff-goal mode the step becomes goal minus curLev minus one, e.g. goal 50 at level 40
    /// gives +9, before cost and state are recomputed.
    /// </summary>
    public void DisplayReset(int curLev)
    {
        if (_isBuffSlide)
        {
            int cur;
            int goal;
            var isBuffGoalOn = BTGameController.Instance.m_questC.GetCurrentIndexQuestBuffOn(_indexQ, out cur, out goal);
            var remainUp = goal - curLev -1;
            _upgradeUnit = remainUp;
        }

        BT_DB.QuestParam prmQ = BTDataManager.Instance.GetQuestInfo(_indexQ);
        BTDouble curCost = BTGameController.Instance.m_questC.GetCurrUpgradeCost(prmQ, curLev, _upgradeUnit);
        _tUpgradeUnit.text = string.Format("{0} +{1}", BTDataManager.Instance.GetLocalizedString("uiUpgrade"), _upgradeUnit);
        _tCost.text = string.Format("{0}", curCost.GetStringNum());
        var isAbleUpgrade = BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, curCost);
        _disBtnUpgrade.Interactable(isAbleUpgrade);
    }
}
