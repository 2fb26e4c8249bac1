/// <summary>
/// Plain data holders, one per kind of table row: servants, towers, magic, magic levels, effects
/// and quests. Each constructor copies its arguments into public fields unchanged, with no checks,
/// defaults or conversion, so callers must pass values in the exact parameter order. Several values
/// are split into F and J int pairs, the same two-int form that WValue and BTDouble take elsewhere.
/// Yes/no attributes are plain ints, so any meaning given to their values is decided where they are
/// read.
/// </summary>
public class BTParamServant
{
	public int m_index;
	public string m_name;
	public int m_rank;
	public Defs.SPECIES m_species;
	public int m_isRanger;
	public float m_reachDetect;		// reachDetect_value의 다음 열
	public int m_indexSpeed;
	public int m_hasAtk;
	public int m_isLikeTower;
    
    public int m_isProvoke;

    public int m_hp_base;
	public int m_atk_base;
	public int m_isAtkMagic;
	public int m_isMultiAtk;
	public int m_def_physic_base;
	public int m_def_magic_base;
	public int m_atkIndex;
	public float m_delayAtk; 
	public int m_skilIndex;
	public int m_skilTargetType;
	public float m_delaySkill;
	public int m_skillMultipleValue;
	public float m_skillVal2;
	public int m_skilIndex2;
	public int m_skill2Interval;
	public int m_skillMultipleValue2;
	public int m_skill2Value2;
	public int m_isNotMove;
	public int m_isImmunFreeze;
	public int m_isImmunStun;
	public int m_isImmunForceMove;
	public int m_isPassivePhysicShield;
	public int m_isPassiveMagicSheield;
	public int m_isMonster;
	public int m_buffStageSkip;
	public int m_buffStageJump;
	public int m_buffSpeed5;
	public int m_buffOfflineSpeedUp;
	
	/// <summary>
	/// Many neighbouring parameters are ints, so arguments passed in the wrong order still compile
	/// and silently fill the wrong fields.
	/// </summary>
	public BTParamServant( 	int index, 		// Idx
						   string name,		// Name
						   int rank, 		// Rank
						   Defs.SPECIES species, 	// Species
						   int isRanger,	// isRanger
						   float reachDetect, // reachDetect
						   int indexSpeed,	// indexSpeed
						   int hasAtk, 		// hasAtk
						   int isLikeTower,	// isLikeTower
                           int isProvoke,   // isProvoke

                           int hp_base, 	// base_HP
						   int atk_base, 	// base_Atk
						   int isAtkMagic,  // isAtkMagic
						   int isMultiAtk,  // isMultiAtk
						   int def_physic_base, // physic def
						   int def_magic_base, // magic def
						   int atkIndex, 	// atkIndex
						   float delayAtk, 	// delayAtk
						   int skilIndex,	// skilIndex
						   int skillTargetType, // skillTargetType
						   float delaySkill, // delaySkill
						   int skillMultipleValue, // skillMultipleValue
						   float skillVal2,
						   int skilIndex2,
						   int skill2Interval,
						   int skillMultipleValue2,
						   int skill2Value2,
						   int isNotMove,	// isNotMove
                           int isImmunFreeze, // isImmunFreeze
						   int isImmunStun, // isImmunStun
						   int isImmunForceMove, // isImmunForceMove
						   int isPassivePhysicShield, // isPassivePhysicShield
						   int isPassiveMagicSheield, // isPassiveMagicSheield
						   int isMon, 		// isMonster
						   int buffStageSkip, // buffStageSkip
						   int buffStageJump, // buffStageJump
						   int buffSpeed5,
						   int buffOfflineSpeedUp
						   )
	{
		m_index = index;				// Idx
		m_name = name;					// Name
		m_rank = rank;					// Rank
		m_species = species;			// Species
		m_isRanger = isRanger;			// isRanger
		// This is the one float among the early fields and the only one stored without a trailing
		// note.
		m_reachDetect = reachDetect;
		m_indexSpeed = indexSpeed;		// Speed
		m_hasAtk = hasAtk;              // hasAtk
		m_isLikeTower = isLikeTower;	// isLikeTower
        m_isProvoke = isProvoke;        // isProvoke

        m_hp_base = hp_base;			// base_HP
		m_atk_base 	= atk_base;			// base_Atk
		m_isAtkMagic = isAtkMagic;      // isAtkMagic
		m_isMultiAtk = isMultiAtk;      // isMultiAtk

		m_def_physic_base =	def_physic_base;
		m_def_magic_base = def_magic_base;
		m_atkIndex = atkIndex;			// atkIndex
		m_delayAtk = delayAtk;			// delayAtk
		m_skilIndex	= skilIndex;		// skilIndex
		m_skilTargetType = skillTargetType; // skillTargetType
		m_delaySkill = delaySkill;	// delaySkill 
		m_skillMultipleValue = skillMultipleValue; // skillMultipleValue
		m_skillVal2 = skillVal2;
		m_skilIndex2 = skilIndex2;
		m_skill2Interval = skill2Interval;
		m_skillMultipleValue2 = skillMultipleValue2;
		m_skill2Value2 = skill2Value2;
		m_isNotMove = isNotMove;        // isNotMove
        m_isImmunFreeze = isImmunFreeze;// isImmunFreeze
		m_isImmunStun = isImmunStun;	// isImmunStun
		m_isImmunForceMove = isImmunForceMove; // isImmunForceMove
		m_isPassivePhysicShield = isPassivePhysicShield; // isPassivePhysicShield
		m_isPassiveMagicSheield = isPassiveMagicSheield; // isPassiveMagicSheield
		m_isMonster = isMon;			// isMonster
		m_buffStageSkip = buffStageSkip;
		m_buffStageJump = buffStageJump;
		m_buffSpeed5 = buffSpeed5;
		m_buffOfflineSpeedUp = buffOfflineSpeedUp;
	}
}

/// <summary>
/// Tower row data: detection reach, base stats, guard and ranged attack indices, and skill
/// settings, all copied from the constructor as given.
/// </summary>
public class BTParamTower
{
	public int m_index;
	public int m_rank;

	public float m_reachDetect;
	public int m_hpBase;			// hpBase
	public int m_atkBase; 			// atkBase
	public int m_defPhysicBase;		// deph_Physic
	public int m_defMagicBase;		// deph_Magic
	
	public int m_guardIndex;		// guardIndex
	public int m_guardNum;			// guardNum
	public int m_rangeIndex;		// rangeIndex
	public float m_delayRange;		// delayRange

	public int m_skillIndex;		// skillIndex
	public float m_delaySkill;		// delaySkill
	/// <summary>
	/// A float here, unlike the int m_skillMultipleValue in BTParamServant.
	/// </summary>
	public float m_skillValueMultiple;	// skillValueMultiple

	public BTParamTower( int index, int rank,
						 float reachDetect,
						 int hpBase, int atkBase, int defPhysicBase, int defMagicBase,
						int guardIndex, int guardNum, int rangeIndex,
						float delayRange, int skillIndex, float delaySkill, float skillValueMultiple )
	{
		m_index = index;
		m_rank = rank;

		m_reachDetect = reachDetect;
		m_hpBase = hpBase;
		m_atkBase = atkBase;
		m_defPhysicBase = defPhysicBase;
		m_defMagicBase = defMagicBase;
		
		m_guardIndex = guardIndex;
		m_guardNum = guardNum;
		m_rangeIndex = rangeIndex;
		m_delayRange = delayRange;

		m_skillIndex = skillIndex;
		m_delaySkill = delaySkill;
		m_skillValueMultiple = skillValueMultiple;
	}
}

/// <summary>
/// Magic row data with an index, an open value and two cost values, all stored as given.
/// </summary>
public class BTParamMagic
{
    public int _index;
    public int _open;
    public int _costStart;
    public int _costUnit;

    public BTParamMagic(int index, int open, int costStart, int costUnit)
    {
        _index = index;
        _open = open;
        _costStart = costStart;
        _costUnit = costUnit;
    }
}

/// <summary>
/// Per-level magic row holding an index and three untyped int parameters whose meaning depends on
/// the reader.
/// </summary>
public class BTParamMagicLevel
{
    public int _index;
    public int _param0;
    public int _param1;
    public int _param2;
    
    public BTParamMagicLevel(int index, int param0, int param1, int param2)
    {
        _index = index;
        _param0 = param0;
        _param1 = param1;
        _param2 = param2;
    }
}

/// <summary>
/// Effect row pairing an effect type with an int value, a duration and an interval, all stored
/// unchanged.
/// </summary>
public class BTParamEffect
{
	public Defs.TYPE_EFFECT m_typeEffect;
	public int m_value;
	public float m_duration;
	public float m_interval;

	public BTParamEffect( Defs.TYPE_EFFECT typeEffect, int value, float dur, float intv)
	{
		m_typeEffect = typeEffect;
		m_value = value;
		m_duration = dur;
		m_interval = intv;
	}
}

/// <summary>
/// Quest row data in which most amounts come as F and J int pairs; only the index, time, dia cost
/// and buff values are single ints.
/// </summary>
public class BTParamQuest
{
	 
	public int m_index;
	public int m_rpsF;
	public int m_rpsJ;
	public int m_time;
	public int m_rewardF;
	public int m_rewardJ;
	public int m_costOpenF;
	public int m_costOpenJ;
	public int m_rewardPlusF;
	public int m_rewardPlusJ;
	public int m_costUpgradeF;
	public int m_costUpgradeJ;
	public int m_costAutoF;
	public int m_costAutoJ;
	public int m_autoDiaCost;
	public int m_levBuffActive;
	public int m_buffOpenCondition;
	public int m_buffIndex;
	public int m_buffValue;

	public BTParamQuest( int index,
						 int rpsF, int rpsJ,
						 int time,
						 int rewardF, int rewardJ,
						 int costOpenF, int costOpenJ,
						 int rewardPlusF, int rewardPlusJ,
						int costUpgradeF, int costUpgradeJ,
						int costAutoF,  int costAutoJ,
						int autoDiaCost,
						int levBuffActive,
						int buffOpenCondition,
						int buffIndex,
						int buffValue )
	{
		m_index = index;
		m_rpsF = rpsF;
		m_rpsJ = rpsJ;
		m_time = time;
		m_rewardF = rewardF;
		m_rewardJ = rewardJ;
		m_costOpenF = costOpenF;
		m_costOpenJ = costOpenJ;
		m_rewardPlusF = rewardPlusF;		
		m_rewardPlusJ = rewardPlusJ;
		m_costUpgradeF = costUpgradeF;
		m_costUpgradeJ = costUpgradeJ;
		m_costAutoF = costAutoF;
		m_costAutoJ = costAutoJ;
		m_autoDiaCost = autoDiaCost;
		m_levBuffActive = levBuffActive;
		m_buffOpenCondition = buffOpenCondition;
		m_buffIndex = buffIndex;
		m_buffValue = buffValue;

	}
}
