using System.Collections.Generic;
using BT_DB;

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

	/// <summary>
	/// Starts the evolution of targetId by its recipe: for every material of the recipe the weakest
	/// copy that owner holds (other than the target) is chosen. A null recipe leaves no material.
	/// </summary>
	public void Reset(uint targetId, RevParam param, BTItemController owner)
	{
		Clear();
		_targetId = targetId;
		if (param == null)
		{
			return;
		}

		int[] materials = { param.Material0, param.Material1, param.Material2, param.Material3, param.Material4 };
		for (int i = 0; i < materials.Length; ++i)
		{
			if (materials[i] == -1)
			{
				continue;
			}

			List<uint> ids = owner.GetIdsFromIndex(materials[i]);
			for (int j = 0; j < ids.Count; ++j)
			{
				if (ids[j] != targetId)
				{
					AddRevMaterial(materials[i], ids[j]);
					break;
				}
			}
		}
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
