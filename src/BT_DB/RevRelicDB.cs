/*
 * Root table with the same layout as RevMinionDB: slot 0 holds a vector of 28-byte RevParam
 * structs. It is read from the root offset and written by building that vector before the table.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class RevRelicDB : Table {
  public static RevRelicDB GetRootAsRevRelicDB(ByteBuffer _bb) { return GetRootAsRevRelicDB(_bb, new RevRelicDB()); }
  public static RevRelicDB GetRootAsRevRelicDB(ByteBuffer _bb, RevRelicDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public RevRelicDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public RevParam GetRevRelicList(int j) { return GetRevRelicList(new RevParam(), j); }
  /// <summary>
  /// Returns null when the vector is missing; otherwise element j starts at the vector data plus
  /// j*28, with j unchecked.
  /// </summary>
  public RevParam GetRevRelicList(RevParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 28, bb) : null; }
  public int RevRelicListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<RevRelicDB> CreateRevRelicDB(FlatBufferBuilder builder,
      VectorOffset revRelicListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    RevRelicDB.AddRevRelicList(builder, revRelicListOffset);
    return RevRelicDB.EndRevRelicDB(builder);
  }

  public static void StartRevRelicDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddRevRelicList(FlatBufferBuilder builder, VectorOffset revRelicListOffset) { builder.AddOffset(0, revRelicListOffset.Value, 0); }
  /// <summary>
  /// The 28-byte element size and 4-byte alignment must agree with RevParam's layout.
  /// </summary>
  public static void StartRevRelicListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(28, numElems, 4); }
  public static Offset<RevRelicDB> EndRevRelicDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<RevRelicDB>(o);
  }
};


}
