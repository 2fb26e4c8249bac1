/*
 * Shows one relic slot: a reinforce label, the relic icon, a rank badge and a cost token icon.
 * Reset fills all of these from the data manager's relic table and the sprite provider, and Hide
 * deactivates the slot. Awake caches the Button on the relic image, and Reset later rewires it, so
 * Reset relies on Awake having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrameRelic : MonoBehaviour
{
	//--------------------------------------
	// Variable
	public Text _tReinforce;
	public Image _imgRelic;
	public Image _imgRank;
	public Image _imgCostToken;

	public Sprite[] _sprRank;

	private Button _btn;

	//--------------------------------------
	// Functions
	//--------------------------------------

	//--------------------------------------
	// setup
	void Awake()
	{
		_btn = _imgRelic.GetComponent<Button>();	
	}

	//--------------------------------------
	// Cycle

	void Start()
	{
	}

	// hide
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	// reset 
	public void Reset(int index, int reinforce, bool isOn = true, UnityEngine.Events.UnityAction ua = null)
	{
		gameObject.SetActive(true);

		// relic & reinforce
		if(reinforce > 0)
			_tReinforce.text = string.Format("+{0}", reinforce);
		else
			_tReinforce.text = string.Empty;

		// Keeps index inside the relic table, e.g. with 10 relics an index of 12 becomes 9.
		index = Mathf.Clamp(index, 0, BTDataManager.Instance.GetRelicNum() - 1);
		BT_DB.RelicParam relic = BTDataManager.Instance.GetRelicInfo(index);
		// Rank is limited to 0..7, so _sprRank needs at least eight sprites.
		int rank = Mathf.Clamp(relic.Rank, 0, 7);
		_imgRank.sprite = _sprRank[rank]; 

		if(isOn)
			_imgRelic.color = Color.white;
		else
			_imgRelic.color = new Color(0.65f, 0.65f, 0.65f); 

		_imgRelic.sprite = BTGameController.Instance.m_spriteProvider._iconRelics[index];  // 유물 이미지

		// Token is limited to 0..13, so _iconTokens needs at least fourteen sprites.
		int token = Mathf.Clamp(relic.Token, 0, 13);
		_imgCostToken.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[token]; // 유물 토큰

		if(_btn)
		{
			ColorBlock cb = ColorBlock.defaultColorBlock;
			// With no click action, the pressed colour is set to white so a press shows no darker
			// tint.
			if(ua == null)
				cb.pressedColor = Color.white;
			_btn.colors = cb;
		
			// Listeners are cleared first because a slot can be reset many times; otherwise old
			// actions would pile up.
			_btn.onClick.RemoveAllListeners();
			if(ua != null)
				_btn.onClick.AddListener(ua);
		}
	}

	// reset relic reinforce
	public void ResetReinforce(int reinforce)
	{
		// Only the label changes: 3 shows "+3", while 0 or less shows nothing.
		if(reinforce > 0)
			_tReinforce.text = string.Format("+{0}", reinforce);
		else
			_tReinforce.text = string.Empty;
	}
	//--------------------------------------
}
