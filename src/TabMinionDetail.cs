/*
 * Restores the minion detail tab to its default view at Start and on each later enable: base and
 * detail panels shown, rev panel hidden, the first toggle on.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabMinionDetail : MonoBehaviour
{

    bool _isStarted;
    public Toggle toggleInit;
    public Toggle toggleRev;

    public GameObject baseMinion;
    public GameObject DetailMinion;
    public GameObject RevMinion;

    void Awake()
    {
        
    }

    void Start()
    {
        _isStarted = true;
        baseMinion.SetActive(true);
        DetailMinion.SetActive(true);
        RevMinion.SetActive(false);
        toggleInit.isOn = true;
        toggleRev.isOn = false;
    }

    void OnEnable()
    {
        // Skips the first OnEnable, which Unity runs before Start.
        if (!_isStarted)
            return;
        baseMinion.SetActive(true);
        DetailMinion.SetActive(true);
        RevMinion.SetActive(false);
        toggleInit.isOn = true;
        toggleRev.isOn = false;
    }
}
