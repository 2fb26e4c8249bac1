/*
 * A view over a 16-byte inline struct of four ints: Index at byte 0, then Param0, Param1 and
 * Param2 at 4, 8 and 12. CreateMagicLevelParam writes them in reverse, Param2 first, because the
 * builder grows towards lower addresses and Index ends up lowest.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class MagicLevelParam : Struct {
  public MagicLevelParam __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int Index { get { return bb.GetInt(bb_pos + 0); } }
  public int Param0 { get { return bb.GetInt(bb_pos + 4); } }
  public int Param1 { get { return bb.GetInt(bb_pos + 8); } }
  public int Param2 { get { return bb.GetInt(bb_pos + 12); } }

  public static Offset<MagicLevelParam> CreateMagicLevelParam(FlatBufferBuilder builder, int Index, int Param0, int Param1, int Param2) {
    builder.Prep(4, 16);
    builder.PutInt(Param2);
    builder.PutInt(Param1);
    builder.PutInt(Param0);
    builder.PutInt(Index);
    return new Offset<MagicLevelParam>(builder.Offset);
  }
};


}
