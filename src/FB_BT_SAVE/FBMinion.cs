/*
 * Reads and writes the saved minion table. Slot 0 holds a vector of 24-byte FBMinionInfo records
 * and slot 1 a vector of 8-byte FBShopInfo records. Both vectors must be finished before
 * CreateFBMinion or StartFBMinion, because a table cannot be started while a vector is open. A
 * reader gets null from an absent vector and 0 from its length.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBMinion : Table {
  public static FBMinion GetRootAsFBMinion(ByteBuffer _bb) { return GetRootAsFBMinion(_bb, new FBMinion()); }
  public static FBMinion GetRootAsFBMinion(ByteBuffer _bb, FBMinion obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public FBMinion __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public FBMinionInfo GetMinionList(int j) { return GetMinionList(new FBMinionInfo(), j); }
  /// <summary>
  /// __offset(4) is the first vtable slot, and each element is found by stride: j = 3 lands 72
  /// bytes into the vector.
  /// </summary>
  public FBMinionInfo GetMinionList(FBMinionInfo obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 24, bb) : null; }
  public int MinionListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  public FBShopInfo GetShopList(int j) { return GetShopList(new FBShopInfo(), j); }
  public FBShopInfo GetShopList(FBShopInfo obj, int j) { int o = __offset(6); return o != 0 ? obj.__init(__vector(o) + j * 8, bb) : null; }
  public int ShopListLength { get { int o = __offset(6); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<FBMinion> CreateFBMinion(FlatBufferBuilder builder,
      VectorOffset minionListOffset = default(VectorOffset),
      VectorOffset shopListOffset = default(VectorOffset)) {
    builder.StartObject(2);
    // The order of the Add calls does not move data between slots, because the first argument of
    // AddOffset fixes the slot.
    FBMinion.AddShopList(builder, shopListOffset);
    FBMinion.AddMinionList(builder, minionListOffset);
    return FBMinion.EndFBMinion(builder);
  }

  public static void StartFBMinion(FlatBufferBuilder builder) { builder.StartObject(2); }
  public static void AddMinionList(FlatBufferBuilder builder, VectorOffset minionListOffset) { builder.AddOffset(0, minionListOffset.Value, 0); }
  public static void StartMinionListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(24, numElems, 4); }
  public static void AddShopList(FlatBufferBuilder builder, VectorOffset shopListOffset) { builder.AddOffset(1, shopListOffset.Value, 0); }
  /// <summary>
  /// The stride of 8 must match the element size that GetShopList steps by.
  /// </summary>
  public static void StartShopListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(8, numElems, 4); }
  public static Offset<FBMinion> EndFBMinion(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<FBMinion>(o);
  }
};


}
