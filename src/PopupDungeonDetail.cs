/*
 * Fills a dungeon detail popup from the PanelParam attached to it. The parameter object is the
 * dungeon number. The parameter index encodes both the stage and the difficulty. Both look up the
 * dungeon's boss, whose stats, icons, localized texts, reward and banned species are written into
 * the UI. The enter button is enabled only up to the player's recorded progress. Its click handler
 * either enters the dungeon or, when IsFullToken reports false for one dungeon ticket, opens a
 * diamond prompt that refills tickets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


using BT;

public class PopupDungeonDetail : MonoBehaviour, IPopup
{
	// ui
	public Text _tTitle;
	public Image _imgBoss;
	
	public Text _tReinforce;
	public Image _iconAtk;
	public Text _tAtk;
	public Text _tHP;
	public Text _tDefPhysic;
	public Text _tDefMagic;
	public Text _tSkillDesc;

	public Image _iconReward;
	public Text _tReward;

	public Text _tBanMinion;

	public Button _btnEnter;

	/// <summary>
	/// Dungeon number, stage digit and difficulty, all decoded in GoActive and later read by the
	/// enter-button lambda, so GoActive must run before a click.
	/// </summary>
	private int _numDungeon;
	private int _num;
	private int _currDifficulty;
	void Awake()
	{
	}
	public void GoActive()
	{	
		PanelParam panelParam = GetComponent<PanelParam>();
		_numDungeon = (int)panelParam.GetParam();
		int param = panelParam.GetParamIndex();
		// The index packs difficulty in the tens and stage in the units; for example 23 gives
		// stage 3 and difficulty 2, while the full value is still used for the lookup and the
		// progress check.
		_num = param % 10;
		_currDifficulty = param / 10;
		BT_DB.DungeonParam dungeonParam = BTDataManager.Instance.GetDungeonParam(_numDungeon, param);
		BT_DB.MinionParam minionParam = BTDataManager.Instance.GetMinionInfo(dungeonParam.BossIndex);

		// Title is the localized boss name, the raw packed index, then the localized difficulty
		// name in a colour tag.
		_tTitle.text = string.Format("{0} {1} <color=#afe245>({2})</color>", BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", dungeonParam.BossIndex)), param, BTDataManager.Instance.GetLocalizedString(string.Format("uiDifficulty{0}", _currDifficulty)));
		if( minionParam.IsMagicAtk == 0)
		{
			_iconAtk.sprite = BTGameController.Instance.m_spriteProvider._iconAtkPhysic;
		}else{
			_iconAtk.sprite = BTGameController.Instance.m_spriteProvider._iconAtkMagic;
		}

		// Boss stats come from the formula using its index and reinforce level, with the last
		// argument fixed at 0.
		SpecMinion stat = Formula.GetSpec(dungeonParam.BossIndex, dungeonParam.Reinforce, 0);
		_tReinforce.text = string.Format("+{0}", dungeonParam.Reinforce);
		_tAtk.text = stat.atkNum.GetStringNum();
		_tHP.text = stat.hpNum.GetStringNum();
		_tDefPhysic.text = stat.defPhysicNum.GetStringNum();
		_tDefMagic.text = stat.defMagicNum.GetStringNum();
		_tSkillDesc.text = BTDataManager.Instance.GetLocalizedString(string.Format("minion_desc{0}", dungeonParam.BossIndex));
		
		_imgBoss.sprite = BTGameController.Instance.m_spriteProvider._iconMinions[dungeonParam.BossIndex];
		// The reward token is found by offset from SURVIVE_TICKET, so dungeon 2 uses
		// SURVIVE_TICKET + 2; the enum must keep these tokens consecutive.
		TOKEN token = TOKEN.SURVIVE_TICKET + _numDungeon;
		_iconReward.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[(int)token];
		
		int rewardHead = dungeonParam.RewardF;
		int rewardTail = dungeonParam.RewardJ;
		// Base reward is built from the two stored ints; the bonus is that reward times the count
		// of shop item 8 purchases, times 100, then shifted down one unit.
		BTDouble reward = new BTDouble(rewardHead, rewardTail);
		int numShopUpgrade = BTLocalUser.Instance.GetNumBuyShopItem(8);
		BTDouble extraReward = new BTDouble(reward);
		extraReward.Multiple(numShopUpgrade);
		extraReward.Multiple(100);
		extraReward.ShiftUnitDown(1);
		// The green bonus part is shown only when at least one such purchase exists.
		if( numShopUpgrade > 0)
		{
			_tReward.text = string.Format("{0} <color=#68ff40>+ {1}</color>", reward.GetStringNum(), extraReward.GetStringNum());
		}else{
			_tReward.text = string.Format("{0}", reward.GetStringNum());
		}
		
		Defs.SPECIES banSpecies = Defs.GetDungeonBan(_numDungeon);
		switch(banSpecies)
		{
		case Defs.SPECIES.HUMAN: _tBanMinion.text = BTDataManager.Instance.GetLocalizedString("human"); break;
		case Defs.SPECIES.ELF: _tBanMinion.text = BTDataManager.Instance.GetLocalizedString("elf"); break;
		case Defs.SPECIES.ORC: _tBanMinion.text = BTDataManager.Instance.GetLocalizedString("orc"); break;
		case Defs.SPECIES.UNDEAD: _tBanMinion.text = BTDataManager.Instance.GetLocalizedString("undead"); break;
		default: _tBanMinion.text = BTDataManager.Instance.GetLocalizedString("uiNone"); break;
		}

		int progress = BTGameController.Instance.m_dungeonC.GetDungeonProgress(_numDungeon);
		// A stage is enterable only when its packed index does not exceed the dungeon's progress;
		// with progress 15, index 16 stays locked.
		if( param <= progress)
		{
			_btnEnter.interactable = true;
		}else{
			_btnEnter.interactable = false;
		}
		// Listeners are cleared first so reopening the popup does not stack handlers and enter
		// twice.
		_btnEnter.onClick.RemoveAllListeners();
		_btnEnter.onClick.AddListener(()=>{			
			bool isFullToken = BTLocalUser.Instance.IsFullToken(TOKEN.DUNGEON_TICKET, 1);
			if( isFullToken)
			{
				BTGameController.Instance.m_dungeonC.EnterDungeon(_numDungeon, _num, _currDifficulty);
				PopupManager.Instance.CloseLastPopup();
			}else{
				int currNumTicket = BTLocalUser.Instance.GetDungoneTotalTicketNum();
				// Refill cost is the total ticket count times the per-ticket diamond cost; the
				// lambda below captures this value.
				int diaCost = currNumTicket * Defs.COST_MAKE_DUNGEON_TICKET_BY_ONE;
				PopupManager.Instance.Show(POPUP.COMMON_DIAMOND, (uint)diaCost, (int)PopupCommonDia.DESC.MAKE_DUNGEON_TICKET_FULL, ()=>{
					// check token
					bool isEnoughDia = BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, diaCost);
					if( !isEnoughDia)
					{
						PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.NOT_ENOUGH_DIA, null);
					}else{
						// Once the FIRST_STAGE50 tutorial is done the refill goes through the
						// remote API; otherwise tickets are refilled and diamonds spent locally.
						bool isStage50 = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
						if( isStage50)
						{
							BTLambdaAPI.Instance.CallFullDungeonTicket(diaCost);
						}else{
							BTGameController.Instance.m_dungeonC.MakeDungeonTicketFull();
							BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(diaCost));
							PopupManager.Instance.CloseLastPopup();
						}
					}

				});
			}			
		});
	}	
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion	
}
