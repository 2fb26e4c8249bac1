using UnityEngine;

/// <summary>
/// Base of the components that BTValueChangeDetector notifies; the key a receiver listens on is
/// (int)_category + _subKey.
/// </summary>
public class BTValueReciever : MonoBehaviour
{
	public GAME_VALUE _category;
	public int _subKey;

	public virtual void Notify(int value)
	{
	}

	public virtual void NotifyString(string value)
	{
	}
}
