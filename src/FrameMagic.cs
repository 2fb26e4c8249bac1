using UnityEngine;
using UnityEngine.UI;

public class FrameMagic : MonoBehaviour
{
	public Image _imgMagic;
	public Button _btn;

	void Awake()
	{
	}

	/// <summary>
	/// index selects the enabled or disabled icon from the sprite lists. A null action disables the
	/// button but leaves its old listeners; a non-null action enables it and replaces them.
	/// </summary>
	public void Reset(int index, bool isOn, UnityEngine.Events.UnityAction ua = null)
	{
		if(isOn == true)
		{
			_imgMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[index];
		}
		else
		{
			_imgMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagicDisable[index];
		}

		if(ua != null)
		{
			_btn.interactable = true;
			_btn.onClick.RemoveAllListeners();
			_btn.onClick.AddListener(ua);
		}
		else
		{
			_btn.interactable = false;
		}
	}
}
