/*
 * Turns the player's game state into one FlatBuffers Save table, stores it as a Base64 string
 * under a single PlayerPrefs key, and later reads it back into BTLocalUser. SaveUserData gathers
 * live values from the BTGameController sub-controllers and from BTLocalUser, section by section.
 * Each nested vector, string or sub-table is finished before the table that refers to it is
 * started, and the root Save table comes last. LoadUserData checks the buffer identifier, clears
 * BTLocalUser's loaded lists and fills them section by section through its Set, Assign and
 * AddLoaded calls. IsExistFile and OverWriteUserData share that same key, so anything stored by
 * OverWriteUserData is what the next LoadUserData parses.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using System.IO;
using System;
using FlatBuffers;
using FB_BT_SAVE;

/// <summary>
/// for shared pref
/// </summary>
public class SAVELOAD_4
{
    /// <summary>
    /// Written into the Save table's version field on every save.
    /// </summary>
    public const int VERSION_SAVEFILE = 4;

    /// <summary>
    /// Stored in the Save table's signature field on every save.
    /// </summary>
    private const int SIGNATURE = 770414;
    /// <summary>
    /// The PlayerPrefs key holding the Base64 save. IsExistFile, SaveUserData, OverWriteUserData
    /// and LoadUserData all use this one key.
    /// </summary>
    private const string FILENAME_FORMAT_SAVE = "dat4";
    private const string FILENAME_FORMAT_SAVE_TMP = "dat_tmp";

    /// <summary>
    /// Returns true when saving must not go ahead, meaning BTGameController is not yet initialized.
    /// SaveUserData checks this before it touches BTGameController.Instance.
    /// </summary>
    private static bool CheckNullError()
    {
        if ( BTGameController.IsInited() == true )
            return false;

        return true;
    }

    /// <summary>
    /// Only tests whether the key holds non-empty text. It does not check that the text decodes or
    /// carries the right identifier, so it can return true while LoadUserData still throws.
    /// </summary>
    public static bool IsExistFile()
    {
        string savefile = PlayerPrefs.GetString(FILENAME_FORMAT_SAVE, string.Empty);
        if (savefile == string.Empty)
            return false;

        return true;
    }

    /// <summary>
    /// Outcomes: if the controller is not initialized, isSuccess is false and the result is an
    /// empty string. If encoding or PlayerPrefs throws, isSuccess is false and the result is null.
    /// On success, the Base64 string comes back when isReturnString is set, otherwise null. Callers
    /// must therefore test isSuccess rather than the returned value.
    /// </summary>
    public static string SaveUserData( out bool isSuccess, bool isReturnString = false)
    {
        if ( CheckNullError() )
        {
            isSuccess = false;
            return string.Empty;
        }

        // step 1: Create a builder
        var builder = new FlatBufferBuilder(1);

        // step 2.
        List<BTMagicData> listMagic = BTGameController.Instance.m_magicC.GetAllMagicDatas();
        // FlatBuffers writes vectors back to front, so the loop runs from the last index down to 0
        // to keep list order when the vector is read. Nothing else may be created between this
        // start and EndVector.
        FBMagic.StartMagicListVector(builder, listMagic.Count);

        for ( int i = listMagic.Count - 1; i >= 0; --i )
        {
            BTMagicData data = listMagic[i];
            int nextTime = BTGameController.Instance.m_magicC.GetDegreeTime(data._index);
            // A negative remaining time is clamped to zero, for example -5 becomes 0, so the
            // stored time is never negative.
            FBMagicInfo.CreateFBMagicInfo(builder, data._index, data._isOpened, data._deckNum, data._level, Mathf.Max(nextTime, 0));
        }

        var magList = builder.EndVector();

        var unlocakMagicIndex = BTGameController.Instance.m_magicC.GetUnlocakMagicIndex();

        // The table can only start once its vector is ended, because FlatBuffers rejects building
        // a vector while a table is open.
        FBMagic.StartFBMagic(builder);
        FBMagic.AddMagicList(builder, magList);
        FBMagic.AddUnlockMagicIndex(builder, unlocakMagicIndex);
        Offset<FBMagic> offsetMagic = FBMagic.EndFBMagic(builder);

        // step 2.
        List<BTDungeonData> listDungeon = BTGameController.Instance.m_dungeonC.GetDungeonDatas();
        FBMagic.StartMagicListVector(builder, listDungeon.Count);

        for (int i = listDungeon.Count - 1; i >= 0; --i)
        {
            BTDungeonData data = listDungeon[i];
            bool isOpenDungeon = BTGameController.Instance.m_dungeonC.IsOpenDungeon(data._index);
            double dungeonEndTime = BTGameController.Instance.m_dungeonC.GetDungeonEndTime(data._index);

            // Values at or above MAX are stored as the last valid step. For example, a difficulty
            // equal to MAX is saved as STEP_4. Lower values, negatives included, pass through
            // unchanged.
            if ( data._difficulty >= (int)DungeonDifficulty.MAX )
            {
                data._difficulty = (int)DungeonDifficulty.STEP_4;
            }

            if (data._progress >= (int)DungeonProgress.MAX)
            {
                data._progress = (int)DungeonProgress.PROGRESS_9;
            }

            FBDungeonInfo.CreateFBDungeonInfo(builder, isOpenDungeon, dungeonEndTime, data._difficulty, data._progress);
        }

        var dungeonList = builder.EndVector();

        // Search state is read before StartFBDungeon, so no controller work happens while the
        // table is open.
        bool isSearch = BTGameController.Instance.m_dungeonC.GetIsSearchDungeon();
        double searchEndTime = BTGameController.Instance.m_dungeonC.GetSearchEndTime();

        FBDungeon.StartFBDungeon(builder);
        FBDungeon.AddDungeonList(builder, dungeonList);
        // The search info is created inside the open FBDungeon table and added immediately after
        // it. Putting it anywhere else, such as after another Add, would break that pairing.
        Offset<FBDungeonTimeInfo> offsetLastSearch = FBDungeonTimeInfo.CreateFBDungeonTimeInfo(builder, isSearch, searchEndTime);
        FBDungeon.AddLastSearch(builder, offsetLastSearch);
        Offset<FBDungeon> offsetDungeon = FBDungeon.EndFBDungeon(builder);

        // Every token string is created before StartFBTokens, since FlatBuffers strings cannot be
        // built inside an open table. Currency and material amounts are stored as text from
        // GetData.
        StringOffset offsetgold = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetData());
        StringOffset offsetcoin = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MEDAL).GetData());
        StringOffset offsetdia = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetData());
        StringOffset offsetscore = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.HONOR).GetData());
        StringOffset offsetTrophy = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.TROPHY).GetData());
        StringOffset offsetMaterial0 = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_0).GetData());
        StringOffset offsetMaterial1 = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_1).GetData());
        StringOffset offsetMaterial2 = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_2).GetData());
        StringOffset offsetMaterial3 = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_3).GetData());
        StringOffset offsetMaterial4 = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_4).GetData());

        FBTokens.StartFBTokens(builder);
        FBTokens.AddGold(builder, offsetgold);
        FBTokens.AddMedal(builder, offsetcoin);
        FBTokens.AddDia(builder, offsetdia);
        FBTokens.AddHighMedal(builder, offsetscore);
        FBTokens.AddTrophy(builder, offsetTrophy);

        double ticketEnd = BTGameController.Instance.m_dungeonC.GetTicketEndTime();
        // Each ticket pairs its count, from GetInt1000ForSecure, with the shop or dungeon end time
        // taken from the matching controller. It is created and then added straight away inside
        // the open tokens table.
        Offset<FBTicket> offsetTicket = FBTicket.CreateFBTicket(builder, BTLocalUser.Instance.GetToken(TOKEN.DUNGEON_TICKET).GetInt1000ForSecure(), ticketEnd);
        FBTokens.AddTicketDungeon(builder, offsetTicket);

        ticketEnd = BTGameController.Instance.m_myDeckC.GetShopEndTime();
        offsetTicket = FBTicket.CreateFBTicket(builder, BTLocalUser.Instance.GetToken(TOKEN.MINION_TICKET).GetInt1000ForSecure(), ticketEnd);
        FBTokens.AddTicketMinion(builder, offsetTicket);

        ticketEnd = BTGameController.Instance.m_relicC.GetShopEndTime();
        offsetTicket = FBTicket.CreateFBTicket(builder, BTLocalUser.Instance.GetToken(TOKEN.RELIC_TICKET).GetInt1000ForSecure(), ticketEnd);
        FBTokens.AddTicketRelic(builder, offsetTicket);

        offsetTicket = FBTicket.CreateFBTicket(builder, BTLocalUser.Instance.GetToken(TOKEN.PVP_TICKET).GetInt1000ForSecure(), 1234 );
        FBTokens.AddTicketPVP(builder, offsetTicket);

        FBTokens.AddMaterial0(builder, offsetMaterial0);
        FBTokens.AddMaterial1(builder, offsetMaterial1);
        FBTokens.AddMaterial2(builder, offsetMaterial2);
        FBTokens.AddMaterial3(builder, offsetMaterial3);
        FBTokens.AddMaterial4(builder, offsetMaterial4);
        var offsetTokens = FBTokens.EndFBTokens(builder);

        // step 2.
        int questNum = BTGameController.Instance.m_questC.GetQuestNum();
        FBQuest.StartQuestListVector(builder, questNum);

        for (int i = questNum - 1; i >= 0; --i)
        {
            var quest = BTGameController.Instance.m_questC.GetQuestData(i);
            var isOpened = quest._isOpened;
            // The level is captured before the branch, so closed quests keep their real level even
            // though their other fields are zeroed.
            var levelValue = quest._level.GetValue();
            bool isDoingQuest;
            double endTime;
            // Auto and opened quests both take their doing state from GetDoingInfo. Any other
            // quest is saved as closed and idle with an end time of 0, whatever its _isOpened
            // flag holds.
            if (quest._isAuto == true)
            {
                BTGameController.Instance.m_questC.GetDoingInfo(i, out isDoingQuest, out endTime);
            }
            else if (quest._isOpened == true)
            {
                BTGameController.Instance.m_questC.GetDoingInfo(i, out isDoingQuest, out endTime);
            }
            else
            {
                isDoingQuest = false;
                isOpened = false;
                endTime = 0;
            }
            // Because the loop counts down, the vector's index 0 is quest 0, and LoadUserData
            // reads it back in that order.
            FBQuestInfo.CreateFBQuestInfo(builder, isOpened, isDoingQuest, levelValue, endTime);
        }

        var questList = builder.EndVector();

        int autoIndex = BTGameController.Instance.m_questC.GetAutoQuestNextIndex();
        // The save moment itself is stored as the auto-quest time. LoadUserData hands it to
        // SetLoadedQuestLastTime.
        double autoTime = Formula.GetUnixTimeStampUTC();

        FBQuest.StartFBQuest(builder);
        FBQuest.AddQuestList(builder, questList);
        FBQuest.AddAutoIndex(builder, autoIndex);
        FBQuest.AddAutoTime(builder, autoTime);
        var quests = FBQuest.EndFBQuest(builder);

        List<BTItem> listMinion = BTGameController.Instance.m_myDeckC.GetAllItemList();
        FBMinion.StartMinionListVector(builder, listMinion.Count);

        // This loop counts upward while vectors are filled back to front. The stored minion
        // vector, and so the reload order, is therefore the reverse of GetAllItemList. Every item
        // must be a BTMinionData, otherwise data is null and the create call throws.
        for (int i = 0; i < listMinion.Count; ++i)
        {
            BTItem item = listMinion[i];
            BTMinionData data = item as BTMinionData;
            FBMinionInfo.CreateFBMinionInfo(builder, data.GetId(), data._index, data._rank, data._level, data._reinforce.GetValue(), data._isOnDeck);
        }

        var minionList = builder.EndVector();

        List<BTShopItem> listShopMinion = BTGameController.Instance.m_myDeckC.GetShopList();
        FBMinion.StartShopListVector(builder, listShopMinion.Count);

        // Shop entries are written in reverse, so they keep list order when read back by index.
        for (int i = listShopMinion.Count - 1; i >= 0; --i)
        {
            BTShopItem item = listShopMinion[i];
            FBShopInfo.CreateFBShopInfo(builder, item._index, (int)item._type);
        }

        var minionShopList = builder.EndVector();

        FBMinion.StartFBMinion(builder);
        FBMinion.AddMinionList(builder, minionList);
        FBMinion.AddShopList(builder, minionShopList);
        var offsetMinion = FBMinion.EndFBMinion(builder);

        List<BTItem> listRelic = BTGameController.Instance.m_relicC.GetAllItemList();
        FBRelic.StartRelicListVector(builder, listRelic.Count);

        // The relic loop, like the minion loop, counts upward, so relics come back in reverse list
        // order. Every item must be a BTRelicData.
        for (int i = 0; i < listRelic.Count; ++i)
        {
            BTItem item = listRelic[i];
            BTRelicData data = item as BTRelicData;
            FBRelicInfo.CreateFBRelicInfo(builder, data.GetId(), data._index, data._rank, data._reinforce.GetValue(), data._isOnDeck);
        }

        var relicList = builder.EndVector();

        List<BTShopItem> listShopRelic = BTGameController.Instance.m_relicC.GetShopList();
        FBRelic.StartShopListVector(builder, listShopRelic.Count);

        for (int i = listShopRelic.Count - 1; i >= 0; --i)
        {
            BTShopItem item = listShopRelic[i];
            FBShopInfo.CreateFBShopInfo(builder, item._index, (int)item._type);
        }

        var relicShopList = builder.EndVector();

        var gear = BTLocalUser.Instance._gearRelics;


        // One entry is stored per gear slot in _gearRelics. LoadUserData maps entry i back to slot
        // i.
        FBRelic.StartEquipGearVector( builder, gear.Length );
        for ( int i = gear.Length - 1; i >= 0; --i )
        {
            var item = gear[i];
            FBEquipGearInfo.CreateFBEquipGearInfo( builder, (int)item._statusGear, item._idRelic );
        }


        var gears = builder.EndVector();



        FBRelic.StartFBRelic(builder);
        FBRelic.AddRelicList(builder, relicList);
        FBRelic.AddShopList(builder, relicShopList);
        FBRelic.AddEquipGear( builder, gears );

        var offsetRelic = FBRelic.EndFBRelic(builder);

        StringOffset offsetUserid = builder.CreateString(BTLocalUser.Instance.GetUserId());
        StringOffset offsetUserName = builder.CreateString(BTLocalUser.Instance.GetUserName());
        StringOffset offsetLastCoupon = builder.CreateString(BTLocalUser.Instance.GetLastCoupon());
        BTSafeInt[] numBuyShopItems = BTLocalUser.Instance.GetNumBuyShopItems();
        // The array has SHOP_ITEM_INDEX.__SIZE entries, so GetNumBuyShopItems must return at least
        // that many.
        int[] intNumBuyShopItems = new int[SHOP_ITEM_INDEX.__SIZE];
        for (int i = 0; i < SHOP_ITEM_INDEX.__SIZE; ++i)
        {
            intNumBuyShopItems[i] = numBuyShopItems[i].GetValue();
        }
        // CreateNumBuyShopItemVector builds the whole int vector in one call. It has to come
        // before StartFBUser, like the strings above.
        VectorOffset numBuyShopItemsOffset = FBUser.CreateNumBuyShopItemVector(builder, intNumBuyShopItems);


        FBUser.StartFBUser(builder);
        FBUser.AddId(builder, offsetUserid);
        FBUser.AddName(builder, offsetUserName);
        FBUser.AddLastCoupon(builder, offsetLastCoupon);
        FBUser.AddCurrentFloor(builder, BTLocalUser.Instance.GetCurrentFloor());
        FBUser.AddCurrentMaxFloor(builder, BTLocalUser.Instance.GetMaxThisTimeStage());
        FBUser.AddLevDeckMinion(builder, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.DECK_MINION));
        FBUser.AddLevInvenMinion(builder, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_MINION));
        FBUser.AddLevInvenRelic(builder, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_RELIC));
        // The fields written as literal 0 here and below (LevDungeonTicket, GetGoldTime,
        // TimeReserve4 to 10, Reserve6 to 10) are not read by LoadUserData.
        FBUser.AddLevDungeonTicket(builder, 0);
        FBUser.AddArchievementTotalMedal(builder, BTLocalUser.Instance.GetArchievement_totalMedal());
        FBUser.AddArchievementTotalReinforce(builder, BTLocalUser.Instance.GetArchievement_totalReinforce());
        FBUser.AddArchievementTotalRev(builder, BTLocalUser.Instance.GetArchievement_totalRev());
        FBUser.AddScoreMaxStage(builder, BTLocalUser.Instance.GetScore_maxStage());
        // Both end times are cast to int, so any fraction is dropped, for example 12345.9 becomes
        // 12345. The TimeReserve fields below keep the full double.
        FBUser.AddSpeed2Time(builder, (int)BTGameController.Instance.m_shopC.GetUpgradeEndTime(SHOP_ITEM_INDEX.SPEED2));
        FBUser.AddPowerup10Time(builder, (int)BTGameController.Instance.m_shopC.GetUpgradeEndTime(SHOP_ITEM_INDEX.POWERUP));
        FBUser.AddGetGoldTime(builder, 0);
        FBUser.AddNumBuyShopItem(builder, numBuyShopItemsOffset);
        double timeAttendReward = BTGameController.Instance.m_boxC.GetRewardAttendTime();
        FBUser.AddTimeAttedReward(builder, timeAttendReward);
        // LoadUserData reads TimeReserve1 into SetLoadedShopGetGoldTime, TimeReserve2 into
        // SetLoadedShopSpeed5, and TimeReserve3, the save moment, into SetLoadedLastUpdateTime.
        FBUser.AddTimeReserve1(builder, BTGameController.Instance.m_shopC.GetUpgradeEndTime(SHOP_ITEM_INDEX.GET_GOLD));
        FBUser.AddTimeReserve2(builder, BTGameController.Instance.m_shopC.GetUpgradeEndTime((int)TIME_MACHINE.SPEED5));
        FBUser.AddTimeReserve3(builder, Formula.GetUnixTimeStampUTC());
        FBUser.AddTimeReserve4(builder, 0);
        FBUser.AddTimeReserve5(builder, 0);
        FBUser.AddTimeReserve6(builder, 0);
        FBUser.AddTimeReserve7(builder, 0);
        FBUser.AddTimeReserve8(builder, 0);
        FBUser.AddTimeReserve9(builder, 0);
        FBUser.AddTimeReserve10(builder, 0);
        // Reserve0 to Reserve5 carry named user values. LoadUserData restores them through the
        // setters that match these getters, in the same order.
        FBUser.AddReserve0(builder, BTLocalUser.Instance.GetArchievement_totalRebirth());
        FBUser.AddReserve1(builder, BTLocalUser.Instance.GetLastOpenDungeonNum());
        FBUser.AddReserve2(builder, BTLocalUser.Instance.GetLevel_RebirthStage50());
        FBUser.AddReserve3(builder, BTLocalUser.Instance.GetLevel_QuestBuff());
        FBUser.AddReserve4(builder, BTLocalUser.Instance.GetLastMaxStage());
        FBUser.AddReserve5(builder, BTLocalUser.Instance.GetDumDia());
        FBUser.AddReserve6(builder, 0);
        FBUser.AddReserve7(builder, 0);
        FBUser.AddReserve8(builder, 0);
        FBUser.AddReserve9(builder, 0);
        FBUser.AddReserve10(builder, 0);
        Offset<FBUser> offsetUser = FBUser.EndFBUser(builder);

        // tutorial
        bool[] tutorials = new bool[(int)TUTORIAL_INDEX.END];
        // save
        for (TUTORIAL_INDEX i = TUTORIAL_INDEX.FIRST_GAME_START; i < TUTORIAL_INDEX.END; ++i)
        {
            // The loop starts at FIRST_GAME_START, so any array slot below that index stays false.
            tutorials[(int)i] = BTLocalUser.Instance.GetTutorialDone(i);
        }

        VectorOffset offsetTutorial = Save.CreateTutoialVector(builder, tutorials);

        // daily quest
        int numDailyQuest = BTGameController.Instance.m_dailyQuestC.GetNumDailyQuest();
        FBDailyQuest.StartDailyQuestListVector(builder, numDailyQuest);
        // Null quests are skipped, so the stored vector can hold fewer than numDailyQuest entries,
        // and later entries move down. With three quests where index 1 is null, two entries are
        // saved.
        for ( int i = numDailyQuest - 1; i >= 0; --i )
        {
            var quest = BTGameController.Instance.m_dailyQuestC.GetDailyQuest( i );
            if (quest == null)
                continue;

            FBDailyQuestInfo.CreateFBDailyQuestInfo(builder, quest._dqd._mindex0, quest._dqd._mindex1, quest._dqd._mindex2, quest._dqd._mindex3, quest._dqd._num0, quest._dqd._num1, quest._dqd._num2, quest._dqd._num3, quest._dqd._rewardDia, quest._dqd._rewardGold, quest._dqd._rewardHonor, quest._progress0, quest._progress1, quest._progress2, quest._progress3, quest._isDone?1:0);
        }
        var dailyQuests = builder.EndVector();
        // Started only after EndVector, since a vector and a table cannot be open at once.
        FBDailyQuest.StartFBDailyQuest( builder );
        FBDailyQuest.AddDailyQuestList( builder, dailyQuests );

        // 옛날 방식은 과거 데이터를 계산하는 것이었으나, 기획 요청으로 인해 lastUpdateTime이 아닌 remainTime을 고정으로 사용합니다.
        double time = Formula.GetUnixTimeStampUTC() + BTGameController.Instance.m_dailyQuestC.GetRemainTime();

        // The value saved is an absolute expiry. For example, a timestamp of 1000 plus 300
        // remaining stores 1300. LoadUserData passes it to SetLoadedDailyQuestTime.
        FBDailyQuest.AddTime(builder, time);
        
        Offset<FBDailyQuest> offsetDaily = FBDailyQuest.EndFBDailyQuest(builder);



        // Add tokens
        Save.StartSave(builder);
        // Every child offset now exists, so the root table is built last and only refers to
        // finished objects.
        Save.AddVersion(builder, VERSION_SAVEFILE);
        Save.AddToken(builder, offsetTokens);
        Save.AddQuest(builder, quests);
        Save.AddMinion(builder, offsetMinion);
        Save.AddRelic(builder, offsetRelic);
        Save.AddUser(builder, offsetUser);
        Save.AddMagic(builder, offsetMagic);
        Save.AddDungeon(builder, offsetDungeon);
        Save.AddTutoial(builder, offsetTutorial);
        Save.AddSignature(builder, SIGNATURE);
        Save.AddDailyQuest(builder, offsetDaily);

        var offset = Save.EndSave(builder);


        // Finishing writes the root offset and the file identifier that LoadUserData checks with
        // SaveBufferHasIdentifier.
        Save.FinishSaveBuffer(builder, offset);

        // The builder fills its buffer from the end. The finished bytes start at
        // DataBuffer.Position and span builder.Offset bytes, and the stream wraps just that slice.
        MemoryStream stream = new MemoryStream(builder.DataBuffer.Data, builder.DataBuffer.Position, builder.Offset);

        try
        {
            // ToArray copies the slice, and Base64 turns the binary buffer into text that
            // PlayerPrefs can store.
            string returnStr = System.Convert.ToBase64String(stream.ToArray());
            PlayerPrefs.SetString(FILENAME_FORMAT_SAVE, returnStr);

            if ( isReturnString )
            {
                isSuccess = true;
                return returnStr;
            }

        }
        catch ( Exception )
        {
            isSuccess = false;
            return null;
        }
        finally
        {
            // The finally block disposes the stream on every path, including the early returns
            // inside try and catch.
            if ( stream != null )
            {
                stream.Dispose();
            }
        }

        // Reached after a successful write when isReturnString is false, so the caller gets null
        // with isSuccess true.
        isSuccess = true;
        return null;
    }

	/// <summary>
	/// Stores the given string as it is, without decoding or checking it. Text that is not Base64,
	/// or that lacks the Save identifier, only fails later inside LoadUserData.
	/// </summary>
	public static void OverWriteUserData(string base64Dat) 
	{
		PlayerPrefs.SetString (FILENAME_FORMAT_SAVE, base64Dat);
	}

    /// <summary>
    /// Returns false only when the key is missing or empty. Otherwise it returns true or throws:
    /// FromBase64String throws on text that is not Base64, and the identifier test throws on a
    /// foreign buffer.
    /// </summary>
    public static bool LoadUserData()
    {
        string stringInfo = PlayerPrefs.GetString(FILENAME_FORMAT_SAVE, string.Empty);
        if (stringInfo == string.Empty)
            return false;

        byte[] byteArray = System.Convert.FromBase64String(stringInfo);

        ByteBuffer buffer = new ByteBuffer(byteArray);
        // The identifier is tested before ClearLoadUserInfoLists, so a rejected buffer leaves
        // BTLocalUser's loaded lists untouched.
        if ( !Save.SaveBufferHasIdentifier( buffer ) )
            throw new System.Exception( "Identifier test failed, you sure the identifier is identical to the generated schema's one?" );

        BTLocalUser.Instance.ClearLoadUserInfoLists();

        // step 3.
        Save save = Save.GetRootAsSave(buffer);

        FBTokens fbToken = new FBTokens();
        save.GetToken(fbToken);

        // The false argument is passed the same way for every token assignment in this block.
        BTLocalUser.Instance.AssignToken(TOKEN.GOLD, new BTDouble(fbToken.Gold), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MEDAL, new BTDouble(fbToken.Medal), false);
        BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble(fbToken.Dia), false);
        BTLocalUser.Instance.AssignToken(TOKEN.HONOR, new BTDouble(fbToken.HighMedal), false);
        BTLocalUser.Instance.AssignToken(TOKEN.TROPHY, new BTDouble(fbToken.Trophy), false);
        BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble(fbToken.TicketDungeon.Num), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MINION_TICKET, new BTDouble(fbToken.TicketMinion.Num), false);
        BTLocalUser.Instance.AssignToken(TOKEN.RELIC_TICKET, new BTDouble(fbToken.TicketRelic.Num), false);
        BTLocalUser.Instance.AssignToken(TOKEN.PVP_TICKET, new BTDouble(fbToken.TicketPVP.Num), false);

        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_0, new BTDouble(fbToken.Material0), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_1, new BTDouble(fbToken.Material1), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_2, new BTDouble(fbToken.Material2), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_3, new BTDouble(fbToken.Material3), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_4, new BTDouble(fbToken.Material4), false);

        // Ticket end times are restored separately from the counts, one per ticket type, from the
        // Time field stored next to each count.
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.DUNGEON_TICKET, fbToken.TicketDungeon.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.MINION_TICKET, fbToken.TicketMinion.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.RELIC_TICKET, fbToken.TicketRelic.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.PVP_TICKET, fbToken.TicketPVP.Time);

        FBDungeon fbDungeon = new FBDungeon();
        save.GetDungeon(fbDungeon);

        BTLocalUser.Instance.ClearLoadedDungeonInfo();

        int dungeonLength = fbDungeon.DungeonListLength;
        // Dungeons are read in vector order, which matches the original list order because the
        // save loop counted down.
        for ( int i = 0; i < dungeonLength; ++i )
        {
            FBDungeonInfo dungeon = fbDungeon.GetDungeonList(i);

            var dungeonInfo = new BTDungeonInfo( dungeon.IsDoing, dungeon.Time, dungeon.Difficulty, dungeon.Progress );

            BTLocalUser.Instance.AddLoadedDungeonInfo(dungeonInfo);
        }
        // FB_BT_SAVE. dungeon prev
        FBDungeonTimeInfo dungeonSearch = fbDungeon.LastSearch;
        // When no search was running, 0 is passed whatever time was stored.
        if (dungeonSearch.IsDoing)
        {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo(dungeonSearch.Time);
        }
        else
        {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo(0);
        }


        FBQuest quest = new FBQuest();
        save.GetQuest(quest);
        // The next auto index and the save-time timestamp are set before the quest list is cleared
        // and refilled.
        BTLocalUser.Instance.SetLoadedQuestNextAutoIndex(quest.AutoIndex);
        BTLocalUser.Instance.SetLoadedQuestLastTime(quest.AutoTime);

        BTLocalUser.Instance.ClearLoadedQuestInfo();

        var questLength = quest.QuestListLength;
        for (int i = 0; i < questLength; ++i)
        {
            FBQuestInfo sinfo = quest.GetQuestList(i);

            BTLocalUser.Instance.AddLoadedQuestInfo(sinfo);
        }

        FBMinion minion = new FBMinion();
        save.GetMinion(minion);

        BTLocalUser.Instance.ClearLoadedMinionData();

        var miniLen = minion.MinionListLength;
        for ( int i = 0; i < miniLen; ++i )
        {
            FBMinionInfo sinfo = minion.GetMinionList(i);

            // Minions are rebuilt in stored order, which is the reverse of the list they were
            // saved from.
            BTMinionData data = new BTMinionData(sinfo.Id, sinfo.Index, sinfo.Rank, sinfo.Lev, sinfo.Reinforce, sinfo.IsOnDeck);

            BTLocalUser.Instance.AddLoadedMinionData(data);
        }

        BTLocalUser.Instance.ClearLoadedShopMinionData();

        var shopLen = minion.ShopListLength;
        for (int i = 0; i < shopLen; ++i)
        {
            FBShopInfo sinfo = minion.GetShopList(i);

            BTShopItem data = new BTShopItem( sinfo.Index, (TYPE_SHOP_ITEM)sinfo.Type );

            BTLocalUser.Instance.AddLoadedShopMinionData( data );
        }

        FBRelic relic = new FBRelic();
        save.GetRelic(relic);

        BTLocalUser.Instance.ClearLoadedRelicData();

        var relicLen = relic.RelicListLength;
        for (int i = 0; i < relicLen; ++i)
        {
            FBRelicInfo sinfo = relic.GetRelicList(i);

            BTLocalUser.Instance.AddLoadedRelicData(sinfo);
        }

        BTLocalUser.Instance.ClearLoadedShopRelicData();

        var shop2Len = relic.ShopListLength;
        for (int i = 0; i < shop2Len; ++i)
        {
            FBShopInfo sinfo = relic.GetShopList(i);

            BTShopItem data = new BTShopItem(sinfo.Index, (TYPE_SHOP_ITEM)sinfo.Type);

            BTLocalUser.Instance.AddLoadedShopRelicData(data);
        }

        // All ten gear slots are first reset to LOCKED with relic id 0. Any slot past the saved
        // gear count therefore stays locked rather than keeping old state.
        for ( int i = 0; i < 10; ++i )
        {
            BTLocalUser.Instance.AssignGearRelic( i, STATUS_GEAR.LOCKED, 0 );
        }

        int gearNum = relic.EquipGearLength;
        for ( int i = 0; i < gearNum; ++i )
        {
            FBEquipGearInfo sinfo = relic.GetEquipGear( i );

            // Saved gear entry i overwrites slot i, so slot positions come from vector order.
            BTLocalUser.Instance.AssignGearRelic( i, sinfo );
        }

        FBUser user = new FBUser();
        save.GetUser(user);
        BTLocalUser.Instance.SetUserId(user.Id);
        BTLocalUser.Instance.SetName(user.Name);
        BTLocalUser.Instance.SetLastCoupon(user.LastCoupon);
        BTLocalUser.Instance.SetCurrentFloor(user.CurrentFloor);
        BTLocalUser.Instance.SetMaxThisTimeStage(user.CurrentMaxFloor);
        BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.DECK_MINION, user.LevDeckMinion);
        BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_MINION, user.LevInvenMinion);
        BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_RELIC, user.LevInvenRelic);
        BTLocalUser.Instance.SetArchievement_totalMedal(user.ArchievementTotalMedal);
        BTLocalUser.Instance.SetArchievement_totalReinforce(user.ArchievementTotalReinforce);
        BTLocalUser.Instance.SetArchievement_totalRev(user.ArchievementTotalRev);
        BTLocalUser.Instance.SetScore_maxStage(user.ScoreMaxStage);
        BTLocalUser.Instance.SetLoadedShopSpeed2Time(user.Speed2Time);
        BTLocalUser.Instance.SetLoadedShopPowerup10Time(user.Powerup10Time);
        BTLocalUser.Instance.SetLoadedTimeAttendReward(user.TimeAttedReward);
        BTLocalUser.Instance.SetArchievement_totalRebirth(user.Reserve0);
        BTLocalUser.Instance.SetLastOpenDungeonNum(user.Reserve1);
        BTLocalUser.Instance.SetLevel_RebirthStage50(user.Reserve2);
        BTLocalUser.Instance.SetLevel_QuestBuff(user.Reserve3);
        BTLocalUser.Instance.SetLastMaxStage(user.Reserve4);
        BTLocalUser.Instance.SetDumDia(user.Reserve5);
        BTLocalUser.Instance.SetLoadedShopGetGoldTime(user.TimeReserve1);
        BTLocalUser.Instance.SetLoadedShopSpeed5(user.TimeReserve2);
        BTLocalUser.Instance.SetLoadedLastUpdateTime( user.TimeReserve3 );
        // The loop follows the saved vector length. If the save holds fewer entries than the
        // current shop item count, the remaining counts are left as they were.
        for (int i = 0; i < user.NumBuyShopItemLength; ++i)
        {
            BTLocalUser.Instance.SetNumBuyShopItem(i, user.GetNumBuyShopItem(i) );
        }

        FBMagic magic = new FBMagic();
        save.GetMagic( magic );

        BTLocalUser.Instance.ClearLoadedMagicData();
        int magicNum = magic.MagicListLength;
        // The loop always produces Defs.TOTAL_MAGICS entries. Indices missing from the save get a
        // default entry, and saved entries beyond the total are ignored. For example, with 5 saved
        // and a total of 8, indices 5, 6 and 7 get defaults.
        for ( int i = 0; i < Defs.TOTAL_MAGICS; ++i )
        {
            if ( magicNum - 1 < i )
            {
                BTMagicData sMagicInfo = new BTMagicData(i, false, 0, -1, 0);
                BTLocalUser.Instance.AddLoadedMagicData( sMagicInfo );
            }
            else
            {
                FBMagicInfo sMagicInfo = magic.GetMagicList(i);

                // The FBMagicInfo fields are passed in the order Index, IsOpened, Lev, DeckNum,
                // Time.
                BTMagicData sMagicData = new BTMagicData(sMagicInfo.Index, sMagicInfo.IsOpened, sMagicInfo.Lev, sMagicInfo.DeckNum, sMagicInfo.Time);
                BTLocalUser.Instance.AddLoadedMagicData(sMagicData); 
            }
        }
        BTLocalUser.Instance.SetLoadedUnlockMagicIndex(magic.UnlockMagicIndex);

        // tutorial
        int tutoLength = save.TutoialLength;
        // Each stored flag maps back by position to the TUTORIAL_INDEX of the same number,
        // starting from 0.
        for (int i = 0; i < tutoLength; ++i)
        {
            BTLocalUser.Instance.SetTutorialDone( (TUTORIAL_INDEX)(i), save.GetTutoial(i) );
        }

        int signature = save.Signature;

        // daily quest
        FBDailyQuest dailyQuest = new FBDailyQuest();
        save.GetDailyQuest( dailyQuest );

        // The saved time is the absolute expiry worked out when saving, and it is restored before
        // the quest list is cleared and refilled.
        BTLocalUser.Instance.SetLoadedDailyQuestTime(dailyQuest.Time);
        BTLocalUser.Instance.ClearLoadedDailyQuestInfo();

        int numDailyQuest = dailyQuest.DailyQuestListLength;
        for ( int i = 0; i < numDailyQuest; ++i )
        {
            FBDailyQuestInfo questinfo = dailyQuest.GetDailyQuestList(i);
            // Only quests that were non-null at save time appear here, in their original relative
            // order.
            BTLocalUser.Instance.AddLoadedDailyQuestInfo( questinfo );
        }

        // Reaching this line means every section was applied. Errors earlier surface as
        // exceptions, not as false.
        return true;
    }
}
