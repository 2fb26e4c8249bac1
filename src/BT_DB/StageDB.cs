/*
 * Root table whose slot 0 holds a vector of 84-byte StageParam structs. It is read by resolving
 * the root offset and indexing the vector, and written by building the vector of structs before
 * starting the table.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class StageDB : Table {
  public static StageDB GetRootAsStageDB(ByteBuffer _bb) { return GetRootAsStageDB(_bb, new StageDB()); }
  public static StageDB GetRootAsStageDB(ByteBuffer _bb, StageDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public StageDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public StageParam GetStageMinionList(int j) { return GetStageMinionList(new StageParam(), j); }
  /// <summary>
  /// A missing field gives null. Element j sits j*84 bytes into the data, so callers keep j below
  /// StageMinionListLength.
  /// </summary>
  public StageParam GetStageMinionList(StageParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 84, bb) : null; }
  public int StageMinionListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<StageDB> CreateStageDB(FlatBufferBuilder builder,
      VectorOffset stageMinionListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    StageDB.AddStageMinionList(builder, stageMinionListOffset);
    return StageDB.EndStageDB(builder);
  }

  public static void StartStageDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddStageMinionList(FlatBufferBuilder builder, VectorOffset stageMinionListOffset) { builder.AddOffset(0, stageMinionListOffset.Value, 0); }
  /// <summary>
  /// Each element is 84 bytes, the size CreateStageParam reserves.
  /// </summary>
  public static void StartStageMinionListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(84, numElems, 4); }
  public static Offset<StageDB> EndStageDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<StageDB>(o);
  }
};


}
