/*
 * Each time the PvP tab starts or is re-enabled, only the first of its four toggles is switched
 * on.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabPvp : MonoBehaviour
{

    public Toggle[] _toggle;
    private bool _isStarted;
    void Awake()
    {
        
    }

    void Start()
    {
        _isStarted = true;
        _toggle[0].isOn = true;
        _toggle[1].isOn = false;
        _toggle[2].isOn = false;
        _toggle[3].isOn = false;
    }

    void OnEnable()
    {
        // Skips the enable that precedes Start; _toggle needs at least four entries.
        if (!_isStarted)
            return;
        _toggle[0].isOn = true;
        _toggle[1].isOn = false;
        _toggle[2].isOn = false;
        _toggle[3].isOn = false;
    }
}
