/*
 * A level-up button for one minion that shows how many levels a click adds and their gold cost,
 * and is enabled only when the player has enough gold. Reset binds the button to a minion id and
 * type index and sets its click handler. DisplayReset redraws the text and state after the level
 * changes, reusing the values stored by Reset, so Reset must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinionUpgradeButton : MonoBehaviour
{
    private DisableButton _disBtnUpgrade;
    private Button _btnUpgrade;
    public Text _tUpgradeUnit;
    public Text _tCost;

    /// <summary>
    /// Levels per click. Near the cap it is clamped to the levels left, and the clamp persists into
    /// later calls. For example, a cap of 30 at level 27 turns 10 into 3.
    /// </summary>
    int _upgradeUnit;
    int _indexQ;
    uint _mid;

    void Awake()
    {
        _disBtnUpgrade = GetComponent<DisableButton>();
        _btnUpgrade = GetComponent<Button>();
    }

    public void Reset(uint mid, int indexQ, int curLev, int upgradeUnit)
    {
        _mid = mid;
        _indexQ = indexQ;
        _upgradeUnit = upgradeUnit;

        // Reset can run before Awake on an inactive object, so the components are fetched again
        // here.
        if (_disBtnUpgrade == null)
        {
            _disBtnUpgrade = GetComponent<DisableButton>();
            _btnUpgrade = GetComponent<Button>();
        }

        BT_DB.MinionParam param = BTDataManager.Instance.GetMinionInfo(_indexQ);
        int maxLev = Defs.GetMaxLevelRank(param.Rank);

        // At level 25 with a cap of 30, 25 + 10 exceeds 30, so the unit becomes 5 and the label
        // shows the max-level text instead of "+n". At exactly the cap the unit becomes 0.
        if (curLev + _upgradeUnit > maxLev)
        {
            int remainLevel = maxLev - curLev;
            _upgradeUnit = remainLevel;

            _tUpgradeUnit.text = string.Format("{0}", BTDataManager.Instance.GetLocalizedString("uiMaxLevel"));
        }
        else
        {
            _tUpgradeUnit.text = string.Format("{0} +{1}"
                , BTDataManager.Instance.GetLocalizedString("uiLevup")
                , _upgradeUnit);
        }


        BTDouble cost = BTGameController.Instance.m_myDeckC.GetCostLevupMinion((RANK)param.Rank, curLev, _upgradeUnit);
        _tCost.text = string.Format("{0}", cost.GetStringNum());

        bool isEnoughGold = BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, cost);

        _disBtnUpgrade.Interactable(
            isEnoughGold
        );

        // The handler captures a copy of the id but reads _upgradeUnit when clicked, so a later
        // clamp in DisplayReset changes what the click sends.
        uint minionId = _mid;
        _btnUpgrade.onClick.RemoveAllListeners();
        _btnUpgrade.onClick.AddListener(() =>
        {
            BTGameController.Instance.m_myDeckC.ClickEndLong(minionId, _upgradeUnit);
        });
    }

    public void DisplayReset(int curLev)
    {
        BT_DB.MinionParam param = BTDataManager.Instance.GetMinionInfo(_indexQ);
        int maxLev = Defs.GetMaxLevelRank(param.Rank);

        // Hides the button once the cap is reached; nothing in this class shows it again.
        if (curLev >= maxLev)
        {
            gameObject.SetActive(false);
            return;
        }


        if (curLev + _upgradeUnit > maxLev)
        {
            int remainLevel = maxLev - curLev;
            _upgradeUnit = remainLevel;

            _tUpgradeUnit.text = string.Format("{0}", BTDataManager.Instance.GetLocalizedString("uiMaxLevel"));
        }
        else
        {
            _tUpgradeUnit.text = string.Format("{0} +{1}"
                , BTDataManager.Instance.GetLocalizedString("uiLevup")
                , _upgradeUnit);
        }


        BTDouble cost = BTGameController.Instance.m_myDeckC.GetCostLevupMinion((RANK)param.Rank, curLev, _upgradeUnit);
        _tCost.text = string.Format("{0}", cost.GetStringNum());

        bool isEnoughGold = BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, cost);

        _disBtnUpgrade.Interactable(
            isEnoughGold
        );
    }
}
