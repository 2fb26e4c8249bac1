using UnityEngine;

/// <summary>
/// Timed shop effects, one BTUpgradeController slot each: 121 double speed, 122 power-up x10,
/// 123 gold, 124 speed x5. The in-game shop icons show which are running.
/// </summary>
public class BTShopController : MonoBehaviour
{
	const int INDEX_SPEED2 = 121;
	const int INDEX_POWERUP10 = 122;
	const int INDEX_GET_GOLD = 123;
	const int INDEX_SPEED5 = 124;

	/// <summary>
	/// The in-game icons of the four effects, each listening on 12000 + its slot.
	/// </summary>
	public IngameShopIcon[] _shopIcons;

	BTUpgradeController _upgradeC;

	public void Init()
	{
		_upgradeC = GetComponent<BTUpgradeController>();
		_upgradeC.Init(1f);

		RestoreTime(INDEX_SPEED2, BTLocalUser.Instance.GetLoadedShopSpeed2Time());
		RestoreTime(INDEX_POWERUP10, BTLocalUser.Instance.GetLoadedShopPowerup10Time());
		RestoreTime(INDEX_GET_GOLD, BTLocalUser.Instance.GetLoadedShopGetGoldTime());
		RestoreTime(INDEX_SPEED5, BTLocalUser.Instance.GetLoadedShopSpeed5());

		for (int i = 0; i < _shopIcons.Length; ++i)
		{
			_shopIcons[i].Register();
		}
	}

	/// <summary>
	/// Restarts an effect whose saved end time is still ahead.
	/// </summary>
	void RestoreTime(int index, double endTime)
	{
		double remain = endTime - Formula.GetUnixTimeStampUTC();
		if (remain > 0)
		{
			_upgradeC.StartUpgradeWithRemainTime(index, remain);
		}
	}

	/// <summary>
	/// End time (Unix seconds) of a running effect, 0 when it is off.
	/// </summary>
	public double GetUpgradeEndTime(int shopItemIndex)
	{
		return _upgradeC.GetEndTime(shopItemIndex);
	}

	public bool IsSpeed5State()
	{
		return _upgradeC.IsExist(INDEX_SPEED5);
	}

	public bool IsSpeed2State()
	{
		return _upgradeC.IsExist(INDEX_SPEED2);
	}

	public bool IsPowerup10State()
	{
		return _upgradeC.IsExist(INDEX_POWERUP10);
	}

	/// <summary>
	/// Adds sec seconds of speed x5, on top of what is left.
	/// </summary>
	public void ProvideSpeed5(int sec)
	{
		double remain = _upgradeC.GetRemainTime(INDEX_SPEED5);
		_upgradeC.StartUpgradeWithRemainTime(INDEX_SPEED5, remain + sec);

		NotifyIngameHyogwa();
	}

	/// <summary>
	/// Sends each effect's remaining seconds (0 when off) to the shop icon listening on 12000 +
	/// its slot.
	/// </summary>
	public void NotifyIngameHyogwa()
	{
		for (int i = INDEX_SPEED2; i <= INDEX_SPEED5; ++i)
		{
			UpdateMethod(i);
		}
	}

	public void CompleteMethod(int index)
	{
		BTValueChangeDetector.Instance.Detect_Value_Int(12000 + index, 0);
	}

	public void UpdateMethod(int index)
	{
		int remain = Mathf.CeilToInt((float)_upgradeC.GetRemainTime(index));
		BTValueChangeDetector.Instance.Detect_Value_Int(12000 + index, remain);
	}
}
