using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Repeats the click of the Button it sits on while that button is held down: the first repeat
/// comes _delayStart seconds after the press, then one every _interval seconds.
/// </summary>
public class BtnLongContinue : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public float _delayStart = 0.5f;
	public float _interval = 0.1f;

	Button _btn;
	bool _isPressed;
	float _elapsed;
	float _nextTime;

	void Awake()
	{
		_btn = GetComponent<Button>();
	}

	void OnDisable()
	{
		_isPressed = false;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		_isPressed = true;
		_elapsed = 0f;
		_nextTime = _delayStart;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		_isPressed = false;
	}

	void Update()
	{
		// Repeating stops once the button turns non-interactable, e.g. when gold runs out.
		if (!_isPressed || !_btn.interactable)
		{
			return;
		}

		_elapsed += Time.deltaTime;
		if (_elapsed >= _nextTime)
		{
			_btn.onClick.Invoke();
			_nextTime += _interval;
		}
	}
}
