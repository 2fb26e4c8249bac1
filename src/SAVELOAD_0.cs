/*
 * Turns the game's runtime state into one FlatBuffers buffer, encrypts it with SF.EncryptByte and
 * writes it to a fixed file under Application.persistentDataPath, then reads such files back into
 * BTLocalUser. SaveUserData pulls values from the BTGameController sub-controllers and from
 * BTLocalUser and builds the nested tables bottom-up. It can also return the encrypted bytes as
 * Base64. OverWriteUserData stores such a Base64 string in a separate temporary file, which
 * LoadTmpUserData parses exactly as LoadUserData parses the main file. Saving needs
 * BTGameController to be initialized. Loading only clears and refills BTLocalUser through its
 * clear, add and set calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using FlatBuffers;
using FB_BT_SAVE;
using System;
using System.Diagnostics;

using Debug = UnityEngine.Debug;

/// <summary>
/// A stateless static helper: all state lives in the BTGameController and BTLocalUser singletons
/// and in the two files on disk.
/// </summary>
public class SAVELOAD_0
{
    /// <summary>
    /// Written into the version field of every save buffer; neither loader reads it back.
    /// </summary>
    public const int VERSION_SAVEFILE = 0;
    /// <summary>
    /// Written as the signature field of every save buffer.
    /// </summary>
    private const int SIGNATURE = 770414;

    /// <summary>
    /// Every caller in this class fills the {0} slot with 0, so the main save file is im_0.dat
    /// under persistentDataPath.
    /// </summary>
    private const string FILENAME_FORMAT_SAVE = "im_{0}.dat";
    /// <summary>
    /// The temporary file imtmp_0.dat is written only by OverWriteUserData and read only by
    /// LoadTmpUserData.
    /// </summary>
    private const string FILENAME_FORMAT_SAVE_TMP = "imtmp_{0}.dat";

    /// <summary>
    /// Returns true when saving must be skipped, which happens only while BTGameController is not
    /// initialized; despite the name, no null check is made here.
    /// </summary>
    private static bool CheckNullError()
    {
        if (false == BTGameController.IsInited())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks only that the main file exists, not that it decrypts or parses, so LoadUserData can
    /// still throw on a file this method accepts.
    /// </summary>
    static public bool IsExistFile()
    {
        string file = string.Format(FILENAME_FORMAT_SAVE, 0);
        return File.Exists(Application.persistentDataPath + '/' + file);
    }

    /// <summary>
    /// Presence check for the temp file, with the same limits as IsExistFile.
    /// </summary>
    static public bool IsExistTmpFile()
    {
        string file = string.Format(FILENAME_FORMAT_SAVE_TMP, 0);
        return File.Exists(Application.persistentDataPath + '/' + file);
    }

    /// <summary>
    /// Builds the whole save in one builder, encrypts it and overwrites the main file. If the
    /// controller is not initialized it gives isSuccess false and string.Empty. An exception while
    /// encrypting or writing gives false and null. On success it gives true, plus the Base64 of the
    /// encrypted bytes when isReturnString is set and null otherwise. That Base64 string is the
    /// input OverWriteUserData expects.
    /// </summary>
    static public string SaveUserData(out bool isSuccess, bool isReturnString = false)
    {
        if (CheckNullError() == true)
        {
            isSuccess = false;
            return string.Empty;
        }

        // The 1 is only the starting capacity, because the builder grows as data is added.
        // FlatBuffers builds back to front, so every string, vector and sub-table must be finished
        // before the table that refers to it is started. That rule sets the order of the sections
        // below.
        FlatBufferBuilder fbb = new FlatBufferBuilder(1);

        // 마법책
        List<BTMagicData> magicList = BTGameController.Instance.m_magicC.GetAllMagicDatas();
        // Vector elements are prepended, so the list is walked from last to first to leave element
        // 0 first in the stored vector; the dungeon, quest, shop and gear vectors use the same
        // reverse loop.
        FB_BT_SAVE.FBMagic.StartMagicListVector(fbb, magicList.Count);
        for (int i = magicList.Count - 1; i >= 0; --i)
        {
            BTMagicData data = magicList[i];
            int timeLeftForMagicDesigreeUp = BTGameController.Instance.m_magicC.GetDegreeTime(data._index);
            // A negative remaining degree time is stored as 0: -30 becomes 0, while 120 stays 120.
            FBMagicInfo.CreateFBMagicInfo(fbb, data._index, data._isOpened, data._deckNum, data._level, Mathf.Max(timeLeftForMagicDesigreeUp, 0));
        }
        VectorOffset magicVectorOffset = fbb.EndVector();

        int unlockMagicIndex = BTGameController.Instance.m_magicC.GetUnlocakMagicIndex();
        // The magic table can be started only after EndVector, because a table cannot be open
        // while a vector is being built.
        FB_BT_SAVE.FBMagic.StartFBMagic(fbb);
        FB_BT_SAVE.FBMagic.AddMagicList(fbb, magicVectorOffset);
        FB_BT_SAVE.FBMagic.AddUnlockMagicIndex(fbb, unlockMagicIndex);
        Offset<FBMagic> magicOffset = FB_BT_SAVE.FBMagic.EndFBMagic(fbb);

        // Dungeon
        List<BTDungeonData> dungeonList = BTGameController.Instance.m_dungeonC.GetDungeonDatas();
        // The dungeon vector's element count comes from dungeonList, and the entries are then
        // written in reverse like the magic list.
        FB_BT_SAVE.FBMagic.StartMagicListVector(fbb, dungeonList.Count);
        for (int i = dungeonList.Count - 1; i >= 0; --i)
        {
            BTDungeonData data = dungeonList[i];

            // The open flag and end time come from the dungeon controller by index, not from the
            // data entry. The loader reads these first two fields back as IsDoing and Time.
            bool isOpen = BTGameController.Instance.m_dungeonC.IsOpenDungeon(data._index);
            double dungeonEndTime = BTGameController.Instance.m_dungeonC.GetDungeonEndTime(data._index);

            // Difficulty is capped at 5 before writing, so a difficulty of 7 is saved as 5.
            if(data._difficulty >= 6)
            {
                data._difficulty = 5;
            }
            
            // Progress is capped at 9 the same way, so a progress of 12 is saved as 9.
            if(data._progress >= 10)
            {
                data._progress = 9;
            }

            FBDungeonInfo.CreateFBDungeonInfo(fbb, isOpen, dungeonEndTime, data._difficulty, data._progress);
        }
        VectorOffset dungeonVectorOffset = fbb.EndVector();

        // Search state is read once for the whole dungeon section and stored apart from the
        // per-dungeon list.
        bool isSearching = BTGameController.Instance.m_dungeonC.GetIsSearchDungeon();
        double searchEndTime = BTGameController.Instance.m_dungeonC.GetSearchEndTime();

        FB_BT_SAVE.FBDungeon.StartFBDungeon(fbb);
        FB_BT_SAVE.FBDungeon.AddDungeonList(fbb, dungeonVectorOffset);
        // The last-search value is created inside the open dungeon table and added immediately.
        // The ticket values below are paired the same way, each created right before its Add call.
        Offset<FBDungeonTimeInfo> searchOffset =
            FB_BT_SAVE.FBDungeonTimeInfo.CreateFBDungeonTimeInfo(fbb, isSearching, searchEndTime);
        FB_BT_SAVE.FBDungeon.AddLastSearch(fbb, searchOffset);
        Offset<FBDungeon> dungeonOffset = FB_BT_SAVE.FBDungeon.EndFBDungeon(fbb);
        
        // Tokens 
        StringOffset _gold = fbb.CreateString(BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetData());
        // Each token is saved as the string that GetData returns, and the loader wraps that string
        // in a new BTDouble. Every token string is created before StartFBTokens because strings
        // cannot be written while a table is open.
        StringOffset _medal = fbb.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MEDAL).GetData());
        StringOffset _dia = fbb.CreateString(BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetData());
        StringOffset _highMedal = fbb.CreateString(BTLocalUser.Instance.GetToken(TOKEN.HONOR).GetData());
        StringOffset _trophy = fbb.CreateString(BTLocalUser.Instance.GetToken(TOKEN.TROPHY).GetData());

        StringOffset _material0 = fbb.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_0).GetData());
        StringOffset _material1 = fbb.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_1).GetData());
        StringOffset _material2 = fbb.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_2).GetData());
        StringOffset _material3 = fbb.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_3).GetData());
        StringOffset _material4 = fbb.CreateString(BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_4).GetData());

        
        // Only values prepared earlier, or created and added back to back, may appear between
        // StartFBTokens and EndFBTokens.
        FB_BT_SAVE.FBTokens.StartFBTokens(fbb);
        FB_BT_SAVE.FBTokens.AddGold(fbb, _gold);
        FB_BT_SAVE.FBTokens.AddMedal(fbb, _medal);
        FB_BT_SAVE.FBTokens.AddDia(fbb, _dia);
        FB_BT_SAVE.FBTokens.AddHighMedal(fbb, _highMedal);
        FB_BT_SAVE.FBTokens.AddTrophy(fbb, _trophy);

        // Holds each ticket's end time in turn and is reused for the dungeon, minion and relic
        // tickets.
        double endTime;

        // ticketDungeon
        endTime = BTGameController.Instance.m_dungeonC.GetTicketEndTime();
        // The ticket count comes from GetInt1000ForSecure on the user's token, while the end time
        // comes from the controller that owns the ticket: dungeon, minion shop or relic shop.
        Offset<FBTicket> _ticketDungeon = FB_BT_SAVE.FBTicket.CreateFBTicket(fbb, BTLocalUser.Instance.GetToken(TOKEN.DUNGEON_TICKET).GetInt1000ForSecure(), endTime);
        FB_BT_SAVE.FBTokens.AddTicketDungeon(fbb, _ticketDungeon);

        // ticketMinion
        endTime = BTGameController.Instance.m_myDeckC.GetShopEndTime();
        Offset<FBTicket> _ticketMinion = FB_BT_SAVE.FBTicket.CreateFBTicket(fbb, BTLocalUser.Instance.GetToken(TOKEN.MINION_TICKET).GetInt1000ForSecure(), endTime);
        FB_BT_SAVE.FBTokens.AddTicketMinion(fbb, _ticketMinion);

        // ticketRelic
        endTime = BTGameController.Instance.m_relicC.GetShopEndTime();
        Offset<FBTicket> _ticketRelic = FB_BT_SAVE.FBTicket.CreateFBTicket(fbb, BTLocalUser.Instance.GetToken(TOKEN.RELIC_TICKET).GetInt1000ForSecure(), endTime);
        FB_BT_SAVE.FBTokens.AddTicketRelic(fbb, _ticketRelic);

        // The PVP ticket is written with a fixed end time instead of a controller value, and the
        // loader passes that value to SetLoadedTicketEndTime like the others.
        Offset<FBTicket> _ticketPVP = FB_BT_SAVE.FBTicket.CreateFBTicket(fbb, BTLocalUser.Instance.GetToken(TOKEN.PVP_TICKET).GetInt1000ForSecure(), 1234.0d);
        FB_BT_SAVE.FBTokens.AddTicketPVP(fbb, _ticketPVP);

        // The material strings were created before the table opened, so only their offsets are
        // added here.
        FB_BT_SAVE.FBTokens.AddMaterial0(fbb, _material0);
        FB_BT_SAVE.FBTokens.AddMaterial1(fbb, _material1);
        FB_BT_SAVE.FBTokens.AddMaterial2(fbb, _material2);
        FB_BT_SAVE.FBTokens.AddMaterial3(fbb, _material3);
        FB_BT_SAVE.FBTokens.AddMaterial4(fbb, _material4);

        Offset<FBTokens> tokensOffset = FB_BT_SAVE.FBTokens.EndFBTokens(fbb);

        // Quest
        int size = BTGameController.Instance.m_questC.GetQuestNum();
        // Quests are fetched by index 0 to size-1 from the quest controller rather than from a
        // list, and GetDoingInfo takes the same index.
        FB_BT_SAVE.FBQuest.StartQuestListVector(fbb, size);
        // A quest keeps its progress only if it is auto or opened. Any other quest is saved as
        // closed, with isDoing false and an end time of 0, whatever its runtime state.
        for (int i = size - 1; i >= 0; --i)
        {
            QuestData data = BTGameController.Instance.m_questC.GetQuestData(i);

            bool isOpened = data._isOpened;
            int level = data._level.GetValue();
            bool isDoing;
            double questEndTime;
            if (data._isAuto)
            {
                BTGameController.Instance.m_questC.GetDoingInfo(i, out isDoing, out questEndTime);
            }
            else if (data._isOpened)
            {
                BTGameController.Instance.m_questC.GetDoingInfo(i, out isDoing, out questEndTime);
            }
            else
            {
                // For example, a quest with _isAuto and _isOpened both false and level 3 is saved
                // as opened false, doing false, level 3, time 0.0. The level is kept even for
                // closed quests.
                isDoing = false;
                isOpened = false;
                questEndTime = 0.0d;
            }
            FBQuestInfo.CreateFBQuestInfo(fbb, isOpened, isDoing, level, questEndTime);
        }
        VectorOffset questVectorOffset = fbb.EndVector();

        FB_BT_SAVE.FBQuest.StartFBQuest(fbb);
        FB_BT_SAVE.FBQuest.AddQuestList(fbb, questVectorOffset);
        // The next auto-quest index is stored beside the list so the loader can restore it through
        // SetLoadedQuestNextAutoIndex.
        FB_BT_SAVE.FBQuest.AddAutoIndex(fbb, BTGameController.Instance.m_questC.GetAutoQuestNextIndex());
        // AutoTime is the moment of saving as a UTC Unix timestamp, not a value kept by the quest
        // controller. The loader hands it to SetLoadedQuestLastTime.
        FB_BT_SAVE.FBQuest.AddAutoTime(fbb, Formula.GetUnixTimeStampUTC());
        Offset<FBQuest> quest = FB_BT_SAVE.FBQuest.EndFBQuest(fbb);
        
        // Minion
        List<BTItem> listMinion = BTGameController.Instance.m_myDeckC.GetAllItemList();
        // Each item from GetAllItemList is read through the BTMinionData fields.
        FB_BT_SAVE.FBMinion.StartMinionListVector(fbb, listMinion.Count);

        for (int i = 0; i < listMinion.Count; i++)
        {
            BTItem item = listMinion[i];
            BTMinionData minion = item as BTMinionData;

            // Reinforce is unwrapped with GetValue into a plain number. The loader rebuilds each
            // minion with the BTMinionData constructor in the same field order: id, index, rank,
            // level, reinforce, deck flag.
            FBMinionInfo.CreateFBMinionInfo(fbb, minion.GetId(), minion._index, minion._rank, minion._level, minion._reinforce.GetValue(), minion._isOnDeck);
        }
        VectorOffset minionListOff = fbb.EndVector();

        // Each shop slot is stored as its index plus its TYPE_SHOP_ITEM value cast to int, and the
        // loader casts that value back to TYPE_SHOP_ITEM.
        List<BTShopItem> listShopMinion = BTGameController.Instance.m_myDeckC.GetShopList();
        FB_BT_SAVE.FBMinion.StartShopListVector(fbb, listShopMinion.Count);
        for (int i = listShopMinion.Count - 1; i >= 0; --i)
        {
            BTShopItem data = listShopMinion[i];
            FBShopInfo.CreateFBShopInfo(fbb, data._index, (int)data._type);
        }
        VectorOffset shopMinionListOff = fbb.EndVector();

        FB_BT_SAVE.FBMinion.StartFBMinion(fbb);
        FB_BT_SAVE.FBMinion.AddMinionList(fbb, minionListOff);
        FB_BT_SAVE.FBMinion.AddShopList(fbb, shopMinionListOff);
        Offset<FBMinion> minionOffset = FB_BT_SAVE.FBMinion.EndFBMinion(fbb);

        // Relic
        List<BTItem> listRelic = BTGameController.Instance.m_relicC.GetAllItemList();
        // Relics have no level field. The loader passes the raw FBRelicInfo to BTLocalUser instead
        // of building a BTRelicData.
        FB_BT_SAVE.FBRelic.StartRelicListVector(fbb, listRelic.Count);
        for (int i = 0; i < listRelic.Count; i++)
        {
            BTItem item = listRelic[i];
            BTRelicData relic = item as BTRelicData;

            FBRelicInfo.CreateFBRelicInfo(fbb, relic.GetId(), relic._index, relic._rank, relic._reinforce.GetValue(), relic._isOnDeck);
        }
        VectorOffset relicListOff = fbb.EndVector();

        List<BTShopItem> listShopRelic = BTGameController.Instance.m_relicC.GetShopList();
        FB_BT_SAVE.FBRelic.StartShopListVector(fbb, listShopRelic.Count);
        for (int i = listShopRelic.Count - 1; i >= 0; --i)
        {
            BTShopItem data = listShopRelic[i];
            FBShopInfo.CreateFBShopInfo(fbb, data._index, (int)data._type);
        }
        VectorOffset shopRelicListOff = fbb.EndVector();

        // The gear array is saved as is, one entry per slot, as the gear status cast to int plus
        // the equipped relic id. The loader maps each entry back to a slot by position.
        BTGearRelic[] gears = BTLocalUser.Instance._gearRelics;
        FB_BT_SAVE.FBRelic.StartEquipGearVector(fbb, gears.Length);
        for (int i = gears.Length - 1; i >= 0; --i)
        {
            BTGearRelic data = gears[i];
            FBEquipGearInfo.CreateFBEquipGearInfo(fbb, (int)data._statusGear, data._idRelic);
        }

        VectorOffset equipgearListOff = fbb.EndVector();

        FB_BT_SAVE.FBRelic.StartFBRelic(fbb);
        FB_BT_SAVE.FBRelic.AddRelicList(fbb, relicListOff);
        FB_BT_SAVE.FBRelic.AddShopList(fbb, shopRelicListOff);
        FB_BT_SAVE.FBRelic.AddEquipGear(fbb, equipgearListOff);
        Offset<FBRelic> relicOffset = FB_BT_SAVE.FBRelic.EndFBRelic(fbb);

        // User Info

        StringOffset id = fbb.CreateString(BTLocalUser.Instance.GetUserId());
        // All user strings, and the purchase-count vector below, must exist before StartFBUser
        // opens the user table.
        StringOffset name = fbb.CreateString(BTLocalUser.Instance.GetUserName());
        StringOffset lastCoupon = fbb.CreateString(BTLocalUser.Instance.GetLastCoupon());

        // Purchase counts are unwrapped into a plain int array of exactly SHOP_ITEM_INDEX.__SIZE
        // entries, so numBuyShopItem must hold at least that many. CreateNumBuyShopItemVector
        // takes the whole array in normal order, so no reverse loop is needed.
        BTSafeInt[] numBuyShopItem = BTLocalUser.Instance.GetNumBuyShopItems();
        int[] buyCounts = new int[SHOP_ITEM_INDEX.__SIZE];
        for (int i = 0; i < SHOP_ITEM_INDEX.__SIZE; i++)
            buyCounts[i] = numBuyShopItem[i].GetValue();
        VectorOffset numBuyShopItemOffset = FB_BT_SAVE.FBUser.CreateNumBuyShopItemVector(fbb, buyCounts);

        FB_BT_SAVE.FBUser.StartFBUser(fbb);

        FB_BT_SAVE.FBUser.AddId(fbb, id);
        FB_BT_SAVE.FBUser.AddName(fbb, name);
        FB_BT_SAVE.FBUser.AddLastCoupon(fbb, lastCoupon);

        // current, max floor
        FB_BT_SAVE.FBUser.AddCurrentFloor(fbb, BTLocalUser.Instance.GetCurrentFloor());
        // The current floor and this run's max stage are stored as separate fields and restored by
        // matching setters.
        FB_BT_SAVE.FBUser.AddCurrentMaxFloor(fbb, BTLocalUser.Instance.GetMaxThisTimeStage());

        // subtoken
        FB_BT_SAVE.FBUser.AddLevDeckMinion(fbb, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.DECK_MINION));
        // The sub-token levels for the minion deck, minion inventory and relic inventory are
        // stored as three separate fields.
        FB_BT_SAVE.FBUser.AddLevInvenMinion(fbb, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_MINION));
        FB_BT_SAVE.FBUser.AddLevInvenRelic(fbb, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_RELIC));
        // The dungeon-ticket level is always written as 0, and neither loader reads it back.
        FB_BT_SAVE.FBUser.AddLevDungeonTicket(fbb, 0);

        // Achieve
        FB_BT_SAVE.FBUser.AddArchievementTotalMedal(fbb, BTLocalUser.Instance.GetArchievement_totalMedal());
        // Achievement totals are copied straight from BTLocalUser and restored by matching
        // setters.
        FB_BT_SAVE.FBUser.AddArchievementTotalReinforce(fbb, BTLocalUser.Instance.GetArchievement_totalReinforce());
        FB_BT_SAVE.FBUser.AddArchievementTotalRev(fbb, BTLocalUser.Instance.GetArchievement_totalRev());

        // Score
        FB_BT_SAVE.FBUser.AddScoreMaxStage(fbb, BTLocalUser.Instance.GetScore_maxStage());

        // 시간제한 상점
        FB_BT_SAVE.FBUser.AddSpeed2Time(fbb, (int)BTGameController.Instance.m_shopC.GetUpgradeEndTime(SHOP_ITEM_INDEX.SPEED2));
        // Upgrade end times are cast from double to int here, dropping any fraction, so 1700.9
        // becomes 1700. The GET_GOLD end time is instead kept as a double in TimeReserve1.
        FB_BT_SAVE.FBUser.AddPowerup10Time(fbb, (int)BTGameController.Instance.m_shopC.GetUpgradeEndTime(SHOP_ITEM_INDEX.POWERUP));
        // GetGoldTime is written as 0; the gold upgrade's real end time travels in TimeReserve1
        // and is loaded from there.
        FB_BT_SAVE.FBUser.AddGetGoldTime(fbb, 0);

        // 인앱결재 구매건수
        FB_BT_SAVE.FBUser.AddNumBuyShopItem(fbb, numBuyShopItemOffset);

        // 시간값
        double timestampReward = BTGameController.Instance.m_boxC.GetRewardAttendTime();
        // The attendance-reward timestamp is stored as a double and comes back through
        // SetLoadedTimeAttendReward.
        FB_BT_SAVE.FBUser.AddTimeAttedReward(fbb, timestampReward);
        FB_BT_SAVE.FBUser.AddTimeReserve1(fbb, BTGameController.Instance.m_shopC.GetUpgradeEndTime(SHOP_ITEM_INDEX.GET_GOLD));
        // TimeReserve2 to TimeReserve10, and Reserve4 to Reserve10 below, are written as zero and
        // read by neither loader.
        FB_BT_SAVE.FBUser.AddTimeReserve2(fbb, 0.0d);
        FB_BT_SAVE.FBUser.AddTimeReserve3(fbb, 0.0d);
        FB_BT_SAVE.FBUser.AddTimeReserve4(fbb, 0.0d);
        FB_BT_SAVE.FBUser.AddTimeReserve5(fbb, 0.0d);
        FB_BT_SAVE.FBUser.AddTimeReserve6(fbb, 0.0d);
        FB_BT_SAVE.FBUser.AddTimeReserve7(fbb, 0.0d);
        FB_BT_SAVE.FBUser.AddTimeReserve8(fbb, 0.0d);
        FB_BT_SAVE.FBUser.AddTimeReserve9(fbb, 0.0d);
        FB_BT_SAVE.FBUser.AddTimeReserve10(fbb, 0.0d);

        // 회차 리셋 관련 (이전 최고치성장 누적합, 마지막 던전)
        FB_BT_SAVE.FBUser.AddReserve0(fbb, BTLocalUser.Instance.GetArchievement_totalRebirth());
        // Reserve0 to Reserve3 hold, in order, the rebirth total, the last opened dungeon number,
        // the rebirth stage-50 level and the quest-buff level. Both loaders map each slot back to
        // the same setter, so the slot order must stay the same on both sides.
        FB_BT_SAVE.FBUser.AddReserve1(fbb, BTLocalUser.Instance.GetLastOpenDungeonNum());
        FB_BT_SAVE.FBUser.AddReserve2(fbb, BTLocalUser.Instance.GetLevel_RebirthStage50());
        FB_BT_SAVE.FBUser.AddReserve3(fbb, BTLocalUser.Instance.GetLevel_QuestBuff());

        FB_BT_SAVE.FBUser.AddReserve4(fbb, 0);
        FB_BT_SAVE.FBUser.AddReserve5(fbb, 0);
        FB_BT_SAVE.FBUser.AddReserve6(fbb, 0);
        FB_BT_SAVE.FBUser.AddReserve7(fbb, 0);
        FB_BT_SAVE.FBUser.AddReserve8(fbb, 0);
        FB_BT_SAVE.FBUser.AddReserve9(fbb, 0);
        FB_BT_SAVE.FBUser.AddReserve10(fbb, 0);

        Offset<FBUser> user = FB_BT_SAVE.FBUser.EndFBUser(fbb);

        // 튜토리얼
        bool[] tutorialArray = new bool[(int)TUTORIAL_INDEX.MAX];
        // Sets one flag per TUTORIAL_INDEX from FIRST_GAME_START up to MAX; any entries below
        // FIRST_GAME_START stay false. The loader turns each array position back into a
        // TUTORIAL_INDEX.
        for (TUTORIAL_INDEX idx = TUTORIAL_INDEX.FIRST_GAME_START; idx < TUTORIAL_INDEX.MAX; ++idx)
        {
            tutorialArray[(int)idx] = BTLocalUser.Instance.GetTutorialDone(idx);
        }
        VectorOffset tutoialListOff = FB_BT_SAVE.Save.CreateTutoialVector(fbb, tutorialArray);
        
        ////////////////////////////////////////////////////
        // Save
        FB_BT_SAVE.Save.StartSave(fbb);
        // The root table is opened only once every section offset exists. Fields are found by
        // slot, so the order of these Add calls does not change how the buffer is read.
        FB_BT_SAVE.Save.AddVersion(fbb, VERSION_SAVEFILE);
        FB_BT_SAVE.Save.AddToken(fbb, tokensOffset);
        FB_BT_SAVE.Save.AddQuest(fbb, quest);
        FB_BT_SAVE.Save.AddMinion(fbb, minionOffset);
        FB_BT_SAVE.Save.AddRelic(fbb, relicOffset);
        FB_BT_SAVE.Save.AddUser(fbb, user);
        FB_BT_SAVE.Save.AddMagic(fbb, magicOffset);
        FB_BT_SAVE.Save.AddDungeon(fbb, dungeonOffset);
        FB_BT_SAVE.Save.AddDungeon(fbb, dungeonOffset);
        FB_BT_SAVE.Save.AddTutoial(fbb, tutoialListOff);
        FB_BT_SAVE.Save.AddSignature(fbb, SIGNATURE);
        Offset<Save> save = FB_BT_SAVE.Save.EndSave(fbb);
        // Finishing writes the root offset and the file identifier that SaveBufferHasIdentifier
        // checks in both loaders.
        FB_BT_SAVE.Save.FinishSaveBuffer(fbb, save);

        string file = string.Format(FILENAME_FORMAT_SAVE, 0);
        // The finished bytes sit at the end of the builder's backing array, starting at
        // DataBuffer.Position and running for fbb.Offset bytes. The stream wraps just that slice,
        // and ToArray copies it out.
        MemoryStream ms = new MemoryStream(fbb.DataBuffer.Data, fbb.DataBuffer.Position, fbb.Offset);

        try
        {
            byte[] encodedByte = SF.EncryptByte(ms.ToArray());

            // The main file is overwritten in one call, and nothing else on disk is touched.
            File.WriteAllBytes(Application.persistentDataPath + '/' + file, encodedByte);

            if (isReturnString == true)
            {
                isSuccess = true;
                return System.Convert.ToBase64String(encodedByte);
            }
        }
        catch
        {
            // Any exception from encryption or writing is reported only through isSuccess false
            // and a null result.
            isSuccess = false;
            return null;
        }        
        finally
        {
            // Runs on every path out of the try, including both early returns, so the stream is
            // always disposed.
            ms.Dispose();
        }

        // Reached when isReturnString is false: the save succeeded and no string is returned.
        isSuccess = true;
        return null;
    }

    /// <summary>
    /// Expects the Base64 form that SaveUserData returns. It writes the still-encrypted bytes to
    /// the temp file without checking them, and leaves the main file alone. A malformed string
    /// makes Convert.FromBase64String throw a FormatException before anything is written.
    /// </summary>
    static public void OverWriteUserData(string encryptedBase64String)
    {
        byte[] dec = Convert.FromBase64String(encryptedBase64String);
        string file = string.Format(FILENAME_FORMAT_SAVE_TMP, 0);
        File.WriteAllBytes(Application.persistentDataPath + '/' + file, dec);
    }

    /// <summary>
    /// Reads the main file, decrypts it, checks the FlatBuffers identifier and pushes every section
    /// into BTLocalUser. It returns false only when the file is missing and true once all sections
    /// are applied. A failed identifier check throws, and read or decryption errors are not caught
    /// here.
    /// </summary>
    static public bool LoadUserData()
    {
        string file = string.Format(FILENAME_FORMAT_SAVE, 0);
        if (File.Exists(Application.persistentDataPath + '/' + file) == false)
        {
            return false;
        }

        byte[] encodedByte = File.ReadAllBytes(Application.persistentDataPath + '/' + file);

        // Decryption must reverse SF.EncryptByte from SaveUserData; the ByteBuffer then reads the
        // plain FlatBuffers bytes directly.
        ByteBuffer bb = new ByteBuffer(SF.DecryptByte(encodedByte));

        // The identifier is checked before any clearing, so a file that fails here leaves
        // BTLocalUser as it was.
        if (!Save.SaveBufferHasIdentifier(bb))
            throw new Exception("Identifier test failed, you sure the " +
                    "identifier is identical to the generated schema's one?");
        
        // From this point BTLocalUser is replaced section by section.
        BTLocalUser.Instance.ClearLoadUserInfoLists();
        
        Save save = Save.GetRootAsSave(bb);

        // Token
        FBTokens token = new FBTokens();
        // Each sub-table is read through an accessor object passed into the matching Get call, and
        // the accessor reads lazily from the shared ByteBuffer.
        save.GetToken(token);

        // Each token string written by GetData at save time becomes a new BTDouble here.
        BTLocalUser.Instance.AssignToken(TOKEN.GOLD,
            new BTDouble(token.Gold), false); 
        BTLocalUser.Instance.AssignToken(TOKEN.MEDAL,
            new BTDouble(token.Medal), false);
        BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND,
            new BTDouble(token.Dia), false);
        BTLocalUser.Instance.AssignToken(TOKEN.HONOR,
            new BTDouble(token.HighMedal), false);
        BTLocalUser.Instance.AssignToken(TOKEN.TROPHY,
            new BTDouble(token.Trophy), false);

        // Ticket counts come from each ticket's Num; their end times are applied separately just
        // below.
        BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET,
            new BTDouble(token.TicketDungeon.Num), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MINION_TICKET,
            new BTDouble(token.TicketMinion.Num), false);
        BTLocalUser.Instance.AssignToken(TOKEN.RELIC_TICKET,
            new BTDouble(token.TicketRelic.Num), false);
        BTLocalUser.Instance.AssignToken(TOKEN.PVP_TICKET,
            new BTDouble(token.TicketPVP.Num), false);

        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_0,
            new BTDouble(token.Material0), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_1,
            new BTDouble(token.Material1), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_2,
            new BTDouble(token.Material2), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_3,
            new BTDouble(token.Material3), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_4,
            new BTDouble(token.Material4), false);

        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.DUNGEON_TICKET, token.TicketDungeon.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.MINION_TICKET, token.TicketMinion.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.RELIC_TICKET, token.TicketRelic.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.PVP_TICKET, token.TicketPVP.Time);

        // Dungeon

        // 마지막 던전 업데이트 데이타 리셋
        BTLocalUser.Instance.ClearLoadedDungeonInfo();

        // Dungeons are added in stored order, which matches the controller's list order because
        // the save loop ran in reverse.
        FB_BT_SAVE.FBDungeon dungeons = new FB_BT_SAVE.FBDungeon();
        save.GetDungeon(dungeons);
        int numDungeons = dungeons.DungeonListLength;
        for (int i = 0; i < numDungeons; ++i)
        {
            FBDungeonInfo info = dungeons.GetDungeonList(i);
            BTDungeonInfo dunInfo = new BTDungeonInfo(
                info.IsDoing, info.Time, info.Difficulty, info.Progress);
            BTLocalUser.Instance.AddLoadedDungeonInfo(dunInfo);
        }

        FB_BT_SAVE.FBDungeonTimeInfo searchInfo = dungeons.LastSearch;
        
        // When no search was running, 0 is passed regardless of the stored time.
        if (searchInfo.IsDoing == true)
        {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo(searchInfo.Time);
        }
        else
        {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo(0);
        }

        // Quest

        FB_BT_SAVE.FBQuest quests = new FB_BT_SAVE.FBQuest();
        // The next auto index and the save-time UTC stamp are applied before the quest list is
        // cleared and refilled.
        save.GetQuest(quests);

        BTLocalUser.Instance.SetLoadedQuestNextAutoIndex(quests.AutoIndex);
        BTLocalUser.Instance.SetLoadedQuestLastTime(quests.AutoTime);

        // 마지막 퀘스트 업데이트 데이타 리셋
        BTLocalUser.Instance.ClearLoadedQuestInfo();

        // Each FBQuestInfo is handed over as is, in stored order, which is quest index order.
        int numQuests = quests.QuestListLength;
        for (int i = 0; i < numQuests; ++i)
        {
            FBQuestInfo info = quests.GetQuestList(i);
            BTLocalUser.Instance.AddLoadedQuestInfo(info);
        }

        // Minion

        // 마지막 미니언 업데이트 데이타 리셋
        BTLocalUser.Instance.ClearLoadedMinionData();

        FB_BT_SAVE.FBMinion minion = new FB_BT_SAVE.FBMinion();
        save.GetMinion(minion);
        // Minions are rebuilt through the BTMinionData constructor, with fields read by name from
        // FBMinionInfo.
        int numMinions = minion.MinionListLength; ;
        for (int i = 0; i < numMinions; ++i)
        {
            FBMinionInfo info = minion.GetMinionList(i);
            BTMinionData data = new BTMinionData(info.Id, info.Index, info.Rank,
                info.Lev, info.Reinforce, info.IsOnDeck);
            BTLocalUser.Instance.AddLoadedMinionData(data);
        }

        // Each shop list is cleared just before it is refilled, so every section replaces rather
        // than appends.
        BTLocalUser.Instance.ClearLoadedShopMinionData();
        int numShopMinions = minion.ShopListLength;
        for (int i = 0; i < numShopMinions; ++i)
        {
            FBShopInfo info = minion.GetShopList(i);
            // The stored int is cast back to TYPE_SHOP_ITEM; a value with no matching enum member
            // is passed through unchanged.
            BTShopItem data = new BTShopItem(info.Index, (TYPE_SHOP_ITEM)info.Type);
            BTLocalUser.Instance.AddLoadedShopMinionData(data);
        }

        // Relic

        // 마지막 유물 업데이트 데이타 리셋
        BTLocalUser.Instance.ClearLoadedRelicData();

        FB_BT_SAVE.FBRelic relic = new FB_BT_SAVE.FBRelic();
        save.GetRelic(relic);
        // Relic entries are passed raw, so BTLocalUser decides how to turn each FBRelicInfo into
        // game data.
        int numRelic = relic.RelicListLength; ;
        for (int i = 0; i < numRelic; ++i)
        {
            FBRelicInfo info = relic.GetRelicList(i);
            BTLocalUser.Instance.AddLoadedRelicData(info);
        }

        BTLocalUser.Instance.ClearLoadedShopRelicData();
        int numShopRelic = relic.ShopListLength;
        for (int i = 0; i < numShopRelic; ++i)
        {
            FBShopInfo info = relic.GetShopList(i);
            BTShopItem data = new BTShopItem(info.Index, (TYPE_SHOP_ITEM)info.Type);
            BTLocalUser.Instance.AddLoadedShopRelicData(data);
        }

        // 기어
        for (int i = 0; i < 10; ++i)
        {
            // All 10 gear slots are first reset to LOCKED with relic id 0, then overwritten by
            // position from the saved vector. For example, with 4 saved entries, slots 4 to 9 stay
            // locked.
            BTLocalUser.Instance.AssignGearRelic(i, STATUS_GEAR.LOCKED, 0);
        }
        int numgears = relic.EquipGearLength;
        for (int i = 0; i < numgears; ++i)
        {
            FBEquipGearInfo info = relic.GetEquipGear(i);
            BTLocalUser.Instance.AssignGearRelic(i, info);            
        }

        // User Info
        FB_BT_SAVE.FBUser user = new FB_BT_SAVE.FBUser();
        // The user table supplies id, name, coupon, floors, sub-tokens, achievements, timers and
        // purchase counts, each through its own setter.
        save.GetUser(user);

        BTLocalUser.Instance.SetUserId(user.Id);
        BTLocalUser.Instance.SetName(user.Name);
        BTLocalUser.Instance.SetLastCoupon(user.LastCoupon);

        // 현재/최대층수
        BTLocalUser.Instance.SetCurrentFloor(user.CurrentFloor);
        BTLocalUser.Instance.SetMaxThisTimeStage(user.CurrentMaxFloor);

        // 서브 토큰
        BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.DECK_MINION, user.LevDeckMinion);
        BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_MINION, user.LevInvenMinion);
        BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_RELIC, user.LevInvenRelic);

        // 업적
        BTLocalUser.Instance.SetArchievement_totalMedal(user.ArchievementTotalMedal);
        BTLocalUser.Instance.SetArchievement_totalReinforce(user.ArchievementTotalReinforce);
        BTLocalUser.Instance.SetArchievement_totalRev(user.ArchievementTotalRev);

        // 스코어
        BTLocalUser.Instance.SetScore_maxStage(user.ScoreMaxStage);

        // 시간제한 상점
        BTLocalUser.Instance.SetLoadedShopSpeed2Time(user.Speed2Time);
        // Both timed-shop end times were saved as ints, so they come back without any fraction.
        BTLocalUser.Instance.SetLoadedShopPowerup10Time(user.Powerup10Time);

        // 시간 최종실행 값
        BTLocalUser.Instance.SetLoadedTimeAttendReward(user.TimeAttedReward);

        // 회차 리셋 (이전 최고치성장 누적합, 마지막 던전)
        BTLocalUser.Instance.SetArchievement_totalRebirth(user.Reserve0);
        // The reserve slots are read in the same order SaveUserData filled them, and each goes to
        // its matching setter.
        BTLocalUser.Instance.SetLastOpenDungeonNum(user.Reserve1);

        BTLocalUser.Instance.SetLevel_RebirthStage50(user.Reserve2);
        BTLocalUser.Instance.SetLevel_QuestBuff(user.Reserve3);

        // 인앱결재 구매건수
        BTLocalUser.Instance.SetLoadedShopGetGoldTime(user.TimeReserve1);
        // Counts are applied by position for as many entries as were stored, so SHOP_ITEM_INDEX
        // order must be the same at save and load.
        for (int i = 0; i < user.NumBuyShopItemLength; ++i)
        {
            BTLocalUser.Instance.SetNumBuyShopItem(i, user.GetNumBuyShopItem(i));
        }

        // Magic
        FB_BT_SAVE.FBMagic magic = new FB_BT_SAVE.FBMagic();
        save.GetMagic(magic);

        // 마지막 마법책 업데이트 데이타 리셋
        BTLocalUser.Instance.ClearLoadedMagicData();

        int numMagics = magic.MagicListLength;
        for (int i = 0; i < numMagics; ++i)
        {
            FBMagicInfo info = magic.GetMagicList(i);
            // The constructor takes index, isOpened, level, deck number and time, an order that
            // differs from CreateFBMagicInfo's; the fields are read by name here, so the values
            // still line up.
            BTMagicData data = new BTMagicData(info.Index, 
                info.IsOpened, info.Lev, info.DeckNum, info.Time);
            BTLocalUser.Instance.AddLoadedMagicData(data);
        }

        // unlockmagicindex
        BTLocalUser.Instance.SetLoadedUnlockMagicIndex(magic.UnlockMagicIndex);

        // 튜토리얼
        for(int i=0;i<save.TutoialLength;++i)
        {
            // Each stored position is cast back to TUTORIAL_INDEX, so inserting a new member in
            // the middle of that enum would shift saved flags onto the wrong tutorials.
            BTLocalUser.Instance.SetTutorialDone((TUTORIAL_INDEX)i, save.GetTutoial(i));
        }

        ////////////////////////////////////////////////////

        int sgn = save.Signature;

        // True here means every section was applied; no field values are validated along the way.
        return true;
    }
    

    /// <summary>
    /// Applies the temp file written by OverWriteUserData with the same steps as LoadUserData, so
    /// any change to the load sequence must be made in both methods. It returns false when the temp
    /// file is missing, and it neither deletes nor renames the file afterwards.
    /// </summary>
    static public bool LoadTmpUserData()
    {
        string file = string.Format(FILENAME_FORMAT_SAVE_TMP, 0);
        if (File.Exists(Application.persistentDataPath + '/' + file) == false)
        {
            return false;
        }

        byte[] encodedByte = File.ReadAllBytes(Application.persistentDataPath + '/' + file);

        ByteBuffer bb = new ByteBuffer(SF.DecryptByte(encodedByte));

        // As in LoadUserData, this check runs before any BTLocalUser state is cleared.
        if (!Save.SaveBufferHasIdentifier(bb))
            throw new Exception("Identifier test failed, you sure the " +
                    "identifier is identical to the generated schema's one?");
        
        BTLocalUser.Instance.ClearLoadUserInfoLists();
        
        Save save = Save.GetRootAsSave(bb);

        // Token
        FBTokens token = new FBTokens();
        save.GetToken(token);

        BTLocalUser.Instance.AssignToken(TOKEN.GOLD, new BTDouble(token.Gold), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MEDAL, new BTDouble(token.Medal), false);
        BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble(token.Dia), false);
        BTLocalUser.Instance.AssignToken(TOKEN.HONOR, new BTDouble(token.HighMedal), false);
        BTLocalUser.Instance.AssignToken(TOKEN.TROPHY, new BTDouble(token.Trophy), false);

        // Ticket counts come from Num here too, and the end times follow in separate calls.
        BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble(token.TicketDungeon.Num), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MINION_TICKET, new BTDouble(token.TicketMinion.Num), false);
        BTLocalUser.Instance.AssignToken(TOKEN.RELIC_TICKET, new BTDouble(token.TicketRelic.Num), false);
        BTLocalUser.Instance.AssignToken(TOKEN.PVP_TICKET, new BTDouble(token.TicketPVP.Num), false);

        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_0, new BTDouble(token.Material0), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_1, new BTDouble(token.Material1), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_2, new BTDouble(token.Material2), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_3, new BTDouble(token.Material3), false);
        BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_4, new BTDouble(token.Material4), false);

        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.DUNGEON_TICKET, token.TicketDungeon.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.MINION_TICKET, token.TicketMinion.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.RELIC_TICKET, token.TicketRelic.Time);
        BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.PVP_TICKET, token.TicketPVP.Time);

        // Dungeon

        // 마지막 던전 업데이트 데이타 리셋
        BTLocalUser.Instance.ClearLoadedDungeonInfo();

        FBDungeon dungeons = new FBDungeon();
        save.GetDungeon(dungeons);
        int numDungeons = dungeons.DungeonListLength;
        for (int i = 0; i < numDungeons; ++i)
        {
            FBDungeonInfo info = dungeons.GetDungeonList(i);
            BTDungeonInfo dunInfo = new BTDungeonInfo(info.IsDoing, info.Time, info.Difficulty, info.Progress);
            BTLocalUser.Instance.AddLoadedDungeonInfo(dunInfo);
        }

        FB_BT_SAVE.FBDungeonTimeInfo searchInfo = dungeons.LastSearch;

        // As in the main loader, a search that was not running is stored in BTLocalUser as 0.
        if (searchInfo.IsDoing == true)
        {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo(searchInfo.Time);
        }
        else
        {
            BTLocalUser.Instance.SetLoadedSearchDugeonInfo(0);
        }

        // Quest

        FB_BT_SAVE.FBQuest quests = new FB_BT_SAVE.FBQuest();
        save.GetQuest(quests);

        // The next auto index and last auto time are applied before the quest list is cleared and
        // refilled.
        BTLocalUser.Instance.SetLoadedQuestNextAutoIndex(quests.AutoIndex);
        BTLocalUser.Instance.SetLoadedQuestLastTime(quests.AutoTime);

        // 마지막 퀘스트 업데이트 데이타 리셋
        BTLocalUser.Instance.ClearLoadedQuestInfo();

        int numQuests = quests.QuestListLength;
        for (int i = 0; i < numQuests; ++i)
        {
            FBQuestInfo info = quests.GetQuestList(i);
            BTLocalUser.Instance.AddLoadedQuestInfo(info);
        }

        // Minion

        // 마지막 미니언 업데이트 데이타 리셋
        BTLocalUser.Instance.ClearLoadedMinionData();

        FB_BT_SAVE.FBMinion minion = new FB_BT_SAVE.FBMinion();
        save.GetMinion(minion);
        int numMinions = minion.MinionListLength; ;
        for (int i = 0; i < numMinions; ++i)
        {
            FBMinionInfo info = minion.GetMinionList(i);
            BTMinionData data = new BTMinionData(info.Id, info.Index, info.Rank,
                info.Lev, info.Reinforce, info.IsOnDeck);
            BTLocalUser.Instance.AddLoadedMinionData(data);
        }

        BTLocalUser.Instance.ClearLoadedShopMinionData();
        int numShopMinions = minion.ShopListLength;
        for (int i = 0; i < numShopMinions; ++i)
        {
            FBShopInfo info = minion.GetShopList(i);
            BTShopItem data = new BTShopItem(info.Index, (TYPE_SHOP_ITEM)info.Type);
            BTLocalUser.Instance.AddLoadedShopMinionData(data);
        }

        // Relic

        // 마지막 유물 업데이트 데이타 리셋
        BTLocalUser.Instance.ClearLoadedRelicData();

        FB_BT_SAVE.FBRelic relic = new FB_BT_SAVE.FBRelic();
        save.GetRelic(relic);
        int numRelic = relic.RelicListLength; ;
        for (int i = 0; i < numRelic; ++i)
        {
            FBRelicInfo info = relic.GetRelicList(i);
            BTLocalUser.Instance.AddLoadedRelicData(info);
        }

        BTLocalUser.Instance.ClearLoadedShopRelicData();
        int numShopRelic = relic.ShopListLength;
        for (int i = 0; i < numShopRelic; ++i)
        {
            FBShopInfo info = relic.GetShopList(i);
            BTShopItem data = new BTShopItem(info.Index, (TYPE_SHOP_ITEM)info.Type);
            BTLocalUser.Instance.AddLoadedShopRelicData(data);
        }

        // 기어
        for (int i = 0; i < 10; ++i)
        {
            // All 10 slots are reset to LOCKED before the saved gear entries are applied by
            // position.
            BTLocalUser.Instance.AssignGearRelic(i, STATUS_GEAR.LOCKED, 0);
        }
        int numgears = relic.EquipGearLength;
        for (int i = 0; i < numgears; ++i)
        {
            FBEquipGearInfo info = relic.GetEquipGear(i);
            BTLocalUser.Instance.AssignGearRelic(i, info);
        }

        // User Info
        FBUser user = new FBUser();
        save.GetUser(user);

        BTLocalUser.Instance.SetUserId(user.Id);
        BTLocalUser.Instance.SetName(user.Name);
        BTLocalUser.Instance.SetLastCoupon(user.LastCoupon);

        // 현재/최대층수
        BTLocalUser.Instance.SetCurrentFloor(user.CurrentFloor);
        BTLocalUser.Instance.SetMaxThisTimeStage(user.CurrentMaxFloor);

        // 서브 토큰
        BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.DECK_MINION, user.LevDeckMinion);
        BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_MINION, user.LevInvenMinion);
        BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_RELIC, user.LevInvenRelic);

        // 업적
        BTLocalUser.Instance.SetArchievement_totalMedal(user.ArchievementTotalMedal);
        BTLocalUser.Instance.SetArchievement_totalReinforce(user.ArchievementTotalReinforce);
        BTLocalUser.Instance.SetArchievement_totalRev(user.ArchievementTotalRev);

        // 스코어
        BTLocalUser.Instance.SetScore_maxStage(user.ScoreMaxStage);

        // 시간제한 상점
        BTLocalUser.Instance.SetLoadedShopSpeed2Time(user.Speed2Time);
        BTLocalUser.Instance.SetLoadedShopPowerup10Time(user.Powerup10Time);

        // 시간 최종실행 값
        BTLocalUser.Instance.SetLoadedTimeAttendReward(user.TimeAttedReward);

        // 회차 리셋 (이전 최고치성장 누적합, 마지막 던전)
        BTLocalUser.Instance.SetArchievement_totalRebirth(user.Reserve0);
        BTLocalUser.Instance.SetLastOpenDungeonNum(user.Reserve1);

        BTLocalUser.Instance.SetLevel_RebirthStage50(user.Reserve2);
        BTLocalUser.Instance.SetLevel_QuestBuff(user.Reserve3);

        // 인앱결재 구매건수
        BTLocalUser.Instance.SetLoadedShopGetGoldTime(user.TimeReserve1);
        // Purchase counts are restored by position, with the same ordering rule as in
        // LoadUserData.
        for (int i = 0; i < user.NumBuyShopItemLength; ++i)
        {
            BTLocalUser.Instance.SetNumBuyShopItem(i, user.GetNumBuyShopItem(i));
        }

        // Magic
        FB_BT_SAVE.FBMagic magic = new FB_BT_SAVE.FBMagic();
        save.GetMagic(magic);

        // 마지막 마법책 업데이트 데이타 리셋
        BTLocalUser.Instance.ClearLoadedMagicData();

        int numMagics = magic.MagicListLength;
        for (int i = 0; i < numMagics; ++i)
        {
            FBMagicInfo info = magic.GetMagicList(i);
            // The constructor order differs from CreateFBMagicInfo's, but the fields are read by
            // name, so the values still line up.
            BTMagicData data = new BTMagicData(info.Index, 
                info.IsOpened, info.Lev, info.DeckNum, info.Time);
            BTLocalUser.Instance.AddLoadedMagicData(data);
        }

        // unlockmagicindex
        BTLocalUser.Instance.SetLoadedUnlockMagicIndex(magic.UnlockMagicIndex);

        // 튜토리얼
        for(int i=0;i<save.TutoialLength;++i)
        {
            // Saved tutorial flags are mapped back by enum position, exactly as in LoadUserData.
            BTLocalUser.Instance.SetTutorialDone((TUTORIAL_INDEX)i, save.GetTutoial(i));
        }

        ////////////////////////////////////////////////////

        int sgn = save.Signature;

        // Success means the temp data is now in BTLocalUser; the temp file itself stays on disk.
        return true;
    }
}
