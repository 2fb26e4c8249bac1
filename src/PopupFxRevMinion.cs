/*
 * Plays a reveal effect that shows two minions. The parameter index picks the first frame and the
 * parameter object picks the second, whose name is displayed.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopupFxRevMinion : MonoBehaviour, IPopup 
{
	// ui
	public Animator _aniFx;
	public Image _imgFrame;
	public Image _imgRevFrame;
	public Text _tDesc;
	
	void Awake()
	{
	}
	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		// The parameter object feeds the second frame and its name key.
		int revIndex = (int)param.GetParam();
		int index = param.GetParamIndex();
		
		_imgFrame.sprite = BTGameController.Instance.m_spriteProvider._iconMinions[index];
		_imgRevFrame.sprite = BTGameController.Instance.m_spriteProvider._iconMinions[revIndex];
		_tDesc.text = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", revIndex));
		
		_aniFx.SetTrigger("rev");
	}
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion
}
