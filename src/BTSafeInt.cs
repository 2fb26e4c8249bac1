/// <summary>
/// An int that is never kept as plain text in memory: it is stored XORed with a random key of its
/// own, so a memory scan for the shown value finds nothing.
/// </summary>
public class BTSafeInt {
	int m_key;
	int m_masked;

	public BTSafeInt(int value) {
		m_key = UnityEngine.Random.Range(1, int.MaxValue);
		Assign(value);
	}

	public int GetValue() {
		return m_masked ^ m_key;
	}

	public void Assign(int value) {
		m_masked = value ^ m_key;
	}

	public static BTSafeInt operator +(BTSafeInt a, int b) {
		return new BTSafeInt(a.GetValue() + b);
	}
}
