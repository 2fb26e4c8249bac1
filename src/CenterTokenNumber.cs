using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A price label: the token's icon beside the amount.
/// </summary>
public class CenterTokenNumber : MonoBehaviour
{
	public Image _imgToken;
	public Text _tNum;

	public void Reset(TOKEN token, int num)
	{
		_imgToken.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[(int)token];
		_tNum.text = string.Format("{0}", num);
	}
}
