using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BTArrow : BTWeapon 
{
	protected	SpriteRenderer	m_renderer;
	public 		Sprite			m_decalGround;
	private		Sprite			m_originSprite;	// 화살의 원본 스프라이트
	
	public		float			m_baseHeight = 60.0f;	// 목표의 높이에서 이값을 더한 높이로 포물선을 그린다.
	public		float			m_torque = 800.0f;
	public 		bool			m_isRolling;	// 회전으로 날라갈것인가?

	protected	float			m_gravity;			// 중력
	protected	float			m_upPower;			// 위 힘
	protected	float			m_offsetX;			// 이동 offsetX

	protected	bool			m_isDownMoving;
	protected	float			m_groundY;
	private 	Vector2 		m_supposeEndPos;

	private		bool			_isMiss;
	private		float			_missRadius;
	
	private		BTHit			m_hit;

	private		AudioSource		m_audioSource;

	void Awake()
	{
		m_renderer = GetComponent<SpriteRenderer>();
		m_originSprite = m_renderer.sprite;
	}

	/// <summary>
	/// The height jitter adds to the current m_baseHeight. Calling this more than once on the same
	/// arrow stacks the offsets.
	/// </summary>
	public override void InitInfo( int index, IWeapon trasher )
	{
		base.InitInfo( index, trasher );
		m_gravity = 2000f;
		m_baseHeight += UnityEngine.Random.Range(-10f, 20f);							// 목표의 높이에 + 향상 -10~20

		// Creates one hit effect per arrow as a child, hidden until impact.
		GameObject hitEffect = Instantiate( Resources.Load("hit_effect/hit_bleeding_small") ) as GameObject;
		hitEffect.transform.SetParent( transform );
		m_hit = hitEffect.GetComponent<BTHit>();
		hitEffect.SetActive( false );

		m_audioSource = GetComponent<AudioSource>();
	}

	// AI 결과 : 현재 캐릭터는 빗나가야함.
	public void willMiss( bool isMiss, float radius = 90.0f )
	{
		_isMiss = isMiss;
		_missRadius = radius;
	}

	public override void ResetInfo( BTBaseActor target, BTBaseActor attacker, Vector2 posStart )
	{
		// 직선으로 날라간다고 했을때 충돌예상 지점. : 목표의 높이를 기준으로 합니다.
		Vector2 posT = target.GetPos_Core();						// 목표의 현재위치.
		Vector2 vectorT = target.GetOffsetVetor2();					// 목표의 런벡터
		vectorT.Normalize();
		float speedT = target.Get_CurrentSpeed();					// 목표의 속도
		// 도달시간 
		float timeUp = Mathf.Sqrt( m_baseHeight * 2.0f / m_gravity );			// 위력은 
		float time, timeDown;
		float heightT = posT.y - posStart.y;
		if( heightT < 0.0f )
		{
			timeDown = Mathf.Sqrt( ( -heightT + m_baseHeight ) * 2.0f / m_gravity );
			m_upPower = timeUp * m_gravity;
		}
		else
		{
			heightT += m_baseHeight;
			timeDown = Mathf.Sqrt( heightT * 2.0f / m_gravity  );
			m_upPower = timeDown * m_gravity;
		}
		time = timeUp + timeDown;
		// Leads the target by its run vector times its speed times the flight time. The
		// subtraction assumes the run vector points opposite to the motion.
		Vector2 supposeEnd = new Vector2( posT.x - vectorT.x * speedT * time,  posT.y - vectorT.y * speedT * time );	// 예상도착 지점
		if( _isMiss )
		{
			// A random offset of 10 up to the radius on each axis, with a random sign, so the miss
			// point is never within 10 of the prediction.
			float ox = UnityEngine.Random.Range(10f, _missRadius );							// 충돌하지 않도록 상하좌우 가장자리 벗어난 지점 또는 침묵구역으로 이동
			float oxr =  UnityEngine.Random.Range(-1f, 1.0f );
			if( oxr > 0.0f ) ox *= -1f;	
			float oy =  UnityEngine.Random.Range(10f, _missRadius );							// 충돌하지 않도록 상하좌우 가장자리 벗어난 지점 또는 침묵구역으로 이동
			float oyr =  UnityEngine.Random.Range(-1f, 1.0f );						
			if( oyr > 0.0f ) oy *= -1f;	
			supposeEnd.x += ox;
			supposeEnd.y += oy;
		}		
		m_supposeEndPos = supposeEnd;

		// 부모시 처리. 
		base.ResetInfo( target, attacker, posStart );
		SetBulletPos( posStart );

		Vector2 targetPos = m_target.GetPos();							// 도착지점은 목표의 발밑으로 한다.
		m_groundY = targetPos.y;

		m_isDownMoving = false;

		// 도착시간 변화
		float offseX = supposeEnd.x - posStart.x;
		float offseY = supposeEnd.y - posStart.y;
		if( offseY < 0.0f )
		{
			timeDown = Mathf.Sqrt( ( -offseY + m_baseHeight ) * 2.0f / m_gravity );
			m_upPower = timeUp * m_gravity;
		}
		else
		{
			offseY += m_baseHeight;
			timeDown = Mathf.Sqrt( offseY * 2.0f / m_gravity );
			m_upPower = timeDown * m_gravity;
		}
		float toTime = timeUp + timeDown;

		if(toTime == 0)
		{
			m_offsetX = float.MaxValue;
		}
		else
		{
			// The extra 2.5% of the horizontal distance makes the arrow overshoot a little
			// horizontally.
			m_offsetX = (offseX + offseX * 0.025f ) / toTime;
		}
		Vector2 timeTarget = new Vector2( posStart.x + m_offsetX,  posStart.y + m_upPower );
		HeadFromTo( posStart, timeTarget ); // 진행. 변화된포물선 타겟은 (월드좌표)시간후 지점(현재 X(벡터*스피드)+ 이전 포물선의 Y + A방정식 y= -ax*x 에 근거 예상y값 계산 )
		

		// 사운드 - 우앵~하는 발사음.
		m_audioSource.Play();
		
		// 화살 지형에 박힌건 , 원래 붙어있던 화살로 돌아가서,
		m_renderer.sprite = m_originSprite;

		// 색깔이 0으로 꺼져있던거 일으킴. ( 발사에서, 충돌시~타격후 지형에 박힘 시 일으킴. )
		iTween.ColorTo( gameObject, Color.white, 0.0f );

	}

	protected override void Update() 
	{
		if( m_isMoving )
		{
			ToMove();
		}
	}

	private void ToMove()
	{
		Vector2 pos = GetPos();
		// Gravity is integrated once per frame, so the arc depends on frame rate.
		m_upPower -= m_gravity * Time.deltaTime;
		float x = pos.x + m_offsetX * Time.deltaTime;
		float y = pos.y + m_upPower * Time.deltaTime;
		Vector2 posNew = new Vector2( x, y );
		SetBulletPos( posNew );

		if( m_isRolling ) 	// 회전하면서 이동하는 화살
		{
			transform.Rotate ( 0, 0, m_torque * Time.deltaTime );
		}
		else 				// 항상 머리부분이 앞에 위치하며 이동
		{
			float angle = Mathf.Atan2( posNew.x - pos.x, posNew.y - pos.y ) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler(0f, 0f, -angle);
		}

		// Collision and ground checks only start once the arrow is falling, which stops a hit on
		// launch.
		if(!m_isDownMoving && m_upPower <= 0.0f)
		{
			m_isDownMoving = true;			
		}
		if( m_isDownMoving && DetectCollision() )
		{
			m_isMoving = false;
			ToExplosion();
			ApplyAttack();
			// 타격 이펙트
			m_hit.gameObject.transform.rotation = transform.rotation;
			m_hit.SetBulletPos(pos);
			m_hit.gameObject.SetActive(true);
			m_hit.Hit( m_target, true );
		}
		else if( y <= m_groundY && m_isDownMoving)
		{
			ToDrop();
		}
	}

	public override bool DetectCollision()
	{
		// 타격하지 않을 경우
		if( _isMiss )
			return false;
		
		if( m_target != null && m_target.isDetectable() )	// 캐릭터가 사라지지 않았을 경우
		{
			Vector2 posT = m_target.GetPos_Core();
			float rT = m_target.GetRadius_core();
			Vector2 pos = GetPos_Core();	//
			// The arrow's Y is clamped up to the core height, so an arrow below the core still
			// counts as overlapping.
			if(pos.y < posT.y)
			{
				pos.y = posT.y;
			}
			float r = GetRadius_core();
			bool isCol = Formula.OverlapCircle_inCircle( posT, rT, pos, r );
			if( isCol )
				return true;
		}
		return false;
	}

	private void ToDrop()
	{
		// 나무가 꺾인 경우 각도 변화
		if( m_isRolling )
		{
			transform.rotation = Quaternion.Euler( 0f, 0f, 0f );
		}

		// 좌표변화 이펙트를 innerCircle과 분리함.
		Vector2 posNew = GetPos();
		posNew.y = m_groundY;
		SetGroundPos( posNew );

		// 화살 신규
		m_renderer.sprite = m_decalGround;

		m_isMoving = false;
		DestroyDropedArrow();
	}

	/// <summary>
	/// Hides the sprite at once and returns the arrow to the pool after 1 second.
	/// </summary>
	protected override void ToExplosion()	// 충돌시 움직임을 멈추고 페이드아웃
	{
		m_renderer.sprite = null;
		
		// 화살이 박히는 이펙트는 보여주는데, 바로 사라져서 이상.
		BTGameController.Instance.Start_Timer( gameObject, "DestroyDropedArrow2", 1.0f );
	}

	/// <summary>
	/// Fades out and then trashes after 1 second, so the fade and the timer must have the same
	/// length.
	/// </summary>
	protected virtual void DestroyDropedArrow()	// 생을 정리하는 일반 화살
	{
		iTween.ColorTo( gameObject, iTween.Hash( "a", 0, "time", 1.0f ) );

		// 화살이 박힌채로, 1초 유지후 Trash
		BTGameController.Instance.Start_Timer( gameObject, "DestroyDropedArrow2", 1.0f );		
	}

	protected void DestroyDropedArrow2()
	{
		m_trasher.TrashRangeWeapon( this );
	}
	
	public override void ApplyAttack()
	{
		m_gc.Attack_Direct( m_attacker, m_target, m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk() );
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere( m_supposeEndPos, 20.0f );

		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere( new Vector3( m_posCore.x, m_posCore.y, 0 ), m_radiusCore );
		
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere( Vector3.zero, m_radiusSelf );		
	}
}
