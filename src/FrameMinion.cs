using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Display slot for one minion ("UI/Common/Frame Minion"): icon and "+N" reinforce text; a minion
/// shown as off is drawn dimmed.
/// </summary>
public class FrameMinion : MonoBehaviour
{
	public Text _tReinforce;
	public Image _imgMinion;
	public Button _btn;

	public void Reset(int minionIndex, int reinforce, bool isOn, UnityEngine.Events.UnityAction ua)
	{
		if(reinforce > 0)
			_tReinforce.text = string.Format("+{0}", reinforce);
		else
			_tReinforce.text = string.Empty;

		_imgMinion.sprite = BTGameController.Instance.m_spriteProvider._iconMinions[minionIndex];

		if(isOn)
			_imgMinion.color = Color.white;
		else
			_imgMinion.color = new Color(0.65f, 0.65f, 0.65f);

		// Frames are reused, so old listeners are cleared before the new one is added.
		_btn.onClick.RemoveAllListeners();
		if(ua != null)
			_btn.onClick.AddListener(ua);
	}
}
