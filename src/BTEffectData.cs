/// <summary>
/// One status effect to apply: its type, its strength as an (F, J) pair and how long it lasts in
/// seconds.
/// </summary>
public class BTEffectData {
	public Defs.TYPE_EFFECT m_type;
	public int m_valueF;
	public int m_valueJ;
	public float m_duration;

	public BTEffectData(Defs.TYPE_EFFECT type, int f, int j, float duration) {
		m_type = type;
		m_valueF = f;
		m_valueJ = j;
		m_duration = duration;
	}
}
