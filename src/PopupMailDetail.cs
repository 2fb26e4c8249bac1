/*
 * Shows a mail's title and message, read as "title" and "msg" from a dictionary passed through the
 * PanelParam on the same object. Both texts are replaced on every GoActive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
public class PopupMailDetail : MonoBehaviour ,IPopup{

	public Text _tTitle;
	public Text _tDesc;

	void Awake()
	{
	}

	public void GoActive()
	{
        PanelParam popParam = GetComponent<PanelParam>();
        IDictionary dic = (IDictionary)popParam.GetParamObj();


        string title = Convert.ToString(dic["title"]);
        _tTitle.text = title;

        

        string desc = Convert.ToString(dic["msg"]);
        _tDesc.text = desc;
        
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{

	}
}
