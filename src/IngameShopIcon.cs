/*
 * Shop badge that does nothing at Start; Register must be called after _subKey is set, so it
 * registers under 12000 plus that key and then requests a notify.
 */
using UnityEngine;
using UnityEngine.UI;
using BT;

public class IngameShopIcon : BTValueReciever {

	Image _imgBadge;

	void Start()
	{
	}

	public void Register()
	{
		_imgBadge = GetComponent<Image>();
		BTValueChangeDetector.Instance.Regist(12000 + _subKey, this);

		BTGameController.Instance.m_shopC.NotifyIngameHyogwa();
	}

	public override void Notify (int value)
	{
		if(value > 0)
		{
			_imgBadge.color = Color.white;
		}
		else
		{
			_imgBadge.color = Color.clear;
		}
	}
}
