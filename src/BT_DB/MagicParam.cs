/*
 * A view over a 16-byte inline struct of four ints: Index, OpenCost, CostStart and CostUnit at
 * bytes 0, 4, 8 and 12. CreateMagicParam puts CostUnit first, because the builder writes backwards
 * and Index must land at byte 0.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class MagicParam : Struct {
  public MagicParam __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int Index { get { return bb.GetInt(bb_pos + 0); } }
  public int OpenCost { get { return bb.GetInt(bb_pos + 4); } }
  public int CostStart { get { return bb.GetInt(bb_pos + 8); } }
  public int CostUnit { get { return bb.GetInt(bb_pos + 12); } }

  public static Offset<MagicParam> CreateMagicParam(FlatBufferBuilder builder, int Index, int OpenCost, int CostStart, int CostUnit) {
    builder.Prep(4, 16);
    builder.PutInt(CostUnit);
    builder.PutInt(CostStart);
    builder.PutInt(OpenCost);
    builder.PutInt(Index);
    return new Offset<MagicParam>(builder.Offset);
  }
};


}
