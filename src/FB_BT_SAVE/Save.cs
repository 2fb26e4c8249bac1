/*
 * Reads and writes the top-level save record: a table whose fields point to sub-tables such as
 * FBTokens, FBRelic and FBUser, next to an int version, a bool vector and an int signature. A
 * reader checks SaveBufferHasIdentifier, calls GetRootAsSave, and follows each property to a
 * sub-table wrapper over the same buffer. A writer finishes every sub-table and the bool vector
 * first, calls CreateSave or StartSave with the Add methods and EndSave, and seals the buffer with
 * FinishSaveBuffer, which writes the identifier.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class Save : Table {
  public static Save GetRootAsSave(ByteBuffer _bb) { return GetRootAsSave(_bb, new Save()); }
  public static Save GetRootAsSave(ByteBuffer _bb, Save obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  /// <summary>
  /// Compares the four identifier bytes after the root offset with BTSV, as written by
  /// FinishSaveBuffer. GetRootAsSave does not check them, so call this first on incoming bytes.
  /// </summary>
  public static bool SaveBufferHasIdentifier(ByteBuffer _bb) { return __has_identifier(_bb, "BTSV"); }
  public Save __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// Int slot 0 at vtable offset 4; reads 0 when absent.
  /// </summary>
  public int Version { get { int o = __offset(4); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  /// <summary>
  /// Each property read allocates a new wrapper; the Get form with an existing object avoids that
  /// when reading repeatedly.
  /// </summary>
  public FBTokens Token { get { return GetToken(new FBTokens()); } }
  /// <summary>
  /// A sub-table field holds an offset, not the table itself, so __indirect adds the stored
  /// distance to reach the start of FBTokens. Returns null when slot 1 is absent.
  /// </summary>
  public FBTokens GetToken(FBTokens obj) { int o = __offset(6); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public FBQuest Quest { get { return GetQuest(new FBQuest()); } }
  public FBQuest GetQuest(FBQuest obj) { int o = __offset(8); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public FBMinion Minion { get { return GetMinion(new FBMinion()); } }
  public FBMinion GetMinion(FBMinion obj) { int o = __offset(10); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public FBRelic Relic { get { return GetRelic(new FBRelic()); } }
  public FBRelic GetRelic(FBRelic obj) { int o = __offset(12); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public FBUser User { get { return GetUser(new FBUser()); } }
  public FBUser GetUser(FBUser obj) { int o = __offset(14); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public FBMagic Magic { get { return GetMagic(new FBMagic()); } }
  public FBMagic GetMagic(FBMagic obj) { int o = __offset(16); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public FBDungeon Dungeon { get { return GetDungeon(new FBDungeon()); } }
  public FBDungeon GetDungeon(FBDungeon obj) { int o = __offset(18); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  /// <summary>
  /// Each bool takes one byte, so entry j is the byte j positions past the vector start, and any
  /// non-zero byte reads as true. An absent vector gives false, and callers keep j below
  /// TutoialLength.
  /// </summary>
  public bool GetTutoial(int j) { int o = __offset(20); return o != 0 ? 0!=bb.Get(__vector(o) + j * 1) : false; }
  public int TutoialLength { get { int o = __offset(20); return o != 0 ? __vector_len(o) : 0; } }
  /// <summary>
  /// Int slot 9 at vtable offset 22; reads 0 when absent.
  /// </summary>
  public int Signature { get { int o = __offset(22); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public FBDailyQuest DailyQuest { get { return GetDailyQuest(new FBDailyQuest()); } }
  public FBDailyQuest GetDailyQuest(FBDailyQuest obj) { int o = __offset(24); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }

  /// <summary>
  /// Every argument defaults to a zero offset or 0, and those values are skipped, so only the
  /// sub-records passed in appear in the save.
  /// </summary>
  public static Offset<Save> CreateSave(FlatBufferBuilder builder,
      int version = 0,
      Offset<FBTokens> tokenOffset = default(Offset<FBTokens>),
      Offset<FBQuest> questOffset = default(Offset<FBQuest>),
      Offset<FBMinion> minionOffset = default(Offset<FBMinion>),
      Offset<FBRelic> relicOffset = default(Offset<FBRelic>),
      Offset<FBUser> userOffset = default(Offset<FBUser>),
      Offset<FBMagic> magicOffset = default(Offset<FBMagic>),
      Offset<FBDungeon> dungeonOffset = default(Offset<FBDungeon>),
      VectorOffset tutoialOffset = default(VectorOffset),
      int signature = 0,
      Offset<FBDailyQuest> dailyQuestOffset = default(Offset<FBDailyQuest>)) {
    // 11 slots cover field ids 0..10.
    builder.StartObject(11);
    // Slots are added in reverse id order. Every field here is 4 bytes wide, so the order does not
    // change padding.
    Save.AddDailyQuest(builder, dailyQuestOffset);
    Save.AddSignature(builder, signature);
    Save.AddTutoial(builder, tutoialOffset);
    Save.AddDungeon(builder, dungeonOffset);
    Save.AddMagic(builder, magicOffset);
    Save.AddUser(builder, userOffset);
    Save.AddRelic(builder, relicOffset);
    Save.AddMinion(builder, minionOffset);
    Save.AddQuest(builder, questOffset);
    Save.AddToken(builder, tokenOffset);
    Save.AddVersion(builder, version);
    return Save.EndSave(builder);
  }

  public static void StartSave(FlatBufferBuilder builder) { builder.StartObject(11); }
  public static void AddVersion(FlatBufferBuilder builder, int version) { builder.AddInt(0, version, 0); }
  public static void AddToken(FlatBufferBuilder builder, Offset<FBTokens> tokenOffset) { builder.AddOffset(1, tokenOffset.Value, 0); }
  public static void AddQuest(FlatBufferBuilder builder, Offset<FBQuest> questOffset) { builder.AddOffset(2, questOffset.Value, 0); }
  public static void AddMinion(FlatBufferBuilder builder, Offset<FBMinion> minionOffset) { builder.AddOffset(3, minionOffset.Value, 0); }
  public static void AddRelic(FlatBufferBuilder builder, Offset<FBRelic> relicOffset) { builder.AddOffset(4, relicOffset.Value, 0); }
  public static void AddUser(FlatBufferBuilder builder, Offset<FBUser> userOffset) { builder.AddOffset(5, userOffset.Value, 0); }
  public static void AddMagic(FlatBufferBuilder builder, Offset<FBMagic> magicOffset) { builder.AddOffset(6, magicOffset.Value, 0); }
  public static void AddDungeon(FlatBufferBuilder builder, Offset<FBDungeon> dungeonOffset) { builder.AddOffset(7, dungeonOffset.Value, 0); }
  public static void AddTutoial(FlatBufferBuilder builder, VectorOffset tutoialOffset) { builder.AddOffset(8, tutoialOffset.Value, 0); }
  /// <summary>
  /// Writes the flags last to first because the builder fills backward, with element size and
  /// alignment 1; {true, false} reads back as true at index 0 and false at index 1.
  /// </summary>
  public static VectorOffset CreateTutoialVector(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); for (int i = data.Length - 1; i >= 0; i--) builder.AddBool(data[i]); return builder.EndVector(); }
  public static void StartTutoialVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(1, numElems, 1); }
  public static void AddSignature(FlatBufferBuilder builder, int signature) { builder.AddInt(9, signature, 0); }
  public static void AddDailyQuest(FlatBufferBuilder builder, Offset<FBDailyQuest> dailyQuestOffset) { builder.AddOffset(10, dailyQuestOffset.Value, 0); }
  public static Offset<Save> EndSave(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<Save>(o);
  }
  /// <summary>
  /// Writes the root offset and the BTSV identifier. Call it once with the Save offset after all
  /// other data, then take the finished bytes from the builder.
  /// </summary>
  public static void FinishSaveBuffer(FlatBufferBuilder builder, Offset<Save> offset) { builder.Finish(offset.Value, "BTSV"); }
};


}
