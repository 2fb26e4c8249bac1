using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One spell button: casts its spell while on, shows the cooldown while off, and is blocked while
/// silenced. The enemy's buttons in PVP only show their spell and are never pressed.
/// </summary>
public class BtnMagic : MonoBehaviour
{
	public Image _imgMagic;
	public Text _tTimer;
	public Slider _sliderTimer;
	public GameObject _goSilent;
	public Animator _aniSilent;

	Button _btn;
	int _magicIndex;
	bool _isOn;
	bool _isSilent;
	bool _isNoInteractable;

	public void Init(int magicIndex)
	{
		_magicIndex = magicIndex;

		GetButton().onClick.RemoveAllListeners();
		GetButton().onClick.AddListener(() =>
		{
			BTGameController.Instance.m_magicC.ClickMagicButton(_magicIndex);
			// The cast started the cooldown; CompleteMethod turns the button back on.
			SetOn(false);
		});
	}

	public int GetIndex()
	{
		return _magicIndex;
	}

	/// <summary>
	/// On: ready to cast. Off: cooling down, with the timer shown.
	/// </summary>
	public void SetOn(bool on)
	{
		_isOn = on;
		ShowIcon(on);
		_tTimer.gameObject.SetActive(!on);
		_sliderTimer.gameObject.SetActive(!on);
		RefreshInteractable();
	}

	/// <summary>
	/// Shows the spell lit (on) or spent (off) on a button that can never be pressed.
	/// </summary>
	public void SetNoInteractableOn(bool on)
	{
		_isNoInteractable = true;
		_isOn = on;
		ShowIcon(on);
		_tTimer.gameObject.SetActive(false);
		_sliderTimer.gameObject.SetActive(false);
		RefreshInteractable();
	}

	public void SetTimer(int time, float percent)
	{
		_tTimer.text = string.Format("{0}", time);
		_sliderTimer.value = percent;
	}

	public void AniFxSilent()
	{
		_isSilent = true;
		_goSilent.SetActive(true);
		_aniSilent.SetTrigger("silent");
		RefreshInteractable();
	}

	public void disActiveSilent()
	{
		_isSilent = false;
		_goSilent.SetActive(false);
		RefreshInteractable();
	}

	void ShowIcon(bool on)
	{
		if (on)
			_imgMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[_magicIndex];
		else
			_imgMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagicDisable[_magicIndex];
	}

	void RefreshInteractable()
	{
		GetButton().interactable = _isOn && !_isSilent && !_isNoInteractable;
	}

	// Fetched on first use: a button that starts inactive gets calls before it ever wakes.
	Button GetButton()
	{
		if (_btn == null)
		{
			_btn = GetComponent<Button>();
		}
		return _btn;
	}
}
