/*
 * Loads the game's static tables from a FlatBuffers binary resource and a tab-separated
 * localization text, then answers lookups for upgrade costs, minions, relics, quests, towers,
 * magic, dungeons and the Rev tables. A lazily created singleton runs InitInfo once. InitInfo
 * fills a StageMinion pool, reads every table in LoadAllBTDB, and then builds derived indexes (per
 * rank, per species and rank, per material) that later lookups read. Stage and dungeon enemy lists
 * are built in one shared list from pooled StageMinion objects, so each such call recycles the
 * objects handed out by the previous one. Several getters clamp an index past the end to the
 * table's last entry.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using BT_DB;
using FlatBuffers;

public class BTDataManager : MonoBehaviour 
{
    /// <summary>
    /// Set by Awake when the getter creates the object, and assigned again by the getter itself.
    /// </summary>
    private static BTDataManager instance;
    /// <summary>
    /// Root accessor over the FlatBuffers buffer; each table field below is filled from it in
    /// LoadAllBTDB.
    /// </summary>
    private BT_DB.BTDB m_db;    
	private BT_DB.StageDB m_stageDB;
	private BT_DB.UpgradeDB m_upgradeDB;
	private BT_DB.QuestDB m_questDB;
	
	//minion
	private BT_DB.MinionDB m_minionDB;
	/// <summary>
	/// Eight lists, one per rank 0..7, each holding minion indexes parsed from the comma-separated
	/// rank set strings.
	/// </summary>
	private List<List<int>> m_minionRankList;
	
	//relic
	private BT_DB.RelicDB m_relicDB;
	private List<List<int>> m_relicRankList;
	
	private BT_DB.TowerDB m_towerDB;
	
	//magic
	private BT_DB.MagicDB m_magicDB;
	private BT_DB.MagicLevelDB m_magicLevDB;

	//Dungeon
	private BT_DB.DungeonDB m_dungeonDB_0;
	private BT_DB.DungeonDB m_dungeonDB_1;
	private BT_DB.DungeonDB m_dungeonDB_2;
	private BT_DB.DungeonDB m_dungeonDB_3;
	private BT_DB.DungeonDB m_dungeonDB_4;

	//revolution minion
	private BT_DB.RevMinionDB m_revMinionDB;
    private BT_DB.RevRelicDB m_revRelicDB;
    /// <summary>
    /// Maps a material index to the Rev minion entries that list it among Material0..Material4,
    /// with no repeated entry per material.
    /// </summary>
    private Dictionary<int, List<int>> _mapForMinionMaterials;
    private Dictionary<int, List<int>> _mapForRelicMaterials;
    /// <summary>
    /// Maps a RevIndex to the first entry index i whose RevIndex points to it; this is the lookup
    /// behind GetRevMinionBeforeIndex.
    /// </summary>
    private Dictionary<int, int> _mapMinionRevAfterBefore;
    private Dictionary<int, int> _mapRelicRevAfterBefore;
    
    /// <summary>
    /// Localization key to text, filled from columns 1 and 2 of the selected LocalizedString file.
    /// </summary>
    private Dictionary<string, string> m_localizedString;
    
    private Dictionary<SystemLanguage, string> m_nation_codes;
    
    /// <summary>
    /// Shared result list returned by GetStageMinions and GetDungeonEnemy; its contents are
    /// returned to the pool at the start of the next call to either method.
    /// </summary>
    private List<StageMinion> _smeList;
    /// <summary>
    /// Pool of reusable StageMinion objects, refilled ten at a time when it runs empty.
    /// </summary>
    private Stack<StageMinion> _poolStageMinion;
    
    /// <summary>
    /// Indexed as [species 0..3][rank 0..7] and lists the minion indexes of that species and rank;
    /// used to pick procedural stage enemies.
    /// </summary>
    private List<List<List<int>>> m_hubo_species_rank_index = new List<List<List<int>>>();
    
    /// <summary>
    /// Each array gives, for ranks 0..7, the share of a stage's enemy count (hubo) drawn from that
    /// rank; the arrays are picked by zone = stage / 500.
    /// </summary>
    float[] RATIO_RANK_500_ = new float[8] {0.4f, 0.3f, 0.3f, 0f, 0f, 0f, 0f, 0f};    
    float[] RATIO_RANK_1000 = new float[8] {0.35f, 0.3f, 0.3f, 0.05f, 0f, 0f, 0f, 0f}; 
    float[] RATIO_RANK_1500 = new float[8] {0.3f, 0.3f, 0.3f, 0.1f, 0f, 0f, 0f, 0f};   
    float[] RATIO_RANK_2000 = new float[8] {0.25f, 0.3f, 0.3f, 0.1f, 0.05f, 0f, 0f, 0f};
    float[] RATIO_RANK_2500 = new float[8] {0.2f, 0.2f, 0.3f, 0.2f, 0.1f, 0f, 0f, 0f};
    float[] RATIO_RANK_3000 = new float[8] {0.1f, 0.2f, 0.3f, 0.2f, 0.15f, 0.05f, 0f, 0f};
    float[] RATIO_RANK_3500 = new float[8] {0.1f, 0.15f, 0.3f, 0.2f, 0.15f, 0.1f, 0f, 0f};   
    float[] RATIO_RANK_4000 = new float[8] {0.5f, 0.1f, 0.15f, 0.2f, 0.2f, 0.2f, 0.1f, 0f}; 

    /// <summary>
    /// The eight ratio arrays in zone order, so entry 0 serves stages 0..499 and entry 7 serves
    /// stage 3500 and above after the clamp in GetStageMinions.
    /// </summary>
    List<float[]> RATIO_RANKS;
    /// <summary>
    /// Scratch per-rank enemy counts, cleared and refilled on each procedural GetStageMinions call.
    /// </summary>
    List<int> m_num_ranks;
    
    public static BTDataManager Instance
    {
        get
        {
            // AddComponent runs Awake immediately, so instance is already set before the
            // assignment below. InitInfo is called only here, so the tables are built only when
            // this getter creates the object.
            if (instance == null)
            {
                GameObject managerObject = new GameObject("BTDataManager");
                instance = managerObject.AddComponent<BTDataManager>();
                instance.InitInfo();
            }
            return instance;
         }

    }


    // Use this for initialization
    void Awake () 
    {
        // Keeps the first instance alive across scene loads; any later duplicate component is
        // destroyed.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Debug.LogWarning("A singleton already exists! Destroying new one.");
            Destroy(this);
        }
	}
	
	/// <summary>
	/// Order matters: the pool exists before any list is built, and LoadAllBTDB must run before the
	/// species/rank index because that index reads m_minionRankList and m_minionDB.
	/// </summary>
	private void InitInfo()
	{
	    _smeList = new List<StageMinion>();
	    _poolStageMinion = new Stack<StageMinion>();
	    LoadStageMinion();
	    
		LoadAllBTDB();
		
		// Builds the empty 4 x 8 grid first so every [species][rank] cell exists before minions
		// are sorted into it.
		for (int i = 0; i < 4; i++)
		{
		    m_hubo_species_rank_index.Add(new List<List<int>>());
		}
		for (int i = 0; i < 4; i++)
		{
		    for (int j = 0; j < 8; j++)
		    {
		        m_hubo_species_rank_index[i].Add(new List<int>());
		    }
		}
		
		for (int rank = 0; rank < 8; rank++)
		{
		    List<int> rankList = m_minionRankList[rank];
		    for (int i = 0; i < rankList.Count; i++)
		    {
		        int minionIndex = rankList[i];
		        MinionParam mp = m_minionDB.GetMinionList(minionIndex);
		        // mp.Species must be 0..3, or this index falls outside the grid.
		        m_hubo_species_rank_index[mp.Species][rank].Add(minionIndex);
		    }
		}
		
		m_num_ranks = new List<int>();
		
		// Added in ascending zone order so RATIO_RANKS[stage / 500] picks the matching table.
		RATIO_RANKS = new List<float[]>();
		RATIO_RANKS.Add(RATIO_RANK_500_);
		RATIO_RANKS.Add(RATIO_RANK_1000);
		RATIO_RANKS.Add(RATIO_RANK_1500);
		RATIO_RANKS.Add(RATIO_RANK_2000);
		RATIO_RANKS.Add(RATIO_RANK_2500);
		RATIO_RANKS.Add(RATIO_RANK_3000);
		RATIO_RANKS.Add(RATIO_RANK_3500);
		RATIO_RANKS.Add(RATIO_RANK_4000);
        
        //===================================================================================================================
		//localized string
        m_nation_codes = new Dictionary<SystemLanguage, string>() {
            {SystemLanguage.Afrikaans, "za"},
            {SystemLanguage.Arabic, "sa"},
            {SystemLanguage.Belarusian, "by"},
            {SystemLanguage.Bulgarian, "bg"},
            {SystemLanguage.Chinese, "cn"},
            {SystemLanguage.Czech, "cz"},
            {SystemLanguage.Danish, "dk"},
            {SystemLanguage.Dutch, "be"},
            {SystemLanguage.English, "us"},
            {SystemLanguage.Estonian, "ee"},
            {SystemLanguage.Finnish, "fi"},
            {SystemLanguage.French, "fr"},
            {SystemLanguage.German, "de"},
            {SystemLanguage.Greek, "gr"},
            {SystemLanguage.Hebrew, "il"},
            {SystemLanguage.Hungarian, "hu"},
            {SystemLanguage.Icelandic, "is"},
            {SystemLanguage.Indonesian, "id"},
            {SystemLanguage.Italian, "it"},
            {SystemLanguage.Japanese, "jp"},
            {SystemLanguage.Korean, "kr"},
            {SystemLanguage.Latvian, "lv"},
            {SystemLanguage.Lithuanian, "lt"},
            {SystemLanguage.Norwegian, "no"},
            {SystemLanguage.Polish, "pl"},
            {SystemLanguage.Portuguese, "pt"},
            {SystemLanguage.Romanian, "ro"},
            {SystemLanguage.Russian, "ru"},
            {SystemLanguage.Slovak, "sk"},
            {SystemLanguage.Slovenian, "si"},
            {SystemLanguage.Spanish, "es"},
            {SystemLanguage.Swedish, "se"},
            {SystemLanguage.Thai, "th"},
            {SystemLanguage.Turkish, "tr"},
            {SystemLanguage.Ukrainian, "ua"},
            {SystemLanguage.Vietnamese, "vn"},
            {SystemLanguage.ChineseSimplified, "cn"},
            {SystemLanguage.ChineseTraditional, "tw"},
            {SystemLanguage.Unknown, "00"},
        };
        
        m_localizedString = new Dictionary<string, string>();

        // The saved "lang" preference decides the file. On first launch it is derived from the
        // system language and then saved, so later launches skip the system check.
        TextAsset textAsset = null;
        // LANGUAGE.NONE means no language has been saved yet.
        LANGUAGE language = (LANGUAGE)PlayerPrefs.GetInt("lang", (int)LANGUAGE.NONE);   //최근 선택한 언어
        if (language == LANGUAGE.NONE)  //처음 앱 설치 후 실행한 경우
        {
            SystemLanguage sl = Application.systemLanguage;
            if (sl == SystemLanguage.Korean)
            {
                textAsset = Resources.Load("db/LocalizedString - ko") as TextAsset;
                PlayerPrefs.SetInt("lang", (int)LANGUAGE.KOREA);
            }
            else if (sl == SystemLanguage.Japanese)
            {
                textAsset = Resources.Load("db/LocalizedString - jp") as TextAsset;
                PlayerPrefs.SetInt("lang", (int)LANGUAGE.JAPAN);
            }
            else if (sl == SystemLanguage.ChineseTraditional)
            {
                textAsset = Resources.Load("db/LocalizedString - cht") as TextAsset;
                PlayerPrefs.SetInt("lang", (int)LANGUAGE.CHINA_TRAD);
            }
            else if (sl == SystemLanguage.English)
            {
                textAsset = Resources.Load("db/LocalizedString - en") as TextAsset;
                PlayerPrefs.SetInt("lang", (int)LANGUAGE.ENGLISH);
            }
            else         //영어권 이외의 언어
            {
                textAsset = Resources.Load("db/LocalizedString - en") as TextAsset;
                PlayerPrefs.SetInt("lang", (int)LANGUAGE.ENGLISH);
            }
        }
        else if (language == LANGUAGE.KOREA)
        {
            textAsset = Resources.Load("db/LocalizedString - ko") as TextAsset;
        }       
        else if (language == LANGUAGE.JAPAN)
        {
            textAsset = Resources.Load("db/LocalizedString - jp") as TextAsset;
        }
        else if (language == LANGUAGE.CHINA_TRAD)
        {
            textAsset = Resources.Load("db/LocalizedString - cht") as TextAsset;
        }
        else         //언어 설정한 경우(영어권 이외의 언어)
        {
            textAsset = Resources.Load("db/LocalizedString - en") as TextAsset;
        }       
        
        // A missing resource leaves the localization dictionary empty, so GetLocalizedString then
        // returns every key unchanged.
        if (textAsset == null)
        {
            Debug.LogWarning("must have <db/LocalizedString ->");
        }
        else 
        {
            // Each row is tab separated. Rows with fewer than three columns or with "//" in the
            // first column are skipped. Column 1 is the key and column 2 is the text.
            string[] lines = textAsset.text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string[] columns = lines[i].Split('\t');
                if (columns.Length < 3 || columns[0] == "//")
                {
                    continue;
                }
                string key = columns[1];
                string v = columns[2];
                // On a duplicate key the first row wins and each later one is only logged.
                if (m_localizedString.ContainsKey(key))
                {
                    Debug.LogError("중복된 로컬라이징 키가 있음 index : " + i + ", key: " + key + ", v: " + v);
                }
                else 
                {
                    m_localizedString.Add(key, v);
                }
            }
		}
	}
	
	/// <summary>
	/// Reads db/btdb as one FlatBuffers buffer and throws if its file identifier does not match the
	/// generated schema. Each GetX call fills the table object passed to it from the root, and the
	/// derived maps and rank lists are built afterwards.
	/// </summary>
	private void LoadAllBTDB()
	{		
        TextAsset t_btdb = (TextAsset)Resources.Load("db/btdb", typeof(TextAsset));
        ByteBuffer bb = new ByteBuffer(t_btdb.bytes);
        if (!BTDB.BTDBBufferHasIdentifier(bb)) 
        { 
            throw new Exception("Identifier test failed, you sure the identifier is identical to the generated schema's one?"); 
        }        

        m_db = BTDB.GetRootAsBTDB(bb);
        
        m_stageDB = new StageDB();
        m_db.GetStage(m_stageDB);
        
        m_upgradeDB = new UpgradeDB();
        m_db.GetUpgrade(m_upgradeDB);
        
        m_questDB = new QuestDB();
        m_db.GetQuest(m_questDB);
        
        m_minionDB = new MinionDB();
        m_db.GetMinion(m_minionDB);  
        
        m_relicDB = new RelicDB();
        m_db.GetRelic(m_relicDB);
            
        m_towerDB = new TowerDB();
        m_db.GetTower(m_towerDB);
        
        m_magicDB = new MagicDB();
        m_db.GetMagic(m_magicDB);
        
        m_magicLevDB = new MagicLevelDB();
        m_db.GetMagicLev(m_magicLevDB);
        
        m_dungeonDB_0 = new DungeonDB();
        m_db.GetDungeon0(m_dungeonDB_0);
        
        m_dungeonDB_1 = new DungeonDB();
        m_db.GetDungeon1(m_dungeonDB_1);
        
        m_dungeonDB_2 = new DungeonDB();
        m_db.GetDungeon2(m_dungeonDB_2);
        
        m_dungeonDB_3 = new DungeonDB();
        m_db.GetDungeon3(m_dungeonDB_3);
        
        m_dungeonDB_4 = new DungeonDB();
        m_db.GetDungeon4(m_dungeonDB_4);
        
        m_revMinionDB = new RevMinionDB();
        m_db.GetRevMinion(m_revMinionDB);
        
        _mapMinionRevAfterBefore = new Dictionary<int, int>();
        _mapForMinionMaterials = new Dictionary<int, List<int>>();
        // Entries whose RevIndex is -1 take no part, and a material of -1 marks an empty slot. For
        // example, entry 5 with RevIndex 20 and materials 3 and 7 adds 5 to the lists for
        // materials 3 and 7 and maps 20 to 5.
        int revMinionListLength = m_minionDB.MinionListLength;
        for (int i = 0; i < revMinionListLength; i++)
        {
            RevParam param = m_revMinionDB.GetRevMinionList(i);
            if (param.RevIndex == -1)
            {
                continue;
            }
            
            List<int> materials = new List<int>();
            if (param.Material0 != -1)
            {
                materials.Add(param.Material0);
            }
            if (param.Material1 != -1)
            {
                materials.Add(param.Material1);
            }
            if (param.Material2 != -1)
            {
                materials.Add(param.Material2);
            }
            if (param.Material3 != -1)
            {
                materials.Add(param.Material3);
            }
            if (param.Material4 != -1)
            {
                materials.Add(param.Material4);
            }
            
            
            for (int j = 0; j < materials.Count; j++)
            {
                int mtrlIndex = materials[j];
                if (!_mapForMinionMaterials.ContainsKey(mtrlIndex))
                {
                    _mapForMinionMaterials[mtrlIndex] = new List<int>();
                }
                List<int> li_minion = _mapForMinionMaterials[mtrlIndex];
                if (li_minion.Contains(i) == false)
                {
                    li_minion.Add(i);
                }
            }
            
            // If several entries share a RevIndex, the lowest i is kept.
            if (!_mapMinionRevAfterBefore.ContainsKey(param.RevIndex))
            {
                _mapMinionRevAfterBefore[param.RevIndex] = i;
            }

        }
        
        m_revRelicDB = new RevRelicDB();
        m_db.GetRevRelic(m_revRelicDB);
        _mapRelicRevAfterBefore = new Dictionary<int, int>();
        _mapForRelicMaterials = new Dictionary<int, List<int>>();
        int revRelicListLength = m_relicDB.RelicListLength;
        // Same construction as the minion maps, applied to the Rev relic table.
        for (int i = 0; i < revRelicListLength; i++)
        {
            RevParam param = m_revRelicDB.GetRevRelicList(i);
            if (param.RevIndex == -1)
            {
                continue;
            }
            
            List<int> materials = new List<int>();
            if (param.Material0 != -1)
            {
                materials.Add(param.Material0);
            }
            if (param.Material1 != -1)
            {
                materials.Add(param.Material1);
            }
            if (param.Material2 != -1)
            {
                materials.Add(param.Material2);
            }
            if (param.Material3 != -1)
            {
                materials.Add(param.Material3);
            }
            if (param.Material4 != -1)
            {
                materials.Add(param.Material4);
            }
            
            
            for (int j = 0; j < materials.Count; j++)
            {
                int mtrlIndex = materials[j];
                if (!_mapForRelicMaterials.ContainsKey(mtrlIndex))
                {
                    _mapForRelicMaterials[mtrlIndex] = new List<int>();
                }
                List<int> li_relic = _mapForRelicMaterials[mtrlIndex];
                if (li_relic.Contains(i) == false)
                {
                    li_relic.Add(i);
                }
            }
            
            if (!_mapRelicRevAfterBefore.ContainsKey(param.RevIndex))
            {
                _mapRelicRevAfterBefore[param.RevIndex] = i;
            }

        }
           
        // Rank set i fills rank list i, so the data holds at most eight sets; a blank set leaves
        // that rank's list empty.
        m_minionRankList = new List<List<int>>();
        for (int i = 0; i < 8; i++)
        {
            m_minionRankList.Add(new List<int>());
        }
        for (int i = 0; i < m_minionDB.MinionRankSetLength; i++)
        {
            String targetData = m_minionDB.GetMinionRankSet(i);
            String[] t_data = targetData.Split(',');
            if (t_data[0] == string.Empty)
            {
                continue;
            }                        
            for (int j = 0; j < t_data.Length; j++)
            {
                // Int32.Parse throws on any token that is not a whole number, for example a space
                // or a trailing comma.
                int data = Int32.Parse(t_data[j]);
                m_minionRankList[i].Add(data);
            }
        }   
        
        m_relicRankList = new List<List<int>>();
        for (int i = 0; i < 8; i++)
        {
            m_relicRankList.Add(new List<int>());
        }
        for (int i = 0; i < m_relicDB.RelicRankSetLength; i++)
        {
            String targetData = m_relicDB.GetRelicRankSet(i);
            String[] t_data = targetData.Split(',');
            if (t_data[0] == string.Empty)
            {
                continue;
            }                        
            
            for (int j = 0; j < t_data.Length; j++)
            {
                int data = Int32.Parse(t_data[j]);
                m_relicRankList[i].Add(data);
            }
        }               
	}
	
	/// <summary>
	/// Reinforce levels past the table reuse the last listed cost.
	/// </summary>
	public int GetCostReinforceMinion(int reinforce)
	{
	    if (m_upgradeDB.CostReinforceListLength <= reinforce)
	    {
	        return m_upgradeDB.GetCostReinforceList(m_upgradeDB.CostReinforceListLength - 1);
	    }
	    return m_upgradeDB.GetCostReinforceList(reinforce);
	}
	
	/// <summary>
	/// Sums the costs of levels fromReinforce through toReinforce - 1, with no clamping. For
	/// example, from 3 to 5 adds cost[3] + cost[4], and from &gt;= to yields 0.
	/// </summary>
	public BTDouble GetCostReinforce_from_to(int fromReinforce, int toReinforce)
	{
	    BTDouble ret = new BTDouble(0);
	    for (int i = fromReinforce; i < toReinforce; i++)
	    {
	        int cost = m_upgradeDB.GetCostReinforceList(i);
	        ret.Add(cost);
	    }
	    
	    return ret;
	}
	
	/// <summary>
	/// Counts how many levels, starting at level 0, the medals can pay for in sequence, calling Sub
	/// on the argument for each one paid. With costs 10, 20, 40 and 35 medals: 35 becomes 25 (1),
	/// then 5 (2), and 5 &lt; 40 stops, giving 2.
	/// </summary>
	public int GetPossibleReinfoce_byMedalCost(BTDouble medalCost)
	{
	    
	    int ret = 0;
	    while (true)
	    {
	        int cost = m_upgradeDB.GetCostReinforceList(ret);
	        if (medalCost.IsLess(new BTDouble(cost)))
	        {
	            break;
	        }
	        
	        medalCost.Sub(cost);
	        ret++;
	    }
	    return ret;
	}
	
	/// <summary>
	/// Takes the level's base value (clamped to the last row) and multiplies it by 200 + 200 *
	/// rank, for example 200 at rank 0 or 600 at rank 2. It then shifts the value down one unit by
	/// BTDouble's own rule.
	/// </summary>
	public BTDouble GetCostLevup1(int rank, int lev)
	{
	    int p_len = m_upgradeDB.CostLevupListLength;
	    NumJisu p;
	    if (p_len <= lev)
	    {
	        p = m_upgradeDB.GetCostLevupList(p_len - 1);
	    }
	    else 
	    {
	        p = m_upgradeDB.GetCostLevupList(lev);
	    }
	    
	    int mul = 200 + 200 * rank;
        BTDouble b = new BTDouble(p.F, p.J);
        b.Multiple(mul);
        b.ShiftUnitDown(1);
        return b;
	}

	/// <summary>
	/// The lookup row is the level plus the reinforce count scaled by Defs.RATIO_REINFORCE_EFFECT,
	/// truncated toward zero, and clamped to the last row of the spec table.
	/// </summary>
	public NumJisu GetLevelBaseValue(int reinforce, int lev)
	{	    
	    int param = lev + (int)(reinforce*Defs.RATIO_REINFORCE_EFFECT);
	
	    int p_len = m_upgradeDB.SpecBaseListLength;
	    if (p_len <= param)
	    {	        
	        return m_upgradeDB.GetSpecBaseList(p_len - 1);
	    }		
	    
	    return m_upgradeDB.GetSpecBaseList(param);
	}

   private void LoadStageMinion(int count = 10)
    {
        for (int i = 0; i < count; i++)
        {
            StageMinion sm = new StageMinion(0, 0);
            _poolStageMinion.Push(sm);
        }        
    }
    
    /// <summary>
    /// Never returns null: an empty pool is refilled with ten fresh (0, 0) objects before popping.
    /// </summary>
    private StageMinion ReuseStageMinion()
    {
        if (_poolStageMinion.Count <= 0)
        {
            LoadStageMinion();
        }
        return _poolStageMinion.Pop();
    }
    
    private void TrashStageMinion(StageMinion sm)
    {
        _poolStageMinion.Push(sm);
    }
    
    /// <summary>
    /// Returns every object in the shared list to the pool. Any list a caller still holds from an
    /// earlier call is the same object and is emptied here.
    /// </summary>
    private void ClearStageMinionList()
    {
        for (int i = 0; i < _smeList.Count; i++)
        {
            StageMinion sm = _smeList[i];
            TrashStageMinion(sm);
        }
        _smeList.Clear();
    }
	/// <summary>
	/// Stages are 1-based here. Stages below Defs.MAX_STAGE_MANUAL_EDIT (as index) read the
	/// hand-made stage table, and all later stages are generated. The returned list is shared and
	/// is overwritten by the next call to this method or GetDungeonEnemy.
	/// </summary>
	public List<StageMinion> GetStageMinions(int stage)
	{
	    int stageIndex = stage - 1;
	    ClearStageMinionList();
        if (stageIndex < Defs.MAX_STAGE_MANUAL_EDIT)
        {
            var t_param = m_stageDB.GetStageMinionList(stageIndex);
            // Reads the slots ElMinion0 through ElMinion9 in order, so NumElement is expected to
            // be at most ten.
            for (int i = 0, k = t_param.NumElement; i < k; i++)
            {
                StageMinion t_sme = ReuseStageMinion();
                if (i == 0)
                {
                    t_sme.Reset(t_param.ElMinion0.MinionIndex, t_param.ElMinion0.MinionNum);
                }
                else if (i == 1)
                {
                    t_sme.Reset(t_param.ElMinion1.MinionIndex, t_param.ElMinion1.MinionNum);
                }
                else if (i == 2)
                {
                    t_sme.Reset(t_param.ElMinion2.MinionIndex, t_param.ElMinion2.MinionNum);
                }
                else if (i == 3)
                {
                    t_sme.Reset(t_param.ElMinion3.MinionIndex, t_param.ElMinion3.MinionNum);
                }
                else if (i == 4)
                {
                    t_sme.Reset(t_param.ElMinion4.MinionIndex, t_param.ElMinion4.MinionNum);
                }
                else if (i == 5)
                {
                    t_sme.Reset(t_param.ElMinion5.MinionIndex, t_param.ElMinion5.MinionNum);
                }
                else if (i == 6)
                {
                    t_sme.Reset(t_param.ElMinion6.MinionIndex, t_param.ElMinion6.MinionNum);
                }
                else if (i == 7)
                {
                    t_sme.Reset(t_param.ElMinion7.MinionIndex, t_param.ElMinion7.MinionNum);
                }
                else if (i == 8)
                {
                    t_sme.Reset(t_param.ElMinion8.MinionIndex, t_param.ElMinion8.MinionNum);
                }
                else if (i == 9)
                {
                    t_sme.Reset(t_param.ElMinion9.MinionIndex, t_param.ElMinion9.MinionNum);
                }
                _smeList.Add(t_sme);

            }
            return _smeList;
        }
        
        m_num_ranks.Clear();
        
        //stage type threshold
        int zone = stage / 500;
        int level = stage / 100;
        int tens = stage / 10;
        // The species cycles every ten stages: 0..9 gives 0, 10..19 gives 1, 20..29 gives 2,
        // 30..39 gives 3, then back to 0.
        int species = tens % 4;
        int hubo = 14 + level;
        
        int rest1000 = stage % 1000;
        int rest500 = stage % 500;
        int rest100 = stage % 100;
        int rest50 = stage % 50;
        // Only the first matching multiple applies, so stage 1000 gets x4 (24 to 96) rather than
        // stacking the x3 and x2 checks as well.
        if (rest1000 == 0)
        {
            hubo *= 4;
        }
        else if (rest500 == 0)
        {
            hubo *= 3;
        }
        else if (rest100 == 0)
        {
            hubo *= 2;
        }
        else if (rest50 == 0)
        {
            hubo = (int)(hubo * 1.5f);
        }

        //stage zone에 해당하는 rank별 minion 레벨 비율 설정 
        //zone이 rank count보다 큰 경우, 무조건 4000레벨의 비율을 가지고 sme를 설정.
        zone = Mathf.Min(RATIO_RANKS.Count - 1, zone);
        float[] ratio_rank = RATIO_RANKS[zone];
        for (int i = 0; i < 8; i++)
        {
            // Counts are truncated. For stage 1200 with the 1500 table and hubo 52, 0.3 * 52 =
            // 15.6 gives 15 for ranks 0..2 and 0.1 * 52 gives 5 for rank 3, so the stage gets 50
            // minions.
            m_num_ranks.Add((int)(ratio_rank[i] * hubo));
        }
	    
	    List<List<int>> rank_index = m_hubo_species_rank_index[species];	    
	    for (int i = 0; i < 8; i++)     //non minus rank
	    {	        
	        // Each enemy is drawn uniformly, with repeats allowed, from the species' minions of
	        // rank i, and comes with a count of 1.
	        for (int j = m_num_ranks[i], k = 0; k < j; k++)
	        {
	            //randomindex
                int maxIndex = rank_index[i].Count;
                // If the species/rank list is empty while that rank's count is above 0, the lookup
                // below is out of range.
                int picker = UnityEngine.Random.Range(0, maxIndex);
                
                int minionIndex = rank_index[i][picker];
                
                //sm build
                StageMinion sm = ReuseStageMinion();
                sm.Reset(minionIndex, 1);          
                _smeList.Add(sm);
	        }
	    }
	    
	    return _smeList;
	}
	
	/// <summary>
	/// Indexes past the end return the last minion entry.
	/// </summary>
	public BT_DB.MinionParam GetMinionInfo(int index)
	{
	    if (index >= m_minionDB.MinionListLength)
	    {
	        return m_minionDB.GetMinionList(m_minionDB.MinionListLength - 1);
	    }
		return m_minionDB.GetMinionList(index);
	}

	public int GetTotalMinionCount()
	{
		return m_minionDB.MinionListLength;
	}
	
	public int GetMinionMaxIndex()
	{
	    return m_minionDB.MinionListLength - 1;
	}
	
	/// <summary>
	/// Returns -1 when the rank has no minions. A pick whose value lies in 111..118 is re-rolled
	/// once over the whole list, so such values come out only if both rolls land on them. For
	/// example, if 2 of 10 entries qualify, their combined chance drops from 0.2 to 0.04.
	/// </summary>
	public int GetRandomMinionIndex_fromRank(int rank)
	{
		if (m_minionRankList[rank].Count == 0)
		{
			return -1;
		}
		int listCount = m_minionRankList[rank].Count;

		int targetPointer = UnityEngine.Random.Range(0, listCount);
		if (m_minionRankList[rank][targetPointer] >= 111 && 
		    m_minionRankList[rank][targetPointer] <= 118)
		{            
		    //특정 miniion의 경우 비율을 낮추어 준다.  
            targetPointer = UnityEngine.Random.Range(0, listCount);
		}

		return m_minionRankList[rank][targetPointer];
	}

    /// <summary>
    /// Same uniform pick as above, without the re-roll for values 111..118.
    /// </summary>
    public int GetRandomMinionIndex_fromRank_for_dailyQuest(int rank)
    {
        if (m_minionRankList[rank].Count == 0)
        {
            return -1;
        }
        int listCount = m_minionRankList[rank].Count;
        
        int targetPointer = UnityEngine.Random.Range(0, listCount);
        return m_minionRankList[rank][targetPointer];
    }
	
	
	public int GetQuestsNum()
	{
	    return m_questDB.QuestListLength;
	}
	
	public BT_DB.QuestParam GetQuestInfo(int index)
	{
	    return m_questDB.GetQuestList(index);
	}
	
	public int GetRelicNum()
	{
	    return m_relicDB.RelicListLength;
	}
	
	/// <summary>
	/// Indexes past the end return the last relic entry.
	/// </summary>
	public BT_DB.RelicParam GetRelicInfo(int index)
	{
	    if (index >= m_relicDB.RelicListLength)
	    {
	        return m_relicDB.GetRelicList(m_relicDB.RelicListLength - 1);
	    }
		return m_relicDB.GetRelicList(index);
	}
	
	/// <summary>
	/// Uniform pick from the rank's relic list.
	/// </summary>
	public int GetRandomRelicIndex_fromRank(int rank)
	{
		int listCount = m_relicRankList[rank].Count;
		int targetPointer = UnityEngine.Random.Range(0, listCount);
		
		return m_relicRankList[rank][targetPointer];
	}

	public TowerParam Get_Tower_Info(int index)
	{
		return m_towerDB.GetTowerList(index);
	}

	/// <summary>
	/// Stages below 30 give 0 and stages 30..39 give 100. Each further ten stages adds 50 + 15 * i
	/// for the i-th step. For example, stage 55 has 2 steps: 100 + 50 + 65 = 215.
	/// </summary>
	public int GetRebirthReward(int stage)
	{
		if (30 > stage) { return 0; }
		
		int floors = (stage-30)/10;
		int plusPoint = 15;
		int ret = 100;
		int floorPoint = 50;
		if (floors == 0) 
		{
			return ret;
		}

		int toAdd = ret;
		for(int i = 0; i < floors; i++)
		{
			toAdd += floorPoint + plusPoint * i;
		}
		return toAdd;
	}

	public int GetMagicCount()
	{
		return m_magicDB.MagicListLength;
	}

	public MagicParam GetMagicInfo(int index)
	{
	    if (index >= m_magicDB.MagicListLength)
	    {
	        return m_magicDB.GetMagicList(m_magicDB.MagicListLength - 1);
	    }
	    
		return m_magicDB.GetMagicList(index);
	}

	/// <summary>
	/// The level table holds ten rows per magic, at row magicIndex * 10 + lev. For example, magic 3
	/// at level 4 reads row 34, so lev is expected in 0..9.
	/// </summary>
	public void GetParamFromLev(int magicIndex, int lev, out int param0, out int param1, out int param2)
	{
		MagicLevelParam magicLev = m_magicLevDB.GetLevelList(magicIndex*10 + lev);
		param0 = magicLev.Param0;
		param1 = magicLev.Param1;
		param2 = magicLev.Param2;
	}



	/// <summary>
	/// Only dungeon numbers 0..4 map to a table; any other number yields null.
	/// </summary>
	public DungeonParam GetDungeonParam(int dungeonNum, int index)
	{
		switch (dungeonNum)
		{
		case 0:
			return m_dungeonDB_0.GetDungeonList(index);
		case 1:
			return m_dungeonDB_1.GetDungeonList(index);
		case 2:
			return m_dungeonDB_2.GetDungeonList(index);
		case 3:
			return m_dungeonDB_3.GetDungeonList(index);
		case 4:
			return m_dungeonDB_4.GetDungeonList(index);
		}
		
		return null;
	}

	/// <summary>
	/// Reads three slots, where a MinionIndex of -1 marks an empty slot. The result goes into the
	/// same shared list that GetStageMinions returns.
	/// </summary>
	public List<StageMinion> GetDungeonEnemy(int dungeonNum, int index)
	{
		DungeonParam dungeon = GetDungeonParam(dungeonNum, index);
		
		ClearStageMinionList();
		if (dungeon.ElMinion0.MinionIndex != -1)
		{
		    StageMinion sm_0 = ReuseStageMinion(); 
		    sm_0.Reset(dungeon.ElMinion0.MinionIndex, dungeon.ElMinion0.MinionNum);
		    _smeList.Add(sm_0);
		}
		if (dungeon.ElMinion1.MinionIndex != -1)
		{
		    StageMinion sm_0 = ReuseStageMinion();
		    sm_0.Reset(dungeon.ElMinion1.MinionIndex, dungeon.ElMinion1.MinionNum);
		    _smeList.Add(sm_0);
		}
		if (dungeon.ElMinion2.MinionIndex != -1)
		{
		    StageMinion sm_0 = ReuseStageMinion();
		    sm_0.Reset(dungeon.ElMinion2.MinionIndex, dungeon.ElMinion2.MinionNum);
		    _smeList.Add(sm_0);
		}		
		
		return _smeList;
	}
	
	/// <summary>
	/// Returns null for minions with no Rev entry (RevIndex -1).
	/// </summary>
	public RevParam GetRevolutionMinionInfo(int minionIndex)
	{
		RevParam param = m_revMinionDB.GetRevMinionList(minionIndex);
		if (param.RevIndex == -1)
		{
			return null;
		}
	
		return param;
	}

	/// <summary>
	/// Returns the shared list stored in the map, or null when no Rev entry uses this material.
	/// </summary>
	public List<int> GetListRevMinionIndex_ForMaterial(int materialIndex)
	{
		if (_mapForMinionMaterials.ContainsKey(materialIndex))
		{
			return _mapForMinionMaterials[materialIndex];
		}	

		return null;
	}
	
	public List<int> GetListRevRelicIndex_ForMaterial(int materialIndex)
	{
		if (_mapForRelicMaterials.ContainsKey(materialIndex))
		{
			return _mapForRelicMaterials[materialIndex];
		}	

		return null;
	}

	public RevParam GetRevolutionRelicInfo(int relicIndex)
	{
		RevParam param = m_revRelicDB.GetRevRelicList(relicIndex);
		if (param.RevIndex == -1)
		{
			return null;
		}
	
		return param;
	}
	
	
	/// <summary>
	/// Returns the entry whose RevIndex equals mIndex, or -1 if none does.
	/// </summary>
	public int GetRevMinionBeforeIndex(int mIndex)
	{
	    if (_mapMinionRevAfterBefore.ContainsKey(mIndex))
	    {
	        return _mapMinionRevAfterBefore[mIndex];
	    }
	    return -1;
	}

	public int GetRevBeforeIndex(int rIndex)
	{
	    if (_mapRelicRevAfterBefore.ContainsKey(rIndex))
	    {
	        return _mapRelicRevAfterBefore[rIndex];
	    }
	    return -1;
	}

	/// <summary>
	/// A missing key falls back to the key text itself, so untranslated keys show up as raw keys.
	/// </summary>
	public string GetLocalizedString(string key)
	{
		string v;
		if (m_localizedString.ContainsKey(key))
		{
			v = m_localizedString[key];
		}
		else
		{
			return key;
		}			
		return v;
	}
	
	/// <summary>
	/// Languages not in the table get the code mapped to SystemLanguage.Unknown.
	/// </summary>
	public string GetNationCode(SystemLanguage language)
	{
	    string code;
	    if (m_nation_codes.TryGetValue(language, out code))
	    {
	       return code;
	    }
	    return m_nation_codes[SystemLanguage.Unknown];
	}
}
