/*
 * Manages the player's spell list: it copies magic records from the local user, shows them as rows
 * of a scrolling table with upgrade and open buttons, places up to three deck buttons, and casts
 * spells for both sides. Init must run first, because it creates the timer child, links the
 * cooldown controller and builds the caster pools before Reset loads data and RefreshDisplay lays
 * out the buttons. UpdateMethod and CompleteMethod copy cooldown progress into the records and
 * buttons. Paid actions call the remote API, whose Response methods apply the result, or apply
 * locally until the FIRST_STAGE50 tutorial is done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using MagicParam = BT_DB.MagicParam;
using Tacticsoft;

public class BTMagicController : MonoBehaviour, ITableViewDataSource
{
	/// <summary>
	/// Records in loaded order. Several methods index this list directly by magic index, while the
	/// slot methods search it by _index.
	/// </summary>
	List<BTMagicData> _magicDataList;

	/// <summary>
	/// Count of unlocked deck slots, raised by the unlock paths and passed to the top menu.
	/// </summary>
	int _unlockMagicIndex;
	/// <summary>
	/// Keeps OnEnable from reloading the table before Init has set the data source.
	/// </summary>
	bool _isStarted;

	/// <summary>
	/// One caster per magic index for the player, created on first cast and then reused.
	/// </summary>
	Dictionary<int, IMagicCaller> _magicPool;
	/// <summary>
	/// Kept apart from the player pool so each side has its own instance of the same spell.
	/// </summary>
	Dictionary<int, IMagicCaller> _enemyMagicPool;

	public TableViewCell			m_cellPrefab;
	public TableView              	m_tableView;
	public BtnMagic[]				_magicButtons;
	public TopMenuMagic				_topMenu;

	BTDegreeController  _degreeC;
	BTTimerController 	m_timerC;

	/// <summary>
	/// Silence flags are set by SetSilenceMagic and cleared by the matching Stop methods.
	/// </summary>
	bool isSilencingMy;
	bool isSilencingEnemy;
	void OnEnable()
	{
		// OnEnable can fire before Init, when the list and data source do not exist yet.
		if (_isStarted == false) {
				return;
		}

		m_tableView.ReloadData();
	}

	public void Init()
	{
		GameObject objBuf = new GameObject("TimerController");
		objBuf.transform.parent = transform;
		m_timerC = objBuf.AddComponent<BTTimerController>();

		_degreeC = GetComponent<BTDegreeController> ();
		_degreeC.Init(false);

		_magicPool = new Dictionary<int, IMagicCaller> ();
		_enemyMagicPool = new Dictionary<int, IMagicCaller> ();

		// The data source must be set before Reset, whose refresh reads the loaded list.
		m_tableView.dataSource = this;
		_isStarted = true;

		// Init BTUser info
		_magicDataList = new List<BTMagicData> ();
		BTLocalUser.Instance.RegistDisplayToken (TOKEN.HONOR, gameObject);
		BTLocalUser.Instance.RegistDisplayToken (TOKEN.DIAMOND, gameObject);

		Reset ();
	}

	/// <summary>
	/// Drops the cached casters; ResetMagicSilent clears both silence flags and the buttons' silent
	/// state.
	/// </summary>
	public void ClearMagics(){
		_magicPool.Clear ();
		_enemyMagicPool.Clear ();

		ResetMagicSilent ();
	}

	/// <summary>
	/// The amount is ignored; only the visible rows are redrawn, for example from 3 with count 4
	/// redraws rows 3 to 6.
	/// </summary>
	public void ChangedTokenNum( BTDouble num ){
		if (m_tableView.gameObject.activeInHierarchy) {
			var vr = m_tableView.visibleRowRange;
			for (int i = vr.from; i < vr.from+vr.count; ++i) {
				TableViewCell cell = m_tableView.GetCellAtRow (i);
				if (cell != null) {
					CellMagic cellM = cell as CellMagic;
					cellM.ResetDisplay ();
				}
			}
		}
	}

	/// <summary>
	/// Copies the record references, not the records, then re-reads the unlock count.
	/// </summary>
	public void Reset(){
		_magicDataList.Clear ();
		List<BTMagicData> loadedMData = BTLocalUser.Instance.GetLoadedMagicData ();
		for (int i = 0; i < loadedMData.Count; ++i) {
			BTMagicData d = loadedMData [i];
			_magicDataList.Add (d);
		}

		_unlockMagicIndex = BTLocalUser.Instance.GetLoadedUnlockMagicIndex ();
		RefreshDisplay ();
	}

	void RefreshDisplay(){
		Dictionary<int,int> decks = new Dictionary<int, int> ();
		for (int i = 0; i < _magicDataList.Count; ++i) {
			var d = _magicDataList [i];

			// A saved remaining time restarts a cooldown unless the degree controller already
			// tracks that list position.
			if (d._time > 0 && _degreeC.IsExist(i) == false) {
				_degreeC.StartUpgradeWithDuration (i, d._time);
			}

			if (d._deckNum >= 0) {
				// Maps slot number to magic index; Add throws if two records claim the same slot.
				decks.Add (d._deckNum, d._index);
			}
		}
			
		// display button
		Vector2[] minA = new Vector2[3];
		Vector2[] maxA = new Vector2[3];
		// Buttons fill from the right: one takes the right third, two take the middle and right,
		// three take all.
		if (decks.Count == 1)
		{
			minA[0] = new Vector2 (0.66f, 0f);
			maxA[0] = new Vector2 (1f, 1f);
		} else if (decks.Count == 2){
			minA[0] = new Vector2 (0.33f, 0f);
			maxA[0] = new Vector2 (0.66f, 1f);
			minA[1] = new Vector2 (0.66f, 0f);
			maxA[1] = new Vector2 (1f, 1f);
		} else if(decks.Count == 3){
			minA[0] = new Vector2 (0, 0f);
			maxA[0] = new Vector2 (0.33f, 1f);
			minA[1] = new Vector2 (0.33f, 0f);
			maxA[1] = new Vector2 (0.66f, 1f);
			minA[2] = new Vector2 (0.66f, 0f);
			maxA[2] = new Vector2 (1f, 1f);
		}

		// Counts active buttons so anchors follow slot order without gaps; slots 0 and 2 get the
		// middle and right thirds.
		int magicSlotIndex = 0;
		for (int i = 0; i < 3; i++) {
			if (decks.ContainsKey (i)) {
				_magicButtons [i].gameObject.SetActive (true);

				RectTransform rt = _magicButtons[i].gameObject.GetComponent<RectTransform>();
				rt.anchorMin = minA [magicSlotIndex];
				rt.anchorMax = maxA [magicSlotIndex];

				// The magic index also serves as the list position and the cooldown key.
				int dataIndex = decks [i];
				_magicButtons [i].Init (dataIndex);
				var magicD = _magicDataList [dataIndex];

				// A running cooldown keeps the button off; otherwise any leftover saved time is
				// cleared.
				if (_degreeC.IsUpgrading (dataIndex)) {
					_magicButtons [i].SetOn (false);
				} else {
					_magicButtons [i].SetOn (true);

					// 코루틴까지 초기화가 완료되었으니 리셋
					if( magicD._time != 0 )
					{
						magicD._time = 0;
					}
				}

				++magicSlotIndex;
			} else {
				_magicButtons [i].gameObject.SetActive (false);
			}
		}

		// refresh top menu
		_topMenu.Reset (_unlockMagicIndex, decks);
	}

	/// <summary>
	/// Assigns the slot to the record whose _index matches, then rebuilds the buttons.
	/// </summary>
	public void SelectMagicSlot( int magicIndex, int slotNum )
	{
		for (int i = 0; i < _magicDataList.Count; ++i) {
			var d = _magicDataList [i];
			if (d._index == magicIndex) {
				d.SetDeck (slotNum);
			}
		}
			
		RefreshDisplay ();
	}

	/// <summary>
	/// Returns silently without enough diamonds. After the tutorial the server call decides and
	/// ResponseReleaseMagicSlot applies it; before, the slot is cleared and paid locally.
	/// </summary>
	public void ReleaseMagicSlot( int magicIndex ){
		if (BTLocalUser.Instance.IsFullToken (TOKEN.DIAMOND, Defs.COST_RELEASE_MAGIC) == false) 
		{
			return;
		}

		bool isTutorialDone = BTLocalUser.Instance.GetTutorialDone (TUTORIAL_INDEX.FIRST_STAGE50);

		if (isTutorialDone) {
			BTLambdaAPI.Instance.CallReleaseMagicSlot (Defs.COST_RELEASE_MAGIC, magicIndex);
		} else {
			for (int i = 0; i < _magicDataList.Count; ++i) {
				var d = _magicDataList [i];
				if (d._index == magicIndex) {
					d.SetDeckOff ();
				}
			}
				
			BTLocalUser.Instance.SpendToken (TOKEN.DIAMOND, new BTDouble(Defs.COST_RELEASE_MAGIC));

			RefreshDisplay();
		}
	}

	/// <summary>
	/// Same pattern as ReleaseMagicSlot; the server path relies on ResponseUnlockMagicSlot to raise
	/// the count.
	/// </summary>
	public void UnlockMagicSlot( ){
		if (BTLocalUser.Instance.IsFullToken (TOKEN.DIAMOND, Defs.COST_MAGIC_SLOT) == false) 
		{
			return;
		}

		bool isTutorialDone = BTLocalUser.Instance.GetTutorialDone (TUTORIAL_INDEX.FIRST_STAGE50);

		if (isTutorialDone) {
			BTLambdaAPI.Instance.CallUnlockMagicSlot (Defs.COST_MAGIC_SLOT);
		} else {
			_unlockMagicIndex++;

			BTLocalUser.Instance.SpendToken (TOKEN.DIAMOND, new BTDouble(Defs.COST_MAGIC_SLOT));
			RefreshDisplay();
		}		
	}

	/// <summary>
	/// Returns the live list, so changes by the caller affect this controller.
	/// </summary>
	public List<BTMagicData> GetAllMagicDatas () {
		return _magicDataList;
	}

	public BTMagicData GetMagicData( int magicIndex )
	{
		return _magicDataList [magicIndex];
	}

	public int GetUnlocakMagicIndex(){
		return _unlockMagicIndex;
	}

	// It is for actions, main...
	public void ClickMagicButton( int index ){
		// First cast of an index loads the prefab magics/magic_{index}, parents it under the
		// shared object root and initialises it once.
		if (_magicPool.ContainsKey (index) == false) {
			var obj = UnityEngine.Object.Instantiate (Resources.Load (string.Format( "magics/magic_{0}", index))) as GameObject;
			obj.transform.parent = BTGameController.Instance.m_allObjects.transform;
			obj.transform.localPosition = Vector3.zero;
			var s = obj.GetComponent<IMagicCaller> ();
			s.InitInfo ();

			_magicPool.Add (index, s);
		}

		IMagicCaller magicCaller = _magicPool [index];
		var magicD = _magicDataList [index];
		int level = magicD._level;
		int value, duration, hitCount;
		BTDataManager.Instance.GetParamFromLev (index, level, out value, out duration, out hitCount);
		
		// Cooldown length: TELEPORT uses its duration, MORPH uses its value, and every other
		// spell uses 90 seconds.
		if ( index == (int)Defs.MAGIC_INDEX.TELEPORT ) {
			float sec = duration;
			// The cooldown key is the magic index, matching the list positions RefreshDisplay
			// checks.
			_degreeC.StartUpgradeWithDuration (index, sec);
		} else if ( index == (int)Defs.MAGIC_INDEX.MORPH ) {
			float sec = value;
			_degreeC.StartUpgradeWithDuration (index, sec);
		} else {
			_degreeC.StartUpgradeWithDuration (index, Defs.DELAY_BASE_MAGIC);
		}
		
		// Casts on the player's hero, then shows the effect popup for this index.
		magicCaller.Run (BTGameController.Instance.GetHero (), value, duration, hitCount);
		
		PopupManager.Instance.Show (POPUP.FX_MAGIC, 0, index);

	}

	// It is for actions, main...
	public void RunEnemyMagic( int index, int lev ){
		// Enemy casts take the level from the caller, not the records, and start no cooldown.
		if (_enemyMagicPool.ContainsKey (index) == false) {
			var obj = UnityEngine.Object.Instantiate (Resources.Load (string.Format( "magics/magic_{0}", index))) as GameObject;
			obj.transform.parent = BTGameController.Instance.m_allObjects.transform;
			obj.transform.localPosition = Vector3.zero;
			var s = obj.GetComponent<IMagicCaller> ();
			s.InitInfo ();

			_enemyMagicPool.Add (index, s);
		}

		IMagicCaller magicCaller = _enemyMagicPool [index];
		int value, duration, hitCount;
		BTDataManager.Instance.GetParamFromLev (index, lev, out value, out duration, out hitCount);

		magicCaller.Run (BTGameController.Instance.GetEnemyHero (), value, duration, hitCount);
	}

	public int GetMagicLevel( int index ){
		var magicD = _magicDataList [index];
		return magicD._level;
	}

	public bool IsOpened( int index ){
		var magicD = _magicDataList [index];
		return magicD._isOpened;
	}

	public bool IsOnDeck( int index ){
		var magicD = _magicDataList [index];
		// A negative deck number means the record is in no slot.
		return (magicD._deckNum >= 0) ? true : false;
	}

	/// <summary>
	/// True when any record reaches level 10; an empty list gives false.
	/// </summary>
	public bool IsAbusingMagicLevel(){
		for (int i = 0; i < _magicDataList.Count; ++i) {
			var magicD = _magicDataList [i];
			if (magicD._level >= 10) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Clears the saved time and switches on every button showing this index.
	/// </summary>
	public void CompleteMethod( int index )
	{
		BTMagicData  magicD = _magicDataList[ index ];
		magicD._time = 0;

		for (int i = 0; i < _magicButtons.Length; ++i) {
			BtnMagic b = _magicButtons [i];
			if( index == b.GetIndex() ) {
				b.SetOn( true );
			}
		}
	}

	public void UpdateMethod( int index )
	{
		BTMagicData  magicD = _magicDataList [ index ];
		// Remaining seconds are truncated, 12.7 becoming 12, and saved so RefreshDisplay can
		// restart the cooldown.
		magicD._time = (int)(_degreeC.GetRemainTime( index ));

		for (int i = 0; i < _magicButtons.Length; ++i) {
			BtnMagic b = _magicButtons [i];
			if( index == b.GetIndex() ) {
				float percent  = _degreeC.GetPercentTime( index );
				b.SetTimer( magicD._time, percent );
			}
		}
	}

	public int GetDegreeTime( int index ){
		// Returns 0 when no cooldown is tracked for this index.
		if (_degreeC.IsExist (index)) {
			return (int)_degreeC.GetRemainTime( index );
		} 

		return 0;
	}

	// TableView delegate

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		return _magicDataList.Count;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		// Row height scales with screen width; 1080 pixels gives about 177.
		return Screen.width / 6.1f;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		// Reuses a pooled cell with the type-name identifier, or instantiates the prefab when none
		// is free.
		CellMagic cell = tableView.GetReusableCell (m_cellPrefab.reuseIdentifier) as CellMagic;
		if (cell == null) {
			cell = (CellMagic)Instantiate(m_cellPrefab);
		}

		BTMagicData magicD = _magicDataList [row];
		cell.Reset (magicD);

		//TableViceW 에서 리스트에서 새로생성해서 주소가 변경되어서 실행이 안되니 RemoveAllListeners() 해줘야 함
		cell._btnUpgrade.onClick.RemoveAllListeners();
		// Both listeners capture this row's magic index, which ClickLeveUp and ClickOpen use as
		// the list position.
		cell._btnUpgrade.onClick.AddListener (
			() => {
				ClickLeveUp( magicD._index );
			}
		);

		cell._btnOpen.onClick.RemoveAllListeners();
		cell._btnOpen.onClick.AddListener (
			() => {
				ClickOpen( magicD._index );
			} 
		);

		return cell;
	}

	// 해당 Cell(row)가 보여질 때 로그 출력해주는 함수
	public void TableViewCellVisibilityChanged(int row, bool isVisible)
	{
		Debug.Log(string.Format("Row {0} visibility changed to {1}",row, isVisible));
		
		if(isVisible)
		{
			// A visible row is expected to hold a CellMagic.
			CellMagic cellM = (CellMagic)m_tableView.GetCellAtRow(row);
			cellM.NotifyBecameVisible();
		}
	}
		
	// common action
	private void ClickOpen( int index ){
		BT_DB.MagicParam bDB = BTDataManager.Instance.GetMagicInfo (index);
		PopupManager.Instance.Show (POPUP.COMMON_DIAMOND, (uint)bDB.OpenCost, (int)COMMON_DIAMOND_TYPE.MAGICCLEAR, 
			( () => {
				// The diamond check runs when the popup is confirmed, not when it opens.
				if (BTLocalUser.Instance.IsFullToken (TOKEN.DIAMOND, bDB.OpenCost) == false) 
				{
					PopupManager.Instance.Show( POPUP.COMMON, 0, (int)COMMON_TYPE.NOMONEY );		
					return;
				}

				bool isTutorialDone = BTLocalUser.Instance.GetTutorialDone (TUTORIAL_INDEX.FIRST_STAGE50);
			
				if (isTutorialDone) {
					// ResponseOpenMagic later opens the record and closes the diamond popup.
					BTLambdaAPI.Instance.CallOpenMagic (bDB.OpenCost, index);
				} else {
					// local update
					{
						BTMagicData d = _magicDataList [index];
						d.Open ();
						BTLocalUser.Instance.SpendToken (TOKEN.DIAMOND, new BTDouble(bDB.OpenCost));

						PopupManager.Instance.CloseLastPopup ();
					}
				}

				// The analytics event fires on both paths, before any server reply.
				CBAnalytics.Instance.EventMagicOpen(index);
			} )			
		);
	}

	/// <summary>
	/// Levelling is always local: it spends honor and saves at once.
	/// </summary>
	private void ClickLeveUp( int index ){
		BT_DB.MagicParam bDB = BTDataManager.Instance.GetMagicInfo (index);

		BTMagicData d = _magicDataList [index];
		int prevLevel = d._level;
		// Stops once the next level would reach Defs.MAX_MAGIC_LEVEL, so the top reachable level
		// is one below it.
		if ((prevLevel + 1) >= Defs.MAX_MAGIC_LEVEL) {
			return;
		}

		// Cost grows linearly: CostStart 100 and CostUnit 50 at level 3 give 100 + 150 = 250.
		int cost = bDB.CostStart + (bDB.CostUnit * prevLevel);

		if (BTLocalUser.Instance.IsFullToken (TOKEN.HONOR, cost) == false) 
		{
			return;
		}

		// local update
		{
			d.LevelUp ();
			BTLocalUser.Instance.SpendToken( TOKEN.HONOR, new BTDouble(cost) );
			BTLocalUser.Instance.SaveMB ();

			CBAnalytics.Instance.EventMagicUpgrade(index);
		}

		if (m_tableView.gameObject.activeInHierarchy) {
			// The table row number equals the magic index here.
			TableViewCell cell = m_tableView.GetCellAtRow (index);
			if (cell != null) {
				CellMagic cellM = cell as CellMagic;
				cellM.FxUpgrade ();
			}
		}
	}

	// It is pass method of timer control for easy use.	
	public void Start_Timer( GameObject target,
	                        string func,
	                        float dur,
	                        bool isRepeat,
	                        object obj = null )
	{

		// Forwards to the timer component created in Init.
		m_timerC.Start_Timer(target, func, dur, isRepeat, obj );
	}


	public void Stop_TimerAll()
	{
		m_timerC.Stop_TimerAll();
	}

	public void Stop_TimerAll( GameObject target )
	{
		m_timerC.Stop_TimerAll( target );
	}

	public void Stop_Timer( GameObject target,
	                       string func,
	                       object obj = null )
	{
		m_timerC.Stop_Timer(target, func, obj);
	}

	/// <summary>
	/// Applies the server's release like the local path, without spending diamonds here.
	/// </summary>
	public void ResponseReleaseMagicSlot( int magic_index )
	{
		for (int i = 0; i < _magicDataList.Count; ++i) {
			var d = _magicDataList [i];
			if (d._index == magic_index) {
				d.SetDeckOff ();
			}
		}
		
		RefreshDisplay ();
	}

	public void ResponseUnlockMagicSlot( ){
		// Applies the server's unlock and rebuilds the buttons.
		_unlockMagicIndex++;

		RefreshDisplay();
	}

	public void ResponseOpenMagic( int magicIndex ){
		BTMagicData d = _magicDataList [magicIndex];
		d.Open ();

		PopupManager.Instance.ClosePopupIfAlive (POPUP.COMMON_DIAMOND);
		BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(0));
	}
	/// <summary>
	/// An ALLIANCE caster silences the enemy, any other silences the player; the timer calls the
	/// stop method by name.
	/// </summary>
	public void SetSilenceMagic(Defs.BTALLY_TYPE allyType, float sec)
	{
		if (allyType == Defs.BTALLY_TYPE.ALLIANCE) {
			BTGameController.Instance.Start_Timer(gameObject, "StopSilenceEnemy", sec, false);
			isSilencingEnemy = true;
			AniFxSilentsEnemy();
		}else{
			BTGameController.Instance.Start_Timer(gameObject, "StopSilenceMy", sec, false);
			isSilencingMy = true;
			AniFxSilents();
		}
	}
	public void StopSilenceMy()
	{
		// Clears the player flag and takes every button out of its silent state.
		isSilencingMy = false;
		for (int i = 0; i < _magicButtons.Length; i++) {
			_magicButtons[i].disActiveSilent();
		}
	}
	public void StopSilenceEnemy()
	{
		isSilencingEnemy = false;
		// Enemy silence is shown by the PvP controller.
		BTGameController.Instance.m_pvpC.StopSilenceEnemy();
	}
	public void ResetMagicSilent()
	{
		StopSilenceMy();
		StopSilenceEnemy();
	}
	public bool IsSilentEnemy(){
		if (isSilencingEnemy)
			return true;
		return false;
	}
	public bool IsSilentMe(){
		if (isSilencingMy)
			return true;
		return false;
	}

	public void AniFxSilents()
	{
		// Only buttons active in the hierarchy play the silence effect.
		for (int i = 0; i < _magicButtons.Length; i++) {
			if( _magicButtons[i].gameObject.activeInHierarchy){
				_magicButtons[i].AniFxSilent();
			}
		}
	}

    public void AniFxSilentsEnemy()
    {
        BTGameController.Instance.m_pvpC.AniFxSilentsEnemy();
    }
}
