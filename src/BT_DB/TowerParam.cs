/*
 * Reads and writes a 56-byte FlatBuffers struct of fourteen 4-byte values that mixes integers and
 * floats. The getters read at fixed offsets from bb_pos, and the writer lays the same fields down
 * in reverse.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class TowerParam : Struct {
  public TowerParam __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int Index { get { return bb.GetInt(bb_pos + 0); } }
  public int Rank { get { return bb.GetInt(bb_pos + 4); } }
  /// <summary>
  /// Floats use the same 4-byte stride as the ints, so every offset stays 4*k; ReachDetect, the
  /// third field, is at 8.
  /// </summary>
  public float ReachDetect { get { return bb.GetFloat(bb_pos + 8); } }
  public int HpBase { get { return bb.GetInt(bb_pos + 12); } }
  public int AtkBase { get { return bb.GetInt(bb_pos + 16); } }
  public int DefPhysicBase { get { return bb.GetInt(bb_pos + 20); } }
  public int DefMagicBase { get { return bb.GetInt(bb_pos + 24); } }
  public int GuardIndex { get { return bb.GetInt(bb_pos + 28); } }
  public int GuardNum { get { return bb.GetInt(bb_pos + 32); } }
  public int RangeIndex { get { return bb.GetInt(bb_pos + 36); } }
  public float DelayRange { get { return bb.GetFloat(bb_pos + 40); } }
  public int SkillIndex { get { return bb.GetInt(bb_pos + 44); } }
  public float DelaySkill { get { return bb.GetFloat(bb_pos + 48); } }
  public float SkillValueMultiple { get { return bb.GetFloat(bb_pos + 52); } }

  public static Offset<TowerParam> CreateTowerParam(FlatBufferBuilder builder, int Index, int Rank, float ReachDetect, int HpBase, int AtkBase, int DefPhysicBase, int DefMagicBase, int GuardIndex, int GuardNum, int RangeIndex, float DelayRange, int SkillIndex, float DelaySkill, float SkillValueMultiple) {
    // Reserves all 56 bytes, aligned to 4.
    builder.Prep(4, 56);
    // Writes from SkillValueMultiple at offset 52 back to Index at 0. Each put must match its
    // field's type, PutFloat for the four float fields, or the getters read the wrong bits.
    builder.PutFloat(SkillValueMultiple);
    builder.PutFloat(DelaySkill);
    builder.PutInt(SkillIndex);
    builder.PutFloat(DelayRange);
    builder.PutInt(RangeIndex);
    builder.PutInt(GuardNum);
    builder.PutInt(GuardIndex);
    builder.PutInt(DefMagicBase);
    builder.PutInt(DefPhysicBase);
    builder.PutInt(AtkBase);
    builder.PutInt(HpBase);
    builder.PutFloat(ReachDetect);
    builder.PutInt(Rank);
    builder.PutInt(Index);
    return new Offset<TowerParam>(builder.Offset);
  }
};


}
