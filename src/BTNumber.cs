using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Exact big whole number kept as groups of three digits (m_units[0] is the ones group), with the
/// same text form as BTDouble: "001,234,567". Never below 0; operations change it in place.
/// </summary>
public class BTNumber {
	List<int> m_units = new List<int>();
	int m_firstUnitIndex;	// index of the highest non-zero group, 0 for zero

	public BTNumber(int num) {
		AssignIntNum(num);
	}

	public BTNumber(string data) {
		string[] groups = data.Split(',');
		for (int i = groups.Length - 1; i >= 0; i--) {
			m_units.Add(int.Parse(groups[i], CultureInfo.InvariantCulture));
		}
		Normalize();
	}

	int GetUnit(int index) {
		return index < m_units.Count ? m_units[index] : 0;
	}

	void SetUnit(int index, long value) {
		while (m_units.Count <= index) {
			m_units.Add(0);
		}
		m_units[index] = (int)value;
	}

	void Normalize() {
		while (m_units.Count > 1 && m_units[m_units.Count - 1] == 0) {
			m_units.RemoveAt(m_units.Count - 1);
		}
		if (m_units.Count == 0) {
			m_units.Add(0);
		}
		m_firstUnitIndex = m_units.Count - 1;
	}

	public void AssignIntNum(int num) {
		m_units.Clear();
		while (num > 0) {
			m_units.Add(num % 1000);
			num /= 1000;
		}
		Normalize();
	}

	public void AssignNumer(BTNumber num) {
		m_units = new List<int>(num.m_units);
		m_firstUnitIndex = num.m_firstUnitIndex;
	}

	public void Add(BTNumber num) {
		long carry = 0;
		int count = System.Math.Max(m_units.Count, num.m_units.Count);
		for (int i = 0; i < count || carry > 0; i++) {
			long sum = GetUnit(i) + num.GetUnit(i) + carry;
			SetUnit(i, sum % 1000);
			carry = sum / 1000;
		}
		Normalize();
	}

	/// <summary>
	/// A result below 0 stays at 0.
	/// </summary>
	public void Sub(BTNumber num) {
		if (!IsBiggerEqual(num)) {
			AssignIntNum(0);
			return;
		}
		int borrow = 0;
		for (int i = 0; i < m_units.Count; i++) {
			int diff = m_units[i] - num.GetUnit(i) - borrow;
			borrow = diff < 0 ? 1 : 0;
			m_units[i] = diff + borrow * 1000;
		}
		Normalize();
	}

	public void Multiple(int mul) {
		long carry = 0;
		for (int i = 0; i < m_units.Count || carry > 0; i++) {
			long product = (long)GetUnit(i) * mul + carry;
			SetUnit(i, product % 1000);
			carry = product / 1000;
		}
		Normalize();
	}

	public bool IsBiggerEqual(BTNumber num) {
		if (m_firstUnitIndex != num.m_firstUnitIndex) {
			return m_firstUnitIndex > num.m_firstUnitIndex;
		}
		for (int i = m_firstUnitIndex; i >= 0; i--) {
			if (m_units[i] != num.m_units[i]) {
				return m_units[i] > num.m_units[i];
			}
		}
		return true;
	}

	public string GetData() {
		StringBuilder sb = new StringBuilder();
		for (int i = m_firstUnitIndex; i >= 0; i--) {
			sb.Append(m_units[i].ToString("000", CultureInfo.InvariantCulture));
			if (i > 0) {
				sb.Append(',');
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// Groups index + 1 and index as text: "1,234" for index 1 of 1,234,000.
	/// </summary>
	public string GetHigh2Unit(int index) {
		int high = GetUnit(index + 1);
		if (high == 0) {
			return GetUnit(index).ToString(CultureInfo.InvariantCulture);
		}
		return high.ToString(CultureInfo.InvariantCulture) + "," + GetUnit(index).ToString("000", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Same as BTDouble: the two highest groups as one int, unitIndex the lower group's index.
	/// </summary>
	public int FindHigh2Unit_IntNum(out int unitIndex) {
		unitIndex = System.Math.Max(0, m_firstUnitIndex - 1);
		return GetUnit(unitIndex + 1) * 1000 + GetUnit(unitIndex);
	}

	public void GetIntNum_jiSu(out int f, out int j) {
		f = FindHigh2Unit_IntNum(out j);
	}
}
