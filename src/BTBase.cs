/*
 * Base behaviour for battle objects. It caches a 2D position, alive and cloaking flags, an ally
 * side, and a circular core given as an offset plus a radius. Update and every Set*Pos method
 * shift the old m_pos into m_prePos before storing the new one, so GetOffsetVetor2 reflects the
 * last step however the object moved. The layer-specific setters differ only in the z depth they
 * ask BTZOrderController for.
 */
using UnityEngine;

public class BTBase : MonoBehaviour {
    protected int m_index;
    protected uint m_id;
    private bool m_isAlive;
    private bool m_isCloaking; // 은신

    protected Defs.BTALLY_TYPE m_allyIndex;

    /// <summary>
    /// Offset of the core from m_pos, not a world position; GetPos_Core and GetCoreSt add it to
    /// m_pos.
    /// </summary>
    [HideInInspector] public Vector2    m_posCore;
    protected Vector2                   m_pos;
    protected Vector2                   m_prePos;

    public float m_radiusCore = 10f;
    public float m_radiusSelf = 25f;


    // Update is called once per frame
    protected virtual void Update() {
        m_prePos = m_pos;
        m_pos = new Vector2( transform.position.x, transform.position.y);
    }

    public int GetIndex()                           { return m_index; }
    public uint GetID()                             { return m_id; }
    public void SetAlive(bool isOn)                 { m_isAlive = isOn; }
    public bool IsAlive()                           { return m_isAlive; }
    public void SetCloaking(bool isOn)              { m_isCloaking = isOn; }
    public bool isCloaking()                        { return m_isCloaking; }
    public bool isDetectable() {
        // Detectable only when alive and not cloaking; a dead object is undetectable whatever its
        // cloak flag.
        if (m_isAlive && !m_isCloaking == true) return true;
        return false;
    }

    /// <summary>
    /// Previous minus current, so it points against the last movement: moving from (0,0) to (3,4)
    /// gives (-3,-4).
    /// </summary>
    public Vector2 GetOffsetVetor2()                { return m_prePos - m_pos; }
    public Vector2 GetPos()                         { return m_pos; }

    public void SetPos(Vector2 pt) {
        m_prePos = m_pos;
        m_pos = pt;
        // Keeps the transform's current z, unlike the layer setters below, which replace it.
        Vector3 position = transform.position;
        position.x = pt.x;
        position.y = pt.y;
        transform.position = position;
    }

    public void SetUnderPos(Vector2 pt) {
        m_prePos = m_pos;
        m_pos = pt;
        transform.position = new Vector3(pt.x, pt.y, BTZOrderController.GetZOrderForUnder( pt ));
    }

    public void SetGroundPos(Vector2 pt) {
        m_prePos = m_pos;
        m_pos = pt;
        transform.position = new Vector3( pt.x, pt.y, BTZOrderController.GetZOrderForGroundObject( pt ));
    }

    public void SetWingPos(Vector2 pt) {
        m_prePos = m_pos;
        m_pos = pt;
        transform.position = new Vector3(pt.x, pt.y, BTZOrderController.GetZOrderForWing( pt ));
    }

    public void SetBulletPos(Vector2 pt) {
        m_prePos = m_pos;
        m_pos = pt;
        transform.position = new Vector3(pt.x, pt.y, BTZOrderController.GetZOrderForBullet( pt ));
    }

    public void SetFXPos(Vector2 pt) {
        m_prePos = m_pos;
        m_pos = pt;
        transform.position = new Vector3(pt.x, pt.y, BTZOrderController.GetZOrderForFX( pt ));
    }


    public void HeadFromTo( Vector2 from, Vector2 to ) {
        transform.rotation = Formula.GetRotFromVectors(from, to);
    }

    public bool LinkFromTo(float originLength, Vector2 from, Vector2 to) {
        // Returns false instead of dividing by zero, leaving the scale unchanged.
        if (originLength == 0) return false;

        float dist = Vector2.Distance(from, to);
        // Stretches along local y only: an origin length of 100 and a distance of 250 give a y
        // scale of 2.5.
        float percentY = dist / originLength;
        transform.localScale = new Vector3(1, percentY, 1);
        return true;
    }

    public Vector2 GetLocalPos_Core() {
        return m_posCore;
    }

    public Vector2 GetPos_Core() {
        Vector2 posBT = GetPos();
        // A position of (100, 50) with a core offset of (0, 20) gives (100, 70).
        return new Vector2( posBT.x + m_posCore.x, posBT.y + m_posCore.y );
    }

    public float GetRadius_core() {
        return m_radiusCore;
    }

    public BTCoreST GetCoreSt() {
        Vector2 posBT = GetPos();
        BTCoreST st = new BTCoreST();

        st.radius = m_radiusCore;
        st.pos.x = posBT.x + m_posCore.x;
        st.pos.y = posBT.y + m_posCore.y;
        st.radius = m_radiusCore;
        return st;
    }

    public Defs.BTALLY_TYPE GetAllyIndex() {
        return m_allyIndex;
    }

    public Defs.BTALLY_TYPE GetOppositeAllyIndex() {
        if( m_allyIndex == Defs.BTALLY_TYPE.ALLIANCE ) return Defs.BTALLY_TYPE.ENEMY;
        if( m_allyIndex == Defs.BTALLY_TYPE.ENEMY ) return Defs.BTALLY_TYPE.ALLIANCE;
        // ERROR and NEUTRAL both map to NEUTRAL.
        return Defs.BTALLY_TYPE.NEUTRAL;
    }

    public void SetAllyIndex( Defs.BTALLY_TYPE type ) {
        m_allyIndex = type;
    }

    public bool IsAlliance() {
        if( m_allyIndex == Defs.BTALLY_TYPE.ALLIANCE ) return true;
        if( m_allyIndex == Defs.BTALLY_TYPE.ENEMY    ) return false;
        // Only ALLIANCE returns true; NEUTRAL and ERROR count as not allied.
        return false; 
    }
}
