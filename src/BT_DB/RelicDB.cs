/*
 * Root table of a FlatBuffers buffer holding two vectors: 44-byte RelicParam structs in slot 0 and
 * strings in slot 1. Reading starts at GetRootAsRelicDB, after which the getters find each vector
 * through the table's vtable. Writing builds both vectors first, then starts the table, adds their
 * offsets and ends it.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class RelicDB : Table {
  public static RelicDB GetRootAsRelicDB(ByteBuffer _bb) { return GetRootAsRelicDB(_bb, new RelicDB()); }
  /// <summary>
  /// The 4 bytes at Position hold the root table's offset relative to Position, and adding the two
  /// gives the table's absolute position.
  /// </summary>
  public static RelicDB GetRootAsRelicDB(ByteBuffer _bb, RelicDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public RelicDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public RelicParam GetRelicList(int j) { return GetRelicList(new RelicParam(), j); }
  /// <summary>
  /// __offset(4) is 0 when the field was never written, which gives null. Otherwise element j
  /// starts at the vector data plus j*44, and j is used unchecked.
  /// </summary>
  public RelicParam GetRelicList(RelicParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 44, bb) : null; }
  public int RelicListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  /// <summary>
  /// Each entry is a 4-byte offset to a string, so entries step by 4.
  /// </summary>
  public string GetRelicRankSet(int j) { int o = __offset(6); return o != 0 ? __string(__vector(o) + j * 4) : null; }
  public int RelicRankSetLength { get { int o = __offset(6); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<RelicDB> CreateRelicDB(FlatBufferBuilder builder,
      VectorOffset relicListOffset = default(VectorOffset),
      VectorOffset relicRankSetOffset = default(VectorOffset)) {
    builder.StartObject(2);
    RelicDB.AddRelicRankSet(builder, relicRankSetOffset);
    RelicDB.AddRelicList(builder, relicListOffset);
    return RelicDB.EndRelicDB(builder);
  }

  public static void StartRelicDB(FlatBufferBuilder builder) { builder.StartObject(2); }
  /// <summary>
  /// A zero offset equals the default 0, so the builder leaves the field out and it reads back as
  /// null or length 0.
  /// </summary>
  public static void AddRelicList(FlatBufferBuilder builder, VectorOffset relicListOffset) { builder.AddOffset(0, relicListOffset.Value, 0); }
  public static void StartRelicListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(44, numElems, 4); }
  public static void AddRelicRankSet(FlatBufferBuilder builder, VectorOffset relicRankSetOffset) { builder.AddOffset(1, relicRankSetOffset.Value, 0); }
  /// <summary>
  /// Adds the string offsets from last to first because the builder writes back to front, which
  /// leaves data[0] first; the strings must already be in the buffer.
  /// </summary>
  public static VectorOffset CreateRelicRankSetVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void StartRelicRankSetVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<RelicDB> EndRelicDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<RelicDB>(o);
  }
};


}
