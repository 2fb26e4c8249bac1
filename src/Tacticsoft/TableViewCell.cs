using UnityEngine;
namespace Tacticsoft
{
	[RequireComponent(typeof(RectTransform))]
	public class TableViewCell : MonoBehaviour
	{  
		// Reuse identifier. Designates that the cell can be reused by others requesting a cell with the same identifier
		public virtual string reuseIdentifier
		{
			get
			{
                // The type name is the default key, so all cells of one class share a reuse pool
                // unless a subclass overrides it.
                return GetType().Name;
			}
		}
		
	}
}
