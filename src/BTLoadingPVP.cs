using UnityEngine;

/// <summary>
/// Loading cover shown while the server starts a PVP fight; Load removes it once the start reply is
/// in.
/// </summary>
public class BTLoadingPVP : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Load()
	{
		gameObject.SetActive(false);
	}
}
