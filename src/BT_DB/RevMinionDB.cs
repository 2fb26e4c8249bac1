/*
 * Root table whose slot 0 holds a vector of 28-byte RevParam structs. It is read through
 * GetRootAsRevMinionDB and the indexed getter. It is written by building the vector first and then
 * wrapping it with CreateRevMinionDB or the Start, Add and End calls.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class RevMinionDB : Table {
  public static RevMinionDB GetRootAsRevMinionDB(ByteBuffer _bb) { return GetRootAsRevMinionDB(_bb, new RevMinionDB()); }
  public static RevMinionDB GetRootAsRevMinionDB(ByteBuffer _bb, RevMinionDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public RevMinionDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public RevParam GetRevMinionList(int j) { return GetRevMinionList(new RevParam(), j); }
  /// <summary>
  /// Returns null if the vector is absent; otherwise element j lies j*28 bytes into the vector
  /// data.
  /// </summary>
  public RevParam GetRevMinionList(RevParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 28, bb) : null; }
  public int RevMinionListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<RevMinionDB> CreateRevMinionDB(FlatBufferBuilder builder,
      VectorOffset revMinionListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    RevMinionDB.AddRevMinionList(builder, revMinionListOffset);
    return RevMinionDB.EndRevMinionDB(builder);
  }

  public static void StartRevMinionDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddRevMinionList(FlatBufferBuilder builder, VectorOffset revMinionListOffset) { builder.AddOffset(0, revMinionListOffset.Value, 0); }
  /// <summary>
  /// The element size 28 and alignment 4 must match the Prep(4, 28) in RevParam.CreateRevParam, or
  /// the elements are misread.
  /// </summary>
  public static void StartRevMinionListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(28, numElems, 4); }
  public static Offset<RevMinionDB> EndRevMinionDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<RevMinionDB>(o);
  }
};


}
