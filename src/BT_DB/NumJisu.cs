/*
 * A view over an 8-byte inline struct holding two ints, F at byte 0 and J at byte 4. CreateNumJisu
 * puts J first so that F ends at the lower address.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class NumJisu : Struct {
  public NumJisu __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int F { get { return bb.GetInt(bb_pos + 0); } }
  public int J { get { return bb.GetInt(bb_pos + 4); } }

  public static Offset<NumJisu> CreateNumJisu(FlatBufferBuilder builder, int F, int J) {
    builder.Prep(4, 8);
    builder.PutInt(J);
    builder.PutInt(F);
    return new Offset<NumJisu>(builder.Offset);
  }
};


}
