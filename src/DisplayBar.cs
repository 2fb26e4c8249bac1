/*
 * Draws an HP bar by scaling a sprite along x by current over original HP, over a background at
 * full width; InitBarInfo must run before SetHP.
 */
using UnityEngine;

public class DisplayBar : MonoBehaviour {
    public GameObject m_hpbar;
    public GameObject m_bg;

    #region COUNT_HP_BAR
    const float UNIT_SCALE = 0.3f;

    float m_originXScale;
    float m_originHP;

    float m_currXScale;
    float m_currHP;
    #endregion

    public void InitBarInfo(float originHP, Defs.SIZE_HP_BAR sizeHpBar, out float halfX ) {
        // The enum's numeric value is the full bar's x scale, from 1 for MIN to 6 for TOO_BIG.
        m_originXScale = (int)sizeHpBar;
        m_currXScale = m_originXScale;
        m_originHP = originHP;
        m_currHP = originHP;

        SetHP(originHP);
        m_bg.transform.localScale = new Vector3(m_originXScale, 1.0f, 1.0f);

        SpriteRenderer sprRnd = m_hpbar.GetComponent<SpriteRenderer>();
        // Half the full bar width in sprite pixels: a 10-pixel sprite at BIG (4) gives 20.
        halfX = sprRnd.sprite.rect.width * m_originXScale * 0.5f;
    }

    public void ResetBarColor(Color cc) {
        SpriteRenderer sprRnd = m_hpbar.GetComponent<SpriteRenderer>();
        sprRnd.color = cc;
    }

    public void SetHP(float hp) {
        float newHP = Mathf.Max(0, hp);
        m_currHP = newHP;

        if ( 0 == m_originHP ) {
            return;
        }

        float rate = m_currHP / m_originHP;
        // A scale of 3, original HP 300 and hp 100 give a scale of 1.
        m_currXScale = m_originXScale * rate;

        m_hpbar.transform.localScale = new Vector3(m_currXScale, 1.0f, 1.0f);
    }
}
