/// <summary>
/// One mail from the server with up to two rewards; the second is TOKEN.NONE when unused.
/// </summary>
public class BTMail
{
	public string _mailId;
	public string _title;
	public string _msg;
	public TOKEN _tokenReward0;
	public int _valReward0;
	public TOKEN _tokenReward1;
	public int _valReward1;
	public bool _isDeleted;

	public BTMail(string mailId, string title, string msg, TOKEN tokenReward0, int valReward0, TOKEN tokenReward1, int valReward1)
	{
		_mailId = mailId;
		_title = title;
		_msg = msg;
		_tokenReward0 = tokenReward0;
		_valReward0 = valReward0;
		_tokenReward1 = tokenReward1;
		_valReward1 = valReward1;
		_isDeleted = false;
	}
}
