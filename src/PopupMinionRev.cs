/*
 * Previews a minion's revolution: the source minion, the target minion from the revolution table,
 * and the diamond cost set by the source's rank. Both frames and the button handler are created
 * only on the first GoActive; later opens only refresh the texts and frames for the current index.
 * The button refuses when the deck and the inventory are both full. After the stage-50 tutorial it
 * asks the Lambda API to perform the revolution; before that, it spends diamonds and applies the
 * result locally.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMinionRev : MonoBehaviour ,IPopup{

	public Text _tNameFrom;
	public Text _tNameTo;
	public Image _imgIconFrom;
	public Image _imgIconTo;
	public Text _revCost;
	public Button _btnRevolution;
	FrameMinion _frameFrom;
	FrameMinion _frameTo;
	bool _isLoaded;
	/// <summary>
	/// This is a field rather than a local because the button handler is attached only once and
	/// must read the index set by the latest open.
	/// </summary>
	int _minionIndex;

	void Awake()
	{
		_isLoaded = false;
	}
	public void GoActive()
	{

		PanelParam param = GetComponent<PanelParam>();
		_minionIndex = param.GetParamIndex();


        // The listener added inside reads _minionIndex when clicked, so it stays correct on later
        // opens without being re-added.
        if (_isLoaded == false)
        {
            GameObject objFrom = GameObject.Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
            objFrom.transform.SetParent(_imgIconFrom.transform);
            objFrom.transform.localScale = new Vector3(1f, 1f, 1f);
            Image imgBack = objFrom.GetComponent<Image>();
            // Full-stretch anchors with zero offsets make the frame fill its parent image.
            imgBack.rectTransform.anchorMin = new Vector2(0f, 0f);
            imgBack.rectTransform.anchorMax = new Vector2(1f, 1f);
            imgBack.rectTransform.offsetMin = new Vector2(0f, 0f);
            imgBack.rectTransform.offsetMax = new Vector2(0f, 0f);
            _frameFrom = objFrom.GetComponent<FrameMinion>();

            GameObject objTo = GameObject.Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
            objTo.transform.SetParent(_imgIconTo.transform);
            objTo.transform.localScale = new Vector3(1f, 1f, 1f);
            Image imgTo = objTo.GetComponent<Image>();
            imgTo.rectTransform.anchorMin = new Vector2(0f, 0f);
            imgTo.rectTransform.anchorMax = new Vector2(1f, 1f);
            imgTo.rectTransform.offsetMin = new Vector2(0f, 0f);
            imgTo.rectTransform.offsetMax = new Vector2(0f, 0f);
            _frameTo = objTo.GetComponent<FrameMinion>();

            _btnRevolution.onClick.RemoveAllListeners();
            _btnRevolution.onClick.AddListener(delegate
            {
                int numDeck = BTGameController.Instance.m_myDeckC.GetCountOnDeck();
                int numInven = BTGameController.Instance.m_myDeckC.GetCountOnInven();
                // The revolution is blocked only when both limits are reached; a free slot in
                // either the deck or the inventory lets it go ahead.
                if (numDeck >= BTLocalUser.Instance.GetSize(SUB_TOKEN.DECK_MINION)
                    && numInven >= BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION))
                {
                    PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.NO_EMPTY_MINION_SLOT);
                    return;
                }

                BT_DB.MinionParam minionInfo = BTDataManager.Instance.GetMinionInfo(_minionIndex);
                // The cost is indexed by the source minion's rank, so a rank 2 minion pays
                // COST_REVOLUTION[2].
                int revCost = Defs.COST_REVOLUTION[minionInfo.Rank];
                
                
                bool isFinishedStage50 = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
                if (isFinishedStage50 == true)
                {
                    BTLambdaAPI.Instance.CallRevMinion(revCost, _minionIndex);
                }
                else
                {
                    BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(revCost));
                    BTGameController.Instance.m_myDeckC.ResponseRevoluetion(_minionIndex);
                }
                
            });

            _isLoaded = true;
        }

        

		BT_DB.MinionParam minionfrom = BTDataManager.Instance.GetMinionInfo (_minionIndex);

		BT_DB.RevParam revInfo = BTDataManager.Instance.GetRevolutionMinionInfo (_minionIndex);
		// RevIndex is the minion index that the source turns into, and both frames are drawn with
		// reinforce 0.
		int target = revInfo.RevIndex;
		
		_tNameFrom.text = BTDataManager.Instance.GetLocalizedString (string.Format ("m{0}", _minionIndex));
		_tNameTo.text = BTDataManager.Instance.GetLocalizedString (string.Format ("m{0}", target));
		_frameFrom.Reset(_minionIndex, 0 ,true,null);
		_frameTo.Reset(target,0, true,null);
        // The same rank lookup as in the click handler, so the shown cost matches what the click
        // charges or sends.
        int revCost = Defs.COST_REVOLUTION[minionfrom.Rank];

		

		_revCost.text = string.Format("{0}", revCost);
		
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{

	}

}
