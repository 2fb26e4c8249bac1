using System;
using System.Globalization;
using System.Text;

/// <summary>
/// The game's big whole number, F x 1000^J, kept in one double and never below 0. Its text form
/// (GetData) is the digits in groups of three, "001,234,000", and the constructor reads it back;
/// past the 15 to 17 digits a double holds, the digits are zeros. Every operation changes the
/// object in place; a result that is not whole is rounded down.
/// </summary>
public class BTDouble {
	const double UNIT = 1000d;

	double m_num;

	public BTDouble(int num) {
		Assign(num);
	}

	public BTDouble(int f, int j) {
		Assign(f * Math.Pow(UNIT, j));
	}

	public BTDouble(string data) {
		Assign(Parse(data));
	}

	public BTDouble(BTDouble num) {
		m_num = num.m_num;
	}

	void Assign(double num) {
		m_num = Math.Floor(Math.Max(0d, num));
	}

	static double Parse(string data) {
		return double.Parse(data.Replace(",", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	public void AssignIntNum(int num) {
		Assign(num);
	}

	public void AssignNumer(BTDouble num) {
		m_num = num.m_num;
	}

	public void Add(BTDouble num) {
		Assign(m_num + num.m_num);
	}

	public void Add(int num) {
		Assign(m_num + num);
	}

	public void Add(string num) {
		Assign(m_num + Parse(num));
	}

	/// <summary>
	/// A result below 0 stays at 0.
	/// </summary>
	public void Sub(BTDouble num) {
		Assign(m_num - num.m_num);
	}

	public void Sub(int num) {
		Assign(m_num - num);
	}

	public void Sub(string num) {
		Assign(m_num - Parse(num));
	}

	public void Multiple(int mul) {
		Assign(m_num * mul);
	}

	/// <summary>
	/// Divides by 1000 per unit, so Multiple(600) then ShiftUnitDown(1) is x0.6.
	/// </summary>
	public void ShiftUnitDown(int unit) {
		Assign(m_num / Math.Pow(UNIT, unit));
	}

	public void ShiftUnitUp(int unit) {
		Assign(m_num * Math.Pow(UNIT, unit));
	}

	/// <summary>
	/// Effects are percents. A decrease divides by (100 + effect) percent, so stacked decreases
	/// never reach 0: 100 gives half. An increase adds the percent: 50 gives x1.5.
	/// </summary>
	public void DecreaseEffect(int effect) {
		Assign(m_num * 100d / (100 + effect));
	}

	public void IncreaseEffect(int effect) {
		Assign(m_num * (100 + effect) / 100d);
	}

	public bool IsBiggerEqual(BTDouble num) {
		return m_num >= num.m_num;
	}

	public bool IsLess(BTDouble num) {
		return m_num < num.m_num;
	}

	public bool IsLessEqual(BTDouble num) {
		return m_num <= num.m_num;
	}

	/// <summary>
	/// The value as an int for small counts (tickets); larger values give int.MaxValue.
	/// </summary>
	public int GetInt1000ForSecure() {
		if (m_num >= int.MaxValue) {
			return int.MaxValue;
		}
		return (int)m_num;
	}

	public long GetLongForSecure() {
		if (m_num >= long.MaxValue) {
			return long.MaxValue;
		}
		return (long)m_num;
	}

	/// <summary>
	/// The shortest digits that read back as the same double, with zeros for the rest: 10^81 is
	/// "1" and 81 zeros.
	/// </summary>
	string GetDigits() {
		string digits = m_num.ToString("R", CultureInfo.InvariantCulture);
		int e = digits.IndexOf('E');
		if (e < 0) {
			return digits;
		}
		int exponent = int.Parse(digits.Substring(e + 1), CultureInfo.InvariantCulture);
		return digits.Substring(0, e).Replace(".", string.Empty).PadRight(exponent + 1, '0');
	}

	/// <summary>
	/// All digits in groups of three, the first group padded: 0 is "000", 1234567 is "001,234,567".
	/// </summary>
	public string GetData() {
		string digits = GetDigits();
		digits = digits.PadLeft((digits.Length + 2) / 3 * 3, '0');
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < digits.Length; i += 3) {
			if (i > 0) {
				sb.Append(',');
			}
			sb.Append(digits, i, 3);
		}
		return sb.ToString();
	}

	/// <summary>
	/// The two highest groups as one int, and in unitIndex the index of the lower of them
	/// (group 0 is the ones): 1234567 gives 1234 with unitIndex 1, 999999 gives 999999 with 0.
	/// </summary>
	public int FindHigh2Unit_IntNum(out int unitIndex) {
		string digits = GetDigits();
		unitIndex = Math.Max(0, (digits.Length + 2) / 3 - 2);
		return int.Parse(digits.Substring(0, digits.Length - unitIndex * 3), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The value cut to its two highest groups, as the (f, j) pair that new BTDouble(f, j) takes.
	/// </summary>
	public void GetIntNum_jiSu(out int f, out int j) {
		f = FindHigh2Unit_IntNum(out j);
	}

	/// <summary>
	/// Display text: the two highest groups with a unit letter for each group dropped:
	/// 999,999 stays "999,999", 1,234,567 is "1,234A", 1,234,567,890 is "1,234B", then ... Z, AA.
	/// </summary>
	public string GetStringNum() {
		int unitIndex;
		int num = FindHigh2Unit_IntNum(out unitIndex);
		return num.ToString("#,0", CultureInfo.InvariantCulture) + GetUnitName(unitIndex);
	}

	static string GetUnitName(int unitIndex) {
		string name = string.Empty;
		while (unitIndex > 0) {
			unitIndex--;
			name = (char)('A' + unitIndex % 26) + name;
			unitIndex /= 26;
		}
		return name;
	}
}
