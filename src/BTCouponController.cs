/*
 * Holds two separate text-entry buffers, one for coupon codes and one for save-load codes, each
 * grown a character at a time, trimmed from the end and cleared. Init must run before any other
 * call, because both builders stay null until then.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class BTCouponController : MonoBehaviour {
	private const int MAX_COUPON_LENGTH = 10;
	private const int MAX_SAVELOAD_CODE_LENGTH = 10;
    public void Init(){
		sb = new StringBuilder();

		_sb_saveload = new StringBuilder();
    }

	public string GetCurrCouponText(){
		return sb.ToString();
	}

	public void AppendChar(char c)
	{
		// A buffer already at 10 takes no more characters.
		if (sb.Length >= MAX_COUPON_LENGTH)
		{
			return;
		}
		sb.Append(c);
		
	}

	public void BackSpace()
	{
		int num = sb.Length;
		if (num == 0)
		{
			return;
		}
		// Drops only the last character, e.g. "AB3" becomes "AB"; an empty buffer is left as it
		// is.
		sb.Remove(num - 1, 1);
	}

	public void Reset()
	{
		int length = sb.Length;
		// Removing the full length leaves an empty builder that later appends reuse.
		sb.Remove(0, length);
	}

	public string Load_GetCurrLoadCodeText(){
		return _sb_saveload.ToString();
	}

	public void Load_AppendChar(char c)
	{
		// The same rule applies here: the save-load code stops at 10 characters.
		if (_sb_saveload.Length >= MAX_SAVELOAD_CODE_LENGTH)
		{
			return;
		}
		
		_sb_saveload.Append(c);
		
	}

	public void Load_BackSpace()
	{
		int num = _sb_saveload.Length;
		if (num == 0)
		{
			return;
		}
		_sb_saveload.Remove(num - 1, 1);
	}

	public void Load_Reset()
	{
		int length = _sb_saveload.Length;
		_sb_saveload.Remove(0, length);
	}

    StringBuilder sb = null;
    StringBuilder _sb_saveload = null;
}
