/*
 * Toggle that tints its image an opaque dark color while on and clears it while off; the image
 * starts clear whatever the toggle's initial state.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameLowBattery : MonoBehaviour {
	public Image _imgLowBattery;

	void Awake()
	{
	}

	void Start()
	{
		Toggle toggle = GetComponent<Toggle>();
		_imgLowBattery.color = Color.clear;

		toggle.onValueChanged.RemoveAllListeners();
		toggle.onValueChanged.AddListener(LowBatteryChanged);
	}

	public void LowBatteryChanged(bool inOn)
	{
		if(inOn)
		{
			_imgLowBattery.color = new Color(0.17f, 0.11f, 0.035f, 1.0f);
		}
		else
		{
			_imgLowBattery.color = Color.clear;
		}
	}
}
