/*
 * Gives zero-copy read access to a fixed 36-byte FlatBuffers struct of nine 4-byte fields, and a
 * builder method that writes one such struct inline.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class SkillParam : Struct {
  /// <summary>
  /// Binds this view to an absolute position in the buffer; it must be called before any property
  /// is read.
  /// </summary>
  public SkillParam __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int Index { get { return bb.GetInt(bb_pos + 0); } }
  public int HasAbility { get { return bb.GetInt(bb_pos + 4); } }
  public int TypeAbility { get { return bb.GetInt(bb_pos + 8); } }
  public float Duration { get { return bb.GetFloat(bb_pos + 12); } }
  public float Radius { get { return bb.GetFloat(bb_pos + 16); } }
  public int IsFollow { get { return bb.GetInt(bb_pos + 20); } }
  public int TypeEffect { get { return bb.GetInt(bb_pos + 24); } }
  public float ValueEffect { get { return bb.GetFloat(bb_pos + 28); } }
  public float DurationEffect { get { return bb.GetFloat(bb_pos + 32); } }

  /// <summary>
  /// The builder fills its buffer from the end toward the start, so fields are put in reverse. The
  /// last one put, Index, lands at offset 0, matching the getters above.
  /// </summary>
  public static Offset<SkillParam> CreateSkillParam(FlatBufferBuilder builder, int Index, int HasAbility, int TypeAbility, float Duration, float Radius, int IsFollow, int TypeEffect, float ValueEffect, float DurationEffect) {
    // This aligns to 4 bytes and reserves room for the 36-byte struct, so the puts need no padding
    // between them.
    builder.Prep(4, 36);
    builder.PutFloat(DurationEffect);
    builder.PutFloat(ValueEffect);
    builder.PutInt(TypeEffect);
    builder.PutInt(IsFollow);
    builder.PutFloat(Radius);
    builder.PutFloat(Duration);
    builder.PutInt(TypeAbility);
    builder.PutInt(HasAbility);
    builder.PutInt(Index);
    return new Offset<SkillParam>(builder.Offset);
  }
};


}
