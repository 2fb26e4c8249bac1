/*
 * Lists up to 12 owned minions of one index and lets the user pick one as revolution material.
 * Only the GoActive overload that takes an action does any work. On first use it builds twelve
 * frames under _imgs; after that it shows one frame per id returned by GetIdsFromIndex and hides
 * the rest. Picking a frame records that minion as material, recalculates medals, closes the popup
 * and then calls the caller's action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupMinionRevChange : MonoBehaviour, IPopup {
	
	public Image[] _imgs;
	FrameMinion[] _frameMinions;
	bool _isLoaded;
	
	void Awake()
	{
	}
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
        if (_isLoaded == false)
        {
            // _imgs must hold at least 12 images, because each frame is parented to _imgs[i].
            _frameMinions = new FrameMinion[12];
            for (int i = 0; i < 12; ++i)
            {
                GameObject tmpObj = GameObject.Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
                tmpObj.transform.SetParent(_imgs[i].transform);
                tmpObj.transform.localScale = new Vector3(1f, 1f, 1f);
                Image imgBack = tmpObj.GetComponent<Image>();
                imgBack.rectTransform.anchorMin = new Vector2(0f, 0f);
                imgBack.rectTransform.anchorMax = new Vector2(1f, 1f);
                imgBack.rectTransform.offsetMin = new Vector2(0f, 0f);
                imgBack.rectTransform.offsetMax = new Vector2(0f, 0f);
                _frameMinions[i] = tmpObj.GetComponent<FrameMinion>();
            }
            _isLoaded = true;

        }

        PanelParam param = GetComponent<PanelParam>();
        int index = param.GetParamIndex();
        
        List<UInt32> ids = BTGameController.Instance.m_myDeckC.GetIdsFromIndex(index);
        for (int i = 0; i < 12; ++i)
        {
            // With 3 ids, frames 0 to 2 are shown and frames 3 to 11 are hidden; ids after the
            // twelfth get no frame.
            if(i < ids.Count)
            {
                UInt32 id = ids[i];
                BTItem item = BTGameController.Instance.m_myDeckC.GetData(id);
                BTMinionData md = item as BTMinionData;
                this._frameMinions[i].gameObject.SetActive(true);
                // Each frame shows that minion's reinforce value, and md is declared inside the
                // loop, so each closure picks its own minion.
                this._frameMinions[i].Reset(index,md._reinforce.GetValue(), true, delegate {
                    BTGameController.Instance.m_myDeckC.ChangeRevMaterial(index, md.GetId());
                    BTGameController.Instance.m_myDeckC.CalcRevMedals();
                    PopupManager.Instance.CloseLastPopup();
                    action();

                    
                });
            }
            else
            {
                this._frameMinions[i].gameObject.SetActive(false);
            }
        }
		
	}

    public void GoActive()
    {
        
    }
}
