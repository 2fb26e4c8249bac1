using UnityEngine;

/// <summary>
/// Overrides both hooks with the same bodies as BTArrow, so it behaves identically.
/// </summary>
public class BTArrowM : BTArrow 
{
	protected override void ToExplosion()	// 충돌시 움직임을 멈추고 페이드아웃
	{
		m_renderer.sprite = null;
		
		// 화살이 박히는 이펙트는 보여주는데, 바로 사라져서 이상.
		BTGameController.Instance.Start_Timer( gameObject, "DestroyDropedArrow2", 1.0f );
	}

	protected override void DestroyDropedArrow()	// 생을 정리하는 일반 화살
	{
		iTween.ColorTo( gameObject, iTween.Hash( "a", 0, "time", 1.0f ) );

		// 화살이 박힌채로, 1초 유지후 Trash
		BTGameController.Instance.Start_Timer( gameObject, "DestroyDropedArrow2", 1.0f );		
	}
}
