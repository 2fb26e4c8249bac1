using UnityEngine;

public class Defs {
    public enum LANG{
        KOR,
        ENG
    }
    public const string URL_UPDATE = "https://play.google.com/store/apps/details?id=com.example.infimercs";

    #region APP
    public const string APP_VERSION = "1.0";

    // 최초 접속 마법 넘버.
    // 이 값은 변경해서는 안된다.
    public const int MAGIC_NUMBER_FIRST_TIME = -19770414;

    public const float RATIO_REINFORCE_EFFECT = 1.3f;

    // max tip
    public const int MAX_TIP = 19;

    // reward
    public const int REWARD_DIA_FOR_PVP_WIN = 10;
    public const int REWARD_DIA_FOR_PVP_HORNOR = 15;

    // cost
    public const int COST_REBIRTH_DOUBLE_REWARD = 500; // 환생 보상 2배
    public const int COST_MAKE_PVP_TICKET_FULL = 150; // PvP 티켓 즉시 생성

    public const int COST_MAKE_DUNGEON_TICKET_BY_ONE = 20; // 던전 티켓 1회치 보충

    public const int COST_UNIT_BUFF = 100; // Unit 버프
    #endregion

    #region MAX_네모_LIMIT
    // max rank
    public const int MAX_RANK_MINION = 8;

    // max level
    public const int MAX_LEVEL_MINION = 2000;

    // max enforce
    public const int MAX_REINFORCE_MINION = 3000;

    // max_base_level
    public const int MAX_BASE_LEVEL = 10000;

    // max_buff_만감별_건너띄기
    public const int MAX_BUFF_STAGE_SKIP = 20;

    // max_5배속
    public const int MAX_BUFF_SPEED5 = 20;

    // max_buff_만감별_점프하기
    public const int MAX_BUFF_STAGE_JUMP = 30;

    // max_buff_시간_레인지_늘리기
    public const int MAX_BUFF_OFFLINE_SPEED_UP = 300;

    // max rank_relic
    public const int MAX_RANK_RELIC = 8;

    // refresh_token_time
    public const int TIME_REFRESH_TOKEN = 3600; // 1시간

    // num dia for refresh character
    public const int NUM_DIA_FOR_REFRESH = 100;

    // 미소지 유닛 발굴권 최대 갯수 (다이아로 생산)
    public const int MAX_TICKET_RELIC_MINION = 1;

    // 상점 리스트 최대 보유량
    public const int MAX_NUM_MINION_SHOP   = 5;
    public const int MAX_NUM_RELIC_SHOP    = 10;

    // max_num_deck_minion
    public const int MAX_MINIONS_PER_DECK  = 10;

    // max_num_deck_relic
    public const int MAX_RELIC_PER_DECK    = 10;

    // num_deck_base
    public const int NUM_DECK_BASE         = 5;

    // num_deck_relic_base
    public const int NUM_RELIC_BASE        = 4;

    // max_level_unit_deck
    public const int MAX_LEVEL_MINION_DECK = 5;

    // max_level_relic_deck
    public const int MAX_LEVEL_RELIC_DECK = 6;

    // inven_n
    public const int NUM_INVEN_MINION_BASE    = 10; // 유닛 인벤 기본 갯수
    public const int NUM_INVEN_RELIC_BASE     = 8; // 아이템 인벤 기본 갯수
    public const int UNIT_ADD_INVEN_MINION    = 5; // 유닛 인벤 확장 갯수
    public const int UNIT_ADD_INVEN_RELIC     = 4; // 아이템 인벤 확장 갯수

    public const int MAX_LEVEL_MINION_INVEN = 22;
    public const int MAX_LEVEL_RELIC_INVEN  = 28;

    // 던전 티켓 제한
    public const int NUM_DUNGEON_TICKET_BASE = 1;

    // PvP 티켓 제한
    public const int NUM_PVP_TICKET       = 5;

    public const int DIA_ONE_MINION_DECK  = 100; // 유닛 덱 확장 갯수
    public const int DIA_ONE_MINION_INVEN = 50;  // 유닛 인벤 확장 갯수
    public const int DIA_ONE_RELIC_INVEN  = 50;  // 아이템 인벤 확장 갯수
    public const int DIA_ONE_RELIC_DECK   = 100; // one relic gear slot (RELIC_SLOT_BUY)

    // MAX INVENTORY'S COST
    public const int MAX_COST_INVEN   = 1200;

    #endregion

    #region PVE_DUNGEON
    public enum DUNGEON_INDEX {
        FIRE_0 = 0,
        ICE_1,
        WIND_2,
        LIGHT_3,
        DARK_4,
        MAX
    }

    // reinforce RELIC
    public const int MAX_REINFORCE_RELIC = 20;

    // 던전 찾기 남은시간 초기화 
    public const int TIME_REFRESH_DUNGEON_TOKEN = 600; // 10분

    // 던전 오픈  시간(토큰 3개 모두 생성)
    public const int TIME_DUNGEON_OPEN = 86400; // 24시간

    // 던전 찾기 최대 시간
    public const int TIME_DUNGEON_SEARCH = 28800; // 8시간

    // 던전 공략 최대 소요  시간
    public const int TIME_DUNGEON_ING = 150; // 2분 30초

    // 던전 단계
    public const int MAX_DUNGEON = (int)DUNGEON_INDEX.MAX;

    // 서브던전
    public const int MAX_SUB_DUNGEON = 10;

    // 던전 난이도
    public const int MAX_DIFFICULTY_DUNGEON = 6;

    // 유닛 사용 제한
    public const int MAX_NUM_DUNGEON_MINION_KIND = Defs.MAX_DIFFICULTY_DUNGEON;
    #endregion

    #region PVP_ARENA
    // 티켓 생성  시간
    public const int TIME_REFRESH_PVP_TICKET = 1800;

    // 아레나 공략 최대 소요 시간
    public const int TIME_PVP_ING = 150; // 2분 30초

    public const int MAX_LEAGUE_GROUND = 18;
    #endregion

    #region MAGIC
    public const int MAX_AVAILABLE_MAGICS = 3;
    /// <summary>
    /// Counts the magic types; it follows MAGIC_INDEX.MAX and grows as entries are added.
    /// </summary>
    public const int TOTAL_MAGICS = ( int )Defs.MAGIC_INDEX.MAX;
    public const int MAX_MAGIC_LEVEL = 10;
    public const float DELAY_BASE_MAGIC = 90.0f;
    #endregion

    #region  IN_GAEM
    // stage
    public const int STAGE_NUM_CAN_REBIRTH = 30; // premium reward

    public const int STAGE_UNIT_NUM = 10;
    public const int SPAWN_TIME = 18;

    // check stage
    public const int MAX_STAGE_MANUAL_EDIT = 30;

    // first award in rebitch
    public const int FIRST_REWARD_REBIRTH = 1000;

    // check range of weapon
    public const int BASE_NEEDED_NUM_RANGE_WEAPON   = 2;
    public const int BASE_NEEDED_NUM_EFFECTS_PER_GAME = 48;

    public const float RADIUS_BROAD_ATTACK = 300f;

    public const float TIME_FOR_DOT_DAMEGE_HEAL = 0.2f;


    #region COST_BUFF
    public const int COST_MAGIC_SLOT = 500;
    public const int COST_RELEASE_MAGIC = 10;
    public const int COST_FREE_SEARCH_DUNGEON = 200;
    public const int COST_WITHDRAW_MEDAL = 100;
    #endregion

    #region BUFF_EFFECT
    public const int BUFF_EFFECT_UNIT_SKIP_STAGE = 2;
    #endregion

    #region  MINIONS
    /// <summary>
    /// One cost for each rank; eight entries, matching MAX_RANK_MINION.
    /// </summary>
    public static int[] COST_REVOLUTION = new int[] { 100, 200, 350, 700, 1500, 2500, 3500, 5500 };
    public static int[] COST_REVOLUTION_RELIC = new int[] { 50, 100, 200, 500, 1000, 1500, 2500, 4000 };
    /// <summary>
    /// The values get close to the int limit, so totals built from them can overflow.
    /// </summary>
    public static int[] COST_MINION = new int[] { 80, 300, 1000, 5000, 15000, 500000, 10000000, 1000000000 };
    public static int COST_MINION_DIA = 5000; // special minion made by DIA
    public static int COST_RELIC_DIA = 5000; // special minion made by DIA
    public const int BASE_LEVEL_MINION = 800;
    public const int BASE_REINFORCE_MINION = 1300;
    public const int UNIT_REINFORCE_MINION_PER_REBIRTH = 100;
    public static int[] INDEX_UNIT_NINJA = new int[] { 8, 13, 119 };
    public static int[] INDEX_UNIT_BOMBMAN = new int[] { 23, 28 };
    public const int UNIT_BUFF_REBIRTH_QUEST_GOLD_INCREASE = 50;
    public const int UNIT_BUFF_REBIRTH_QUEST_TIME_DECREASE = 5;
    public const int UNIT_BUFF_REBIRTH_QUEST_UPGRADE_COST_DECREASE = 6;
    #endregion

    #region SPEED_SPERITIENANCE
    /// <summary>
    /// Indexed by SPEED_INDEX; the eleven entries match SLOW_MAX to FAST_MAX.
    /// </summary>
    public static float[] SPEED = new float[] { 20f, 40f, 65f, 100f, 130f, 170f, 210f, 220f, 230f, 250f, 270f };

    public static float GetSpeed(int indexSpeed) {
        // An index out of range is clamped to the first or last entry, not thrown.
        int index = Mathf.Max(0, Mathf.Min(SPEED.Length - 1, indexSpeed));
        return SPEED[index];
    }
    #endregion
    
    #region ATA_ATK_DEF_HP_POW
    // POW
    public static int GetMaxLevelRank(int rank) { return Defs.BASE_LEVEL_MINION + rank * 100; }
    // POW
    public static int GetMaxReinforceRank(int rank) { return Defs.BASE_REINFORCE_MINION + rank * 100; }

    #endregion

    public enum GEAR_INDEX {
        NONE = -1,

        // 1 무기
        SWORD = 0,

        // 2 장갑
        GLOVES,

        // 3 투구
        HELMET,

        // 4 갑옷
        ARMOR,

        // 5 망토
        CAPE,

        // 6 신발
        BOOTS,

        // 7 반지
        RING,

        // 8 목걸이
        NECK,

        // 9 스킬서
        BOOK,

        // 10 보석
        GEM,

        MAX
    }

    #endregion

    #region PVP_CONFIG
    public enum SPECIES {
        HUMAN = 0,
        ELF,
        ORC,
        UNDEAD,
        MAX,
    }

    public const float HP_RATIO_BERSERK_FOR_ORC = 0.4f;
    public const float DODGE_RATIO_FOR_ELF = 0.2f;

    // Dungeon's condition
    public static Defs.SPECIES GetDungeonBan(int dungeonIndex) {
        switch (dungeonIndex) {
            case 1:
                return Defs.SPECIES.HUMAN;
            case 2:
                return Defs.SPECIES.ELF;
            case 3:
                return Defs.SPECIES.ORC;
            case 4:
                return Defs.SPECIES.UNDEAD;
            default:
                break;
        }

        return Defs.SPECIES.MAX;
    }
    #endregion // PVP_CONFIG

    #region minion_unit
    #region ENUM
    // 이동 속도
    public enum SPEED_INDEX {
        SLOW_MAX = 0,
        SLOW_VERY,
        SLOW,
        SLOW_LITTLE,
        NORMAL_SLOW,
        NORMAL,
        NORMAL_FAST,
        FAST_LITTLE,
        FAST,
        FAST_VERY,
        FAST_MAX
    }

    /// <summary>
    /// Must match SPEED_INDEX.NORMAL.
    /// </summary>
    public const int NORMAL_SPEED_INDEX = 5;


    /// <summary>
    /// The values are used directly as the bar x scale by DisplayBar, so renumbering them resizes
    /// the bars.
    /// </summary>
    public enum SIZE_HP_BAR {
        MIN = 1, // 1
        SMALL, // 2
        NORMAL,// 3
        BIG, // 4
        VERY_BIG, // 5
        TOO_BIG, // 6
        MAX
    }

    /// <summary>
    /// ERROR is the default value, so a team that was never set reads as ERROR.
    /// </summary>
    public enum BTALLY_TYPE {
        ERROR,
        ALLIANCE,
        ENEMY,
        NEUTRAL,
    }

    // test data
    public const float DISTANCE_FOR_PROVOKE_DOUBLE = 122500;

    #endregion
    #endregion minion_unit

    #region magic
    /// <summary>
    /// NONE is -1, so SPAWN_MINION is 0 and the values can be used as array indices up to MAX.
    /// </summary>
    public enum MAGIC_INDEX {
        NONE = -1,
        SPAWN_MINION,
        RAIN_ARROW,
        HEAL,
        FREEZE,
        SHIELD_PHYSIC,
        METEO,
        SHIELD_MAGIC,
        TELEPORT,
        MORPH,
        SILENCE,
        MAX
    }

    public enum TYPE_ABILIY {
        NONE,   // zero
        TARGET,     // 타겟팅
        GLOBAL,     // 전 범위
        AREA,       // 특정공간( 좌표 )
    }

    public enum TARGET_ABILITY {
        NEAR = 0,
        ENEMY_MINIONS,
        ENEMYS,
        ONE_OF_ENEMYS,
        MY_MINIONS,
        MY_ACTORS,
        ONE_OF_MY_ACTOR,//메타몽실행시, 그 중 하나의 자신의 미니언을 몬스터로 바꾼다.
    }
    #endregion

    #region effect
    public enum TYPE_TARGET_SKILL {
        NONE,
        ENEMY_ALONE,
        ENEMY_REGION,
        ALLIANCE_ALONE,
        ALLIANCE_REGION,
        Max
    }

    public enum TYPE_WEAPON_OF_RANGE {
        NONE,
        ARROW,
        SPEAR,
        AX,
        TYPE_WEAPON_OF_RANGE_TOTAL
    }

    public enum TYPE_ADDITIONAL_EFFECT {
        ATK,
        SPEED
    }

    public enum TYPE_ATTACK {
        DIRECT,     // 즉시 공격
        ADDICTION,  // 지속 공격
        DELAY_ATTACK, //딜레이공격

        Max,
    }

    public enum TYPE_EFFECT {
        NONE,
        HEAL,
        SHIELD_PHYSIC,
        SHIELD_MAGIC,
        SPEED_UP,
        SPEED_DOWN,
        STUN,
        POISON,
        FREEZE,
        DAMAGE,
        UNSPEED_DOWN,
        UNSTUN,
        UNPOISON,
        UNFREEZE,
        MORPH,

        MAX
    }

    /// <summary>
    /// Indexed by TYPE_EFFECT; the order and count must match the enum up to MAX. Entry 0 is the
    /// literal "NONE_EFFECT", not the enum name.
    /// </summary>
    public static string[] STR_TYPE_EFFECT = {
        "NONE_EFFECT", // 평상시 상태이다.
        TYPE_EFFECT.HEAL.ToString(), // 체력을 회복한다.
        TYPE_EFFECT.SHIELD_PHYSIC.ToString(), // 물리 데미지를 방어한다.
        TYPE_EFFECT.SHIELD_MAGIC.ToString(), // 마법 데미지를 방어한다.
        TYPE_EFFECT.SPEED_UP.ToString(), // 이동 속도가 빨라진다.
        TYPE_EFFECT.SPEED_DOWN.ToString(), // 이동 속도가 느려진다.
        TYPE_EFFECT.STUN.ToString(), // 행동 불능 상태이다.
        TYPE_EFFECT.POISON.ToString(), // 중독되어 데미지를 입는다.
        TYPE_EFFECT.FREEZE.ToString(), // 얼어버려 행동 불능 상태이다. 단.
        TYPE_EFFECT.DAMAGE.ToString(), // 데미지를 입는다.
        TYPE_EFFECT.UNSPEED_DOWN.ToString(), // 이동 속도가 정상 상태로 돌아온다.
        TYPE_EFFECT.UNSTUN.ToString(), // 행동 가능 상태이다.
        TYPE_EFFECT.UNPOISON.ToString(), // 독이 제거된다.
        TYPE_EFFECT.UNFREEZE.ToString(), // 행동 불능에서 해제됨.
        TYPE_EFFECT.MORPH.ToString(), // a sheep: walks, does not attack
    };

    public enum TYPE_SPAWN  {
        INSTANCE = 0,
        REGION,
        SNIPE_ENEMY_MINION,
        SNIPE_ENEMY,
        SNIPE_ALLIANCE_SERVANT,
        SNIPE_ALLIANCE,
    }

    public enum MODE_CURSOR {
        Normal = 0,
        Sniper = 1,
        Region = 2
    }
    #endregion



    #region AI_
    public enum KIND_NOTIFY {
        BIRTH = 0,

        MAX = 1
    }
    #endregion

    #region RELIC
    public enum RELIC_EFFECT {
        NONE = -1,

        QUEST_GOLD_INCREASE,
        QUEST_TIME_DECREASE,
        QUEST_OPEN_DECREASE,
        QUEST_UPGRADE_COST_DECREASE,

        // 유닛 생성 간격 단축
        SPAWN_TIME_DECREASE,

        // 전체 유닛 공격력 증가
        ATK_INCREASE,

        // 전체 유닛 방어력 증가
        DEF_INCREASE,

        // 전체 유닛 체력 증가
        HP_INCREASE,

        // 전체 타입별 공격력 증가
        MELEE_ATK_INCREASE,
        MELEE_DEF_INCREASE,
        MELEE_HP_INCREASE,
        RANGER_ATK_INCREASE,
        RANGER_DEF_INCREASE,
        RANGER_HP_INCREASE,

        // 전체 종족별 공격력 증가
        HUMAN_ATK_INCREASE,
        HUMAN_DEF_INCREASE,
        HUMAN_HP_INCREASE,
        ELF_ATK_INCREASE,
        ELF_DEF_INCREASE,
        ELF_HP_INCREASE,
        ORC_ATK_INCREASE,
        ORC_DEF_INCREASE,
        ORC_HP_INCREASE,
        UNDEAD_ATK_INCREASE,
        UNDEAD_DEF_INCREASE,
        UNDEAD_HP_INCREASE,

        COST_MINION_UPGRADE_DECREASE,
        MAX,
    }
    #endregion

    #region dugeon
    // 배속 확인용
    public static UnityEngine.Color[] m_colorsForState = {
        Color.red, // 1배
        new Color(0.8f, 0.4f, 0.2f),
        Color.yellow,
        Color.green,
        Color.blue,
        new Color(0f, 0f, 0.4f),
        Color.magenta
    };
    #endregion
}
