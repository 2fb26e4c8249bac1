/*
 * Stage and dungeon layout data. MinionStage pairs a minion index with a count, and TowerStage
 * pairs a tower index with a position index. BTParamStage collects minion entries, while
 * BTParamDungeon also holds reward, map, boss and tower data. The lists start empty and grow in
 * call order.
 */
using System.Collections.Generic;

public struct MinionStage
{
	public int m_minionIndex;
	public int m_minionNum;

	public MinionStage( int mIndex, int num)
	{
		m_minionIndex = mIndex;
		m_minionNum = num;		
	}
}

public struct TowerStage
{
	public int m_towerIndex;
	public int m_towerPosIndex;

	public TowerStage( int mIndex, int posIndex )
	{
		m_towerIndex = mIndex;
		m_towerPosIndex = posIndex;
	}
}

public class BTParamStage
{
	public int m_index;
	public List<MinionStage> m_minionStageList;

	public BTParamStage( int index )
	{
		m_index = index;
		m_minionStageList = new List<MinionStage>();
	}

	/// <summary>
	/// Entries are appended and never merged, so adding the same minion index twice gives two
	/// separate entries.
	/// </summary>
	public void AddMinionStage( int mIndex, int num)
	{
		m_minionStageList.Add( new MinionStage( mIndex, num ) );
	}
}

public class BTParamDungeon
{
	public int m_index;
	public int m_reinforce;
	public int m_rewardF;
	public int m_rewardJ;
	public int m_mapIndex;
	public int m_bossIndex;
	
	public List<MinionStage> m_minionStageList;
	public List<TowerStage> m_towerStageList;

	/// <summary>
	/// Both lists are created empty here, so AddMinionStage and AddTowerStage can be called at once
	/// after construction.
	/// </summary>
	public BTParamDungeon( int index, int reinforce, int rewardF, int rewardJ, int mapIndex, int bossIndex )
	{
		m_index = index;
		m_reinforce = reinforce;
		m_rewardF = rewardF;
		m_rewardJ = rewardJ;
		m_mapIndex = mapIndex;
		m_bossIndex = bossIndex;
        
		m_minionStageList = new List<MinionStage>();
		m_towerStageList = new List<TowerStage>();
	}
	
	public void AddMinionStage( int mIndex, int num)
	{
		m_minionStageList.Add( new MinionStage( mIndex, num ) );
	}

	public void AddTowerStage( int mIndex, int posIndex )
	{
		m_towerStageList.Add( new TowerStage( mIndex, posIndex ) );
	}
}
