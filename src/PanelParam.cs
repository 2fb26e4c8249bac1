using System;
using UnityEngine;

/// <summary>
/// Holds the two values PopupManager.Show passed to the popup it sits on: an item id and an index
/// object (a number, an enum, a string or a dictionary, depending on the popup).
/// </summary>
public class PanelParam : MonoBehaviour
{
	uint _param;
	object _paramObj;

	public void SetParam(uint param, object paramObj)
	{
		_param = param;
		_paramObj = paramObj;
	}

	public uint GetParam()
	{
		return _param;
	}

	/// <summary>
	/// The index object as an int, converted only when asked; null gives 0.
	/// </summary>
	public int GetParamIndex()
	{
		return Convert.ToInt32(_paramObj);
	}

	public object GetParamObj()
	{
		return _paramObj;
	}
}
