/*
 * Reads and writes a FlatBuffers table holding three vectors of fixed-size structs: relic entries,
 * shop entries and equip-gear entries. A reader gets the table from GetRootAsFBRelic or from
 * Save.Relic, then indexes each vector with its Get method while staying below the matching
 * Length. A writer finishes each vector first, then calls CreateFBRelic, or StartFBRelic with the
 * Add methods and EndFBRelic, and hands the returned offset to Save.AddRelic.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBRelic : Table {
  public static FBRelic GetRootAsFBRelic(ByteBuffer _bb) { return GetRootAsFBRelic(_bb, new FBRelic()); }
  public static FBRelic GetRootAsFBRelic(ByteBuffer _bb, FBRelic obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public FBRelic __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public FBRelicInfo GetRelicList(int j) { return GetRelicList(new FBRelicInfo(), j); }
  /// <summary>
  /// Field 0 sits at vtable offset 4. Each FBRelicInfo struct is 20 bytes, so element j starts j *
  /// 20 bytes past the vector start; j = 2 reads bytes 40..59. Returns null when the field is
  /// absent, and callers keep j below RelicListLength.
  /// </summary>
  public FBRelicInfo GetRelicList(FBRelicInfo obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 20, bb) : null; }
  public int RelicListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  public FBShopInfo GetShopList(int j) { return GetShopList(new FBShopInfo(), j); }
  /// <summary>
  /// Shop entries and equip-gear entries are both 8-byte elements, so entry j starts at j * 8; j =
  /// 3 starts at byte 24.
  /// </summary>
  public FBShopInfo GetShopList(FBShopInfo obj, int j) { int o = __offset(6); return o != 0 ? obj.__init(__vector(o) + j * 8, bb) : null; }
  public int ShopListLength { get { int o = __offset(6); return o != 0 ? __vector_len(o) : 0; } }
  public FBEquipGearInfo GetEquipGear(int j) { return GetEquipGear(new FBEquipGearInfo(), j); }
  public FBEquipGearInfo GetEquipGear(FBEquipGearInfo obj, int j) { int o = __offset(8); return o != 0 ? obj.__init(__vector(o) + j * 8, bb) : null; }
  public int EquipGearLength { get { int o = __offset(8); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<FBRelic> CreateFBRelic(FlatBufferBuilder builder,
      VectorOffset relicListOffset = default(VectorOffset),
      VectorOffset shopListOffset = default(VectorOffset),
      VectorOffset equipGearOffset = default(VectorOffset)) {
    // The count of 3 covers slots 0..2. All three vectors must be finished before this call,
    // because the builder does not allow nesting while an object is open.
    builder.StartObject(3);
    // Slots are added in reverse. An argument left at its default has Value 0, which equals the
    // default given to AddOffset, so that slot is not written and the reader reports length 0.
    FBRelic.AddEquipGear(builder, equipGearOffset);
    FBRelic.AddShopList(builder, shopListOffset);
    FBRelic.AddRelicList(builder, relicListOffset);
    return FBRelic.EndFBRelic(builder);
  }

  public static void StartFBRelic(FlatBufferBuilder builder) { builder.StartObject(3); }
  public static void AddRelicList(FlatBufferBuilder builder, VectorOffset relicListOffset) { builder.AddOffset(0, relicListOffset.Value, 0); }
  /// <summary>
  /// Starts a vector of 20-byte elements aligned to 4. Write each element with CreateFBRelicInfo
  /// from last to first, because the builder fills the buffer backward, then close it with the
  /// builder's EndVector.
  /// </summary>
  public static void StartRelicListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(20, numElems, 4); }
  public static void AddShopList(FlatBufferBuilder builder, VectorOffset shopListOffset) { builder.AddOffset(1, shopListOffset.Value, 0); }
  /// <summary>
  /// Same pattern with 8-byte elements; EquipGear below uses the same element size.
  /// </summary>
  public static void StartShopListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(8, numElems, 4); }
  public static void AddEquipGear(FlatBufferBuilder builder, VectorOffset equipGearOffset) { builder.AddOffset(2, equipGearOffset.Value, 0); }
  public static void StartEquipGearVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(8, numElems, 4); }
  public static Offset<FBRelic> EndFBRelic(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<FBRelic>(o);
  }
};


}
