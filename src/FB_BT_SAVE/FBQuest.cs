/*
 * Reads and writes the saved quest table: slot 0 holds a vector of 16-byte FBQuestInfo records,
 * slot 1 AutoIndex and slot 2 AutoTime. A reader starts at GetRootAsFBQuest. A writer finishes the
 * quest vector, then calls CreateFBQuest or the Start/Add/End steps.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBQuest : Table {
  public static FBQuest GetRootAsFBQuest(ByteBuffer _bb) { return GetRootAsFBQuest(_bb, new FBQuest()); }
  public static FBQuest GetRootAsFBQuest(ByteBuffer _bb, FBQuest obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public FBQuest __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public FBQuestInfo GetQuestList(int j) { return GetQuestList(new FBQuestInfo(), j); }
  public FBQuestInfo GetQuestList(FBQuestInfo obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 16, bb) : null; }
  public int QuestListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  public int AutoIndex { get { int o = __offset(6); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  /// <summary>
  /// __offset(8) is the third slot. As with AutoIndex, an absent value reads as the same default
  /// the builder skips writing, 0.0 here.
  /// </summary>
  public double AutoTime { get { int o = __offset(8); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }

  public static Offset<FBQuest> CreateFBQuest(FlatBufferBuilder builder,
      VectorOffset questListOffset = default(VectorOffset),
      int autoIndex = 0,
      double autoTime = 0.0) {
    builder.StartObject(3);
    // The double is added first, then the int, then the offset. Each Add names its own slot, so
    // changing this order would not move a value into another field.
    FBQuest.AddAutoTime(builder, autoTime);
    FBQuest.AddAutoIndex(builder, autoIndex);
    FBQuest.AddQuestList(builder, questListOffset);
    return FBQuest.EndFBQuest(builder);
  }

  public static void StartFBQuest(FlatBufferBuilder builder) { builder.StartObject(3); }
  public static void AddQuestList(FlatBufferBuilder builder, VectorOffset questListOffset) { builder.AddOffset(0, questListOffset.Value, 0); }
  /// <summary>
  /// The vector is 8-aligned because each element holds a double at offset 8.
  /// </summary>
  public static void StartQuestListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(16, numElems, 8); }
  public static void AddAutoIndex(FlatBufferBuilder builder, int autoIndex) { builder.AddInt(1, autoIndex, 0); }
  public static void AddAutoTime(FlatBufferBuilder builder, double autoTime) { builder.AddDouble(2, autoTime, 0.0); }
  public static Offset<FBQuest> EndFBQuest(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<FBQuest>(o);
  }
};


}
