/*
 * Reads and builds a table holding one vector of 16-byte MagicLevelParam structs stored inline. A
 * builder writes the structs between StartLevelListVector and EndVector, then hands the offset to
 * CreateMagicLevelDB. A reader walks the entries up to LevelListLength.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class MagicLevelDB : Table {
  public static MagicLevelDB GetRootAsMagicLevelDB(ByteBuffer _bb) { return GetRootAsMagicLevelDB(_bb, new MagicLevelDB()); }
  public static MagicLevelDB GetRootAsMagicLevelDB(ByteBuffer _bb, MagicLevelDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public MagicLevelDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public MagicLevelParam GetLevelList(int j) { return GetLevelList(new MagicLevelParam(), j); }
  /// <summary>
  /// Entry j begins at j × 16 bytes into the vector data, so j = 5 begins at byte 80. A missing
  /// list gives null here and 0 from LevelListLength, so a length-bounded loop simply does nothing.
  /// </summary>
  public MagicLevelParam GetLevelList(MagicLevelParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 16, bb) : null; }
  public int LevelListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<MagicLevelDB> CreateMagicLevelDB(FlatBufferBuilder builder,
      VectorOffset levelListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    MagicLevelDB.AddLevelList(builder, levelListOffset);
    return MagicLevelDB.EndMagicLevelDB(builder);
  }

  public static void StartMagicLevelDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddLevelList(FlatBufferBuilder builder, VectorOffset levelListOffset) { builder.AddOffset(0, levelListOffset.Value, 0); }
  /// <summary>
  /// Element size is 16 and alignment is 4. Because the builder grows backwards, entries are
  /// written last to first.
  /// </summary>
  public static void StartLevelListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(16, numElems, 4); }
  public static Offset<MagicLevelDB> EndMagicLevelDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<MagicLevelDB>(o);
  }
};


}
