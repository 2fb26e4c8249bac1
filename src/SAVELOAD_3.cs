/*
 * Serialises the player's game state into one FlatBuffers buffer and writes it to PlayerPrefs as a
 * base64 string, then reads such a string back into BTLocalUser. SaveUserData gathers data from
 * the BTGameController sub-controllers and BTLocalUser, builds each section (magic, dungeon,
 * tokens, quests, minions, relics, user, tutorial), and then closes the root Save table. Every
 * nested vector, string and table is finished before its parent is started. LoadUserData and
 * LoadTmpUserData decode the stored text, check the buffer identifier, clear BTLocalUser's loaded
 * lists, and push each section back through its setters. The two loaders share their section code
 * and differ in the PlayerPrefs key they read and in the daily-quest reset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using FlatBuffers;
using FB_BT_SAVE;

public class SAVELOAD_3 {
    #region Static Variables[common]
    /// <summary>
    /// Stamped into the root table of every buffer SaveUserData builds.
    /// </summary>
    public const int VERSION_SAVEFILE = 3;
    #endregion

    #region Static Variables[local]
    /// <summary>
    /// Added as the final field of the root Save table; both loaders read it back into a local.
    /// </summary>
    private const int SIGNATURE = 770414;

    // ... File Names
    private const string FILENAME_FORMAT_SAVE = "dat3";
    /// <summary>
    /// OverWriteUserData writes this PlayerPrefs key and LoadTmpUserData reads it. The "dat3" key
    /// above is the one used by IsExistFile, SaveUserData and LoadUserData.
    /// </summary>
    private const string FILENAME_FORMAT_SAVE_TMP = "dat_tmp";
    #endregion



    #region Private.Save.Functions
    /// <summary>
    /// Returns true while the game controller is not initialised. SaveUserData then stops before
    /// building anything, because every section reads its data through BTGameController.Instance.
    /// </summary>
    static bool CheckNullError() {
        if (BTGameController.IsInited() == false) { return true; }
        return false;
    }
    #endregion



    /// <summary>
    /// Every member is static, so an instance holds no state.
    /// </summary>
    public SAVELOAD_3() { }

    /// <summary>
    /// Returns true only when the main key holds a non-empty string. A missing key and a stored
    /// empty string both give false, because GetString falls back to string.Empty. The stored
    /// content is not decoded or checked here.
    /// </summary>
    public static bool IsExistFile() {
        string saveDat = PlayerPrefs.GetString( FILENAME_FORMAT_SAVE, string.Empty );
        if (saveDat == string.Empty) {
            return false;
        }

        return true;
    }

    // ... Save
    public static string SaveUserData( out bool isSuccess, bool isReturnString = false ) {

        // With the controller not ready, the method returns string.Empty with isSuccess false and
        // writes nothing. Otherwise it builds the whole buffer in one FlatBufferBuilder, stores it
        // under the main key, and returns the base64 text only when isReturnString is set.
        if (CheckNullError()) {
            isSuccess = false;
            return string.Empty;
        }

        //-- Out file stream
        FlatBufferBuilder builder = new FlatBufferBuilder( 1 );

        //-- Magic
        List<BTMagicData> magicList = BTGameController.Instance.m_magicC.GetAllMagicDatas();
        // FlatBuffers builds back to front, so each child vector or table is completed before the
        // table that refers to it is started. The offsets returned here are kept for the later Add
        // calls.
        FBMagic.StartMagicListVector( builder, magicList.Count );

        // Elements are prepended, so walking the list from the last index down leaves element 0
        // first in the stored vector. For example, with [A, B, C] the loop writes C, B, A, and the
        // vector reads A, B, C.
        for (int i = magicList.Count - 1; i >= 0; i--) {
            BTMagicData mData = magicList[i];
            int rTime = BTGameController.Instance.m_magicC.GetDegreeTime( mData._index );
            // A negative remaining degree time is stored as 0. For example, -30 becomes 0, while
            // 120 stays 120.
            FBMagicInfo.CreateFBMagicInfo( builder, mData._index, mData._isOpened, mData._deckNum, mData._level, Mathf.Max(rTime, 0) );
        }

        // The vector must be closed before StartFBMagic, because the builder cannot have a vector
        // and a table open at once.
        VectorOffset magicListOffset = builder.EndVector();
        int magicUnLockIndex = BTGameController.Instance.m_magicC.GetUnlocakMagicIndex();

        // Offsets gathered above are attached only between StartFBMagic and EndFBMagic. The
        // resulting fbMagic offset is added to the root table at the end.
        FBMagic.StartFBMagic( builder );
        FBMagic.AddMagicList( builder, magicListOffset );
        FBMagic.AddUnlockMagicIndex( builder, magicUnLockIndex );
        Offset<FBMagic> fbMagic = FBMagic.EndFBMagic( builder );

        //-- Dungeon
        List<BTDungeonData> dungeonList = BTGameController.Instance.m_dungeonC.GetDungeonDatas();
        FBMagic.StartMagicListVector( builder, dungeonList.Count );

        // Walks the dungeon list backwards for the same prepend reason as the magic loop, pairing
        // each entry with its open state and end time from the dungeon controller.
        for (int i = dungeonList.Count - 1; i >= 0; i--) {
            BTDungeonData dData = dungeonList[i];
            bool isDoing = BTGameController.Instance.m_dungeonC.IsOpenDungeon( dData._index );
            double time = BTGameController.Instance.m_dungeonC.GetDungeonEndTime( dData._index );

            // Out-of-range values are capped before writing: a difficulty of 6 or more becomes 5,
            // and a progress of 10 or more becomes 9. For example, difficulty 8 and progress 12
            // are saved as 5 and 9. These are assignments to the fields of dData itself.
            if (dData._difficulty >= 6) { dData._difficulty = 5; }
            if (dData._progress >= 10) { dData._progress = 9; }

            FBDungeonInfo.CreateFBDungeonInfo( builder, isDoing, time, dData._difficulty, dData._progress );
        }

        VectorOffset dungeonListOffset = builder.EndVector();
        // The last-search state and its end time become the LastSearch field. LoadUserData keeps
        // that time only when IsDoing is true.
        bool isSearching = BTGameController.Instance.m_dungeonC.GetIsSearchDungeon();
        double searchTime = BTGameController.Instance.m_dungeonC.GetSearchEndTime();

        FBDungeon.StartFBDungeon( builder );
        FBDungeon.AddDungeonList( builder, dungeonListOffset );
        Offset<FBDungeonTimeInfo> searchTimeOffset = FBDungeonTimeInfo.CreateFBDungeonTimeInfo( builder, isSearching, searchTime );
        FBDungeon.AddLastSearch( builder, searchTimeOffset );
        Offset<FBDungeon> fbDungeon = FBDungeon.EndFBDungeon( builder );


        //-- Token
        StringOffset goldOffset = builder.CreateString( BTLocalUser.Instance.GetToken( TOKEN.GOLD ).GetData() );
        // Every token value is written as the string from GetData. All of these strings are
        // created before StartFBTokens, because strings cannot be built while a table is open.
        StringOffset medalOffset = builder.CreateString( BTLocalUser.Instance.GetToken( TOKEN.MEDAL ).GetData() );
        StringOffset diaOffset = builder.CreateString( BTLocalUser.Instance.GetToken( TOKEN.DIAMOND ).GetData() );
        StringOffset highMedalOffset = builder.CreateString( BTLocalUser.Instance.GetToken( TOKEN.HONOR ).GetData() );
        StringOffset trophyOffset = builder.CreateString( BTLocalUser.Instance.GetToken( TOKEN.TROPHY ).GetData() );

        StringOffset material0Offset = builder.CreateString( BTLocalUser.Instance.GetToken( TOKEN.MATERIAL_0 ).GetData() );
        StringOffset material1Offset = builder.CreateString( BTLocalUser.Instance.GetToken( TOKEN.MATERIAL_1 ).GetData() );
        StringOffset material2Offset = builder.CreateString( BTLocalUser.Instance.GetToken( TOKEN.MATERIAL_2 ).GetData() );
        StringOffset material3Offset = builder.CreateString( BTLocalUser.Instance.GetToken( TOKEN.MATERIAL_3 ).GetData() );
        StringOffset material4Offset = builder.CreateString( BTLocalUser.Instance.GetToken( TOKEN.MATERIAL_4 ).GetData() );

        // The Add calls below may come in any order. Each one writes a field slot, not a position.
        FBTokens.StartFBTokens( builder );

        FBTokens.AddGold( builder, goldOffset );
        FBTokens.AddMedal( builder, medalOffset );
        FBTokens.AddDia( builder, diaOffset );
        FBTokens.AddHighMedal( builder, highMedalOffset );
        FBTokens.AddTrophy( builder, trophyOffset );

        // Each ticket stores a count from GetInt1000ForSecure and a double time. The loaders give
        // the count back to AssignToken and the time to SetLoadedTicketEndTime.
        double timeDungeonTicket = BTGameController.Instance.m_dungeonC.GetTicketEndTime();                  // Dungeon
        Offset<FBTicket> fbTicketOffset = 
            FBTicket.CreateFBTicket( builder, BTLocalUser.Instance.GetToken( TOKEN.DUNGEON_TICKET ).GetInt1000ForSecure(), timeDungeonTicket );
        FBTokens.AddTicketDungeon( builder, fbTicketOffset );

        double timeMinionTicket = BTGameController.Instance.m_myDeckC.GetShopEndTime(); 
        fbTicketOffset = FBTicket.CreateFBTicket( builder, BTLocalUser.Instance.GetToken( TOKEN.MINION_TICKET ).GetInt1000ForSecure(), timeMinionTicket );
        FBTokens.AddTicketMinion( builder, fbTicketOffset );

        double timeRelicTicket = BTGameController.Instance.m_relicC.GetShopEndTime();
        fbTicketOffset = FBTicket.CreateFBTicket( builder, BTLocalUser.Instance.GetToken( TOKEN.RELIC_TICKET ).GetInt1000ForSecure(), timeRelicTicket );
        FBTokens.AddTicketRelic( builder, fbTicketOffset );

        fbTicketOffset = FBTicket.CreateFBTicket( builder, BTLocalUser.Instance.GetToken( TOKEN.PVP_TICKET ).GetInt1000ForSecure(), 1234 );
        FBTokens.AddTicketPVP( builder, fbTicketOffset );

        FBTokens.AddMaterial0( builder, material0Offset );
        FBTokens.AddMaterial1( builder, material1Offset );
        FBTokens.AddMaterial2( builder, material2Offset );
        FBTokens.AddMaterial3( builder, material3Offset );
        FBTokens.AddMaterial4( builder, material4Offset );

        Offset<FBTokens> fbToken = FBTokens.EndFBTokens( builder );


        //-- Quest
        int questNum = BTGameController.Instance.m_questC.GetQuestNum();
        // GetQuestNum sets the vector size, and each index from it is passed to GetQuestData. Both
        // must describe the same quest list.
        FBQuest.StartQuestListVector( builder, questNum );

        // Iterates backwards so quest i ends up at vector index i, which the loader reads back in
        // forward order.
        for (int i = questNum-1; i >= 0; i--) {
            QuestData qData = BTGameController.Instance.m_questC.GetQuestData( i );
            bool isOpened = qData._isOpened;
            int currentLev = qData._level.GetValue();
            bool isDoing;
            double lastTime;

            // Auto quests, and opened non-auto quests, take their doing flag and time from
            // GetDoingInfo. A quest that is neither is written as closed, not doing, with time 0,
            // but keeps its level. For example, an unopened manual quest at level 3 is saved as
            // (false, false, 3, 0).
            if (qData._isAuto) { BTGameController.Instance.m_questC.GetDoingInfo( i, out isDoing, out lastTime ); }
            else {
                if (qData._isOpened) { BTGameController.Instance.m_questC.GetDoingInfo( i, out isDoing, out lastTime ); }
                else {
                    isDoing = false;
                    isOpened = false;
                    lastTime = 0;
                }
            }

            FBQuestInfo.CreateFBQuestInfo( builder, isOpened, isDoing, currentLev, lastTime );
        }

        VectorOffset questListOffset = builder.EndVector();

        FBQuest.StartFBQuest( builder );
        FBQuest.AddQuestList( builder, questListOffset );
        // AutoTime is the current UTC timestamp at save time. The loaders hand it to
        // SetLoadedQuestLastTime.
        FBQuest.AddAutoIndex( builder, BTGameController.Instance.m_questC.GetAutoQuestNextIndex() );
        FBQuest.AddAutoTime( builder, Formula.GetUnixTimeStampUTC() );
        Offset<FBQuest> fbQuest = FBQuest.EndFBQuest( builder );


        //-- Minion............
        // -- Assign to FB List Info
        List<BTItem> iList = BTGameController.Instance.m_myDeckC.GetAllItemList();
        // Every entry of GetAllItemList is read as a BTMinionData. Id, index, rank, level,
        // reinforce value and deck flag are stored for each one.
        FBMinion.StartMinionListVector( builder, iList.Count );

        for (int i = 0; i < iList.Count; i++) {
            BTItem item = iList[i];
            BTMinionData mData = item as BTMinionData;

            FBMinionInfo.CreateFBMinionInfo(
                builder,
                mData.GetId(),
                mData._index,
                mData._rank,
                mData._level,
                mData._reinforce.GetValue(),
                mData._isOnDeck
                );
        }

        VectorOffset minionListOffset = builder.EndVector();

        //-- Minion Shop List Info
        List<BTShopItem> mList = BTGameController.Instance.m_myDeckC.GetShopList();
        // Shop entries keep only an index and the shop type as an int. The loaders cast that int
        // back to TYPE_SHOP_ITEM.
        FBMinion.StartShopListVector( builder, mList.Count );

        for (int i=mList.Count-1; i>=0; i--) {
            BTShopItem shopItem = mList[i];
            FBShopInfo.CreateFBShopInfo( builder, shopItem._index, (int)shopItem._type );
        }

        VectorOffset shopListOffset = builder.EndVector();

        FBMinion.StartFBMinion( builder );
        FBMinion.AddMinionList( builder, minionListOffset );
        FBMinion.AddShopList( builder, shopListOffset );
        Offset<FBMinion> fbMinion = FBMinion.EndFBMinion( builder );


        //-- Relic......
        // -- Assign to FB List Info
        List<BTItem> rList = BTGameController.Instance.m_relicC.GetAllItemList();
        // Relic entries are read as BTRelicData and store the same kind of fields as minions, but
        // without a level.
        FBRelic.StartRelicListVector( builder, rList.Count );

        for (int i = 0; i < rList.Count; i++) {
            BTItem item = rList[i];
            BTRelicData rData = item as BTRelicData;

            FBRelicInfo.CreateFBRelicInfo(
                builder,
                rData.GetId(),
                rData._index,
                rData._rank,
                rData._reinforce.GetValue(),
                rData._isOnDeck
                );
        }

        VectorOffset relicListOffset = builder.EndVector();

        //-- Relic.Shop.
        List<BTShopItem> rsList = BTGameController.Instance.m_relicC.GetShopList();
        FBRelic.StartShopListVector( builder, rsList.Count );

        for (int i = rsList.Count - 1; i >= 0; i--) {
            BTShopItem shopItem = rsList[i];
            FBShopInfo.CreateFBShopInfo( builder, shopItem._index, (int)shopItem._type );
        }

        VectorOffset relicShopListOffset = builder.EndVector();

        //-- Relic Gear
        BTGearRelic[] gearRelics = BTLocalUser.Instance._gearRelics;
        // One entry per element of _gearRelics, with the gear status as an int and the relic id.
        // On load, the first 10 slots are reset first and then overwritten by these entries by
        // position.
        FBRelic.StartEquipGearVector( builder, gearRelics.Length );

        for (int i = gearRelics.Length - 1; i >= 0; i--) {
            BTGearRelic gearRelic = gearRelics[i];
            FBEquipGearInfo.CreateFBEquipGearInfo( builder, (int)gearRelic._statusGear, gearRelic._idRelic );
        }

        VectorOffset equipGearOffset = builder.EndVector();

        FBRelic.StartFBRelic( builder );
        FBRelic.AddRelicList( builder, relicListOffset );
        FBRelic.AddShopList( builder, relicShopListOffset );
        FBRelic.AddEquipGear( builder, equipGearOffset );
        Offset<FBRelic> fbRelic = FBRelic.EndFBRelic( builder );



        //-- User info
        StringOffset idOffset = builder.CreateString( BTLocalUser.Instance.GetUserId() );
        StringOffset nameOffset = builder.CreateString( BTLocalUser.Instance.GetUserName() );
        StringOffset lastCouponOffset = builder.CreateString( BTLocalUser.Instance.GetLastCoupon() );

        // Strings and the buy-count vector are created before StartFBUser, because none can be
        // built inside an open table.
        BTSafeInt[] numBuyShopItems = BTLocalUser.Instance.GetNumBuyShopItems();

        int[] buyCounts = new int[ SHOP_ITEM_INDEX.__SIZE ];
        // Reads indices 0 to SHOP_ITEM_INDEX.__SIZE - 1, so GetNumBuyShopItems must return at
        // least that many entries or indexing throws.
        for (int i = 0; i < SHOP_ITEM_INDEX.__SIZE; i++) { buyCounts[i] = numBuyShopItems[i].GetValue(); }
        VectorOffset numBuyShopItemVector = FBUser.CreateNumBuyShopItemVector( builder, buyCounts );

        FBUser.StartFBUser( builder );
        FBUser.AddId( builder, idOffset );
        FBUser.AddName( builder, nameOffset );
        FBUser.AddLastCoupon( builder, lastCouponOffset );
        FBUser.AddCurrentFloor( builder, BTLocalUser.Instance.GetCurrentFloor() );
        FBUser.AddCurrentMaxFloor( builder, BTLocalUser.Instance.GetMaxThisTimeStage() );
        FBUser.AddLevDeckMinion( builder, BTLocalUser.Instance.GetSubToken( SUB_TOKEN.DECK_MINION ) );
        FBUser.AddLevInvenMinion( builder, BTLocalUser.Instance.GetSubToken( SUB_TOKEN.INVEN_MINION ) );
        FBUser.AddLevInvenRelic( builder, BTLocalUser.Instance.GetSubToken( SUB_TOKEN.INVEN_RELIC ) );
        FBUser.AddLevDungeonTicket( builder, 0 );
        FBUser.AddArchievementTotalMedal( builder, BTLocalUser.Instance.GetArchievement_totalMedal() );
        FBUser.AddArchievementTotalReinforce( builder, BTLocalUser.Instance.GetArchievement_totalReinforce() );
        FBUser.AddArchievementTotalRev( builder, BTLocalUser.Instance.GetArchievement_totalRev() );
        FBUser.AddScoreMaxStage( builder, BTLocalUser.Instance.GetScore_maxStage() );
        // End times are cast to int here, so any fraction of a second is dropped.
        FBUser.AddSpeed2Time( builder, (int)BTGameController.Instance.m_shopC.GetUpgradeEndTime( SHOP_ITEM_INDEX.TIME_RUN2_MIN60 ) );
        FBUser.AddPowerup10Time( builder, (int)BTGameController.Instance.m_shopC.GetUpgradeEndTime( SHOP_ITEM_INDEX.POWERUP10_MIN60 ) );
        FBUser.AddGetGoldTime( builder, 0 );
        FBUser.AddNumBuyShopItem( builder, numBuyShopItemVector );

        double timeAttendBonus = BTGameController.Instance.m_boxC.GetRewardAttendTime();
        FBUser.AddTimeAttedReward( builder, timeAttendBonus );
        // TimeReserve1 holds the OPEN_DUNGEON upgrade end time and TimeReserve2 holds the GET_GOLD
        // upgrade end time. The loaders read these slots back by position into
        // SetLoadedShopGetGoldTime and SetLoadedShopSpeed5.
        FBUser.AddTimeReserve1( builder, BTGameController.Instance.m_shopC.GetUpgradeEndTime( SHOP_ITEM_INDEX.OPEN_DUNGEON ) );
        FBUser.AddTimeReserve2( builder, BTGameController.Instance.m_shopC.GetUpgradeEndTime( SHOP_ITEM_INDEX.GET_GOLD ) );
        // The current UTC timestamp, which the loaders pass to SetLoadedLastUpdateTime.
        FBUser.AddTimeReserve3( builder, Formula.GetUnixTimeStampUTC() );
        FBUser.AddTimeReserve4( builder, 0 );
        FBUser.AddTimeReserve5( builder, 0 );
        FBUser.AddTimeReserve6( builder, 0 );
        FBUser.AddTimeReserve7( builder, 0 );
        FBUser.AddTimeReserve8( builder, 0 );
        FBUser.AddTimeReserve9( builder, 0 );
        FBUser.AddTimeReserve10( builder, 0 );

        // Reserve0 to Reserve5 carry the values named by their getters, and the loaders map each
        // slot back to the matching setter. A change to what a slot holds here must be mirrored in
        // both loaders.
        FBUser.AddReserve0( builder, BTLocalUser.Instance.GetArchievement_totalRebirth() );
        FBUser.AddReserve1( builder, BTLocalUser.Instance.GetLastOpenDungeonNum() );
        FBUser.AddReserve2( builder, BTLocalUser.Instance.GetLevel_RebirthStage50() );
        FBUser.AddReserve3( builder, BTLocalUser.Instance.GetLevel_QuestBuff() );
        FBUser.AddReserve4( builder, BTLocalUser.Instance.GetLastMaxStage() );
        FBUser.AddReserve5( builder, BTLocalUser.Instance.GetDumDia() );
        FBUser.AddReserve6( builder, 0 );
        FBUser.AddReserve7( builder, 0 );
        FBUser.AddReserve8( builder, 0 );
        FBUser.AddReserve9( builder, 0 );
        FBUser.AddReserve10( builder, 0 );
        Offset<FBUser> fbUser = FBUser.EndFBUser( builder );

        //-- Tutorial
        bool [] isTutorialDone = new bool[ (int)TUTORIAL_INDEX.__MAX__ ];
        // Indexed by the tutorial enum's int value. The loaders cast each vector index back to
        // TUTORIAL_INDEX.
        for (TUTORIAL_INDEX i = TUTORIAL_INDEX.FIRST_GAME_START; i < TUTORIAL_INDEX.__MAX__; i++) {
            isTutorialDone[(int)i] = BTLocalUser.Instance.GetTutorialDone( i );
        }
        VectorOffset tutoialOffset = Save.CreateTutoialVector( builder, isTutorialDone );


        // The root table is started only after every section's offset and the tutorial vector
        // exist. Each Add below links one of them.
        Save.StartSave( builder );

        Save.AddVersion( builder, VERSION_SAVEFILE );
        Save.AddToken( builder, fbToken );
        Save.AddQuest( builder, fbQuest );
        Save.AddMinion( builder, fbMinion );
        Save.AddRelic( builder, fbRelic );
        Save.AddUser( builder, fbUser );
        Save.AddMagic( builder, fbMagic );
        Save.AddDungeon( builder, fbDungeon );
        Save.AddDungeon( builder, fbDungeon );
        Save.AddTutoial( builder, tutoialOffset );

        // Added last among the fields.
        Save.AddSignature( builder, SIGNATURE );        // ... SIGNATURE should be our last job.

        // Closing the root gives the offset that FinishSaveBuffer records as the buffer's root.
        Offset<FB_BT_SAVE.Save> saveOffset = Save.EndSave( builder );

        // FinishSaveBuffer finishes the buffer with the generated schema's root setup. The loaders
        // reject any buffer that fails SaveBufferHasIdentifier.
        Save.FinishSaveBuffer( builder, saveOffset );

        // ... Write file
        MemoryStream ms = new MemoryStream( builder.DataBuffer.Data, builder.DataBuffer.Position, builder.Offset );

        // The builder fills its array from the end, so the finished bytes start at
        // DataBuffer.Position and run for builder.Offset bytes. The stream wraps just that slice,
        // and ToArray copies it out.
        try {
            // PlayerPrefs stores text, so the bytes are base64-encoded. LoadUserData reverses this
            // with FromBase64String.
            string base64Dat = System.Convert.ToBase64String( ms.ToArray() );

            PlayerPrefs.SetString( FILENAME_FORMAT_SAVE, base64Dat );

            // The text is returned only on request. It is written to PlayerPrefs either way.
            if (isReturnString) {
                isSuccess = true;
                return base64Dat;
            }
        } catch {
            // Any exception from encoding or from the PlayerPrefs write ends here with isSuccess
            // false and a null result.
            isSuccess = false;
            return null;

        } finally {
            // Runs on every exit from the try, including both returns.
            if (ms != null) { ms.Dispose(); }
        }

        // Success without isReturnString also returns null. Callers must test isSuccess, not the
        // return value.
        isSuccess = true;
        return null;
    }

    // ... Save for debuging
    public static void OverWriteUserData( string base64Dat ) {
        // Stores the given text under the temporary key without decoding or checking it. The main
        // save key is not touched, and LoadTmpUserData reads this text back.
        PlayerPrefs.SetString( FILENAME_FORMAT_SAVE_TMP, base64Dat );
    }

    // ... Load.
    public static bool LoadUserData() {
        // Returns false when the main key is empty. Text that is not valid base64 makes
        // FromBase64String throw a FormatException. Both this failure and a failed identifier
        // check happen before ClearLoadUserInfoLists, so BTLocalUser is left unchanged in those
        // cases.
        string saveDat = PlayerPrefs.GetString( FILENAME_FORMAT_SAVE, string.Empty );
        if (saveDat == string.Empty) {
            return false;
        }

        byte[] byteData = System.Convert.FromBase64String( saveDat );
        ByteBuffer bb = new ByteBuffer( byteData );

        // ... Verify it.
        if (!Save.SaveBufferHasIdentifier( bb )) {
            throw new System.Exception( "Identifier test failed, you sure the identifier is identical to the generated schema's one?" );
        }

		// Cleared only after the buffer passes its identifier check, so everything added below
		// starts from empty lists.
		BTLocalUser.Instance.ClearLoadUserInfoLists();

        // Reads the root table in place over the decoded bytes. Each Get call below fills a fresh
        // accessor object that points into the same buffer.
        Save saveData = Save.GetRootAsSave( bb );


        //-- Token
        FBTokens tokens = new FBTokens();
        saveData.GetToken( tokens );

        // The five currencies and the materials pass through AssignToken wrapped in BTDouble.
        BTLocalUser.Instance.AssignToken( TOKEN.GOLD, new BTDouble( tokens.Gold ) );
        BTLocalUser.Instance.AssignToken( TOKEN.MEDAL, new BTDouble( tokens.Medal ) );
        BTLocalUser.Instance.AssignToken( TOKEN.DIAMOND, new BTDouble( tokens.Dia ) );
        BTLocalUser.Instance.AssignToken( TOKEN.HONOR, new BTDouble( tokens.HighMedal ) );
        BTLocalUser.Instance.AssignToken( TOKEN.TROPHY, new BTDouble( tokens.Trophy ) );

        // The four ticket counts pass false as AssignToken's extra argument, unlike the other
        // tokens.
        BTLocalUser.Instance.AssignToken( TOKEN.DUNGEON_TICKET, new BTDouble( tokens.TicketDungeon.Num ), false );
        BTLocalUser.Instance.AssignToken( TOKEN.MINION_TICKET, new BTDouble( tokens.TicketMinion.Num ), false );
        BTLocalUser.Instance.AssignToken( TOKEN.RELIC_TICKET, new BTDouble( tokens.TicketRelic.Num ), false );
        BTLocalUser.Instance.AssignToken( TOKEN.PVP_TICKET, new BTDouble( tokens.TicketPVP.Num ), false );

        BTLocalUser.Instance.AssignToken( TOKEN.MATERIAL_0, new BTDouble( tokens.Material0 ) );
        BTLocalUser.Instance.AssignToken( TOKEN.MATERIAL_1, new BTDouble( tokens.Material1 ) );
        BTLocalUser.Instance.AssignToken( TOKEN.MATERIAL_2, new BTDouble( tokens.Material2 ) );
        BTLocalUser.Instance.AssignToken( TOKEN.MATERIAL_3, new BTDouble( tokens.Material3 ) );
        BTLocalUser.Instance.AssignToken( TOKEN.MATERIAL_4, new BTDouble( tokens.Material4 ) );

        // Ticket end times are handed over separately from the counts, using the same TOKEN keys.
        BTLocalUser.Instance.SetLoadedTicketEndTime( TOKEN.DUNGEON_TICKET, tokens.TicketDungeon.Time );
        BTLocalUser.Instance.SetLoadedTicketEndTime( TOKEN.MINION_TICKET, tokens.TicketMinion.Time );
        BTLocalUser.Instance.SetLoadedTicketEndTime( TOKEN.RELIC_TICKET, tokens.TicketRelic.Time );
        BTLocalUser.Instance.SetLoadedTicketEndTime( TOKEN.PVP_TICKET, tokens.TicketPVP.Time );

        //-- Dungeon.
        FBDungeon dungeons = new FBDungeon();
        saveData.GetDungeon( dungeons );

        // The dungeon list is cleared before adding, so the loaded list has exactly
        // DungeonListLength entries in stored order.
        BTLocalUser.Instance.ClearLoadedDungeonInfo();
        int dungeonNum = dungeons.DungeonListLength;
        for (int i = 0; i < dungeonNum; i++) {
            FBDungeonInfo dInfo = dungeons.GetDungeonList( i );
            BTDungeonInfo btDInfo = new BTDungeonInfo( dInfo.IsDoing, dInfo.Time, dInfo.Difficulty, dInfo.Progress );

            BTLocalUser.Instance.AddLoadedDungeonInfo( btDInfo );
        }

        FBDungeonTimeInfo searchInfo = dungeons.LastSearch;
        // A stored search time is kept only while the search is marked as running. Otherwise the
        // search time is set to 0.
        if (searchInfo.IsDoing) {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo( searchInfo.Time );
        } else {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo( 0 );
        }

        //-- Quest.
        FBQuest quests = new FBQuest();
        saveData.GetQuest( quests );
        // Restores the auto-quest index and the timestamp that SaveUserData wrote at save time.
        BTLocalUser.Instance.SetLoadedQuestNextAutoIndex( quests.AutoIndex );
        BTLocalUser.Instance.SetLoadedQuestLastTime( quests.AutoTime );

        BTLocalUser.Instance.ClearLoadedQuestInfo();
        int questNum = quests.QuestListLength;
        for (int i = 0; i < questNum; i++) {
            FBQuestInfo qInfo = quests.GetQuestList( i );
            // Each quest entry is passed on as its FlatBuffers accessor, not converted here.
            BTLocalUser.Instance.AddLoadedQuestInfo( qInfo );
        }

        //-- Minion
        FBMinion minions = new FBMinion();
        saveData.GetMinion( minions );

        BTLocalUser.Instance.ClearLoadedMinionData();
        int mNum = minions.MinionListLength;
        for (int i = 0; i < mNum; i++) {
            FBMinionInfo mInfo = minions.GetMinionList( i );
            // The minion constructor takes id, index, rank, level, reinforce and deck flag, in the
            // same order SaveUserData wrote them.
            BTMinionData mData = new BTMinionData( mInfo.Id, mInfo.Index, mInfo.Rank, mInfo.Lev, mInfo.Reinforce, mInfo.IsOnDeck );
            BTLocalUser.Instance.AddLoadedMinionData( mData );
        }

        // .. shop
        BTLocalUser.Instance.ClearLoadedShopMinionData();
        int msNum = minions.ShopListLength;
        for (int i = 0; i < msNum; i++) {
            FBShopInfo fbInfo = minions.GetShopList( i );

            // The stored int type is cast straight back to TYPE_SHOP_ITEM, with no range check.
            BTShopItem msInfo = new BTShopItem( fbInfo.Index, (TYPE_SHOP_ITEM)fbInfo.Type );
            
            BTLocalUser.Instance.AddLoadedShopMinionData( msInfo );
        }

        //-- Relic
        FBRelic relics = new FBRelic();
        saveData.GetRelic( relics );

        BTLocalUser.Instance.ClearLoadedRelicData();
        int rNum = relics.RelicListLength;
        for (int i = 0; i < rNum; i++) {
            FBRelicInfo rInfo = relics.GetRelicList( i );
            // Relic entries, like quest entries, are passed on as FlatBuffers accessors.
            BTLocalUser.Instance.AddLoadedRelicData( rInfo );
        }

        // .. shop
        BTLocalUser.Instance.ClearLoadedShopRelicData();
        int rsNum = relics.ShopListLength;
        for (int i = 0; i < rsNum; i++) {
            FBShopInfo fbInfo = relics.GetShopList( i );

            BTShopItem rsInfo = new BTShopItem( fbInfo.Index, (TYPE_SHOP_ITEM)fbInfo.Type );

            BTLocalUser.Instance.AddLoadedShopRelicData( rsInfo );
        }

        //-- RelicGear
        // ... Just initialize them load-able
        for (int i = 0; i < 10; i++) {
            // Slots 0 to 9 are first set to LOCKED with relic 0, so any slot the save does not
            // cover is left locked. For example, with 4 stored entries, slots 0 to 3 come from the
            // save and slots 4 to 9 stay locked.
            BTLocalUser.Instance.AssignGearRelic( i, STATUS_GEAR.LOCKED, 0 );
        }

        int gearRNum = relics.EquipGearLength;
        for (int i = 0; i < gearRNum; i++) {
            FBEquipGearInfo gearInfo = relics.GetEquipGear( i );
            // A stored entry's position in the vector is used as its slot number.
            BTLocalUser.Instance.AssignGearRelic( i, gearInfo );
        }

        //-- User info
        FBUser userInfo = new FBUser();
        saveData.GetUser( userInfo );

        // User fields map one to one onto BTLocalUser setters, in the order they were written.
        BTLocalUser.Instance.SetUserId( userInfo.Id );
        BTLocalUser.Instance.SetName( userInfo.Name );
        BTLocalUser.Instance.SetLastCoupon( userInfo.LastCoupon );
        BTLocalUser.Instance.SetCurrentFloor( userInfo.CurrentFloor );
        BTLocalUser.Instance.SetMaxThisTimeStage( userInfo.CurrentMaxFloor );
        BTLocalUser.Instance.AssignSubToken( SUB_TOKEN.DECK_MINION, userInfo.LevDeckMinion );
        BTLocalUser.Instance.AssignSubToken( SUB_TOKEN.INVEN_MINION, userInfo.LevInvenMinion );
        BTLocalUser.Instance.AssignSubToken( SUB_TOKEN.INVEN_RELIC, userInfo.LevInvenRelic );
        BTLocalUser.Instance.SetArchievement_totalMedal( userInfo.ArchievementTotalMedal );
        BTLocalUser.Instance.SetArchievement_totalReinforce( userInfo.ArchievementTotalReinforce );
        BTLocalUser.Instance.SetArchievement_totalRev( userInfo.ArchievementTotalRev );
        BTLocalUser.Instance.SetScore_maxStage( userInfo.ScoreMaxStage );
        BTLocalUser.Instance.SetLoadedShopSpeed2Time( userInfo.Speed2Time );
        BTLocalUser.Instance.SetLoadedShopPowerup10Time( userInfo.Powerup10Time );
        BTLocalUser.Instance.SetLoadedTimeAttendReward( userInfo.TimeAttedReward );

        // Reserve slots are mapped back to the setters that match the getters SaveUserData used
        // for each slot.
        BTLocalUser.Instance.SetArchievement_totalRebirth( userInfo.Reserve0 );
        BTLocalUser.Instance.SetLastOpenDungeonNum( userInfo.Reserve1 );
        BTLocalUser.Instance.SetLevel_RebirthStage50( userInfo.Reserve2 );
        BTLocalUser.Instance.SetLevel_QuestBuff( userInfo.Reserve3 );
        BTLocalUser.Instance.SetLastMaxStage( userInfo.Reserve4 );
        BTLocalUser.Instance.SetDumDia( userInfo.Reserve5 );

        // The time reserve slots are read back by position. TimeReserve3, written as the save
        // time, becomes the last update time.
        BTLocalUser.Instance.SetLoadedShopGetGoldTime( userInfo.TimeReserve1 );
        BTLocalUser.Instance.SetLoadedShopSpeed5( userInfo.TimeReserve2 );
        BTLocalUser.Instance.SetLoadedLastUpdateTime( userInfo.TimeReserve3 );

        // Buy counts are restored only for as many entries as the save holds.
        for (int i = 0; i < userInfo.NumBuyShopItemLength; i++) {
            BTLocalUser.Instance.SetNumBuyShopItem( i, userInfo.GetNumBuyShopItem(i) );
        }


        //-- Magic
        FBMagic magics = new FBMagic();
        saveData.GetMagic( magics );

        BTLocalUser.Instance.ClearLoadedMagicData();
        int magicNum = magics.MagicListLength;

        // Always produces Defs.TOTAL_MAGICS entries. Indices beyond the stored list get a default
        // entry: own index, closed, level 0, deck -1, time 0. For example, with 3 stored and 5
        // total, indices 3 and 4 are defaults. Stored entries past the total are not read.
        for (int i = 0; i < Defs.TOTAL_MAGICS; i++) {
            if (magicNum - 1 < i) {
                BTMagicData mNewData = new BTMagicData( i, false, 0, -1, 0 );
                BTLocalUser.Instance.AddLoadedMagicData( mNewData );

            } else {
                FBMagicInfo mInfo = magics.GetMagicList( i );
                BTMagicData mData = new BTMagicData( mInfo.Index, mInfo.IsOpened, mInfo.Lev, mInfo.DeckNum, mInfo.Time );
                BTLocalUser.Instance.AddLoadedMagicData( mData );
            }

        }

        // The unlock index is restored after the magic list has been rebuilt.
        BTLocalUser.Instance.SetLoadedUnlockMagicIndex( magics.UnlockMagicIndex );

        //-- Tutiorial
        for (int i = 0; i < saveData.TutoialLength; i++) {
            // Each stored flag is applied by casting its vector index to TUTORIAL_INDEX.
            BTLocalUser.Instance.SetTutorialDone( (TUTORIAL_INDEX)i, saveData.GetTutoial( i ) );

        }


        // ... get Signature
		int sig = saveData.Signature;


        // Reached only when every section has been applied. Decoding or identifier failures throw
        // before this point.
        return true;
    }

    /// <summary>
    /// Mirrors LoadUserData but reads the temporary key written by OverWriteUserData, and it also
    /// resets daily quest state. Any change to how a section is read must be made in both loaders.
    /// </summary>
    public static bool LoadTmpUserData() {
        string saveDat = PlayerPrefs.GetString( FILENAME_FORMAT_SAVE_TMP, string.Empty );
        if (saveDat == string.Empty) {
            return false;
        }

        // The same base64 decoding as the main loader. Malformed text throws before any state is
        // cleared.
        byte[] byteData = System.Convert.FromBase64String( saveDat );
        ByteBuffer bb = new ByteBuffer( byteData );

        // ... Verify it.
        if (!Save.SaveBufferHasIdentifier( bb )) {
            throw new System.Exception( "Identifier test failed, you sure the identifier is identical to the generated schema's one?" );
        }

        // Runs only after the identifier check passes, as in LoadUserData.
        BTLocalUser.Instance.ClearLoadUserInfoLists();

        Save saveData = Save.GetRootAsSave( bb );


        //-- Token
        FBTokens tokens = new FBTokens();
        saveData.GetToken( tokens );

        BTLocalUser.Instance.AssignToken( TOKEN.GOLD, new BTDouble( tokens.Gold ) );
        BTLocalUser.Instance.AssignToken( TOKEN.MEDAL, new BTDouble( tokens.Medal ) );
        BTLocalUser.Instance.AssignToken( TOKEN.DIAMOND, new BTDouble( tokens.Dia ) );
        BTLocalUser.Instance.AssignToken( TOKEN.HONOR, new BTDouble( tokens.HighMedal ) );
        BTLocalUser.Instance.AssignToken( TOKEN.TROPHY, new BTDouble( tokens.Trophy ) );

        BTLocalUser.Instance.AssignToken( TOKEN.DUNGEON_TICKET, new BTDouble( tokens.TicketDungeon.Num ), false );
        BTLocalUser.Instance.AssignToken( TOKEN.MINION_TICKET, new BTDouble( tokens.TicketMinion.Num ), false );
        BTLocalUser.Instance.AssignToken( TOKEN.RELIC_TICKET, new BTDouble( tokens.TicketRelic.Num ), false );
        BTLocalUser.Instance.AssignToken( TOKEN.PVP_TICKET, new BTDouble( tokens.TicketPVP.Num ), false );

        BTLocalUser.Instance.AssignToken( TOKEN.MATERIAL_0, new BTDouble( tokens.Material0 ) );
        BTLocalUser.Instance.AssignToken( TOKEN.MATERIAL_1, new BTDouble( tokens.Material1 ) );
        BTLocalUser.Instance.AssignToken( TOKEN.MATERIAL_2, new BTDouble( tokens.Material2 ) );
        BTLocalUser.Instance.AssignToken( TOKEN.MATERIAL_3, new BTDouble( tokens.Material3 ) );
        BTLocalUser.Instance.AssignToken( TOKEN.MATERIAL_4, new BTDouble( tokens.Material4 ) );

        BTLocalUser.Instance.SetLoadedTicketEndTime( TOKEN.DUNGEON_TICKET, tokens.TicketDungeon.Time );
        BTLocalUser.Instance.SetLoadedTicketEndTime( TOKEN.MINION_TICKET, tokens.TicketMinion.Time );
        BTLocalUser.Instance.SetLoadedTicketEndTime( TOKEN.RELIC_TICKET, tokens.TicketRelic.Time );
        BTLocalUser.Instance.SetLoadedTicketEndTime( TOKEN.PVP_TICKET, tokens.TicketPVP.Time );

        //-- Dungeon.
        FBDungeon dungeons = new FBDungeon();
        saveData.GetDungeon( dungeons );

        BTLocalUser.Instance.ClearLoadedDungeonInfo();
        int dungeonNum = dungeons.DungeonListLength;
        // Dungeon entries are rebuilt in stored order after the list is cleared.
        for (int i = 0; i < dungeonNum; i++) {
            FBDungeonInfo dInfo = dungeons.GetDungeonList( i );
            BTDungeonInfo btDInfo = new BTDungeonInfo( dInfo.IsDoing, dInfo.Time, dInfo.Difficulty, dInfo.Progress );

            BTLocalUser.Instance.AddLoadedDungeonInfo( btDInfo );
        }

        FBDungeonTimeInfo searchInfo = dungeons.LastSearch;
        if (searchInfo.IsDoing) {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo( searchInfo.Time );
        } else {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo( 0 );
        }

        //-- Quest.
        FBQuest quests = new FBQuest();
        saveData.GetQuest( quests );
        BTLocalUser.Instance.SetLoadedQuestNextAutoIndex( quests.AutoIndex );
        BTLocalUser.Instance.SetLoadedQuestLastTime( quests.AutoTime );

        BTLocalUser.Instance.ClearLoadedQuestInfo();
        int questNum = quests.QuestListLength;
        for (int i = 0; i < questNum; i++) {
            FBQuestInfo qInfo = quests.GetQuestList( i );
            BTLocalUser.Instance.AddLoadedQuestInfo( qInfo );
        }

        //-- Minion
        FBMinion minions = new FBMinion();
        saveData.GetMinion( minions );

        BTLocalUser.Instance.ClearLoadedMinionData();
        int mNum = minions.MinionListLength;
        for (int i = 0; i < mNum; i++) {
            FBMinionInfo mInfo = minions.GetMinionList( i );
            BTMinionData mData = new BTMinionData( mInfo.Id, mInfo.Index, mInfo.Rank, mInfo.Lev, mInfo.Reinforce, mInfo.IsOnDeck );
            BTLocalUser.Instance.AddLoadedMinionData( mData );
        }

        // .. shop
        BTLocalUser.Instance.ClearLoadedShopMinionData();
        int msNum = minions.ShopListLength;
        for (int i = 0; i < msNum; i++) {
            FBShopInfo fbInfo = minions.GetShopList( i );

            BTShopItem msInfo = new BTShopItem( fbInfo.Index,  (TYPE_SHOP_ITEM)fbInfo.Type );

            BTLocalUser.Instance.AddLoadedShopMinionData( msInfo );
        }

        //-- Relic
        FBRelic relics = new FBRelic();
        saveData.GetRelic( relics );

        BTLocalUser.Instance.ClearLoadedRelicData();
        int rNum = relics.RelicListLength;
        for (int i = 0; i < rNum; i++) {
            FBRelicInfo rInfo = relics.GetRelicList( i );
            BTLocalUser.Instance.AddLoadedRelicData( rInfo );
        }

        // .. shop
        BTLocalUser.Instance.ClearLoadedShopRelicData();
        int rsNum = relics.ShopListLength;
        for (int i = 0; i < rsNum; i++) {
            FBShopInfo fbInfo = relics.GetShopList( i );

            BTShopItem rsInfo = new BTShopItem( fbInfo.Index,  (TYPE_SHOP_ITEM)fbInfo.Type  );

            BTLocalUser.Instance.AddLoadedShopRelicData( rsInfo );
        }

        //-- RelicGear
        // ... Just initialize them load-able
        for (int i = 0; i < 10; i++) {
            // The same reset of the first 10 gear slots to LOCKED, so slots missing from the
            // temporary save stay locked.
            BTLocalUser.Instance.AssignGearRelic( i, STATUS_GEAR.LOCKED, 0 );
        }

        int gearRNum = relics.EquipGearLength;
        for (int i = 0; i < gearRNum; i++) {
            FBEquipGearInfo gearInfo = relics.GetEquipGear( i );
            BTLocalUser.Instance.AssignGearRelic( i, gearInfo );
        }

        //-- User info
        FBUser userInfo = new FBUser();
        saveData.GetUser( userInfo );

        BTLocalUser.Instance.SetUserId( userInfo.Id );
        BTLocalUser.Instance.SetName( userInfo.Name );
        BTLocalUser.Instance.SetLastCoupon( userInfo.LastCoupon );
        BTLocalUser.Instance.SetCurrentFloor( userInfo.CurrentFloor );
        BTLocalUser.Instance.SetMaxThisTimeStage( userInfo.CurrentMaxFloor );
        BTLocalUser.Instance.AssignSubToken( SUB_TOKEN.DECK_MINION, userInfo.LevDeckMinion );
        BTLocalUser.Instance.AssignSubToken( SUB_TOKEN.INVEN_MINION, userInfo.LevInvenMinion );
        BTLocalUser.Instance.AssignSubToken( SUB_TOKEN.INVEN_RELIC, userInfo.LevInvenRelic );
        BTLocalUser.Instance.SetArchievement_totalMedal( userInfo.ArchievementTotalMedal );
        BTLocalUser.Instance.SetArchievement_totalReinforce( userInfo.ArchievementTotalReinforce );
        BTLocalUser.Instance.SetArchievement_totalRev( userInfo.ArchievementTotalRev );
        BTLocalUser.Instance.SetScore_maxStage( userInfo.ScoreMaxStage );
        BTLocalUser.Instance.SetLoadedShopSpeed2Time( userInfo.Speed2Time );
        BTLocalUser.Instance.SetLoadedShopPowerup10Time( userInfo.Powerup10Time );
        BTLocalUser.Instance.SetLoadedTimeAttendReward( userInfo.TimeAttedReward );

        BTLocalUser.Instance.SetArchievement_totalRebirth( userInfo.Reserve0 );
        BTLocalUser.Instance.SetLastOpenDungeonNum( userInfo.Reserve1 );
        BTLocalUser.Instance.SetLevel_RebirthStage50( userInfo.Reserve2 );
        BTLocalUser.Instance.SetLevel_QuestBuff( userInfo.Reserve3 );
        BTLocalUser.Instance.SetLastMaxStage( userInfo.Reserve4 );
        BTLocalUser.Instance.SetDumDia( userInfo.Reserve5 );

        BTLocalUser.Instance.SetLoadedShopGetGoldTime( userInfo.TimeReserve1 );
        BTLocalUser.Instance.SetLoadedShopSpeed5( userInfo.TimeReserve2 );
        BTLocalUser.Instance.SetLoadedLastUpdateTime( userInfo.TimeReserve3 );

        for (int i = 0; i < userInfo.NumBuyShopItemLength; i++) {
            BTLocalUser.Instance.SetNumBuyShopItem( i, userInfo.GetNumBuyShopItem( i ) );
        }


        //-- Magic
        FBMagic magics = new FBMagic();
        saveData.GetMagic( magics );

        BTLocalUser.Instance.ClearLoadedMagicData();
        int magicNum = magics.MagicListLength;

        // The same padding to Defs.TOTAL_MAGICS with default entries as in LoadUserData.
        for (int i = 0; i < Defs.TOTAL_MAGICS; i++) {
            if (magicNum - 1 < i) {
                BTMagicData mNewData = new BTMagicData( i, false, 0, -1, 0 );
                BTLocalUser.Instance.AddLoadedMagicData( mNewData );

            } else {
                FBMagicInfo mInfo = magics.GetMagicList( i );
                BTMagicData mData = new BTMagicData( mInfo.Index, mInfo.IsOpened, mInfo.Lev, mInfo.DeckNum, mInfo.Time );
                BTLocalUser.Instance.AddLoadedMagicData( mData );
            }

        }

        BTLocalUser.Instance.SetLoadedUnlockMagicIndex( magics.UnlockMagicIndex );

        // ... Daily
        BTLocalUser.Instance.SetLoadedDailyQuestTime( 0 );
        // Only this loader touches daily quest state. It sets the daily time to 0 and clears the
        // loaded daily quest info.
        BTLocalUser.Instance.ClearLoadedDailyQuestInfo();

        //-- Tutiorial
        for (int i = 0; i < saveData.TutoialLength; i++) {
            // Tutorial flags are applied by index, as in the main loader.
            BTLocalUser.Instance.SetTutorialDone( (TUTORIAL_INDEX)i, saveData.GetTutoial( i ) );

        }


        // ... get Signature
        int sig = saveData.Signature;


        // Returns true once all sections, including the daily reset, have been applied.
        return true;
    }

}
