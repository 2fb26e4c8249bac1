/*
 * Reads and builds a table with two fields: slot 0 is a vector of 148-byte MinionParam structs
 * stored inline, and slot 1 is a vector of strings. Each string in slot 1 is reached through a
 * 4-byte offset. Readers bound their loops with MinionListLength or MinionRankSetLength, each of
 * which is 0 when its field is absent.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class MinionDB : Table {
  public static MinionDB GetRootAsMinionDB(ByteBuffer _bb) { return GetRootAsMinionDB(_bb, new MinionDB()); }
  public static MinionDB GetRootAsMinionDB(ByteBuffer _bb, MinionDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public MinionDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public MinionParam GetMinionList(int j) { return GetMinionList(new MinionParam(), j); }
  /// <summary>
  /// Entries are 148 bytes apart, so j = 2 starts at byte 296 of the vector data.
  /// </summary>
  public MinionParam GetMinionList(MinionParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 148, bb) : null; }
  public int MinionListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  /// <summary>
  /// Each entry is a 4-byte relative offset that __string follows to a length-prefixed string.
  /// Entry j is read at j × 4.
  /// </summary>
  public string GetMinionRankSet(int j) { int o = __offset(6); return o != 0 ? __string(__vector(o) + j * 4) : null; }
  public int MinionRankSetLength { get { int o = __offset(6); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<MinionDB> CreateMinionDB(FlatBufferBuilder builder,
      VectorOffset minionListOffset = default(VectorOffset),
      VectorOffset minionRankSetOffset = default(VectorOffset)) {
    // Two slots: the struct vector in slot 0 (vtable offset 4) and the string vector in slot 1
    // (vtable offset 6).
    builder.StartObject(2);
    MinionDB.AddMinionRankSet(builder, minionRankSetOffset);
    MinionDB.AddMinionList(builder, minionListOffset);
    return MinionDB.EndMinionDB(builder);
  }

  public static void StartMinionDB(FlatBufferBuilder builder) { builder.StartObject(2); }
  public static void AddMinionList(FlatBufferBuilder builder, VectorOffset minionListOffset) { builder.AddOffset(0, minionListOffset.Value, 0); }
  public static void StartMinionListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(148, numElems, 4); }
  public static void AddMinionRankSet(FlatBufferBuilder builder, VectorOffset minionRankSetOffset) { builder.AddOffset(1, minionRankSetOffset.Value, 0); }
  /// <summary>
  /// The StringOffsets must already be created, because no string can be built while this vector is
  /// open. The loop adds data from the last index down, so data[0] reads back as entry 0.
  /// </summary>
  public static VectorOffset CreateMinionRankSetVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void StartMinionRankSetVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<MinionDB> EndMinionDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<MinionDB>(o);
  }
};


}
