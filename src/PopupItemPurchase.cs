/*
 * Shows a shop item's icon, localized name, description and cost. It binds the buy button to the
 * action passed into GoActive(UnityAction); the parameterless GoActive does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

using BT;

public class PopupItemPurchase : MonoBehaviour, IPopup 
{
	// ui
	public Image _imgItem;
	public Text _tItemName;
	public Text _tItemDesc;
	public Text _tItemCost;
	public Button _btnBuy;
	
	private bool _isStarted;
	public int _popupIndex;
	
	void Awake()
	{
		_isStarted = false;
	}

	public void GoActive()
	{
	}
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
		PanelParam param = GetComponent<PanelParam>();
		// The parameter value is the displayed cost and the index is the shop item number used for
		// every lookup.
		uint cost = param.GetParam();
		int shopIndex = param.GetParamIndex();
		
		// databind
		if( !_isStarted)
		{
			_isStarted = true;
		}
		_tItemName.text = BTDataManager.Instance.GetLocalizedString("shop" + shopIndex);
		_tItemCost.text = string.Format("{0}", cost);
		// Clearing listeners first makes the buy button run only the latest action.
		_btnBuy.onClick.RemoveAllListeners();
		_btnBuy.onClick.AddListener(action);
		_imgItem.sprite = BTGameController.Instance.m_spriteProvider._iconShop[shopIndex];
		_tItemDesc.text = BTDataManager.Instance.GetLocalizedString("shopDesc" + shopIndex);

		// Items 10 and 11 insert a gold amount into their description: the quest per-second reward
		// times 300 or 6000 respectively.
		if( shopIndex == 10)
		{
			BTDouble rewardGold = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();
			rewardGold.Multiple(300);
			_tItemDesc.text = string.Format(BTDataManager.Instance.GetLocalizedString(string.Format("shopDesc{0}", shopIndex)), rewardGold.GetStringNum());
		}else if(shopIndex == 11)
		{
			BTDouble rewardGold = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();
			rewardGold.Multiple(6000);
			_tItemDesc.text = string.Format(BTDataManager.Instance.GetLocalizedString(string.Format("shopDesc{0}", shopIndex)), rewardGold.GetStringNum());
		}else{
			// Every other item shows its localized description unformatted.
			_tItemDesc.text = BTDataManager.Instance.GetLocalizedString(string.Format("shopDesc{0}", shopIndex));
		}
	}
	#endregion	        
}
