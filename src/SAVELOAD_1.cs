/*
 * Turns the player's game state into one FlatBuffers buffer, writes it to a fixed file under
 * Unity's persistent data path, and reads such a file back into the local user object.
 * SaveUserData collects live values from the game controller's sub-controllers and from the local
 * user. It builds each nested table from the bottom up: strings, vectors and child tables first,
 * then their parents, and finally the root Save table. OverWriteUserData stores bytes given as
 * Base64 in a separate temporary file, and LoadTmpUserData reads that file with the same steps
 * LoadUserData uses for the main file. Loading does not touch the controllers; it clears and
 * refills the loaded-data holders and setters on BTLocalUser.Instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using UnityEngine.Analytics;
using FB_BT_SAVE;
using System.IO;
using FlatBuffers;

/// <summary>
/// A holder of static save and load methods; the constructor does nothing and the class keeps no
/// instance state.
/// </summary>
public class SAVELOAD_1
{
#pragma warning disable 429
	/// <summary>
	/// Written into the root table's version field on every save.
	/// </summary>
	public const int VERSION_SAVEFILE = 1;
	/// <summary>
	/// Written into the root table's signature field on every save; loading reads it back into a
	/// local.
	/// </summary>
	private const int SIGNATURE = 770414;
	
	/// <summary>
	/// Formatted with the argument 1 by every method here, so the main save always goes to one file
	/// name in the persistent data path.
	/// </summary>
	private const string FILENAME_FORMAT_SAVE = "im_{0}.dat";
	/// <summary>
	/// The temporary file that OverWriteUserData writes and LoadTmpUserData reads; it is also
	/// always formatted with 1.
	/// </summary>
	private const string FILENAME_FORMAT_SAVE_TMP = "imtmp_{0}.dat";
	
	
	public SAVELOAD_1 () {
		
	}
	/// <summary>
	/// Returns true while the game controller is not yet initialised, so a true result means a save
	/// must not run.
	/// </summary>
	private static bool CheckNullError() {
		if (BTGameController.IsInited()) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Checks only the main save file, not the temporary one.
	/// </summary>
	public static bool IsExistFile() {

		string fullFileName = string.Format (FILENAME_FORMAT_SAVE, 1);

		bool isExistFile = System.IO.File.Exists (Application.persistentDataPath + "/" + fullFileName);
		return isExistFile;
	}


	/// <summary>
	/// Writes the current state to the main file and sets isSuccess; returns the written bytes as
	/// Base64 only when isReturnString is true, otherwise null.
	/// </summary>
	public static string SaveUserData(out bool isSuccess, bool isReturnString = false) {
        // Save
        if (CheckNullError() == true) {
            // Early exit before any builder work: the file is left untouched and the result is an
            // empty string, not null.
            isSuccess = false;

            return string.Empty;
        }

        // 빌더 생성
        FlatBufferBuilder lBuilder = new FlatBufferBuilder (1);

        // Magic
        List<BTMagicData> lMagicDatas = BTGameController.Instance.m_magicC.GetAllMagicDatas();
        // The FlatBuffers builder writes from the back of its buffer to the front, so each struct
        // vector is started with its element count and filled from the last element down to the
        // first; that keeps the stored order equal to the list order.
        FBMagic.StartMagicListVector (lBuilder, lMagicDatas.Count);
        for (int i = lMagicDatas.Count - 1; i >= 0; i--) {
            BTMagicData lData = lMagicDatas[i];
            // A negative time is clamped to 0 on the next line, so for example -30 is saved as 0.
            int nTime = BTGameController.Instance.m_magicC.GetDegreeTime (lData._index);
            FBMagicInfo.CreateFBMagicInfo (lBuilder, lData._index, lData._isOpened, lData._deckNum, lData._level, Mathf.Max (nTime, 0));
        }
        var magicList = lBuilder.EndVector ();
    
        // Only a scalar, so it can be read at any point before AddUnlockMagicIndex.
        int unlockMagicIndex = BTGameController.Instance.m_magicC.GetUnlocakMagicIndex ();

        // 빌더에다가 자식 데이터를 먼저 넣는다.
        FBMagic.StartFBMagic (lBuilder);
        FBMagic.AddMagicList (lBuilder, magicList);
        FBMagic.AddUnlockMagicIndex (lBuilder, unlockMagicIndex);
        
        // 부모의 인덱스 생성
        var magicOffset = FBMagic.EndFBMagic (lBuilder);

        // Dungeon
        List<BTDungeonData> lDungeonDatas = BTGameController.Instance.m_dungeonC.GetDungeonDatas();
        // The dungeon entries are also inline structs filled last to first, so entry i in the file
        // matches entry i of GetDungeonDatas.
        FBMagic.StartMagicListVector (lBuilder, lDungeonDatas.Count);
        for (int i = lDungeonDatas.Count - 1; i >= 0; i--) {
            BTDungeonData lData = lDungeonDatas[i];
            bool isOpened = BTGameController.Instance.m_dungeonC.IsOpenDungeon( lData._index );
            double endTime = BTGameController.Instance.m_dungeonC.GetDungeonEndTime (lData._index);

            // Difficulty is capped at 5 and progress at 9 before writing; a difficulty of 7 is
            // stored as 5 and a progress of 12 as 9, while smaller values pass through unchanged.
            if (lData._difficulty >= 6) {
                lData._difficulty = 5;
            }
            if (lData._progress >= 10) {
                lData._progress = 9;
            }    
            
            FBDungeonInfo.CreateFBDungeonInfo (lBuilder, isOpened, endTime, lData._difficulty, lData._progress);
        }
        var dungeonList = lBuilder.EndVector ();
        
        bool isSearchingDungeon = BTGameController.Instance.m_dungeonC.GetIsSearchDungeon();
        double searchEndTime = BTGameController.Instance.m_dungeonC.GetSearchEndTime();
        FBDungeon.StartFBDungeon (lBuilder);
        FBDungeon.AddDungeonList (lBuilder, dungeonList);
        // Structs are written inline at the point where the field is added, so this one is created
        // after StartFBDungeon and right before AddLastSearch, unlike strings or vectors, which
        // must exist before the table starts.
        var lastSearchOffset = FBDungeonTimeInfo.CreateFBDungeonTimeInfo (lBuilder, isSearchingDungeon, searchEndTime);
        FBDungeon.AddLastSearch (lBuilder, lastSearchOffset);
        
        var dungeonOffset = FBDungeon.EndFBDungeon (lBuilder);


        // Token

        var goldStr = lBuilder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetData() );
        var medalStr = lBuilder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.MEDAL).GetData() );
        var diaStr = lBuilder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetData() );
        var highMedalStr = lBuilder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.HONOR).GetData() );
        var trophyStr = lBuilder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.TROPHY).GetData() );
        
        var mt0 = lBuilder.CreateString (BTLocalUser.Instance.GetToken (TOKEN.MATERIAL_0).GetData ());
        var mt1 = lBuilder.CreateString (BTLocalUser.Instance.GetToken (TOKEN.MATERIAL_1).GetData ());
        var mt2 = lBuilder.CreateString (BTLocalUser.Instance.GetToken (TOKEN.MATERIAL_2).GetData ());
        var mt3 = lBuilder.CreateString (BTLocalUser.Instance.GetToken (TOKEN.MATERIAL_3).GetData ());
        var mt4 = lBuilder.CreateString (BTLocalUser.Instance.GetToken (TOKEN.MATERIAL_4).GetData ());
        
        // All token strings were created above, because the builder cannot create a string while a
        // table is open; the ticket structs below are created inside the table because structs are
        // written inline.
        FBTokens.StartFBTokens (lBuilder);
        // Amounts are stored as the strings that GetData returns; loading wraps each string in a
        // BTDouble.
        FBTokens.AddGold (lBuilder, goldStr);
        FBTokens.AddMedal (lBuilder, medalStr);
        FBTokens.AddDia (lBuilder, diaStr);
        FBTokens.AddHighMedal (lBuilder, highMedalStr);
        FBTokens.AddTrophy (lBuilder, trophyStr);

        // Reused for each ticket: every struct is created and added before end and offset are
        // overwritten for the next one.
        double end = 0;
        Offset<FBTicket> offset;

        // ticket
        end = BTGameController.Instance.m_dungeonC.GetTicketEndTime ();
        // Each ticket stores the token's GetInt1000ForSecure count together with the end time
        // taken from the matching controller.
        offset = FBTicket.CreateFBTicket (lBuilder, BTLocalUser.Instance.GetToken (TOKEN.DUNGEON_TICKET).GetInt1000ForSecure(), end);
        FBTokens.AddTicketDungeon (lBuilder, offset);

        end = BTGameController.Instance.m_myDeckC.GetShopEndTime ();
        offset = FBTicket.CreateFBTicket (lBuilder, BTLocalUser.Instance.GetToken (TOKEN.MINION_TICKET).GetInt1000ForSecure(), end);
        FBTokens.AddTicketMinion (lBuilder, offset);

        end = BTGameController.Instance.m_relicC.GetShopEndTime ();
        offset = FBTicket.CreateFBTicket (lBuilder, BTLocalUser.Instance.GetToken (TOKEN.RELIC_TICKET).GetInt1000ForSecure(), end);
        FBTokens.AddTicketRelic (lBuilder, offset);
        
        // The PVP ticket end time is the fixed number 1234, whatever the current state is.
        offset = FBTicket.CreateFBTicket (lBuilder, BTLocalUser.Instance.GetToken (TOKEN.PVP_TICKET).GetInt1000ForSecure(), 1234);
        FBTokens.AddTicketPVP (lBuilder, offset);
       

        // The order of Add calls inside a FlatBuffers table does not matter, so the materials can
        // follow the tickets.
        FBTokens.AddMaterial0 (lBuilder, mt0);
        FBTokens.AddMaterial1 (lBuilder, mt1);
        FBTokens.AddMaterial2 (lBuilder, mt2);
        FBTokens.AddMaterial3 (lBuilder, mt3);
        FBTokens.AddMaterial4 (lBuilder, mt4);

        var tokenOffset = FBTokens.EndFBTokens (lBuilder);
        // TOKEN.HONOR 추가.

        // Quest
        int nQuestNum = BTGameController.Instance.m_questC.GetQuestNum();
        // Quests are fetched by index from 0 to GetQuestNum minus 1 and written last to first,
        // like the other struct vectors.
        FBQuest.StartQuestListVector (lBuilder, nQuestNum);
        for (int i = nQuestNum - 1; i >= 0; i--) {
            QuestData lData = BTGameController.Instance.m_questC.GetQuestData (i);
            bool isOpend = lData._isOpened;
            // The level is stored as a plain int taken from its wrapper through GetValue.
            int lev = lData._level.GetValue();
            bool isDoing = false;
            double time = 0;
            // Auto quests always save their running state. A quest that is neither auto nor opened
            // is saved as closed, not doing and with time 0, whatever its current state is.
            if (lData._isAuto == true) {
                BTGameController.Instance.m_questC.GetDoingInfo (i, out isDoing, out time);
            } else {
                if (lData._isOpened == true) {
                    BTGameController.Instance.m_questC.GetDoingInfo (i, out isDoing, out time);
                } else {
                    isDoing = false;
                    isOpend = false;
                    time = 0;
                }
            }
            // Note that the opened flag written here can be false for a closed non-auto quest even
            // if its data says otherwise; see the branch above.
            FBQuestInfo.CreateFBQuestInfo (lBuilder, isOpend, isDoing, lev, time);
        }
        var questList = lBuilder.EndVector ();
        FBQuest.StartFBQuest (lBuilder);
        FBQuest.AddQuestList (lBuilder, questList);
        // Stores the next auto-quest index together with the current UTC Unix time of this save,
        // which loading hands to SetLoadedQuestLastTime.
        FBQuest.AddAutoIndex (lBuilder, BTGameController.Instance.m_questC.GetAutoQuestNextIndex());
        FBQuest.AddAutoTime (lBuilder, Formula.GetUnixTimeStampUTC() );
        var questOffset = FBQuest.EndFBQuest (lBuilder);

        // Minion
        List<BTItem> lAllMinions = BTGameController.Instance.m_myDeckC.GetAllItemList();
        FBMinion.StartMinionListVector (lBuilder, lAllMinions.Count);
        // This loop runs front to back, unlike the others, so the builder stores minions in the
        // reverse of the list order, and loading adds them in that reversed order.
        for (int i = 0; i < lAllMinions.Count; i++) {
            BTItem item = lAllMinions[i];
            // Every item in GetAllItemList must be a BTMinionData; for any other type lData is
            // null and the next line throws.
            BTMinionData lData = item as BTMinionData;
            // The reinforce value is unwrapped with GetValue so that a plain int goes into the
            // struct.
            FBMinionInfo.CreateFBMinionInfo (lBuilder, lData.GetId(), lData._index, lData._rank, lData._level, lData._reinforce.GetValue(), lData._isOnDeck);
        }
        var minionList = lBuilder.EndVector ();

        List<BTShopItem> lShopM = BTGameController.Instance.m_myDeckC.GetShopList();
        FBMinion.StartShopListVector (lBuilder, lShopM.Count);
        // Shop entries store only the index and the shop-item type as an int; loading casts the
        // int back to TYPE_SHOP_ITEM.
        for (int i = lShopM.Count - 1; i >= 0; i--) {
            BTShopItem item = lShopM[i];
            FBShopInfo.CreateFBShopInfo (lBuilder, item._index, (int)item._type);
        }
        var shopMinionList = lBuilder.EndVector ();

        FBMinion.StartFBMinion (lBuilder);
        FBMinion.AddMinionList (lBuilder, minionList);
        FBMinion.AddShopList (lBuilder, shopMinionList);
        var minionOffset = FBMinion.EndFBMinion (lBuilder);

        // Relic
        List<BTItem> lAllRelics = BTGameController.Instance.m_relicC.GetAllItemList();
        FBRelic.StartRelicListVector (lBuilder, lAllRelics.Count);
        // Like the minions, relics are written front to back and so are stored in reverse list
        // order; each item must be a BTRelicData or the call below throws.
        for (int i = 0; i < lAllRelics.Count; i++) {
            BTItem item = lAllRelics[i];
            BTRelicData lData = item as BTRelicData;
            FBRelicInfo.CreateFBRelicInfo (lBuilder, lData.GetId(), lData._index, lData._rank, lData._reinforce.GetValue(), lData._isOnDeck);
        }
        var relicList = lBuilder.EndVector ();

        List<BTShopItem> lShopR = BTGameController.Instance.m_relicC.GetShopList();
        FBRelic.StartShopListVector (lBuilder, lShopR.Count);
        for (int i = lShopR.Count - 1; i >= 0; i--) {
            BTShopItem item = lShopR[i];
            FBShopInfo.CreateFBShopInfo (lBuilder, item._index, (int)item._type);
        }
        var shopRelicList = lBuilder.EndVector ();

        // 전대 반지 저장
        BTGearRelic[] gearRelics = BTLocalUser.Instance._gearRelics;
        // One entry per gear slot, holding the slot status as an int and the relic id; loading
        // maps entry i back to slot i.
        FBRelic.StartEquipGearVector (lBuilder, gearRelics.Length);
        for (int i = gearRelics.Length - 1; i >= 0; i--) {
            BTGearRelic lRelic = gearRelics[i];
            FBEquipGearInfo.CreateFBEquipGearInfo (lBuilder, (int)lRelic._statusGear, lRelic._idRelic);
        }
        var equipGearList = lBuilder.EndVector ();

        FBRelic.StartFBRelic (lBuilder);
        FBRelic.AddRelicList (lBuilder, relicList);
        FBRelic.AddShopList (lBuilder, shopRelicList);
        FBRelic.AddEquipGear (lBuilder, equipGearList);
        var relicOffset = FBRelic.EndFBRelic (lBuilder);

        // User Info
        var idOffset = lBuilder.CreateString( BTLocalUser.Instance.GetUserId() );
        var nameOffset = lBuilder.CreateString( BTLocalUser.Instance.GetUserName() );
        var couponOffset = lBuilder.CreateString( BTLocalUser.Instance.GetLastCoupon() );

        BTSafeInt[] lNumBuyShopItems = BTLocalUser.Instance.GetNumBuyShopItems();
        // Sized by SHOP_ITEM_INDEX.__SIZE, so GetNumBuyShopItems must return at least that many
        // entries or the copy throws IndexOutOfRangeException.
        int[] buyCounts = new int[SHOP_ITEM_INDEX.__SIZE];
        for (int i = 0; i < SHOP_ITEM_INDEX.__SIZE; i++) {
            buyCounts[i] = lNumBuyShopItems[i].GetValue();
        }

        // Scalar vectors can be built in one call from an array, so no manual last-to-first loop
        // is needed here.
        var numBuyShopItem = FBUser.CreateNumBuyShopItemVector (lBuilder, buyCounts);

        // The id, name, coupon and buy-count vector were all created before this call, as the
        // builder needs.
        FBUser.StartFBUser (lBuilder);
        FBUser.AddId (lBuilder, idOffset);
        FBUser.AddName (lBuilder, nameOffset);
        FBUser.AddLastCoupon (lBuilder, couponOffset);
        // The saved current max floor comes from GetMaxThisTimeStage, and loading passes it back
        // to SetMaxThisTimeStage.
        FBUser.AddCurrentFloor (lBuilder, BTLocalUser.Instance.GetCurrentFloor());
        FBUser.AddCurrentMaxFloor (lBuilder, BTLocalUser.Instance.GetMaxThisTimeStage());
        FBUser.AddLevDeckMinion (lBuilder, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.DECK_MINION));
        FBUser.AddLevInvenMinion (lBuilder, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_MINION));
        FBUser.AddLevInvenRelic (lBuilder, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_RELIC));
        // Always written as 0; loading never reads this field.
        FBUser.AddLevDungeonTicket (lBuilder, 0);
        FBUser.AddArchievementTotalMedal (lBuilder, BTLocalUser.Instance.GetArchievement_totalMedal());
        FBUser.AddArchievementTotalReinforce (lBuilder, BTLocalUser.Instance.GetArchievement_totalReinforce());
        FBUser.AddArchievementTotalRev (lBuilder, BTLocalUser.Instance.GetArchievement_totalRev());
        FBUser.AddScoreMaxStage (lBuilder, BTLocalUser.Instance.GetScore_maxStage());
        // The end time is cast to int, so any fractional part is dropped, for example 1500.7
        // becomes 1500.
        FBUser.AddSpeed2Time (lBuilder, (int)BTGameController.Instance.m_shopC.GetUpgradeEndTime (SHOP_ITEM_INDEX.SPEED2));
        FBUser.AddPowerup10Time (lBuilder, (int)BTGameController.Instance.m_shopC.GetUpgradeEndTime (SHOP_ITEM_INDEX.POWERUP));
        // Always written as 0; the gold upgrade end time goes into TimeReserve1 as a double
        // instead.
        FBUser.AddGetGoldTime (lBuilder, 0);
        FBUser.AddNumBuyShopItem (lBuilder, numBuyShopItem);
        double timeAttedReward = BTGameController.Instance.m_boxC.GetRewardAttendTime ();
        FBUser.AddTimeAttedReward (lBuilder, timeAttedReward);
        FBUser.AddTimeReserve1 (lBuilder, BTGameController.Instance.m_shopC.GetUpgradeEndTime (SHOP_ITEM_INDEX.GET_GOLD));
        // TimeReserve2 to TimeReserve10 and Reserve4 to Reserve9 get random values from 1 to 9999,
        // because the int overload of Random.Range excludes its upper bound; loading reads none of
        // them.
        FBUser.AddTimeReserve2 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddTimeReserve3 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddTimeReserve4 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddTimeReserve5 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddTimeReserve6 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddTimeReserve7 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddTimeReserve8 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddTimeReserve9 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddTimeReserve10 (lBuilder, UnityEngine.Random.Range (1, 10000));
        // Reserve0 to Reserve3 carry, in order, the total rebirth count, the last open dungeon
        // number, the rebirth stage-50 level and the quest buff level; loading maps them back in
        // the same order.
        FBUser.AddReserve0 (lBuilder, BTLocalUser.Instance.GetArchievement_totalRebirth());
        FBUser.AddReserve1 (lBuilder, BTLocalUser.Instance.GetLastOpenDungeonNum());
        FBUser.AddReserve2 (lBuilder, BTLocalUser.Instance.GetLevel_RebirthStage50());
        FBUser.AddReserve3 (lBuilder, BTLocalUser.Instance.GetLevel_QuestBuff());
        FBUser.AddReserve4 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddReserve5 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddReserve6 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddReserve7 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddReserve8 (lBuilder, UnityEngine.Random.Range (1, 10000));
        FBUser.AddReserve9 (lBuilder, UnityEngine.Random.Range (1, 10000));
        // Always written as 0.
        FBUser.AddReserve10 (lBuilder, 0);
        var userOffset = FBUser.EndFBUser (lBuilder);

        // 튜토리얼 정보 저장
        bool[] saveTutorial = new bool[(int)TUTORIAL_INDEX.MAX];
        // Fills the array by enum value; any index below FIRST_GAME_START stays false.
        for ( TUTORIAL_INDEX i = TUTORIAL_INDEX.FIRST_GAME_START; i < TUTORIAL_INDEX.MAX; i++ ) {
            saveTutorial[(int)i] = BTLocalUser.Instance.GetTutorialDone(i);
        }
        // Position i of this bool vector holds the done flag of TUTORIAL_INDEX value i, which is
        // the mapping loading relies on.
        var tutorialArr = FB_BT_SAVE.Save.CreateTutoialVector (lBuilder, saveTutorial);
        
        // Save
        FB_BT_SAVE.Save.StartSave (lBuilder);
        // Every child offset added below was produced before this call, as the builder requires
        // for the root table.
        FB_BT_SAVE.Save.AddVersion (lBuilder, VERSION_SAVEFILE);

        FB_BT_SAVE.Save.AddToken ( lBuilder, tokenOffset );
        FB_BT_SAVE.Save.AddQuest (lBuilder, questOffset);
        FB_BT_SAVE.Save.AddMinion (lBuilder, minionOffset);
        FB_BT_SAVE.Save.AddRelic(lBuilder, relicOffset);
        FB_BT_SAVE.Save.AddUser(lBuilder, userOffset);
        
        FB_BT_SAVE.Save.AddMagic(lBuilder, magicOffset);
        FB_BT_SAVE.Save.AddDungeon(lBuilder, dungeonOffset);
        FB_BT_SAVE.Save.AddDungeon (lBuilder, dungeonOffset);
        FB_BT_SAVE.Save.AddTutoial (lBuilder, tutorialArr);

        // The signature is written last before the root is closed.
        FB_BT_SAVE.Save.AddSignature (lBuilder, SIGNATURE);
        var endSaving = FB_BT_SAVE.Save.EndSave (lBuilder);

        // Writes the root offset and the schema's file identifier, which the load methods check
        // with SaveBufferHasIdentifier.
        FB_BT_SAVE.Save.FinishSaveBuffer (lBuilder, endSaving);




        
        // save file name
        string InfoName = string.Format (FILENAME_FORMAT_SAVE, 1);

        // 파일로 쓰기
        using (MemoryStream ms = new MemoryStream (lBuilder.DataBuffer.Data, lBuilder.DataBuffer.Position, lBuilder.Offset)) {
            // The finished data sits at the end of the builder's buffer: it starts at
            // DataBuffer.Position and spans lBuilder.Offset bytes, which is the window the
            // MemoryStream wraps, and ToArray copies just that span.
            try {
                // Replaces any existing main save file completely.
                File.WriteAllBytes(Application.persistentDataPath + "/" + InfoName, ms.ToArray());
                if (isReturnString) {
                    isSuccess = true;
                    // Returns the same bytes that were just written, and only after the write
                    // succeeded.
                    return Convert.ToBase64String (ms.ToArray ());
                }
            } catch {
                // Any exception from the write or the encoding gives false and null; since a
                // successful save without isReturnString also returns null, callers must test
                // isSuccess rather than the return value.
                isSuccess = false;
                return null;
            }
        }
        isSuccess = true;
        return null;
    }

    /// <summary>
    /// Overs the write user data.
    /// </summary>
    /// <param name="encryptedBase64String">Encrypted base64 string.</param>
    public static void OverWriteUserData (string encryptedBase64String) {
        // Convert.FromBase64String throws a FormatException for input that is not valid Base64;
        // the decoded bytes are written as they are, with no identifier check, to the temporary
        // file, and the main save is left untouched.
        byte[] decodedData = Convert.FromBase64String (encryptedBase64String);
        string InfoName = string.Format (FILENAME_FORMAT_SAVE_TMP, 1);
        // Replaces any earlier temporary file; LoadTmpUserData is the reader of this file.
        File.WriteAllBytes (Application.persistentDataPath + "/" +  InfoName, decodedData);
    }

	/// <summary>
	/// Loads the main save file into the local user's holders; returns false only when the file is
	/// missing and throws when the file lacks the schema identifier.
	/// </summary>
	public static bool LoadUserData() {
		// Save File Name
		string InfoName = string.Format (FILENAME_FORMAT_SAVE, 1);

		// 파일 불러오기.
		bool isExistFile = System.IO.File.Exists (Application.persistentDataPath + "/" + InfoName);

		// 파일 존재 여부 체크
		if (isExistFile == false) {
			// Nothing has been cleared at this point, so a missing file leaves the current loaded
			// state as it was.
			return false;
		}

		// The whole file is read into memory, and all later accessors read from this one array.
		byte[] dataBuffer = System.IO.File.ReadAllBytes (Application.persistentDataPath + "/" + InfoName);

		// Save Data Build
		ByteBuffer bb = new ByteBuffer (dataBuffer);
		// Checked before anything is cleared, so a file of the wrong kind raises an exception and
		// leaves the loaded state unchanged.
		if (!FB_BT_SAVE.Save.SaveBufferHasIdentifier (bb)) {
			throw new System.Exception ("Identifier test failed, you sure the identifier is "
				+ "identical to the generated schema's one?");
		}
		// Clearing happens only after the identifier check has passed.
		BTLocalUser.Instance.ClearLoadUserInfoLists ();
		// The accessor objects read fields lazily out of bb; each Get call below fills a fresh
		// table object from the root.
		FB_BT_SAVE.Save lSave = FB_BT_SAVE.Save.GetRootAsSave (bb);
        FB_BT_SAVE.FBTokens lToken = new FB_BT_SAVE.FBTokens();
        lSave.GetToken(lToken);

        // Each amount is read back from its stored string into a BTDouble, and false is passed as
        // the last argument to every AssignToken here.
        BTLocalUser.Instance.AssignToken(TOKEN.GOLD, new BTDouble(lToken.Gold), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MEDAL, new BTDouble(lToken.Medal), false);
        BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble(lToken.Dia), false);
        BTLocalUser.Instance.AssignToken(TOKEN.HONOR, new BTDouble(lToken.HighMedal), false);
        BTLocalUser.Instance.AssignToken(TOKEN.TROPHY, new BTDouble(lToken.Trophy), false);
        
        // Ticket counts come from the Num field of each inline struct; the end times are applied
        // separately below.
        BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble( lToken.TicketDungeon.Num ), false );
        BTLocalUser.Instance.AssignToken(TOKEN.MINION_TICKET, new BTDouble( lToken.TicketMinion.Num ), false );
        BTLocalUser.Instance.AssignToken(TOKEN.RELIC_TICKET, new BTDouble( lToken.TicketRelic.Num ), false );
        BTLocalUser.Instance.AssignToken(TOKEN.PVP_TICKET, new BTDouble (lToken.TicketPVP.Num), false );

        BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_0, new BTDouble (lToken.Material0), false );
        BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_1, new BTDouble (lToken.Material1), false );
        BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_2, new BTDouble (lToken.Material2), false );
        BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_3, new BTDouble (lToken.Material3), false );
        BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_4, new BTDouble (lToken.Material4), false);

        // The PVP end time read here is the fixed value the save writes for that ticket.
        BTLocalUser.Instance.SetLoadedTicketEndTime (TOKEN.DUNGEON_TICKET, lToken.TicketDungeon.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime (TOKEN.MINION_TICKET, lToken.TicketMinion.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime (TOKEN.RELIC_TICKET, lToken.TicketRelic.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime (TOKEN.PVP_TICKET, lToken.TicketPVP.Time);

        FB_BT_SAVE.FBDungeon lDungeon = new FB_BT_SAVE.FBDungeon( );
        lSave.GetDungeon (lDungeon);

        // Cleared first so that the loop below rebuilds the dungeon list in file order, which
        // matches the controller's list order at save time.
        BTLocalUser.Instance.ClearLoadedDungeonInfo();
        // 기간 던전 처리.
        for (int i = 0; i < lDungeon.DungeonListLength; i++) {
            FB_BT_SAVE.FBDungeonInfo info = lDungeon.GetDungeonList(i);
            // The first field, read as IsDoing, is the value the save wrote from IsOpenDungeon.
            BTDungeonInfo lLocalInfo = new BTDungeonInfo (info.IsDoing, info.Time, info.Difficulty, info.Progress);
            BTLocalUser.Instance.AddLoadedDungeonInfo (lLocalInfo);
        }

        FB_BT_SAVE.FBDungeonTimeInfo searchInfo = lDungeon.LastSearch;
        // When no search was running, 0 is passed instead of the stored time.
        if (searchInfo.IsDoing == true) {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo (searchInfo.Time);
        } else {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo (0);
        }
             
        FB_BT_SAVE.FBQuest lQuest = new FB_BT_SAVE.FBQuest ();
        lSave.GetQuest (lQuest);

        // The auto-quest index and the time of the save are restored before the quest entries.
        BTLocalUser.Instance.SetLoadedQuestNextAutoIndex (lQuest.AutoIndex);
        BTLocalUser.Instance.SetLoadedQuestLastTime (lQuest.AutoTime);

        BTLocalUser.Instance.ClearLoadedQuestInfo();
        // The raw FBQuestInfo accessors are handed over, so the holder reads the opened, doing,
        // level and time fields itself.
        for (int i = 0; i < lQuest.QuestListLength; i++) {
            FBQuestInfo info = lQuest.GetQuestList (i);
            BTLocalUser.Instance.AddLoadedQuestInfo (info );
        }

        FB_BT_SAVE.FBMinion lMinion = new FB_BT_SAVE.FBMinion ();
        lSave.GetMinion (lMinion);
        BTLocalUser.Instance.ClearLoadedMinionData();
        for (int i = 0; i < lMinion.MinionListLength; i++) {
            FBMinionInfo info = lMinion.GetMinionList (i);
            // The constructor gets the fields in the same order the save wrote them: id, index,
            // rank, level, reinforce and the on-deck flag.
            BTMinionData lLocalInfo = new BTMinionData (info.Id, info.Index, info.Rank, info.Lev, info.Reinforce, info.IsOnDeck);
            BTLocalUser.Instance.AddLoadedMinionData (lLocalInfo);
        }
        BTLocalUser.Instance.ClearLoadedShopMinionData();
        for (int i = 0; i < lMinion.ShopListLength; i++) {
            FBShopInfo info = lMinion.GetShopList (i);
            // The stored int is cast back to TYPE_SHOP_ITEM; no range check is done here.
            BTShopItem lLocalInfo = new BTShopItem (info.Index, (TYPE_SHOP_ITEM)info.Type);
            BTLocalUser.Instance.AddLoadedShopMinionData (lLocalInfo);
        }
            

        FB_BT_SAVE.FBRelic lRelic = new FB_BT_SAVE.FBRelic ();
        lSave.GetRelic (lRelic);
        BTLocalUser.Instance.ClearLoadedRelicData();
        for (int i = 0; i < lRelic.RelicListLength; i++) {
            FBRelicInfo info = lRelic.GetRelicList (i);
            // Like the quests, the raw FBRelicInfo is handed over and not converted here.
            BTLocalUser.Instance.AddLoadedRelicData (info);
        }
        BTLocalUser.Instance.ClearLoadedShopRelicData();
        for (int i = 0; i < lRelic.ShopListLength; i++) {
            FBShopInfo info = lRelic.GetShopList (i);
            BTShopItem lLocalInfo = new BTShopItem (info.Index, (TYPE_SHOP_ITEM)info.Type);
            BTLocalUser.Instance.AddLoadedShopRelicData (lLocalInfo);   
        }
        // All 10 slots are first reset to LOCKED with relic id 0, then the saved entries overwrite
        // them from slot 0 upward; with 3 saved entries, slots 3 to 9 stay locked.
        for (int i = 0; i < 10; i++) {
            BTLocalUser.Instance.AssignGearRelic (i, STATUS_GEAR.LOCKED, 0);
        }
        for (int i = 0; i < lRelic.EquipGearLength; i++) {
            FBEquipGearInfo info = lRelic.GetEquipGear (i);
            // Saved entry i is applied to slot i, so the save must not hold more entries than the
            // gear slots can take.
            BTLocalUser.Instance.AssignGearRelic (i, info);
        }

        FB_BT_SAVE.FBUser lUser = new FB_BT_SAVE.FBUser ();
        lSave.GetUser (lUser);
        // The id, name and coupon are read as strings from the table.
        BTLocalUser.Instance.SetUserId (lUser.Id);
        BTLocalUser.Instance.SetName (lUser.Name);
        BTLocalUser.Instance.SetLastCoupon (lUser.LastCoupon);
        BTLocalUser.Instance.SetCurrentFloor (lUser.CurrentFloor);
        BTLocalUser.Instance.SetMaxThisTimeStage (lUser.CurrentMaxFloor);
        BTLocalUser.Instance.AssignSubToken (SUB_TOKEN.DECK_MINION, lUser.LevDeckMinion);
        BTLocalUser.Instance.AssignSubToken (SUB_TOKEN.INVEN_MINION, lUser.LevInvenMinion);
        BTLocalUser.Instance.AssignSubToken (SUB_TOKEN.INVEN_RELIC, lUser.LevInvenRelic);
        BTLocalUser.Instance.SetArchievement_totalMedal (lUser.ArchievementTotalMedal);
        BTLocalUser.Instance.SetArchievement_totalReinforce (lUser.ArchievementTotalReinforce);
        BTLocalUser.Instance.SetArchievement_totalRev (lUser.ArchievementTotalRev);
        BTLocalUser.Instance.SetScore_maxStage (lUser.ScoreMaxStage);
        // The shop timers come back as the ints the save wrote after truncation.
        BTLocalUser.Instance.SetLoadedShopSpeed2Time (lUser.Speed2Time);
        BTLocalUser.Instance.SetLoadedShopPowerup10Time (lUser.Powerup10Time);
        BTLocalUser.Instance.SetLoadedTimeAttendReward (lUser.TimeAttedReward);

        // The reverse of the Reserve0 to Reserve3 mapping used when saving.
        BTLocalUser.Instance.SetArchievement_totalRebirth(lUser.Reserve0);
        BTLocalUser.Instance.SetLastOpenDungeonNum(lUser.Reserve1);
        BTLocalUser.Instance.SetLevel_RebirthStage50(lUser.Reserve2);
        BTLocalUser.Instance.SetLevel_QuestBuff(lUser.Reserve3);
        // The gold upgrade end time, saved in TimeReserve1 as a double.
        BTLocalUser.Instance.SetLoadedShopGetGoldTime (lUser.TimeReserve1);

        // Only as many buy counts are restored as the file holds; with a shorter vector the later
        // indices keep whatever values they had.
        for (int i = 0; i < lUser.NumBuyShopItemLength; i++) {
            BTLocalUser.Instance.SetNumBuyShopItem (i, lUser.GetNumBuyShopItem (i));
        }

        // 마법 세팅
        FB_BT_SAVE.FBMagic lMagic = new FB_BT_SAVE.FBMagic ();
        lSave.GetMagic (lMagic);

        BTLocalUser.Instance.ClearLoadedMagicData();
        for (int i = 0; i < lMagic.MagicListLength; i++) {
            FBMagicInfo info = lMagic.GetMagicList (i);
            // The constructor takes the level before the deck number, while the save wrote the
            // deck number before the level; each named field is read by name, so the values still
            // land in the right slots.
            BTMagicData lLocalInfo = new BTMagicData (info.Index, info.IsOpened, info.Lev, info.DeckNum, info.Time);
            BTLocalUser.Instance.AddLoadedMagicData( lLocalInfo );
        }

        // Restored after the magic list, as a separate scalar of the magic table.
        BTLocalUser.Instance.SetLoadedUnlockMagicIndex (lMagic.UnlockMagicIndex);

        // 튜토리얼 세팅
        for (int i = 0; i < lSave.TutoialLength; i++) {
            // Position i is cast to TUTORIAL_INDEX value i, matching how the save filled the
            // array.
            BTLocalUser.Instance.SetTutorialDone ((TUTORIAL_INDEX)i, lSave.GetTutoial (i));
        }

        // The signature is read into a local only; the result of the method does not depend on it.
        int signature = lSave.Signature;

        // True means every section has been applied to the local user.
        return true;
    }

    /// <summary>
    /// Does the same work as LoadUserData but reads the temporary file written by
    /// OverWriteUserData; the file is left in place after loading.
    /// </summary>
    public static bool LoadTmpUserData() {
        // Temporary Save File Name
        string InfoName = string.Format (FILENAME_FORMAT_SAVE_TMP, 1);

        // 파일 불러오기.
        bool isExistFile = System.IO.File.Exists (Application.persistentDataPath + "/" + InfoName);

        // 파일 존재 여부 체크
        if (isExistFile == false) {
            // A missing temporary file returns false and changes nothing.
            return false;
        }

        byte[] dataBuffer = System.IO.File.ReadAllBytes (Application.persistentDataPath + "/" + InfoName);

        // Save Data Build
        ByteBuffer bb = new ByteBuffer (dataBuffer);
        // Bytes stored through OverWriteUserData are checked for the first time here, so invalid
        // data surfaces as this exception.
        if (!FB_BT_SAVE.Save.SaveBufferHasIdentifier (bb)) {
            throw new System.Exception ("Identifier test failed, you sure the identifier is "
                + "identical to the generated schema's one?");
        }
        // From this point on the loaded state of the main save, if any, is replaced.
        BTLocalUser.Instance.ClearLoadUserInfoLists ();
        FB_BT_SAVE.Save lSave = FB_BT_SAVE.Save.GetRootAsSave (bb);
        FB_BT_SAVE.FBTokens lToken = new FB_BT_SAVE.FBTokens();
        lSave.GetToken(lToken);

        // The token strings are converted the same way as in LoadUserData.
        BTLocalUser.Instance.AssignToken(TOKEN.GOLD, new BTDouble(lToken.Gold), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MEDAL, new BTDouble(lToken.Medal), false);
        BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble(lToken.Dia), false);
        BTLocalUser.Instance.AssignToken(TOKEN.HONOR, new BTDouble(lToken.HighMedal), false);
        BTLocalUser.Instance.AssignToken(TOKEN.TROPHY, new BTDouble(lToken.Trophy), false);

        BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble( lToken.TicketDungeon.Num ), false );
        BTLocalUser.Instance.AssignToken(TOKEN.MINION_TICKET, new BTDouble( lToken.TicketMinion.Num ), false );
        BTLocalUser.Instance.AssignToken(TOKEN.RELIC_TICKET, new BTDouble( lToken.TicketRelic.Num ), false );
        BTLocalUser.Instance.AssignToken(TOKEN.PVP_TICKET, new BTDouble (lToken.TicketPVP.Num), false );

        BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_0, new BTDouble (lToken.Material0), false );
        BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_1, new BTDouble (lToken.Material1), false );
        BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_2, new BTDouble (lToken.Material2), false );
        BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_3, new BTDouble (lToken.Material3), false );
        BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_4, new BTDouble (lToken.Material4), false );

        BTLocalUser.Instance.SetLoadedTicketEndTime (TOKEN.DUNGEON_TICKET, lToken.TicketDungeon.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime (TOKEN.MINION_TICKET, lToken.TicketMinion.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime (TOKEN.RELIC_TICKET, lToken.TicketRelic.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime (TOKEN.PVP_TICKET, lToken.TicketPVP.Time);

        FB_BT_SAVE.FBDungeon lDungeon = new FB_BT_SAVE.FBDungeon( );
        lSave.GetDungeon (lDungeon);

        // The dungeon list is cleared and refilled in file order, as in the main load.
        BTLocalUser.Instance.ClearLoadedDungeonInfo();

        // 기간 던전 처리.
        for (int i = 0; i < lDungeon.DungeonListLength; i++) {
            FB_BT_SAVE.FBDungeonInfo info = lDungeon.GetDungeonList(i);
            BTDungeonInfo lLocalInfo = new BTDungeonInfo (info.IsDoing, info.Time, info.Difficulty, info.Progress);
            BTLocalUser.Instance.AddLoadedDungeonInfo (lLocalInfo);
        }

        FB_BT_SAVE.FBDungeonTimeInfo searchInfo = lDungeon.LastSearch;
        // As in the main load, 0 is passed when no search was running.
        if (searchInfo.IsDoing == true) {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo (searchInfo.Time);
        } else {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo (0);
        }

        FB_BT_SAVE.FBQuest lQuest = new FB_BT_SAVE.FBQuest ();
        lSave.GetQuest (lQuest);

        BTLocalUser.Instance.SetLoadedQuestNextAutoIndex (lQuest.AutoIndex);
        BTLocalUser.Instance.SetLoadedQuestLastTime (lQuest.AutoTime);

        // Quest entries are passed through raw, in file order.
        BTLocalUser.Instance.ClearLoadedQuestInfo();
        for (int i = 0; i < lQuest.QuestListLength; i++) {
            FBQuestInfo info = lQuest.GetQuestList (i);
            BTLocalUser.Instance.AddLoadedQuestInfo (info );
        }

        FB_BT_SAVE.FBMinion lMinion = new FB_BT_SAVE.FBMinion ();
        lSave.GetMinion (lMinion);
        // Minions come back in the reversed order the save's forward loop produced.
        BTLocalUser.Instance.ClearLoadedMinionData();
        for (int i = 0; i < lMinion.MinionListLength; i++) {
            FBMinionInfo info = lMinion.GetMinionList (i);
            BTMinionData lLocalInfo = new BTMinionData (info.Id, info.Index, info.Rank, info.Lev, info.Reinforce, info.IsOnDeck);
            BTLocalUser.Instance.AddLoadedMinionData (lLocalInfo);
        }
        BTLocalUser.Instance.ClearLoadedShopMinionData();
        for (int i = 0; i < lMinion.ShopListLength; i++) {
            FBShopInfo info = lMinion.GetShopList (i);
            BTShopItem lLocalInfo = new BTShopItem (info.Index, (TYPE_SHOP_ITEM)info.Type);
            BTLocalUser.Instance.AddLoadedShopMinionData (lLocalInfo);
        }


        FB_BT_SAVE.FBRelic lRelic = new FB_BT_SAVE.FBRelic ();
        lSave.GetRelic (lRelic);
        // Relic entries are passed through raw, like the quests.
        BTLocalUser.Instance.ClearLoadedRelicData();
        for (int i = 0; i < lRelic.RelicListLength; i++) {
            FBRelicInfo info = lRelic.GetRelicList (i);
            BTLocalUser.Instance.AddLoadedRelicData (info);
        }
        BTLocalUser.Instance.ClearLoadedShopRelicData();
        for (int i = 0; i < lRelic.ShopListLength; i++) {
            FBShopInfo info = lRelic.GetShopList (i);
            BTShopItem lLocalInfo = new BTShopItem (info.Index, (TYPE_SHOP_ITEM)info.Type);
            BTLocalUser.Instance.AddLoadedShopRelicData (lLocalInfo);   
        }
        // Resets all 10 gear slots before applying the saved ones, so slots not in the file stay
        // locked.
        for (int i = 0; i < 10; i++) {
            BTLocalUser.Instance.AssignGearRelic (i, STATUS_GEAR.LOCKED, 0);
        }
        for (int i = 0; i < lRelic.EquipGearLength; i++) {
            FBEquipGearInfo info = lRelic.GetEquipGear (i);
            BTLocalUser.Instance.AssignGearRelic (i, info);
        }

        FB_BT_SAVE.FBUser lUser = new FB_BT_SAVE.FBUser ();
        lSave.GetUser (lUser);
        // The user fields follow the same mapping as in LoadUserData, including the Reserve and
        // TimeReserve1 fields.
        BTLocalUser.Instance.SetUserId (lUser.Id);
        BTLocalUser.Instance.SetName (lUser.Name);
        BTLocalUser.Instance.SetLastCoupon (lUser.LastCoupon);
        BTLocalUser.Instance.SetCurrentFloor (lUser.CurrentFloor);
        BTLocalUser.Instance.SetMaxThisTimeStage (lUser.CurrentMaxFloor);
        BTLocalUser.Instance.AssignSubToken (SUB_TOKEN.DECK_MINION, lUser.LevDeckMinion);
        BTLocalUser.Instance.AssignSubToken (SUB_TOKEN.INVEN_MINION, lUser.LevInvenMinion);
        BTLocalUser.Instance.AssignSubToken (SUB_TOKEN.INVEN_RELIC, lUser.LevInvenRelic);
        BTLocalUser.Instance.SetArchievement_totalMedal (lUser.ArchievementTotalMedal);
        BTLocalUser.Instance.SetArchievement_totalReinforce (lUser.ArchievementTotalReinforce);
        BTLocalUser.Instance.SetArchievement_totalRev (lUser.ArchievementTotalRev);
        BTLocalUser.Instance.SetScore_maxStage (lUser.ScoreMaxStage);
        BTLocalUser.Instance.SetLoadedShopSpeed2Time (lUser.Speed2Time);
        BTLocalUser.Instance.SetLoadedShopPowerup10Time (lUser.Powerup10Time);
        BTLocalUser.Instance.SetLoadedTimeAttendReward (lUser.TimeAttedReward);

        BTLocalUser.Instance.SetArchievement_totalRebirth(lUser.Reserve0);
        BTLocalUser.Instance.SetLastOpenDungeonNum(lUser.Reserve1);
        BTLocalUser.Instance.SetLevel_RebirthStage50(lUser.Reserve2);
        BTLocalUser.Instance.SetLevel_QuestBuff(lUser.Reserve3);
        BTLocalUser.Instance.SetLoadedShopGetGoldTime (lUser.TimeReserve1);

        // Buy counts are restored only for indices present in the file.
        for (int i = 0; i < lUser.NumBuyShopItemLength; i++) {
            BTLocalUser.Instance.SetNumBuyShopItem (i, lUser.GetNumBuyShopItem (i));
        }

        // 마법 세팅
        FB_BT_SAVE.FBMagic lMagic = new FB_BT_SAVE.FBMagic ();
        lSave.GetMagic (lMagic);

        BTLocalUser.Instance.ClearLoadedMagicData();
        // Magic entries use the same constructor argument order as in the main load.
        for (int i = 0; i < lMagic.MagicListLength; i++) {
            FBMagicInfo info = lMagic.GetMagicList (i);
            BTMagicData lLocalInfo = new BTMagicData (info.Index, info.IsOpened, info.Lev, info.DeckNum, info.Time);
            BTLocalUser.Instance.AddLoadedMagicData( lLocalInfo );
        }

        BTLocalUser.Instance.SetLoadedUnlockMagicIndex (lMagic.UnlockMagicIndex);

        // 튜토리얼 세팅
        for (int i = 0; i < lSave.TutoialLength; i++) {
            // The tutorial flags are mapped by position to TUTORIAL_INDEX values.
            BTLocalUser.Instance.SetTutorialDone ((TUTORIAL_INDEX)i, lSave.GetTutoial (i));
        }

        // The signature is read but only stored in a local.
        int signature = lSave.Signature;

        // True once every section from the temporary file has been applied.
        return true;
    }
}
