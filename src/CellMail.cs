using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// One mail: title and up to two rewards. Take asks the server to claim it; the TAKE_MAIL reply
/// makes PopupMailBox call ResetDisplay. A claimed mail stays in the list, greyed out.
/// </summary>
public class CellMail : TableViewCell
{
	public Text _tTitle;
	public Image _imgReward0;
	public Text _tReward0;
	public Image _imgReward1;
	public Text _tReward1;
	public Button _btnTake;
	public Button _btnDetail;

	BTMail _mail;

	public void Reset(BTMail mail)
	{
		_mail = mail;

		_btnTake.onClick.RemoveAllListeners();
		_btnTake.onClick.AddListener(() =>
		{
			if (_mail._isDeleted)
			{
				return;
			}
			BTLambdaAPI.Instance.CallTakeMail(_mail._mailId);
		});

		_btnDetail.onClick.RemoveAllListeners();
		_btnDetail.onClick.AddListener(() =>
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("title", _mail._title);
			dic.Add("msg", _mail._msg);
			PopupManager.Instance.Show(POPUP.MAIL_DEAIL, 0, dic);
		});

		ResetDisplay();
	}

	public void ResetDisplay()
	{
		_tTitle.text = _mail._title;

		_imgReward0.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[(int)_mail._tokenReward0];
		_tReward0.text = string.Format("{0}", _mail._valReward0);

		bool hasReward1 = _mail._tokenReward1 != TOKEN.NONE;
		_imgReward1.gameObject.SetActive(hasReward1);
		_tReward1.gameObject.SetActive(hasReward1);
		if (hasReward1)
		{
			_imgReward1.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[(int)_mail._tokenReward1];
			_tReward1.text = string.Format("{0}", _mail._valReward1);
		}

		_btnTake.interactable = !_mail._isDeleted;
	}
}
