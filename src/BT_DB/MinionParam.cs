/*
 * A view over one 148-byte minion record stored inline in MinionDB's vector: 37 four-byte fields,
 * read as int except ReachDetect, DelayAtk, DelaySkill and SkillVal2, which are floats. Each
 * getter reads at a fixed byte offset from bb_pos. CreateMinionParam writes the same fields in
 * exact reverse order, because the builder writes towards lower addresses. Adding, removing or
 * reordering a field means changing the offsets, the Put order and the 148 in both Prep and
 * MinionDB's vector stride together.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class MinionParam : Struct {
  public MinionParam __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int Index { get { return bb.GetInt(bb_pos + 0); } }
  public int Rank { get { return bb.GetInt(bb_pos + 4); } }
  public int Species { get { return bb.GetInt(bb_pos + 8); } }
  public int IsRanger { get { return bb.GetInt(bb_pos + 12); } }
  /// <summary>
  /// Floats sit at 16, 64, 76 and 84. Reading any of them with GetInt would return the raw bits, so
  /// each getter's type must match its Put call.
  /// </summary>
  public float ReachDetect { get { return bb.GetFloat(bb_pos + 16); } }
  public int IndexSpeed { get { return bb.GetInt(bb_pos + 20); } }
  public int HasAtk { get { return bb.GetInt(bb_pos + 24); } }
  public int IsLikeTower { get { return bb.GetInt(bb_pos + 28); } }
  public int IsProvoke { get { return bb.GetInt(bb_pos + 32); } }
  public int HpBase { get { return bb.GetInt(bb_pos + 36); } }
  public int AtkBase { get { return bb.GetInt(bb_pos + 40); } }
  public int IsMagicAtk { get { return bb.GetInt(bb_pos + 44); } }
  public int IsMultiAtk { get { return bb.GetInt(bb_pos + 48); } }
  public int DefPhysicBase { get { return bb.GetInt(bb_pos + 52); } }
  public int DefMagicBase { get { return bb.GetInt(bb_pos + 56); } }
  public int AtkIndex { get { return bb.GetInt(bb_pos + 60); } }
  public float DelayAtk { get { return bb.GetFloat(bb_pos + 64); } }
  public int SkillIndex { get { return bb.GetInt(bb_pos + 68); } }
  public int SkillTargetType { get { return bb.GetInt(bb_pos + 72); } }
  public float DelaySkill { get { return bb.GetFloat(bb_pos + 76); } }
  /// <summary>
  /// SkillMultipleValue at 80 sits between two floats. Its place in CreateMinionParam is likewise
  /// between PutFloat(DelaySkill) and PutFloat(SkillVal2).
  /// </summary>
  public int SkillMultipleValue { get { return bb.GetInt(bb_pos + 80); } }
  public float SkillVal2 { get { return bb.GetFloat(bb_pos + 84); } }
  public int SkillIndex2 { get { return bb.GetInt(bb_pos + 88); } }
  public int Skill2Interval { get { return bb.GetInt(bb_pos + 92); } }
  public int SkillMultipleValue2 { get { return bb.GetInt(bb_pos + 96); } }
  public int Skill2Value2 { get { return bb.GetInt(bb_pos + 100); } }
  public int IsNotMove { get { return bb.GetInt(bb_pos + 104); } }
  public int IsImmunFreeze { get { return bb.GetInt(bb_pos + 108); } }
  public int IsImmunStun { get { return bb.GetInt(bb_pos + 112); } }
  public int IsImmunForceMove { get { return bb.GetInt(bb_pos + 116); } }
  public int IsPassivePhysicShield { get { return bb.GetInt(bb_pos + 120); } }
  public int IsPassiveMagicShield { get { return bb.GetInt(bb_pos + 124); } }
  public int IsMonster { get { return bb.GetInt(bb_pos + 128); } }
  public int BuffStageSkip { get { return bb.GetInt(bb_pos + 132); } }
  public int BuffStageJump { get { return bb.GetInt(bb_pos + 136); } }
  public int BuffSpeed5 { get { return bb.GetInt(bb_pos + 140); } }
  /// <summary>
  /// The last field, at 144, ends the record at 144 + 4 = 148 bytes.
  /// </summary>
  public int BuffOfflineSpeedUp { get { return bb.GetInt(bb_pos + 144); } }

  public static Offset<MinionParam> CreateMinionParam(FlatBufferBuilder builder, int Index, int Rank, int Species, int IsRanger, float ReachDetect, int IndexSpeed, int HasAtk, int IsLikeTower, int IsProvoke, int HpBase, int AtkBase, int IsMagicAtk, int IsMultiAtk, int DefPhysicBase, int DefMagicBase, int AtkIndex, float DelayAtk, int SkillIndex, int SkillTargetType, float DelaySkill, int SkillMultipleValue, float SkillVal2, int SkillIndex2, int Skill2Interval, int SkillMultipleValue2, int Skill2Value2, int IsNotMove, int IsImmunFreeze, int IsImmunStun, int IsImmunForceMove, int IsPassivePhysicShield, int IsPassiveMagicShield, int IsMonster, int BuffStageSkip, int BuffStageJump, int BuffSpeed5, int BuffOfflineSpeedUp) {
    // Aligns to 4 and reserves 148 bytes, which is 37 fields of 4 bytes each.
    builder.Prep(4, 148);
    // The first value put lands at the highest offset: BuffOfflineSpeedUp goes to byte 144, then
    // BuffSpeed5 to 140, and so on down.
    builder.PutInt(BuffOfflineSpeedUp);
    builder.PutInt(BuffSpeed5);
    builder.PutInt(BuffStageJump);
    builder.PutInt(BuffStageSkip);
    builder.PutInt(IsMonster);
    builder.PutInt(IsPassiveMagicShield);
    builder.PutInt(IsPassivePhysicShield);
    builder.PutInt(IsImmunForceMove);
    builder.PutInt(IsImmunStun);
    builder.PutInt(IsImmunFreeze);
    builder.PutInt(IsNotMove);
    builder.PutInt(Skill2Value2);
    builder.PutInt(SkillMultipleValue2);
    builder.PutInt(Skill2Interval);
    builder.PutInt(SkillIndex2);
    builder.PutFloat(SkillVal2);
    builder.PutInt(SkillMultipleValue);
    builder.PutFloat(DelaySkill);
    builder.PutInt(SkillTargetType);
    builder.PutInt(SkillIndex);
    builder.PutFloat(DelayAtk);
    builder.PutInt(AtkIndex);
    builder.PutInt(DefMagicBase);
    builder.PutInt(DefPhysicBase);
    builder.PutInt(IsMultiAtk);
    builder.PutInt(IsMagicAtk);
    builder.PutInt(AtkBase);
    builder.PutInt(HpBase);
    builder.PutInt(IsProvoke);
    builder.PutInt(IsLikeTower);
    builder.PutInt(HasAtk);
    builder.PutInt(IndexSpeed);
    builder.PutFloat(ReachDetect);
    builder.PutInt(IsRanger);
    builder.PutInt(Species);
    builder.PutInt(Rank);
    // Index is put last and so lands at byte 0. builder.Offset now points at the start of the
    // struct.
    builder.PutInt(Index);
    return new Offset<MinionParam>(builder.Offset);
  }
};


}
