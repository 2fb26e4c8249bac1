/*
 * Reads and writes the root table of a FlatBuffers binary that bundles fifteen sub-tables: stage,
 * upgrade, quest, minion, relic, tower, magic, magic level, five dungeon tables and two Rev
 * tables. A reader wraps a ByteBuffer with GetRootAsBTDB, optionally after checking the "BTDB"
 * identifier. Each getter then follows a stored offset to a sub-table view that shares the same
 * buffer. A writer builds every sub-table first, passes their offsets to CreateBTDB (or to
 * StartBTDB, the Add calls and EndBTDB), and then seals the buffer with FinishBTDBBuffer.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

/// <summary>
/// A view over one table in the buffer: bb_pos marks where the table starts in bb, and every field
/// read is made relative to it.
/// </summary>
public sealed class BTDB : Table {
  public static BTDB GetRootAsBTDB(ByteBuffer _bb) { return GetRootAsBTDB(_bb, new BTDB()); }
  /// <summary>
  /// The four bytes at the buffer's current position hold the root table's offset from that
  /// position, so adding Position turns it into an absolute index. Passing an existing obj lets the
  /// caller reuse one view instead of allocating a new one.
  /// </summary>
  public static BTDB GetRootAsBTDB(ByteBuffer _bb, BTDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  /// <summary>
  /// True only for buffers sealed by FinishBTDBBuffer, which writes the same four-character
  /// identifier just after the root offset.
  /// </summary>
  public static bool BTDBBufferHasIdentifier(ByteBuffer _bb) { return __has_identifier(_bb, "BTDB"); }
  /// <summary>
  /// Repoints this view at table position _i in _bb and returns it, so one object can serve many
  /// tables in turn.
  /// </summary>
  public BTDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// Each property allocates a fresh view. In a loop, calling the matching Get method with one
  /// reused object avoids those allocations.
  /// </summary>
  public StageDB Stage { get { return GetStage(new StageDB()); } }
  /// <summary>
  /// __offset(4) looks up slot 0 in the vtable, whose offsets are 4 + 2 × slot, and gives 0 when
  /// the field was never written. Otherwise __indirect follows the stored relative offset to the
  /// sub-table. An absent field therefore yields null, and callers must check for it.
  /// </summary>
  public StageDB GetStage(StageDB obj) { int o = __offset(4); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public UpgradeDB Upgrade { get { return GetUpgrade(new UpgradeDB()); } }
  public UpgradeDB GetUpgrade(UpgradeDB obj) { int o = __offset(6); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public QuestDB Quest { get { return GetQuest(new QuestDB()); } }
  public QuestDB GetQuest(QuestDB obj) { int o = __offset(8); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public MinionDB Minion { get { return GetMinion(new MinionDB()); } }
  public MinionDB GetMinion(MinionDB obj) { int o = __offset(10); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public RelicDB Relic { get { return GetRelic(new RelicDB()); } }
  public RelicDB GetRelic(RelicDB obj) { int o = __offset(12); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public TowerDB Tower { get { return GetTower(new TowerDB()); } }
  public TowerDB GetTower(TowerDB obj) { int o = __offset(14); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public MagicDB Magic { get { return GetMagic(new MagicDB()); } }
  public MagicDB GetMagic(MagicDB obj) { int o = __offset(16); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public MagicLevelDB MagicLev { get { return GetMagicLev(new MagicLevelDB()); } }
  public MagicLevelDB GetMagicLev(MagicLevelDB obj) { int o = __offset(18); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public DungeonDB Dungeon0 { get { return GetDungeon0(new DungeonDB()); } }
  /// <summary>
  /// Dungeon0 to Dungeon4 are five separate DungeonDB tables in slots 8 to 12, which are vtable
  /// offsets 20 to 28.
  /// </summary>
  public DungeonDB GetDungeon0(DungeonDB obj) { int o = __offset(20); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public DungeonDB Dungeon1 { get { return GetDungeon1(new DungeonDB()); } }
  public DungeonDB GetDungeon1(DungeonDB obj) { int o = __offset(22); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public DungeonDB Dungeon2 { get { return GetDungeon2(new DungeonDB()); } }
  public DungeonDB GetDungeon2(DungeonDB obj) { int o = __offset(24); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public DungeonDB Dungeon3 { get { return GetDungeon3(new DungeonDB()); } }
  public DungeonDB GetDungeon3(DungeonDB obj) { int o = __offset(26); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public DungeonDB Dungeon4 { get { return GetDungeon4(new DungeonDB()); } }
  public DungeonDB GetDungeon4(DungeonDB obj) { int o = __offset(28); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public RevMinionDB RevMinion { get { return GetRevMinion(new RevMinionDB()); } }
  public RevMinionDB GetRevMinion(RevMinionDB obj) { int o = __offset(30); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public RevRelicDB RevRelic { get { return GetRevRelic(new RevRelicDB()); } }
  /// <summary>
  /// RevRelic is slot 14, the last one: 4 + 2 × 14 = 32, which fits the 15 slots opened by
  /// StartObject.
  /// </summary>
  public RevRelicDB GetRevRelic(RevRelicDB obj) { int o = __offset(32); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }

  /// <summary>
  /// Builds the whole root in one call. Every sub-table offset must already exist in the builder,
  /// because FlatBuffers cannot create one table while another is still open. An offset left at its
  /// default has Value 0, which equals the default passed to AddOffset, so that field is not
  /// written and its getter later returns null.
  /// </summary>
  public static Offset<BTDB> CreateBTDB(FlatBufferBuilder builder,
      Offset<StageDB> stageOffset = default(Offset<StageDB>),
      Offset<UpgradeDB> upgradeOffset = default(Offset<UpgradeDB>),
      Offset<QuestDB> questOffset = default(Offset<QuestDB>),
      Offset<MinionDB> minionOffset = default(Offset<MinionDB>),
      Offset<RelicDB> relicOffset = default(Offset<RelicDB>),
      Offset<TowerDB> towerOffset = default(Offset<TowerDB>),
      Offset<MagicDB> magicOffset = default(Offset<MagicDB>),
      Offset<MagicLevelDB> magicLevOffset = default(Offset<MagicLevelDB>),
      Offset<DungeonDB> dungeon0Offset = default(Offset<DungeonDB>),
      Offset<DungeonDB> dungeon1Offset = default(Offset<DungeonDB>),
      Offset<DungeonDB> dungeon2Offset = default(Offset<DungeonDB>),
      Offset<DungeonDB> dungeon3Offset = default(Offset<DungeonDB>),
      Offset<DungeonDB> dungeon4Offset = default(Offset<DungeonDB>),
      Offset<RevMinionDB> revMinionOffset = default(Offset<RevMinionDB>),
      Offset<RevRelicDB> revRelicOffset = default(Offset<RevRelicDB>)) {
    // 15 is the number of field slots, one more than the highest slot index used below.
    builder.StartObject(15);
    // Fields are added from the last slot to the first. Each Add call writes to its own slot
    // number, so the call order changes only the byte layout, not which getter finds a value.
    BTDB.AddRevRelic(builder, revRelicOffset);
    BTDB.AddRevMinion(builder, revMinionOffset);
    BTDB.AddDungeon4(builder, dungeon4Offset);
    BTDB.AddDungeon3(builder, dungeon3Offset);
    BTDB.AddDungeon2(builder, dungeon2Offset);
    BTDB.AddDungeon1(builder, dungeon1Offset);
    BTDB.AddDungeon0(builder, dungeon0Offset);
    BTDB.AddMagicLev(builder, magicLevOffset);
    BTDB.AddMagic(builder, magicOffset);
    BTDB.AddTower(builder, towerOffset);
    BTDB.AddRelic(builder, relicOffset);
    BTDB.AddMinion(builder, minionOffset);
    BTDB.AddQuest(builder, questOffset);
    BTDB.AddUpgrade(builder, upgradeOffset);
    BTDB.AddStage(builder, stageOffset);
    return BTDB.EndBTDB(builder);
  }

  /// <summary>
  /// The piecewise alternative to CreateBTDB is StartBTDB, then any of the Add methods, then
  /// EndBTDB, with no other object started in between.
  /// </summary>
  public static void StartBTDB(FlatBufferBuilder builder) { builder.StartObject(15); }
  /// <summary>
  /// Slot 0 here is what GetStage reads at vtable offset 4. The slot numbers in the Add methods and
  /// the offsets in the Get methods must stay in step.
  /// </summary>
  public static void AddStage(FlatBufferBuilder builder, Offset<StageDB> stageOffset) { builder.AddOffset(0, stageOffset.Value, 0); }
  public static void AddUpgrade(FlatBufferBuilder builder, Offset<UpgradeDB> upgradeOffset) { builder.AddOffset(1, upgradeOffset.Value, 0); }
  public static void AddQuest(FlatBufferBuilder builder, Offset<QuestDB> questOffset) { builder.AddOffset(2, questOffset.Value, 0); }
  public static void AddMinion(FlatBufferBuilder builder, Offset<MinionDB> minionOffset) { builder.AddOffset(3, minionOffset.Value, 0); }
  public static void AddRelic(FlatBufferBuilder builder, Offset<RelicDB> relicOffset) { builder.AddOffset(4, relicOffset.Value, 0); }
  public static void AddTower(FlatBufferBuilder builder, Offset<TowerDB> towerOffset) { builder.AddOffset(5, towerOffset.Value, 0); }
  public static void AddMagic(FlatBufferBuilder builder, Offset<MagicDB> magicOffset) { builder.AddOffset(6, magicOffset.Value, 0); }
  public static void AddMagicLev(FlatBufferBuilder builder, Offset<MagicLevelDB> magicLevOffset) { builder.AddOffset(7, magicLevOffset.Value, 0); }
  public static void AddDungeon0(FlatBufferBuilder builder, Offset<DungeonDB> dungeon0Offset) { builder.AddOffset(8, dungeon0Offset.Value, 0); }
  public static void AddDungeon1(FlatBufferBuilder builder, Offset<DungeonDB> dungeon1Offset) { builder.AddOffset(9, dungeon1Offset.Value, 0); }
  public static void AddDungeon2(FlatBufferBuilder builder, Offset<DungeonDB> dungeon2Offset) { builder.AddOffset(10, dungeon2Offset.Value, 0); }
  public static void AddDungeon3(FlatBufferBuilder builder, Offset<DungeonDB> dungeon3Offset) { builder.AddOffset(11, dungeon3Offset.Value, 0); }
  public static void AddDungeon4(FlatBufferBuilder builder, Offset<DungeonDB> dungeon4Offset) { builder.AddOffset(12, dungeon4Offset.Value, 0); }
  public static void AddRevMinion(FlatBufferBuilder builder, Offset<RevMinionDB> revMinionOffset) { builder.AddOffset(13, revMinionOffset.Value, 0); }
  public static void AddRevRelic(FlatBufferBuilder builder, Offset<RevRelicDB> revRelicOffset) { builder.AddOffset(14, revRelicOffset.Value, 0); }
  /// <summary>
  /// Closes the table opened by StartBTDB and writes its vtable. The returned offset is what
  /// FinishBTDBBuffer or a parent table takes.
  /// </summary>
  public static Offset<BTDB> EndBTDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<BTDB>(o);
  }
  /// <summary>
  /// Writes the root offset and the "BTDB" identifier. GetRootAsBTDB can read the buffer only after
  /// this step.
  /// </summary>
  public static void FinishBTDBBuffer(FlatBufferBuilder builder, Offset<BTDB> offset) { builder.Finish(offset.Value, "BTDB"); }
};


}
