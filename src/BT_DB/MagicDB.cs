/*
 * Reads and builds a table holding one vector of 16-byte MagicParam structs stored inline. A
 * builder writes the structs between StartMagicListVector and EndVector, then hands the offset to
 * CreateMagicDB. A reader indexes the entries up to MagicListLength.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class MagicDB : Table {
  public static MagicDB GetRootAsMagicDB(ByteBuffer _bb) { return GetRootAsMagicDB(_bb, new MagicDB()); }
  public static MagicDB GetRootAsMagicDB(ByteBuffer _bb, MagicDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public MagicDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public MagicParam GetMagicList(int j) { return GetMagicList(new MagicParam(), j); }
  /// <summary>
  /// Entries are 16 bytes apart, so j = 2 starts at byte 32 of the vector data. A missing list
  /// gives null here and 0 from MagicListLength.
  /// </summary>
  public MagicParam GetMagicList(MagicParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 16, bb) : null; }
  public int MagicListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<MagicDB> CreateMagicDB(FlatBufferBuilder builder,
      VectorOffset magicListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    MagicDB.AddMagicList(builder, magicListOffset);
    return MagicDB.EndMagicDB(builder);
  }

  public static void StartMagicDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddMagicList(FlatBufferBuilder builder, VectorOffset magicListOffset) { builder.AddOffset(0, magicListOffset.Value, 0); }
  /// <summary>
  /// Reserves space for numElems 16-byte structs at 4-byte alignment. CreateMagicParam must then be
  /// called for each entry, last entry first.
  /// </summary>
  public static void StartMagicListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(16, numElems, 4); }
  public static Offset<MagicDB> EndMagicDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<MagicDB>(o);
  }
};


}
