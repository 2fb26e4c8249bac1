/*
 * At Start and on every later enable, restores the relic detail tab: base and detail objects
 * shown, rev object hidden, the first toggle on and the second off.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabRelicDetail : MonoBehaviour 
{
	bool _isStarted;
	public Toggle toggleInit;
	public Toggle toggleRev;

    public GameObject _baseGo;
    public GameObject _detailGo;
    public GameObject _revGo;

	// Use this for initialization
	void Start () 
	{
		_isStarted = true;
        _baseGo.SetActive(true);
        _detailGo.SetActive(true);
        _revGo.SetActive(false);
		toggleInit.isOn = true;
		toggleRev.isOn = false;
	}

	void OnEnable()
	{
		// Skips the first OnEnable, which Unity runs before Start.
		if ( !_isStarted )
			return;
        _baseGo.SetActive(true);
        _detailGo.SetActive(true);
        _revGo.SetActive(false);
		toggleInit.isOn = true;
		toggleRev.isOn = false;
	}
}
