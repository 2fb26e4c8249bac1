/*
 * Holds an index and a list of int indices that AddRevIndex appends in call order, duplicates
 * included.
 */
using System.Collections.Generic;

public class BTParamRev
{
	public int m_index;
	public List<int> m_revList;

	public BTParamRev( int index )
	{
		m_index = index;
		m_revList = new List<int>();
	}
	
	public void AddRevIndex( int mIndex )
	{
		m_revList.Add( mIndex );
	}
}
