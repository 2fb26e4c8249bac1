/*
 * Plays a reveal effect for a relic obtained from a box. The parameter object is the relic id and
 * the parameter index is the shop box number.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopupFxRandomBox : MonoBehaviour, IPopup 
{
	// ui
	public Animator _aniFx;
	public Image _imgRelicFrame;
	public Image _imgShopItem;
	public Text _tDesc;
	public Image _imgRank;
	
	void Awake()
	{
	}
	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		int id = (int)param.GetParam();
		BT_DB.RelicParam relicParam = BTDataManager.Instance.GetRelicInfo(id);
		// The rank sprite is set only when relic info exists; otherwise the previous sprite stays.
		if( relicParam != null){
			_imgRank.sprite = BTGameController.Instance.m_spriteProvider._iconRanks[relicParam.Rank];
		}
		
		int boxIndex = param.GetParamIndex();
		
		// The relic id also indexes the relic icon array directly.
		_imgRelicFrame.sprite = BTGameController.Instance.m_spriteProvider._iconRelics[id];
		_imgShopItem.sprite = BTGameController.Instance.m_spriteProvider._iconShop[boxIndex];
		_tDesc.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", id));
		
		_aniFx.SetTrigger("rev");
	}
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion
}
