/*
 * Displays a number in its Text. Regist caches the Text and registers under an index with the
 * dungeon controller, and NotifyNum writes each value it receives.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonEnemyNumReciever : MonoBehaviour {
    Text _txtNum;

	public void Regist(int index)
    {
		_txtNum = GetComponent<Text>();
		BTGameController.Instance.m_dungeonC.RegistRecievr_EnemyNum(index, this.gameObject);
    }

	//이 오브젝트가 노티를 받기위해 찾을 때 이쪽이 호출된다.
	public void NotifyNum(object num)
    {
		int count = System.Convert.ToInt32(num);
		_txtNum.text = string.Format("{0}",count);
    }
}
