/*
 * Reads and builds a saved-data table holding a vector of inline 64-byte FBDailyQuestInfo structs
 * and a double Time. The vector must be finished before StartObject is called, because nested data
 * cannot be written while a table is open.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBDailyQuest : Table {
  public static FBDailyQuest GetRootAsFBDailyQuest(ByteBuffer _bb) { return GetRootAsFBDailyQuest(_bb, new FBDailyQuest()); }
  /// <summary>
  /// The root's first int is a relative offset to the table, so it is added to the current
  /// position.
  /// </summary>
  public static FBDailyQuest GetRootAsFBDailyQuest(ByteBuffer _bb, FBDailyQuest obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public FBDailyQuest __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public FBDailyQuestInfo GetDailyQuestList(int j) { return GetDailyQuestList(new FBDailyQuestInfo(), j); }
  /// <summary>
  /// Element j begins at the vector start plus j*64; for example, j=2 gives an offset of 128. Keep
  /// j below DailyQuestListLength.
  /// </summary>
  public FBDailyQuestInfo GetDailyQuestList(FBDailyQuestInfo obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 64, bb) : null; }
  public int DailyQuestListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  /// <summary>
  /// Slot 1 maps to vtable offset 6. An absent field reads as 0.0.
  /// </summary>
  public double Time { get { int o = __offset(6); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }

  public static Offset<FBDailyQuest> CreateFBDailyQuest(FlatBufferBuilder builder,
      VectorOffset dailyQuestListOffset = default(VectorOffset),
      double time = 0.0) {
    builder.StartObject(2);
    // The 8-byte double is added before the 4-byte offset, which keeps padding low.
    FBDailyQuest.AddTime(builder, time);
    FBDailyQuest.AddDailyQuestList(builder, dailyQuestListOffset);
    return FBDailyQuest.EndFBDailyQuest(builder);
  }

  public static void StartFBDailyQuest(FlatBufferBuilder builder) { builder.StartObject(2); }
  public static void AddDailyQuestList(FlatBufferBuilder builder, VectorOffset dailyQuestListOffset) { builder.AddOffset(0, dailyQuestListOffset.Value, 0); }
  /// <summary>
  /// Reserves numElems 64-byte elements with 4-byte alignment. Elements are then written in reverse
  /// order.
  /// </summary>
  public static void StartDailyQuestListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(64, numElems, 4); }
  /// <summary>
  /// When time equals the default of 0.0, normally nothing is stored.
  /// </summary>
  public static void AddTime(FlatBufferBuilder builder, double time) { builder.AddDouble(1, time, 0.0); }
  public static Offset<FBDailyQuest> EndFBDailyQuest(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<FBDailyQuest>(o);
  }
};
};
