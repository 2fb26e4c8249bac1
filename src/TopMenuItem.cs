using UnityEngine;

/// <summary>
/// Top bar of the minion and relic screens; shows which way the inventory is sorted.
/// </summary>
public class TopMenuItem : MonoBehaviour
{
	public GameObject _goSortUp;
	public GameObject _goSortDown;

	/// <summary>
	/// The inventory starts sorted up, as BTItemController does.
	/// </summary>
	public void Init()
	{
		SortUpDown(false);
	}

	public void SortUpDown(bool isDown)
	{
		_goSortUp.SetActive(!isDown);
		_goSortDown.SetActive(isDown);
	}
}
