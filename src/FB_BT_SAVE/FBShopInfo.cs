/*
 * An 8-byte entry of two ints, Index at offset 0 and Type at offset 4, stored inline in FBRelic's
 * shop vector. CreateFBShopInfo puts Type first because the builder writes backward.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBShopInfo : Struct {
  public FBShopInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int Index { get { return bb.GetInt(bb_pos + 0); } }
  public int Type { get { return bb.GetInt(bb_pos + 4); } }

  public static Offset<FBShopInfo> CreateFBShopInfo(FlatBufferBuilder builder, int Index, int Type) {
    builder.Prep(4, 8);
    builder.PutInt(Type);
    builder.PutInt(Index);
    return new Offset<FBShopInfo>(builder.Offset);
  }
};


}
