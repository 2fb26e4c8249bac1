/*
 * Reads and writes the saved dungeon table in a FlatBuffers byte buffer. Slot 0 holds a vector of
 * per-dungeon FBDungeonInfo structs and slot 1 holds an inline FBDungeonTimeInfo. Reading starts
 * at GetRootAsFBDungeon. Writing needs the vector finished first, then StartFBDungeon, the struct
 * created and added, and EndFBDungeon.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBDungeon : Table {
  public static FBDungeon GetRootAsFBDungeon(ByteBuffer _bb) { return GetRootAsFBDungeon(_bb, new FBDungeon()); }
  public static FBDungeon GetRootAsFBDungeon(ByteBuffer _bb, FBDungeon obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public FBDungeon __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public FBDungeonInfo GetDungeonList(int j) { return GetDungeonList(new FBDungeonInfo(), j); }
  /// <summary>
  /// Element j sits j*24 bytes past the vector start, so j = 2 is read at +48. j is not checked
  /// against DungeonListLength, and the call returns null when the vector is absent.
  /// </summary>
  public FBDungeonInfo GetDungeonList(FBDungeonInfo obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 24, bb) : null; }
  public int DungeonListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  public FBDungeonTimeInfo LastSearch { get { return GetLastSearch(new FBDungeonTimeInfo()); } }
  public FBDungeonTimeInfo GetLastSearch(FBDungeonTimeInfo obj) { int o = __offset(6); return o != 0 ? obj.__init(o + bb_pos, bb) : null; }

  public static void StartFBDungeon(FlatBufferBuilder builder) { builder.StartObject(2); }
  public static void AddDungeonList(FlatBufferBuilder builder, VectorOffset dungeonListOffset) { builder.AddOffset(0, dungeonListOffset.Value, 0); }
  public static void StartDungeonListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(24, numElems, 8); }
  public static void AddLastSearch(FlatBufferBuilder builder, Offset<FBDungeonTimeInfo> lastSearchOffset) { builder.AddStruct(1, lastSearchOffset.Value, 0); }
  public static Offset<FBDungeon> EndFBDungeon(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<FBDungeon>(o);
  }
};


}
