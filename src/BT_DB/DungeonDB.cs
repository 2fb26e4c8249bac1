/*
 * Reads and builds a table whose single field is a vector of 44-byte DungeonParam structs stored
 * inline. Readers take DungeonListLength and then call GetDungeonList(j) for each j below it.
 * Builders fill the vector between StartDungeonListVector and the builder's EndVector, then pass
 * the resulting offset to CreateDungeonDB.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class DungeonDB : Table {
  public static DungeonDB GetRootAsDungeonDB(ByteBuffer _bb) { return GetRootAsDungeonDB(_bb, new DungeonDB()); }
  public static DungeonDB GetRootAsDungeonDB(ByteBuffer _bb, DungeonDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public DungeonDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public DungeonParam GetDungeonList(int j) { return GetDungeonList(new DungeonParam(), j); }
  /// <summary>
  /// Element j starts j × 44 bytes after the vector data, so j = 3 begins at byte 132. Keep j below
  /// DungeonListLength, since the index only scales an offset.
  /// </summary>
  public DungeonParam GetDungeonList(DungeonParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 44, bb) : null; }
  public int DungeonListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<DungeonDB> CreateDungeonDB(FlatBufferBuilder builder,
      VectorOffset dungeonListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    DungeonDB.AddDungeonList(builder, dungeonListOffset);
    return DungeonDB.EndDungeonDB(builder);
  }

  public static void StartDungeonDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddDungeonList(FlatBufferBuilder builder, VectorOffset dungeonListOffset) { builder.AddOffset(0, dungeonListOffset.Value, 0); }
  /// <summary>
  /// Element size is 44 and alignment is 4. The structs are then written last to first, because the
  /// builder grows backwards.
  /// </summary>
  public static void StartDungeonListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(44, numElems, 4); }
  public static Offset<DungeonDB> EndDungeonDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<DungeonDB>(o);
  }
};


}
