using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug console on the main camera: keeps the latest log lines and shows them while toggled on.
/// </summary>
public class Console : MonoBehaviour
{
	const int MAX_LINES = 50;

	public GameObject _panel;
	public Text _tLog;

	List<string> _lines = new List<string>();
	bool _isShow;

	void OnEnable()
	{
		Application.logMessageReceived += HandleLog;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}

	void HandleLog(string condition, string stackTrace, LogType type)
	{
		_lines.Add(string.Format("[{0}] {1}", type, condition));
		if (_lines.Count > MAX_LINES)
		{
			_lines.RemoveAt(0);
		}

		if (_isShow)
		{
			_tLog.text = string.Join("\n", _lines.ToArray());
		}
	}

	public void ShowToggle()
	{
		_isShow = !_isShow;
		_panel.SetActive(_isShow);
		if (_isShow)
		{
			_tLog.text = string.Join("\n", _lines.ToArray());
		}
	}
}
