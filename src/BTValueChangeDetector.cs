using System.Collections.Generic;

/// <summary>
/// Passes a changed value to every receiver registered on its key. Receivers that were destroyed
/// are dropped when their key is next used.
/// </summary>
public class BTValueChangeDetector
{
	static BTValueChangeDetector _instance;

	Dictionary<int, List<BTValueReciever>> _recievers = new Dictionary<int, List<BTValueReciever>>();

	public static BTValueChangeDetector Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BTValueChangeDetector();
			}
			return _instance;
		}
	}

	public void Regist(int key, BTValueReciever reciever)
	{
		List<BTValueReciever> list;
		if (_recievers.TryGetValue(key, out list) == false)
		{
			list = new List<BTValueReciever>();
			_recievers.Add(key, list);
		}

		if (list.Contains(reciever) == false)
		{
			list.Add(reciever);
		}
	}

	public void Regist(GAME_VALUE key, BTValueReciever reciever)
	{
		Regist((int)key, reciever);
	}

	public bool IsRegist(int key)
	{
		return GetRecievers(key).Count > 0;
	}

	public void Detect_Value_Int(int key, int value)
	{
		// A copy, so a receiver may register or be destroyed while being notified.
		List<BTValueReciever> list = new List<BTValueReciever>(GetRecievers(key));
		for (int i = 0; i < list.Count; ++i)
		{
			list[i].Notify(value);
		}
	}

	public void Detect_Value_String(int key, string value)
	{
		foreach (BTValueReciever reciever in GetRecievers(key).ToArray())
		{
			reciever.NotifyString(value);
		}
	}

	List<BTValueReciever> GetRecievers(int key)
	{
		List<BTValueReciever> list;
		if (_recievers.TryGetValue(key, out list) == false)
		{
			return new List<BTValueReciever>();
		}

		list.RemoveAll(r => r == null);
		return list;
	}
}
