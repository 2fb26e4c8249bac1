using System.Collections.Generic;

/// <summary>
/// The evolution being prepared: the target item, the chosen material item per material index,
/// and the medals paid back for the reinforce of everything consumed.
/// </summary>
public class BTRevolutionData
{
	public uint _targetId;

	Dictionary<int, uint> _materials = new Dictionary<int, uint>();
	BTDouble _medals = new BTDouble(0);

	public void Clear()
	{
		_targetId = 0;
		_materials.Clear();
		ClearMedals();
	}

	public void ClearMedals()
	{
		_medals = new BTDouble(0);
	}

	public void AddRevMaterial(int index, uint id)
	{
		_materials.Add(index, id);
	}

	public void ChangeRevMaterial(int index, uint id)
	{
		_materials[index] = id;
	}

	public uint GetRevMaterialIdFromIndex(int index)
	{
		if (_materials.ContainsKey(index))
		{
			return _materials[index];
		}
		return 0;
	}

	public Dictionary<int, uint> GetMaterials()
	{
		return _materials;
	}

	/// <summary>
	/// Revolution pays the total out as TOKEN.MEDAL, so only medal amounts are kept.
	/// </summary>
	public void AddMedals(TOKEN token, BTDouble medal)
	{
		if (token == TOKEN.MEDAL)
		{
			_medals.Add(medal);
		}
	}

	public BTDouble GetTotalMedals(int mul)
	{
		BTDouble total = new BTDouble(_medals);
		total.Multiple(mul);
		return total;
	}
}
