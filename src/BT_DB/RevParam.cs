/*
 * Reads and writes a fixed 28-byte FlatBuffers struct of seven integers, Index, RevIndex and
 * Material0 to Material4, at offsets 0 through 24.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class RevParam : Struct {
  public RevParam __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int Index { get { return bb.GetInt(bb_pos + 0); } }
  public int RevIndex { get { return bb.GetInt(bb_pos + 4); } }
  public int Material0 { get { return bb.GetInt(bb_pos + 8); } }
  public int Material1 { get { return bb.GetInt(bb_pos + 12); } }
  public int Material2 { get { return bb.GetInt(bb_pos + 16); } }
  public int Material3 { get { return bb.GetInt(bb_pos + 20); } }
  public int Material4 { get { return bb.GetInt(bb_pos + 24); } }

  public static Offset<RevParam> CreateRevParam(FlatBufferBuilder builder, int Index, int RevIndex, int Material0, int Material1, int Material2, int Material3, int Material4) {
    // Reserves the whole struct and then writes from Material4 back to Index, because the builder
    // fills toward the front; Index lands at offset 0.
    builder.Prep(4, 28);
    builder.PutInt(Material4);
    builder.PutInt(Material3);
    builder.PutInt(Material2);
    builder.PutInt(Material1);
    builder.PutInt(Material0);
    builder.PutInt(RevIndex);
    builder.PutInt(Index);
    return new Offset<RevParam>(builder.Offset);
  }
};


}
