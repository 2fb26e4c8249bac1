/*
 * Serializes the game's live state into one FlatBuffers Save buffer and reads it back.
 * SaveUserData collects data from BTGameController's sub-controllers and BTLocalUser and builds
 * each section (magic, dungeon, tokens, quest, minion, relic, user, tutorial) as a nested table.
 * It then finishes the buffer and stores it Base64-encoded in PlayerPrefs under "dat".
 * LoadUserData decodes that string, checks the file identifier, clears BTLocalUser's load lists
 * and hands each section back through BTLocalUser setters. LoadTmpUserData does the same from a
 * raw file that OverWriteUserData writes under persistentDataPath. Saving needs an initialized
 * BTGameController, while loading only writes into BTLocalUser, so the two paths must agree field
 * for field.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using FlatBuffers;
using FB_BT_SAVE;

public class SAVELOAD_2
{
    /// <summary>
    /// Written into the Save.Version field and also used to build the temp file name, so changing
    /// it renames the file that OverWriteUserData writes and LoadTmpUserData reads.
    /// </summary>
    public const int VERSION_SAVEFILE = 2;
    /// <summary>
    /// Stored in the Signature field of every buffer SaveUserData produces; both loaders read that
    /// field back.
    /// </summary>
    const int SIGNATURE = 770414;
    
    /// <summary>
    /// Filled with VERSION_SAVEFILE by string.Format, so with version 2 the file name is
    /// "imtmp_2.dat", placed directly under Application.persistentDataPath.
    /// </summary>
    const string FILENAME_FORMAT_SAVE_TMP = "imtmp_{0}.dat";

    /// <summary>
    /// Returns true to mean "cannot save": SaveUserData reads every section from
    /// BTGameController.Instance, so it stops early whenever the controller reports it is not
    /// inited.
    /// </summary>
    static bool CheckNullError()
    {
        if (BTGameController.IsInited() == true)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Only checks that the PlayerPrefs key "dat" holds a non-empty string; it does not decode or
    /// validate the buffer and ignores the temp file used by LoadTmpUserData.
    /// </summary>
    public static bool IsExistFile()
    {
        string dat = PlayerPrefs.GetString("dat", string.Empty);
        if (dat == string.Empty)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the Base64 text only when isReturnString is true; otherwise it returns null after
    /// storing. isSuccess is false with an empty string when the controller is not inited, false
    /// with null when the encode/store step throws, and true in the other cases. Every run
    /// overwrites PlayerPrefs "dat".
    /// </summary>
    public static string SaveUserData(out bool isSuccess, bool isReturnString = false)
    {
        if(CheckNullError() == true)
        {
            isSuccess = false;
            return string.Empty;
        }

        // The builder starts with a one-byte buffer and grows as needed. FlatBuffers writes back
        // to front, so every vector, string and child table must be completed before the parent
        // table's Start call, which is why each section below ends before the next begins.
        var builder = new FlatBufferBuilder(1);

        //////////////////////////////////////////////////////////////////////
        ////////////////////////////BT MAGIC//////////////////////////////////
        //////////////////////////////////////////////////////////////////////

        List<BTMagicData> magicInfoList = BTGameController.Instance.m_magicC.GetAllMagicDatas();

        // Vector elements are prepended, so looping from the last index down to 0 leaves the
        // stored vector in the same order as magicInfoList; index 0 in the list is index 0 when
        // LoadUserData reads GetMagicList.
        FBMagic.StartMagicListVector(builder, magicInfoList.Count);
        for (int i = magicInfoList.Count - 1; i >= 0; --i)
        {
            BTMagicData data = magicInfoList[i];

            // Looked up per magic index from the controller rather than from BTMagicData.
            int degreeTime = BTGameController.Instance.m_magicC.GetDegreeTime(data._index);

            // The time is clamped to zero or more before writing, so a degree time of -5 is stored
            // as 0 while 30 stays 30.
            FBMagicInfo.CreateFBMagicInfo(builder, data._index, data._isOpened, data._deckNum, data._level, Mathf.Max(degreeTime, 0));
        }

        // EndVector closes the vector opened above and returns its offset, which can only be
        // attached to a table started after this point.
        var list_vector = builder.EndVector();

        // Read before StartFBMagic so no other object is created while the FBMagic table is open.
        int unlockMagicNum = BTGameController.Instance.m_magicC.GetUnlocakMagicIndex();
        
        FBMagic.StartFBMagic(builder);
        FBMagic.AddMagicList(builder, list_vector);
        FBMagic.AddUnlockMagicIndex(builder, unlockMagicNum);

        var magic = FBMagic.EndFBMagic(builder);

        //////////////////////////////////////////////////////////////////////
        ////////////////////////////BT DUNGEON////////////////////////////////
        //////////////////////////////////////////////////////////////////////

        List<BTDungeonData> dungeonInfoList = BTGameController.Instance.m_dungeonC.GetDungeonDatas();
        
        // Filled in reverse, like the magic list, so the stored order matches dungeonInfoList and
        // LoadUserData rebuilds the dungeons in the same index order.
        FBMagic.StartMagicListVector(builder, dungeonInfoList.Count);
        for (int i = dungeonInfoList.Count - 1; i >= 0; --i)
        {
            BTDungeonData data = dungeonInfoList[i];

            // Open state and end time come from the dungeon controller by index, not from the
            // BTDungeonData entry itself.
            bool    isOpen = BTGameController.Instance.m_dungeonC.IsOpenDungeon(data._index);
            double  time = BTGameController.Instance.m_dungeonC.GetDungeonEndTime(data._index);

            // Difficulty is capped at 5 and progress at 9 before writing; for example difficulty 7
            // is stored as 5, progress 12 as 9, and difficulty 3 with progress 4 pass through
            // unchanged. The assignments go into the data object taken from the list.
            if (data._difficulty >= 6)
            {
                data._difficulty = 5;
            }

            if (data._progress >= 10) 
            {
                data._progress = 9;
            }

            // Each entry is created inside the open vector, so entries are written inline in the
            // vector.
            FBDungeonInfo.CreateFBDungeonInfo(builder, isOpen, time, data._difficulty, data._progress);
        }
        
        var dungeons_list_vector = builder.EndVector();

        /////////////////////// Search Dungeon Info ///////////////////////
        bool    searchDungeonIsDoing    = BTGameController.Instance.m_dungeonC.GetIsSearchDungeon();
        // Search state is kept apart from the per-dungeon list; on load the time is used only when
        // the in-progress flag is true.
        double  searchDungeonTime       = BTGameController.Instance.m_dungeonC.GetSearchEndTime();

        FBDungeon.StartFBDungeon(builder);
        FBDungeon.AddDungeonList(builder, dungeons_list_vector);
        // Built between StartFBDungeon and EndFBDungeon and added right away, because a struct is
        // written inline into the open table rather than referenced by offset.
        var searchInfo = FBDungeonTimeInfo.CreateFBDungeonTimeInfo(builder, searchDungeonIsDoing, searchDungeonTime);
        FBDungeon.AddLastSearch(builder, searchInfo);

        var dungeon = FBDungeon.EndFBDungeon(builder);

        //////////////////////////////////////////////////////////////////////
        ////////////////////////////BT TOKENS/////////////////////////////////
        //////////////////////////////////////////////////////////////////////
        
        var str_gold = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetData());
        // All token strings are created before StartFBTokens because FlatBuffers cannot create a
        // string while a table is open; the table then only stores their offsets.
        var str_medal = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MEDAL).GetData());
        var str_dia = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetData());
        var str_high_medal = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.HONOR).GetData());
        var str_trophy = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.TROPHY).GetData());
        
        var str_num_material_0  = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_0).GetData());
        var str_num_material_1  = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_1).GetData());
        var str_num_material_2  = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_2).GetData());
        var str_num_material_3  = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_3).GetData());
        var str_num_material_4  = builder.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_4).GetData());
        
        // Between here and EndFBTokens only Add calls and inline struct creation happen; any new
        // string or table here would break the open-table rule.
        FBTokens.StartFBTokens(builder);
        FBTokens.AddGold(builder, str_gold);
        FBTokens.AddMedal(builder, str_medal);
        FBTokens.AddDia(builder, str_dia);
        FBTokens.AddHighMedal(builder, str_high_medal);
        FBTokens.AddTrophy(builder, str_trophy);
        
        // Each ticket pairs a count with an end time. The count comes from GetInt1000ForSecure on
        // the token, and each time comes from the controller that owns that ticket: dungeon,
        // minion shop or relic shop.
        var ticket_time = BTGameController.Instance.m_dungeonC.GetTicketEndTime();
        int ticket_val = BTLocalUser.Instance.GetToken(TOKEN.DUNGEON_TICKET).GetInt1000ForSecure();
        // Created right before its Add call so the inline struct lands in the FBTokens table being
        // built; the same pattern repeats for the other three tickets.
        var fb_ticket_dungeon = FBTicket.CreateFBTicket(builder, ticket_val, ticket_time);
        FBTokens.AddTicketDungeon(builder, fb_ticket_dungeon);

        ticket_time = BTGameController.Instance.m_myDeckC.GetShopEndTime();
        ticket_val = BTLocalUser.Instance.GetToken(TOKEN.MINION_TICKET).GetInt1000ForSecure();
        var fb_ticket_minion = FBTicket.CreateFBTicket(builder, ticket_val, ticket_time);
        FBTokens.AddTicketMinion(builder, fb_ticket_minion);

        ticket_time = BTGameController.Instance.m_relicC.GetShopEndTime();
        ticket_val = BTLocalUser.Instance.GetToken(TOKEN.RELIC_TICKET).GetInt1000ForSecure();
        var fb_ticket_relic = FBTicket.CreateFBTicket(builder, ticket_val, ticket_time);
        FBTokens.AddTicketRelic(builder, fb_ticket_relic);

        ticket_time = 1234;
        // The PVP ticket count comes from its token as for the others, while its time is the fixed
        // value set just above.
        ticket_val = BTLocalUser.Instance.GetToken(TOKEN.PVP_TICKET).GetInt1000ForSecure();
        var fb_ticket_pvp = FBTicket.CreateFBTicket(builder, ticket_val, ticket_time);
        FBTokens.AddTicketPVP(builder, fb_ticket_pvp);

        // The material string offsets created before StartFBTokens are attached last; Add order
        // within a table does not have to follow schema order.
        FBTokens.AddMaterial0(builder, str_num_material_0);
        FBTokens.AddMaterial1(builder, str_num_material_1);
        FBTokens.AddMaterial2(builder, str_num_material_2);
        FBTokens.AddMaterial3(builder, str_num_material_3);
        FBTokens.AddMaterial4(builder, str_num_material_4);

        var token = FBTokens.EndFBTokens(builder);
        
        //////////////////////////////////////////////////////////////////////
        ////////////////////////////BT QUEST//////////////////////////////////
        //////////////////////////////////////////////////////////////////////

        int quest_num = BTGameController.Instance.m_questC.GetQuestNum();
        // The vector length comes from GetQuestNum, and GetQuestData is called for every index
        // from quest_num-1 down to 0, so the list is stored in quest index order.
        FBQuest.StartQuestListVector(builder, quest_num);

        for (int i = quest_num - 1; i >= 0; --i)
        {
            QuestData info = BTGameController.Instance.m_questC.GetQuestData(i);

            bool opened = info._isOpened;
            // Defaults used when the quest is neither auto nor opened; level is read from info in
            // every case.
            bool isDoing = false;
            double val = 0;
            int level = info._level.GetValue();

            // Auto quests always query their running state. Non-auto quests query it only when
            // opened; otherwise they are written as closed, not running and with value 0, whatever
            // the controller holds.
            if( info._isAuto )
            {
                BTGameController.Instance.m_questC.GetDoingInfo(i, out isDoing, out val);
            }
            else
            {
                if (info._isOpened)
                {
                    BTGameController.Instance.m_questC.GetDoingInfo(i, out isDoing, out val);
                }
                else
                {
                    isDoing = false;
                    opened = false;
                    val = 0.0;
                }
            }

            // Level is written for every quest, including closed ones, so it survives a reload
            // even when the rest of the entry is reset.
            FBQuestInfo.CreateFBQuestInfo(builder, opened, isDoing, level, val);
        }
        
        var quest_list_vector = builder.EndVector();

        FBQuest.StartFBQuest(builder);
        FBQuest.AddQuestList(builder, quest_list_vector);
        // AutoIndex is the controller's next auto quest index. AutoTime is the current UTC Unix
        // timestamp at save time, which LoadUserData passes to SetLoadedQuestLastTime.
        FBQuest.AddAutoIndex(builder, BTGameController.Instance.m_questC.GetAutoQuestNextIndex() );
        FBQuest.AddAutoTime(builder, Formula.GetUnixTimeStampUTC() );
        var quest = FBQuest.EndFBQuest(builder);
        
        //////////////////////////////////////////////////////////////////////
        ////////////////////////////BT MINION/////////////////////////////////
        //////////////////////////////////////////////////////////////////////
        
        List<BTItem>     deckMinionList = BTGameController.Instance.m_myDeckC.GetAllItemList();

        // This loop runs forward, and because the builder prepends elements, the stored minion
        // vector holds deckMinionList in reverse order: with items A, B, C the file reads C, B, A.
        FBMinion.StartMinionListVector(builder, deckMinionList.Count);
        
        for (int i = 0; i < deckMinionList.Count; ++i)
        {
            BTItem ele          = deckMinionList[i];
            // Each item in the deck list is expected to be a BTMinionData; the as cast yields null
            // for any other BTItem type.
            BTMinionData info   = ele as BTMinionData;

            // Reinforce is read through GetValue, so the plain int is stored and LoadUserData
            // passes it straight into the BTMinionData constructor.
            FBMinionInfo.CreateFBMinionInfo(builder, info.GetId(), info._index, info._rank, info._level, info._reinforce.GetValue(), info._isOnDeck);
        }
        
        var minion_list_vector = builder.EndVector();

        //////////////////////////////////////////////////////////////////////
        ////////////////////////////BT MINION SHOP////////////////////////////
        //////////////////////////////////////////////////////////////////////
        
        List<BTShopItem>	orderShopMinionList = BTGameController.Instance.m_myDeckC.GetShopList();

        // Shop entries are written in reverse, so the stored shop list keeps orderShopMinionList's
        // order.
        FBMinion.StartShopListVector(builder, orderShopMinionList.Count);

        for (int i = orderShopMinionList.Count - 1; i >= 0; --i)
        {
            BTShopItem ele = orderShopMinionList[i];
            
            // The shop item type enum is stored as an int; both loaders cast it back to
            // TYPE_SHOP_ITEM.
            FBShopInfo.CreateFBShopInfo(builder, ele._index, (int)ele._type);
        }

        var shop_minion_list_vector = builder.EndVector();

        // Both minion vectors are finished before this table starts, as the open-table rule
        // requires.
        FBMinion.StartFBMinion(builder);
        FBMinion.AddMinionList(builder, minion_list_vector);
        FBMinion.AddShopList(builder, shop_minion_list_vector);

        var minion = FBMinion.EndFBMinion(builder);        

        //////////////////////////////////////////////////////////////////////
        ////////////////////////////BT RELIC//////////////////////////////////
        //////////////////////////////////////////////////////////////////////

        List<BTItem>     relicList = BTGameController.Instance.m_relicC.GetAllItemList();

        // Forward loop like the minion list, so the stored relic vector is in reverse list order.
        FBRelic.StartRelicListVector(builder, relicList.Count);
        
        for (int i = 0; i < relicList.Count; ++i)
        {
            BTItem ele          = relicList[i];
            // Each relic item is expected to be a BTRelicData; the as cast yields null for any
            // other BTItem type.
            BTRelicData info    = ele as BTRelicData;

            FBRelicInfo.CreateFBRelicInfo(builder, info.GetId(), info._index, info._rank, info._reinforce.GetValue(), info._isOnDeck);
        }

        var relic_list_vector = builder.EndVector();

        //////////////////////////////////////////////////////////////////////
        ////////////////////////////BT RELIC SHOP/////////////////////////////
        //////////////////////////////////////////////////////////////////////
        
        List<BTShopItem>	orderShopRelicList = BTGameController.Instance.m_relicC.GetShopList();
        
        // Reverse loop keeps the relic shop list in its original order.
        FBRelic.StartShopListVector(builder, orderShopRelicList.Count);
        
        for (int i = orderShopRelicList.Count - 1; i >= 0; --i)
        {
            BTShopItem ele = orderShopRelicList[i];
            
            FBShopInfo.CreateFBShopInfo(builder, ele._index, (int)ele._type);
        }
        
        var shop_relic_list_vector = builder.EndVector();
        
        //////////////////////////////////////////////////////////////////////
        ////////////////////////////BT RELIC GEAR/////////////////////////////
        //////////////////////////////////////////////////////////////////////

        BTGearRelic[] gearList = BTLocalUser.Instance._gearRelics;
        
        
        // One entry is written per slot in BTLocalUser's _gearRelics array, and the reverse loop
        // keeps slot order. On load, saved slot i is assigned back to gear slot i.
        FBRelic.StartEquipGearVector(builder, gearList.Length);
        
        for (int i = gearList.Length - 1; i >= 0; --i)
        {
            BTGearRelic gearInfo = gearList[i];

            // Only the gear status (as an int) and the equipped relic id are stored per slot.
            FBEquipGearInfo.CreateFBEquipGearInfo(builder, (int)gearInfo._statusGear, gearInfo._idRelic);
        }

        var equip_gear_list_vector = builder.EndVector();

        // The relic table gathers three vectors (items, shop and equipped gear), all closed before
        // this Start call.
        FBRelic.StartFBRelic(builder);
        FBRelic.AddRelicList(builder, relic_list_vector);
        FBRelic.AddShopList(builder, shop_relic_list_vector);
        FBRelic.AddEquipGear(builder, equip_gear_list_vector);
        
        var relic = FBRelic.EndFBRelic(builder);

        //////////////////////////////////////////////////////////////////////
        ////////////////////////////BT USER///////////////////////////////////
        //////////////////////////////////////////////////////////////////////
        var fb_id = builder.CreateString(BTLocalUser.Instance.GetUserId());
        // The three user strings are created before StartFBUser for the same open-table reason as
        // the token strings.
        var fb_name = builder.CreateString(BTLocalUser.Instance.GetUserName());
        var fb_coupon = builder.CreateString(BTLocalUser.Instance.GetLastCoupon());

        // Copies each BTSafeInt counter into a plain int array of size SHOP_ITEMS.MAX.
        // GetNumBuyShopItems must return at least that many entries.
        BTSafeInt[] userNumBuyElements = BTLocalUser.Instance.GetNumBuyShopItems();
        int[] fbNumShopItems = new int[(int)Constant.SHOP_ITEMS.MAX];
        for (int i = 0; i < (int)Constant.SHOP_ITEMS.MAX; ++i)
        {
            fbNumShopItems[i] = userNumBuyElements[i].GetValue();
        }

        // The helper builds the whole int vector in one call, so it needs no manual reverse loop.
        var numBuyShopItems_Vector = FBUser.CreateNumBuyShopItemVector(builder, fbNumShopItems);

        // Each Add below writes one scalar or offset. The matching load setters in LoadUserData
        // must read the same fields, so a field added here needs a matching line in both loaders.
        FBUser.StartFBUser(builder);
        FBUser.AddId(builder, fb_id);
        FBUser.AddName(builder, fb_name);
        FBUser.AddLastCoupon(builder, fb_coupon);
        FBUser.AddCurrentFloor(builder, BTLocalUser.Instance.GetCurrentFloor());
        FBUser.AddCurrentMaxFloor(builder, BTLocalUser.Instance.GetMaxThisTimeStage());
        FBUser.AddLevDeckMinion(builder, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.DECK_MINION));
        FBUser.AddLevInvenMinion(builder, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_MINION));
        FBUser.AddLevInvenRelic(builder, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_RELIC));
        FBUser.AddLevDungeonTicket(builder, 0);
        FBUser.AddArchievementTotalMedal(builder, BTLocalUser.Instance.GetArchievement_totalMedal());
        FBUser.AddArchievementTotalReinforce(builder, BTLocalUser.Instance.GetArchievement_totalReinforce());
        FBUser.AddArchievementTotalRev(builder, BTLocalUser.Instance.GetArchievement_totalRev());
        FBUser.AddScoreMaxStage(builder, BTLocalUser.Instance.GetScore_maxStage());
        // Upgrade end times are cast to int for these two fields, dropping the fraction, so 12.9
        // is stored as 12. The TimeReserve fields below keep the full double.
        FBUser.AddSpeed2Time(builder, (int)BTGameController.Instance.m_shopC.GetUpgradeEndTime((int)TIME_MACHINE.SPEED));
        FBUser.AddPowerup10Time(builder, (int)BTGameController.Instance.m_shopC.GetUpgradeEndTime((int)TIME_MACHINE.POWERUP10));
        FBUser.AddGetGoldTime(builder, 0);
        FBUser.AddNumBuyShopItem(builder, numBuyShopItems_Vector);
        
        // Stored as a double in TimeAttedReward and restored with SetLoadedTimeAttendReward.
        double timeAttended = BTGameController.Instance.m_boxC.GetRewardAttendTime();
        FBUser.AddTimeAttedReward(builder, timeAttended);
        // TimeReserve1 carries the ERIC upgrade end time, TimeReserve2 the SPEED5 end time, and
        // TimeReserve3 the current UTC timestamp. The loaders read these three slots into
        // SetLoadedShopGetGoldTime, SetLoadedShopSpeed5 and SetLoadedLastUpdateTime.
        FBUser.AddTimeReserve1(builder, BTGameController.Instance.m_shopC.GetUpgradeEndTime((int)TIME_MACHINE.ERIC));
        FBUser.AddTimeReserve2(builder, BTGameController.Instance.m_shopC.GetUpgradeEndTime((int)TIME_MACHINE.SPEED5));
        FBUser.AddTimeReserve3(builder, Formula.GetUnixTimeStampUTC() );
        FBUser.AddTimeReserve4(builder, 0 );
        FBUser.AddTimeReserve5(builder, 0 );
        FBUser.AddTimeReserve6(builder, 0 );
        FBUser.AddTimeReserve7(builder, 0 );
        FBUser.AddTimeReserve8(builder, 0 );
        FBUser.AddTimeReserve9(builder, 0 );
        FBUser.AddTimeReserve10(builder, 0 );

        // Generic Reserve slots hold named values, and the pairing is set only by position:
        // Reserve0 total rebirths, Reserve1 last open dungeon, Reserve2 rebirth stage level,
        // Reserve3 quest buff level, Reserve4 last max stage, Reserve5 dum dia. Both loaders rely
        // on the same mapping.
        FBUser.AddReserve0(builder, BTLocalUser.Instance.GetArchievement_totalRebirth());
        FBUser.AddReserve1(builder, BTLocalUser.Instance.GetLastOpenDungeonNum());
        FBUser.AddReserve2(builder, BTLocalUser.Instance.GetLevel_RebirthStage50());
        FBUser.AddReserve3(builder, BTLocalUser.Instance.GetLevel_QuestBuff());
        FBUser.AddReserve4(builder, BTLocalUser.Instance.GetLastMaxStage());
        FBUser.AddReserve5(builder, BTLocalUser.Instance.GetDumDia());
        FBUser.AddReserve6(builder, 0 );
        FBUser.AddReserve7(builder, 0 );
        FBUser.AddReserve8(builder, 0 );
        FBUser.AddReserve9(builder, 0 );
        FBUser.AddReserve10(builder, 0 );

        var user = FBUser.EndFBUser(builder);
        
        //////////////////////////////////////////////////////////////////////
        ////////////////////////////BT MAIN///////////////////////////////////
        //////////////////////////////////////////////////////////////////////
        
        bool[] isTutorialDone = new bool[(int)TUTORIAL_INDEX.MAX];
        // Fills one flag per tutorial index from FIRST_GAME_START up to MAX. Any slot below
        // FIRST_GAME_START keeps the default false.
        for (TUTORIAL_INDEX tutorial_index = TUTORIAL_INDEX.FIRST_GAME_START; tutorial_index < TUTORIAL_INDEX.MAX; tutorial_index++)
        {
            isTutorialDone[(int)tutorial_index] = BTLocalUser.Instance.GetTutorialDone(tutorial_index);
        }

        // The flags go into a bool vector, and on load index i maps back to (TUTORIAL_INDEX)i.
        var fb_tutoials = Save.CreateTutoialVector(builder, isTutorialDone);

        // The root table only references the section offsets built above, plus the version and
        // signature scalars.
        Save.StartSave(builder);
        Save.AddVersion(builder, SAVELOAD_2.VERSION_SAVEFILE);    // save version
        Save.AddToken(builder, token);
        Save.AddQuest(builder, quest);
        Save.AddMinion(builder, minion);
        Save.AddRelic(builder, relic);
        Save.AddUser(builder, user);
        Save.AddMagic(builder, magic);
        Save.AddDungeon(builder, dungeon);
        Save.AddDungeon(builder, dungeon);
        Save.AddTutoial(builder, fb_tutoials);
        // The signature is the last field added before the root table closes.
        Save.AddSignature(builder, SIGNATURE);

        var save = Save.EndSave(builder);

        // Finishing writes the root offset and the file identifier that SaveBufferHasIdentifier
        // checks when loading.
        Save.FinishSaveBuffer(builder, save);

        // The finished bytes sit at the tail of the builder's backing array, starting at
        // DataBuffer.Position with length builder.Offset. The stream is opened over just that
        // window, so ToArray copies only the serialized buffer.
        using (MemoryStream ms = new MemoryStream(builder.DataBuffer.Data, builder.DataBuffer.Position, builder.Offset))
        {
            try
            {
                // Base64 lets the binary buffer be stored as a PlayerPrefs string. This key is the
                // one IsExistFile and LoadUserData read.
                string base64 = Convert.ToBase64String(ms.ToArray());
                PlayerPrefs.SetString("dat", base64);

                // The string is returned only on request. Either way the data has already been
                // written to PlayerPrefs at this point.
                if (isReturnString == true)
                {
                    isSuccess = true;

                    return base64;
                }
            }
            catch
            {
                // Any exception from encoding or storing ends the save with isSuccess false and a
                // null result.
                isSuccess = false;

                return null;
            }
        }

        // Reached when storing succeeded without a return-string request, so the method reports
        // success while returning null.
        isSuccess = true;

        return null;
    }

    /// <summary>
    /// Writes a Base64 save string to the temp file only; it does not touch PlayerPrefs.
    /// LoadTmpUserData must be called to apply it.
    /// </summary>
    public static void OverWriteUserData( string base64Dat )
    {
        // Convert.FromBase64String throws on null or malformed text, so a bad string stops the
        // method before any file is written.
        byte[] bufForLoad = Convert.FromBase64String(base64Dat);
        
        string fileName = string.Format(FILENAME_FORMAT_SAVE_TMP, VERSION_SAVEFILE);
        // File.WriteAllBytes creates or replaces the file, so each call fully overwrites the
        // previous temp save.
        File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, bufForLoad);
    }

    /// <summary>
    /// Returns false when PlayerPrefs "dat" is empty and throws when the decoded bytes lack the
    /// expected identifier; otherwise it replaces BTLocalUser's loaded state section by section and
    /// returns true.
    /// </summary>
    public static bool LoadUserData()
    {
        string dat = PlayerPrefs.GetString("dat", string.Empty);

        if (dat == string.Empty)
        {
            return false;
        }

        // Reverses the Base64 step of SaveUserData; malformed text makes Convert.FromBase64String
        // throw.
        byte[] bufForLoad = Convert.FromBase64String(dat);

        ByteBuffer buffer = new ByteBuffer(bufForLoad);
        // A missing or different file identifier stops the load before any BTLocalUser state is
        // cleared, so a bad buffer leaves the current state untouched.
        if (!Save.SaveBufferHasIdentifier(buffer))
            throw new Exception("Identifier test failed, you sure the identifier is identical to the generated schema's one?");

        // Load lists are cleared only after the identifier check passes; from here on the state is
        // rebuilt from the buffer.
        BTLocalUser.Instance.ClearLoadUserInfoLists();

        // Reading is zero-copy: the accessor objects below read fields straight from bufForLoad
        // through the ByteBuffer.
        Save save = Save.GetRootAsSave(buffer);                 // save file
        
        //  Token
        ///////////////////////////////////////////////////////////////
        FBTokens tokens = new FBTokens();
        // GetToken fills the FBTokens accessor that was passed in rather than returning a new one;
        // each section below uses this pattern.
        save.GetToken(tokens);
        
        // Token strings are wrapped in BTDouble, the form the GetData strings were saved from, and
        // assigned with the last argument false.
        BTLocalUser.Instance.AssignToken(TOKEN.GOLD, new BTDouble(tokens.Gold), false);                         // GOLD
        BTLocalUser.Instance.AssignToken(TOKEN.MEDAL, new BTDouble(tokens.Medal), false);                       // MEDAL
        BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble(tokens.Dia), false);                       // Cash
        BTLocalUser.Instance.AssignToken(TOKEN.HONOR, new BTDouble(tokens.HighMedal), false);                   // HonorPoint(ranking score)
        BTLocalUser.Instance.AssignToken(TOKEN.TROPHY, new BTDouble(tokens.Trophy), false);                     // trophy

        // Ticket counts come from the ticket structs' Num fields, which SaveUserData filled from
        // GetInt1000ForSecure.
        BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble(tokens.TicketDungeon.Num), false);    // Dungeon Ticket
        BTLocalUser.Instance.AssignToken(TOKEN.MINION_TICKET, new BTDouble(tokens.TicketMinion.Num), false);      // Minion Shop Refresh Ticket
        BTLocalUser.Instance.AssignToken(TOKEN.RELIC_TICKET, new BTDouble(tokens.TicketRelic.Num), false);      // Relic Shop Refresh Ticket
        BTLocalUser.Instance.AssignToken(TOKEN.PVP_TICKET, new BTDouble(tokens.TicketPVP.Num), false);      // PVP Ticket
        
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_0, new BTDouble(tokens.Material0), false);               // Materials
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_1, new BTDouble(tokens.Material1), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_2, new BTDouble(tokens.Material2), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_3, new BTDouble(tokens.Material3), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_4, new BTDouble(tokens.Material4), false);
        
        // The ticket end times are handed over separately from the counts through
        // SetLoadedTicketEndTime.
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.DUNGEON_TICKET, tokens.TicketDungeon.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.MINION_TICKET, tokens.TicketMinion.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.RELIC_TICKET, tokens.TicketRelic.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.PVP_TICKET, tokens.TicketPVP.Time);

        //  Dungeon
        ///////////////////////////////////////////////////////////////
        FBDungeon dungeons = new FBDungeon();
        save.GetDungeon(dungeons);

        // The loaded dungeon list is cleared before appending, so entries appear in stored index
        // order.
        BTLocalUser.Instance.ClearLoadedDungeonInfo();
        for (int i = 0, max = dungeons.DungeonListLength; i < max; i++)
        {
            FBDungeonInfo fbInfo = dungeons.GetDungeonList(i);

            // The stored open flag (IsDoing) becomes the first constructor argument, followed by
            // the end time and the clamped difficulty and progress written at save time.
            BTDungeonInfo info = new BTDungeonInfo(fbInfo.IsDoing, fbInfo.Time, fbInfo.Difficulty, fbInfo.Progress);

            BTLocalUser.Instance.AddLoadedDungeonInfo(info);
        }

        /////////////////////// Search Dungeon Info ///////////////////////
        FBDungeonTimeInfo searchTimeInfo = dungeons.LastSearch;
        // A search time is used only when the saved search was running; otherwise 0 is passed.
        if (searchTimeInfo.IsDoing == true)
        {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo(searchTimeInfo.Time);
        }
        else
        {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo(0);
        }


        //  Quest
        ///////////////////////////////////////////////////////////////
        FBQuest quest = new FBQuest();
        save.GetQuest(quest);

        // Restores the auto quest pointer and the save-time UTC timestamp written into AutoTime.
        BTLocalUser.Instance.SetLoadedQuestNextAutoIndex( quest.AutoIndex );
        BTLocalUser.Instance.SetLoadedQuestLastTime( quest.AutoTime );

        // Quest entries are passed on as the raw FBQuestInfo accessors, in stored order.
        BTLocalUser.Instance.ClearLoadedQuestInfo();
        for (int i = 0, max = quest.QuestListLength; i < max; i++)
        {
            FBQuestInfo info = quest.GetQuestList(i);
            
            BTLocalUser.Instance.AddLoadedQuestInfo(info);
        }


        //  Minion
        ///////////////////////////////////////////////////////////////
        FBMinion minion = new FBMinion();
        save.GetMinion(minion);

        // Minion entries are appended in stored order, which is the reverse of the deck list order
        // at save time.
        BTLocalUser.Instance.ClearLoadedMinionData();
        for (int i = 0, max = minion.MinionListLength; i < max; i++)
        {
            FBMinionInfo info = minion.GetMinionList(i);
            
            // Id, index, rank, level, reinforce and deck flag are rebuilt into a new BTMinionData
            // for each stored entry.
            BTMinionData data = new BTMinionData(info.Id, info.Index, info.Rank, info.Lev, info.Reinforce, info.IsOnDeck);

            BTLocalUser.Instance.AddLoadedMinionData(data);
        }
        
        BTLocalUser.Instance.ClearLoadedShopMinionData();
        for (int i = 0, max = minion.ShopListLength; i < max; i++)
        {
            FBShopInfo info = minion.GetShopList(i);
            
            // The int stored for the shop type is cast back to TYPE_SHOP_ITEM.
            BTShopItem shopData = new BTShopItem(info.Index, (TYPE_SHOP_ITEM)info.Type);
            BTLocalUser.Instance.AddLoadedShopMinionData(shopData);
        }


        //  Relic
        ///////////////////////////////////////////////////////////////
        FBRelic relic = new FBRelic();
        save.GetRelic(relic);

        BTLocalUser.Instance.ClearLoadedRelicData();
        for (int i = 0, max = relic.RelicListLength; i < max; i++)
        {
            FBRelicInfo info = relic.GetRelicList(i);
            
            // Relic entries, like quest entries, are passed on as FBRelicInfo accessors.
            BTLocalUser.Instance.AddLoadedRelicData(info);
        }
        
        BTLocalUser.Instance.ClearLoadedShopRelicData();
        for (int i = 0, max = relic.ShopListLength; i < max; i++)
        {
            FBShopInfo info = relic.GetShopList(i);
            
            BTShopItem shopData = new BTShopItem(info.Index, (TYPE_SHOP_ITEM)info.Type);
            BTLocalUser.Instance.AddLoadedShopRelicData(shopData);
        }
        
        //  Relic Gear
        for (int i = 0; i < 10; ++i)
        {
            // The first ten gear slots are reset to LOCKED with relic id 0, so any slot with no
            // saved entry stays locked after the load.
            BTLocalUser.Instance.AssignGearRelic(i, STATUS_GEAR.LOCKED, 0);
        }

        for (int i = 0, max = relic.EquipGearLength; i < max; ++i)
        {
            FBEquipGearInfo info = relic.GetEquipGear(i);

            // Saved gear entry i overwrites slot i, matching the slot order SaveUserData wrote.
            BTLocalUser.Instance.AssignGearRelic(i, info);
        }

        //  User
        ///////////////////////////////////////////////////////////////
        FBUser user = new FBUser();
        // Each setter below reads the FBUser field that SaveUserData wrote; the Reserve and
        // TimeReserve slots follow the mapping set on save.
        save.GetUser(user);
        BTLocalUser.Instance.SetUserId(user.Id);
        BTLocalUser.Instance.SetName(user.Name);
        BTLocalUser.Instance.SetLastCoupon(user.LastCoupon);
        BTLocalUser.Instance.SetCurrentFloor(user.CurrentFloor);
        BTLocalUser.Instance.SetMaxThisTimeStage(user.CurrentMaxFloor);
        // The three sub-token levels are restored with AssignSubToken, matching the GetSubToken
        // reads on save.
        BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.DECK_MINION, user.LevDeckMinion);
        BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_MINION, user.LevInvenMinion);
        BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_RELIC, user.LevInvenRelic);
        BTLocalUser.Instance.SetArchievement_totalMedal(user.ArchievementTotalMedal);
        BTLocalUser.Instance.SetArchievement_totalReinforce(user.ArchievementTotalReinforce);
        BTLocalUser.Instance.SetArchievement_totalRev(user.ArchievementTotalRev);
        BTLocalUser.Instance.SetScore_maxStage(user.ScoreMaxStage);
        // These two values were truncated to int on save, so only the whole part comes back.
        BTLocalUser.Instance.SetLoadedShopSpeed2Time(user.Speed2Time);
        BTLocalUser.Instance.SetLoadedShopPowerup10Time(user.Powerup10Time);

        BTLocalUser.Instance.SetLoadedTimeAttendReward(user.TimeAttedReward);
        // Reserve0 to Reserve5 come back in the same order they were written: rebirths, last open
        // dungeon, rebirth stage level, quest buff level, last max stage and dum dia.
        BTLocalUser.Instance.SetArchievement_totalRebirth(user.Reserve0);
        BTLocalUser.Instance.SetLastOpenDungeonNum(user.Reserve1);
        BTLocalUser.Instance.SetLevel_RebirthStage50(user.Reserve2);
        BTLocalUser.Instance.SetLevel_QuestBuff(user.Reserve3);
        BTLocalUser.Instance.SetLastMaxStage(user.Reserve4);
        BTLocalUser.Instance.SetDumDia(user.Reserve5);

        // TimeReserve1 feeds the get-gold setter and TimeReserve2 the SPEED5 setter. TimeReserve3,
        // the save-time UTC stamp, becomes the last update time.
        BTLocalUser.Instance.SetLoadedShopGetGoldTime(user.TimeReserve1);
        BTLocalUser.Instance.SetLoadedShopSpeed5(user.TimeReserve2);
        BTLocalUser.Instance.SetLoadedLastUpdateTime(user.TimeReserve3);
        
        // Only as many counters as the file holds are set; with a shorter vector, the later
        // counters keep their current values.
        for (int i = 0;  i < user.NumBuyShopItemLength; i++)
        {
            BTLocalUser.Instance.SetNumBuyShopItem(i, user.GetNumBuyShopItem(i));
        }

        //  Magic
        ///////////////////////////////////////////////////////////////
        FBMagic magic = new FBMagic();
        save.GetMagic(magic);

        // Magic entries are rebuilt in stored order, which matches the controller's list order at
        // save time.
        BTLocalUser.Instance.ClearLoadedMagicData();
        for (int i = 0, max = magic.MagicListLength; i < max; i++)
        {
            FBMagicInfo info = magic.GetMagicList(i);

            BTMagicData data = new BTMagicData(info.Index, info.IsOpened, info.Lev, info.DeckNum, info.Time);

            BTLocalUser.Instance.AddLoadedMagicData(data);
        }
        // The unlock index is restored after the list, as a separate value.
        BTLocalUser.Instance.SetLoadedUnlockMagicIndex(magic.UnlockMagicIndex);

        //  Tutorial
        ///////////////////////////////////////////////////////////////
        for (int i = 0; i < save.TutoialLength; i++)
        {
            // Stored flag i is applied to tutorial (TUTORIAL_INDEX)i, for as many flags as the
            // file holds.
            BTLocalUser.Instance.SetTutorialDone((TUTORIAL_INDEX)i, save.GetTutoial(i));
        }

        int nowSignature = save.Signature;

        // Reaching this point means every section was applied; failures above surface as
        // exceptions, not as false.
        return true;
    }

    /// <summary>
    /// Same restore sequence as LoadUserData, but it reads the raw bytes that OverWriteUserData
    /// wrote. It returns false when the file is missing, and unlike LoadUserData it resets dum dia
    /// to 0 instead of restoring Reserve5.
    /// </summary>
    public static bool LoadTmpUserData()
    {
        // The path is built the same way as in OverWriteUserData, so both use the version-numbered
        // file name.
        string fileName = string.Format(FILENAME_FORMAT_SAVE_TMP, SAVELOAD_2.VERSION_SAVEFILE);
        if (!File.Exists(Application.persistentDataPath + "/" + fileName))
        {
            return false;
        }
        
        // The file holds raw FlatBuffers bytes, not Base64, so no decoding step is needed here.
        byte[] bufForLoad = File.ReadAllBytes(Application.persistentDataPath + "/" + fileName);

        ByteBuffer buffer = new ByteBuffer(bufForLoad);
        // As in LoadUserData, a failed identifier check throws before any state is cleared.
        if (!Save.SaveBufferHasIdentifier(buffer))
            throw new Exception("Identifier test failed, you sure the identifier is identical to the generated schema's one?");
        
        // From here on the steps mirror LoadUserData section by section; a change to either loader
        // usually needs the same change in the other.
        BTLocalUser.Instance.ClearLoadUserInfoLists();
        
        Save save = Save.GetRootAsSave(buffer);                 // save file
        
        //  Token
        ///////////////////////////////////////////////////////////////
        FBTokens tokens = new FBTokens();
        // The token section is restored exactly as in LoadUserData: currencies, ticket counts,
        // materials, then ticket end times.
        save.GetToken(tokens);
        
        BTLocalUser.Instance.AssignToken(TOKEN.GOLD, new BTDouble(tokens.Gold), false);                         // GOLD
        BTLocalUser.Instance.AssignToken(TOKEN.MEDAL, new BTDouble(tokens.Medal), false);                       // MEDAL
        BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble(tokens.Dia), false);                       // Cash
        BTLocalUser.Instance.AssignToken(TOKEN.HONOR, new BTDouble(tokens.HighMedal), false);                   // HonorPoint(ranking score)
        BTLocalUser.Instance.AssignToken(TOKEN.TROPHY, new BTDouble(tokens.Trophy), false);                     // trophy

        BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble(tokens.TicketDungeon.Num), false);    // Dungeon Ticket
        BTLocalUser.Instance.AssignToken(TOKEN.MINION_TICKET, new BTDouble(tokens.TicketMinion.Num), false);      // Minion Shop Refresh Ticket
        BTLocalUser.Instance.AssignToken(TOKEN.RELIC_TICKET, new BTDouble(tokens.TicketRelic.Num), false);      // Relic Shop Refresh Ticket
        BTLocalUser.Instance.AssignToken(TOKEN.PVP_TICKET, new BTDouble(tokens.TicketPVP.Num), false);  // PVP Ticket
        
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_0, new BTDouble(tokens.Material0), false);               // Materials
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_1, new BTDouble(tokens.Material1), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_2, new BTDouble(tokens.Material2), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_3, new BTDouble(tokens.Material3), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_4, new BTDouble(tokens.Material4), false);
        
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.DUNGEON_TICKET, tokens.TicketDungeon.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.MINION_TICKET, tokens.TicketMinion.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.RELIC_TICKET, tokens.TicketRelic.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.PVP_TICKET, tokens.TicketPVP.Time);
        
        //  Dungeon
        ///////////////////////////////////////////////////////////////
        FBDungeon dungeons = new FBDungeon();
        save.GetDungeon(dungeons);
        
        BTLocalUser.Instance.ClearLoadedDungeonInfo();
        // Dungeon entries and the search timer follow the same rules as the PlayerPrefs load.
        for (int i = 0, max = dungeons.DungeonListLength; i < max; i++)
        {
            FBDungeonInfo fbInfo = dungeons.GetDungeonList(i);
            
            BTDungeonInfo info = new BTDungeonInfo(fbInfo.IsDoing, fbInfo.Time, fbInfo.Difficulty, fbInfo.Progress);
            
            BTLocalUser.Instance.AddLoadedDungeonInfo(info);
        }
        
        /////////////////////// Search Dungeon Info ///////////////////////
        FBDungeonTimeInfo searchTimeInfo = dungeons.LastSearch;
        if (searchTimeInfo.IsDoing == true)
        {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo(searchTimeInfo.Time);
        }
        else
        {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo(0);
        }
        
        
        //  Quest
        ///////////////////////////////////////////////////////////////
        FBQuest quest = new FBQuest();
        save.GetQuest(quest);
        
        BTLocalUser.Instance.SetLoadedQuestNextAutoIndex( quest.AutoIndex );
        BTLocalUser.Instance.SetLoadedQuestLastTime( quest.AutoTime );
        
        BTLocalUser.Instance.ClearLoadedQuestInfo();
        // Quest entries are handed over in stored order after the loaded list is cleared.
        for (int i = 0, max = quest.QuestListLength; i < max; i++)
        {
            FBQuestInfo info = quest.GetQuestList(i);
            
            BTLocalUser.Instance.AddLoadedQuestInfo(info);
        }
        
        
        //  Minion
        ///////////////////////////////////////////////////////////////
        FBMinion minion = new FBMinion();
        save.GetMinion(minion);
        
        BTLocalUser.Instance.ClearLoadedMinionData();
        // Minion and minion shop lists are rebuilt the same way as in LoadUserData.
        for (int i = 0, max = minion.MinionListLength; i < max; i++)
        {
            FBMinionInfo info = minion.GetMinionList(i);
            
            BTMinionData data = new BTMinionData(info.Id, info.Index, info.Rank, info.Lev, info.Reinforce, info.IsOnDeck);
            
            BTLocalUser.Instance.AddLoadedMinionData(data);
        }
        
        BTLocalUser.Instance.ClearLoadedShopMinionData();
        for (int i = 0, max = minion.ShopListLength; i < max; i++)
        {
            FBShopInfo info = minion.GetShopList(i);
            
            BTShopItem shopData = new BTShopItem(info.Index, (TYPE_SHOP_ITEM)info.Type);
            BTLocalUser.Instance.AddLoadedShopMinionData(shopData);
        }
        
        
        //  Relic
        ///////////////////////////////////////////////////////////////
        FBRelic relic = new FBRelic();
        save.GetRelic(relic);
        
        BTLocalUser.Instance.ClearLoadedRelicData();
        for (int i = 0, max = relic.RelicListLength; i < max; i++)
        {
            FBRelicInfo info = relic.GetRelicList(i);
            
            BTLocalUser.Instance.AddLoadedRelicData(info);
        }
        
        BTLocalUser.Instance.ClearLoadedShopRelicData();
        for (int i = 0, max = relic.ShopListLength; i < max; i++)
        {
            FBShopInfo info = relic.GetShopList(i);
            
            BTShopItem shopData = new BTShopItem(info.Index, (TYPE_SHOP_ITEM)info.Type);
            BTLocalUser.Instance.AddLoadedShopRelicData(shopData);
        }
        
        //  Relic Gear
        for (int i = 0; i < 10; ++i)
        {
            // The first ten gear slots are reset to locked before saved slots are applied, so
            // unsaved slots stay locked.
            BTLocalUser.Instance.AssignGearRelic(i, STATUS_GEAR.LOCKED, 0);
        }
        
        for (int i = 0, max = relic.EquipGearLength; i < max; ++i)
        {
            FBEquipGearInfo info = relic.GetEquipGear(i);
            
            BTLocalUser.Instance.AssignGearRelic(i, info);
        }
        
        //  User
        ///////////////////////////////////////////////////////////////
        FBUser user = new FBUser();
        // The user fields map to the same setters as in LoadUserData, with one exception for dum
        // dia below.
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
        // Dum dia is always reset to 0 on this path, so any value saved in Reserve5 is not
        // restored from the temp file.
        BTLocalUser.Instance.SetDumDia(0);

        BTLocalUser.Instance.SetLoadedShopGetGoldTime(user.TimeReserve1);
        BTLocalUser.Instance.SetLoadedShopSpeed5(user.TimeReserve2);
        BTLocalUser.Instance.SetLoadedLastUpdateTime(user.TimeReserve3);
        
        // Only counters present in the file are overwritten; the rest keep their current values.
        for (int i = 0;  i < user.NumBuyShopItemLength; i++)
        {
            BTLocalUser.Instance.SetNumBuyShopItem(i, user.GetNumBuyShopItem(i));
        }
        
        //  Magic
        ///////////////////////////////////////////////////////////////
        FBMagic magic = new FBMagic();
        save.GetMagic(magic);
        
        BTLocalUser.Instance.ClearLoadedMagicData();
        // Magic entries and the unlock index are restored as in LoadUserData.
        for (int i = 0, max = magic.MagicListLength; i < max; i++)
        {
            FBMagicInfo info = magic.GetMagicList(i);
            
            BTMagicData data = new BTMagicData(info.Index, info.IsOpened, info.Lev, info.DeckNum, info.Time);
            
            BTLocalUser.Instance.AddLoadedMagicData(data);
        }
        BTLocalUser.Instance.SetLoadedUnlockMagicIndex(magic.UnlockMagicIndex);
        
        //  Tutorial
        ///////////////////////////////////////////////////////////////
        for (int i = 0; i < save.TutoialLength; i++)
        {
            // Tutorial flags map by position to TUTORIAL_INDEX values, as in the PlayerPrefs load.
            BTLocalUser.Instance.SetTutorialDone((TUTORIAL_INDEX)i, save.GetTutoial(i));
        }
        
        int nowSignature = save.Signature;
        
        // Returns true once every section is applied; a missing file is the only case that returns
        // false.
        return true;
    }
}
