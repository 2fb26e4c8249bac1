/*
 * Reads and writes an 8-byte FlatBuffers struct of two integers, MinionIndex at offset 0 and
 * MinionNum at offset 4, which StageParam embeds in ten fixed slots.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class StageMinionElement : Struct {
  public StageMinionElement __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int MinionIndex { get { return bb.GetInt(bb_pos + 0); } }
  public int MinionNum { get { return bb.GetInt(bb_pos + 4); } }

  public static Offset<StageMinionElement> CreateStageMinionElement(FlatBufferBuilder builder, int MinionIndex, int MinionNum) {
    builder.Prep(4, 8);
    builder.PutInt(MinionNum);
    builder.PutInt(MinionIndex);
    return new Offset<StageMinionElement>(builder.Offset);
  }
};


}
