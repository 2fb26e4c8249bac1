/*
 * Plays a hit effect. Hit starts the attached AudioSource and the "hit" animator trigger. While
 * following is on, Update moves the effect each frame to the target's core position, using an FX
 * depth from BTZOrderController. UnActiveGO stops following and deactivates the object.
 */
using UnityEngine;
//이펙트의 생명주기를 관리한다.
[RequireComponent(typeof(AudioSource))]
public class BTHit : MonoBehaviour {
    public float _hitDuration = 1f;//이펙트가 유지될 시간.

    Animator m_anim;//hit 애니메이션 카운트다운이 끝나면 비활성화시킨다.
    BTBase m_target;
    bool isHitting;

    Transform _tr;

    void Awake()
    {
        m_anim = GetComponent<Animator>();
        isHitting = false;
        _tr = transform;
    }

    public void Hit( BTBase target, bool isBelong )
    {
        // When isBelong is false the effect does not follow the target and stays where SetFXPos or
        // SetBulletPos last placed it.
        if (isBelong) isHitting = true;
        m_target = target;

        GetComponent<AudioSource>().Play();
        m_anim.SetTrigger("hit");
    }

    protected void Update()
    {
        if( isHitting )
        {
            Vector2 pos = m_target.GetPos_Core();
            SetFXPos(pos);
        }
    }

    public void UnActiveGO()
    {
        isHitting = false;
        gameObject.SetActive(false);
    }

    public void SetFXPos( Vector2 pos )
    {
        _tr.position = new Vector3(pos.x, pos.y, BTZOrderController.GetZOrderForFX(pos));
    }

    public void SetBulletPos( Vector2 pos )
    {
        _tr.position = new Vector3(pos.x, pos.y, BTZOrderController.GetZOrderForBullet(pos));
    }
}
