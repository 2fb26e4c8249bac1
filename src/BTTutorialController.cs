using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the hint view of a tutorial step once and records the step as done.
/// </summary>
public class BTTutorialController : MonoBehaviour
{
	/// <summary>
	/// Hint views indexed by TUTORIAL_INDEX; an entry may be null when the step has no hint.
	/// </summary>
	public GameObject[] _tutorials;

	GameObject _showedTutorial;

	/// <summary>
	/// Every hint view starts hidden.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < _tutorials.Length; i++)
		{
			if (_tutorials[i] != null)
			{
				_tutorials[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// The step counts as done at once, so a second tap does not show it again; the next save
	/// stores it.
	/// </summary>
	public void ShowTutorial(TUTORIAL_INDEX index, float delay)
	{
		BTLocalUser.Instance.SetTutorialDone(index, true);

		StartCoroutine(ShowAfter((int)index, delay));
	}

	IEnumerator ShowAfter(int index, float delay)
	{
		yield return new WaitForSeconds(delay);

		if (index < _tutorials.Length && _tutorials[index] != null)
		{
			HideTutorial();
			_showedTutorial = _tutorials[index];
			_showedTutorial.SetActive(true);
		}
	}

	public void HideTutorial()
	{
		if (_showedTutorial != null)
		{
			_showedTutorial.SetActive(false);
			_showedTutorial = null;
		}
	}
}
