/*
 * Reads and writes the saved spell table. Slot 0 holds a vector of 20-byte FBMagicInfo structs and
 * slot 1 holds UnlockMagicIndex. CreateFBMagic wraps Start, both Adds and End in one call, so the
 * list vector has to be finished before it is called.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBMagic : Table {
  public static FBMagic GetRootAsFBMagic(ByteBuffer _bb) { return GetRootAsFBMagic(_bb, new FBMagic()); }
  public static FBMagic GetRootAsFBMagic(ByteBuffer _bb, FBMagic obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public FBMagic __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public FBMagicInfo GetMagicList(int j) { return GetMagicList(new FBMagicInfo(), j); }
  public FBMagicInfo GetMagicList(FBMagicInfo obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 20, bb) : null; }
  public int MagicListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  /// <summary>
  /// An absent field reads as 0, the same default that AddUnlockMagicIndex passes. A 0 index
  /// therefore reads back correctly even when the builder leaves it out.
  /// </summary>
  public int UnlockMagicIndex { get { int o = __offset(6); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }

  public static Offset<FBMagic> CreateFBMagic(FlatBufferBuilder builder,
      VectorOffset magicListOffset = default(VectorOffset),
      int unlockMagicIndex = 0) {
    builder.StartObject(2);
    FBMagic.AddUnlockMagicIndex(builder, unlockMagicIndex);
    FBMagic.AddMagicList(builder, magicListOffset);
    return FBMagic.EndFBMagic(builder);
  }

  public static void StartFBMagic(FlatBufferBuilder builder) { builder.StartObject(2); }
  public static void AddMagicList(FlatBufferBuilder builder, VectorOffset magicListOffset) { builder.AddOffset(0, magicListOffset.Value, 0); }
  /// <summary>
  /// Elements are 20 bytes and 4-aligned, matching FBMagicInfo, and element j is read at the vector
  /// start plus j*20.
  /// </summary>
  public static void StartMagicListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(20, numElems, 4); }
  public static void AddUnlockMagicIndex(FlatBufferBuilder builder, int unlockMagicIndex) { builder.AddInt(1, unlockMagicIndex, 0); }
  public static Offset<FBMagic> EndFBMagic(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<FBMagic>(o);
  }
};


}
