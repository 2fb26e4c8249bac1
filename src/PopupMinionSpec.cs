/*
 * Shows a minion's base stats and a description that starts with its attack type. The frame is
 * built from the Resources prefab only on the first GoActive, and every open reads the minion
 * index from PanelParam. The attack type comes from three flags in the minion table. The stats
 * come from Formula.GetSpecOrigin, called with zero for its last two arguments. The GoActive
 * overload that takes an action does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMinionSpec : MonoBehaviour, IPopup
{

    public Image _imgItem;
    public Text _tItemName;
    public Text _tItemDesc;
    FrameMinion _frameMinion;
    public Image _imgAtk;
    public Text _tHp;
    public Text _tAtk;
    public Text _tDefPhysic;
    public Text _tDefMagic;

    bool _isLoaded;

    
    void Awake()
    {
        _isLoaded = false;
    }
    
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
        
    }

    public void GoActive()
    {

        if (_isLoaded == false)
        {
            GameObject objFrom = GameObject.Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
            objFrom.transform.SetParent(_imgItem.transform);
            objFrom.transform.localScale = new Vector3(1f, 1f, 1f);
            Image imgBack = objFrom.GetComponent<Image>();
            imgBack.rectTransform.anchorMin = new Vector2(0f, 0f);
            imgBack.rectTransform.anchorMax = new Vector2(1f, 1f);
            imgBack.rectTransform.offsetMin = new Vector2(0f, 0f);
            imgBack.rectTransform.offsetMax = new Vector2(0f, 0f);
            _frameMinion = objFrom.GetComponent<FrameMinion>();
          
            _isLoaded = true;
        }

        PanelParam param = GetComponent<PanelParam>();
        int minionIndex = param.GetParamIndex();

        _tItemName.text = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", minionIndex));
        
        BT_DB.MinionParam minionParam = BTDataManager.Instance.GetMinionInfo(minionIndex);
        // A default label that every branch below replaces.
        string type = BTDataManager.Instance.GetLocalizedString("melee_physic_atk");
        // A HasAtk of 0 picks the healing label whatever the other flags are. Otherwise IsRanger
        // and IsMagicAtk pick one of four labels; for example, IsRanger 1 with IsMagicAtk 0 gives
        // ranger_physic_atk.
        if(minionParam.HasAtk != 0)
        {
            if(minionParam.IsRanger == 0)
            {
                if(minionParam.IsMagicAtk==0)
                {
                    type = BTDataManager.Instance.GetLocalizedString("melee_physic_atk");
                
                }
                else
                {
                    type = BTDataManager.Instance.GetLocalizedString("melee_magic_atk");
                
                }
            }
            else
            {
                if(minionParam.IsMagicAtk==0)
                {
			        type = BTDataManager.Instance.GetLocalizedString("ranger_physic_atk");

                }
                else
                {
                    type = BTDataManager.Instance.GetLocalizedString("ranger_magic_atk");

                }

                
            }
        }
        else
        {
            type = BTDataManager.Instance.GetLocalizedString("healing_magic");

        }
                
        // The text is the type label, a period, then the description keyed by minion_desc plus the
        // index.
        _tItemDesc.text = string.Format("{0}. {1}", type, BTDataManager.Instance.GetLocalizedString(string.Format("minion_desc{0}",minionIndex) ));

        _frameMinion.Reset(minionIndex,0, true, null);
        BT_DB.MinionParam minionInfo = BTDataManager.Instance.GetMinionInfo(minionIndex);

        // The shown numbers are the base spec at the zero arguments, not the stats of any owned
        // copy.
        SpecMinion s = Formula.GetSpecOrigin(minionIndex,0,0 );

        _tAtk.text = s.atkNum.GetStringNum();
        _tHp.text = s.hpNum.GetStringNum();
        // The icon follows IsMagicAtk: _iconSpec[0] for physical and _iconSpec[1] for magic, so
        // that array needs at least two sprites.
        if(minionInfo.IsMagicAtk == 0)
        {
            _imgAtk.sprite = BTGameController.Instance.m_spriteProvider._iconSpec[0];
        }
        else
        {
            _imgAtk.sprite = BTGameController.Instance.m_spriteProvider._iconSpec[1];
        }
        _tDefPhysic.text = s.defPhysicNum.GetStringNum();
        _tDefMagic.text = s.defMagicNum.GetStringNum();

    }
}
