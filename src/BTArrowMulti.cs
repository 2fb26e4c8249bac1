/*
 * Fires two pooled arrows at one target per shot. InitInfo builds the pool once, loading two
 * BTArrow instances and passing itself as their trasher. ResetInfo then takes both arrows from
 * that pool, gives them this weapon's attack values and launches them from the same start point.
 * Each arrow returns itself through TrashRangeWeapon when its flight ends, so the pool refills
 * without this class tracking timing.
 */
using UnityEngine;
using System.Collections.Generic;

public struct WValue
{
	public int m_atkF;
	public int m_atkJ;
	
	public WValue( int f, int j )
	{
		m_atkF = f;
		m_atkJ = j;
	}
}

public class BTArrowMulti : BTWeapon, IWeapon 
{
    private const float intervalShot = 0.1f;
    
    
    private BTPoolScript<BTWeapon>  m_rangePool;
    private List<BTWeapon>			m_allShots;
    private float					_elapsedShotTime;
    
    
	public override void InitInfo(int index, IWeapon trasher)
	{
		m_skillIndex = index;
		m_gc = BTGameController.Instance;
		m_trasher = trasher;
			
		m_isMoving =false;
        
		transform.position = Vector3.zero;

        // 무기 생성 bulletCount 개수만큼
        m_rangePool = new BTPoolScript<BTWeapon>();

        m_allShots = new List<BTWeapon>();
		object resource = Resources.Load("skill/skill_39");
		// Exactly two arrows are made, matching the two ReuseItem calls in ResetInfo that empty
		// the pool on every shot.
		for( int i = 0; i < 2; i++ )
        {
        	GameObject arrowObject = Instantiate( (Object)resource ) as GameObject;
			arrowObject.transform.SetParent( transform );
			BTArrow arrow = arrowObject.GetComponent<BTArrow>();
            // Passing this as the trasher sends each arrow's DestroyDropedArrow2 back to
            // TrashRangeWeapon below, not to the caller's pool.
            arrow.InitInfo( 38, this );
			m_rangePool.AddItemsToPool( arrowObject, arrow );
			m_allShots.Add( arrow );
        }
	}

	public override void ResetInfo( BTBaseActor target, BTBaseActor attacker, Vector2 posStart )
	{
		m_target = target;
		m_attacker = attacker;
		
		BTWeapon firstArrow = m_rangePool.ReuseItem();  
		BTWeapon secondArrow = m_rangePool.ReuseItem();  
		firstArrow.gameObject.SetActive(true);
		secondArrow.gameObject.SetActive(true);
		BTArrow arr = (BTArrow)secondArrow;
        // This overwrites the random offset that BTArrow.InitInfo added, so the second arrow
        // climbs higher. That makes its timeUp and upward speed larger, and its arc differs from
        // the first arrow's.
        arr.m_baseHeight = 120;

		firstArrow.SetAtk( m_value.m_atkF, m_value.m_atkJ, 0f );
		secondArrow.SetAtk( m_value.m_atkF, m_value.m_atkJ, 0f );

		// 명중률에 따른 소스 강화처리로 인한 변화사항.  1발차이로 달라짐.
		firstArrow.ResetInfo( m_target, m_attacker, posStart );
		secondArrow.ResetInfo( m_target, m_attacker, posStart );
	}

	// 모든 화살이 목적지에 이동완료되면, 원래 있던 자리로 돌아감
	private void DelayFinished()
	{
		m_trasher.TrashRangeWeapon( this );
	}

	public void TrashRangeWeapon(BTWeapon range)
	{
		m_rangePool.TrashItem( range.gameObject, range );
	}	
}
