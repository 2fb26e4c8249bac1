using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of reusable objects. Free items wait inactive. When every item is out, ReuseItem grows the
/// pool: with m_creator set it makes a new item, otherwise it clones the first item.
/// </summary>
public class BTPoolScript<T> where T : Component {
	public System.Func<T> m_creator;

	private List<T> m_allItems = new List<T>();
	private Stack<T> m_freeItems = new Stack<T>();

	public void AddItemsToPool(GameObject obj, T item) {
		obj.SetActive(false);
		m_allItems.Add(item);
		m_freeItems.Push(item);
	}

	/// <summary>
	/// The item comes back still inactive; the caller activates it. Null only for an empty pool
	/// without a creator.
	/// </summary>
	public T ReuseItem() {
		if (m_freeItems.Count > 0) {
			return m_freeItems.Pop();
		}

		T item = null;
		if (m_creator != null) {
			item = m_creator();
		}
		else if (m_allItems.Count > 0) {
			T origin = m_allItems[0];
			GameObject clone = Object.Instantiate(origin.gameObject);
			clone.transform.SetParent(origin.transform.parent);
			item = clone.GetComponent<T>();

			// A clone gets only the serialized fields, so a weapon is set up again like its origin.
			BTWeapon weapon = item as BTWeapon;
			if (weapon != null) {
				BTWeapon originWeapon = origin as BTWeapon;
				weapon.InitInfo(originWeapon.GetSkillIndex(), originWeapon.GetTrasher());
			}
		}

		if (item != null) {
			m_allItems.Add(item);
		}
		return item;
	}

	public void TrashItem(GameObject obj, T item) {
		obj.SetActive(false);
		m_freeItems.Push(item);
	}
}
