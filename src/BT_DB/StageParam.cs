/*
 * Reads and writes an 84-byte FlatBuffers struct: the integer NumElement at offset 0, followed by
 * ten inline 8-byte StageMinionElement slots. The accessors return a StageMinionElement pointed at
 * a slot's position in the same buffer. CreateStageParam writes all ten slots and the count in a
 * single back-to-front pass. Nothing here links NumElement to how many slots hold data, and every
 * slot is always stored.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class StageParam : Struct {
  public StageParam __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int NumElement { get { return bb.GetInt(bb_pos + 0); } }
  /// <summary>
  /// The property allocates a new view on each read, while the Get form reuses the one passed in,
  /// which avoids an allocation per read in loops.
  /// </summary>
  public StageMinionElement ElMinion0 { get { return GetElMinion0(new StageMinionElement()); } }
  /// <summary>
  /// Slot n starts at bb_pos + 4 + 8*n: slot 0 at 4 and slot 9 at 76, whose 8 bytes end exactly at
  /// 84.
  /// </summary>
  public StageMinionElement GetElMinion0(StageMinionElement obj) { return obj.__init(bb_pos + 4, bb); }
  public StageMinionElement ElMinion1 { get { return GetElMinion1(new StageMinionElement()); } }
  public StageMinionElement GetElMinion1(StageMinionElement obj) { return obj.__init(bb_pos + 12, bb); }
  public StageMinionElement ElMinion2 { get { return GetElMinion2(new StageMinionElement()); } }
  public StageMinionElement GetElMinion2(StageMinionElement obj) { return obj.__init(bb_pos + 20, bb); }
  public StageMinionElement ElMinion3 { get { return GetElMinion3(new StageMinionElement()); } }
  public StageMinionElement GetElMinion3(StageMinionElement obj) { return obj.__init(bb_pos + 28, bb); }
  public StageMinionElement ElMinion4 { get { return GetElMinion4(new StageMinionElement()); } }
  public StageMinionElement GetElMinion4(StageMinionElement obj) { return obj.__init(bb_pos + 36, bb); }
  public StageMinionElement ElMinion5 { get { return GetElMinion5(new StageMinionElement()); } }
  public StageMinionElement GetElMinion5(StageMinionElement obj) { return obj.__init(bb_pos + 44, bb); }
  public StageMinionElement ElMinion6 { get { return GetElMinion6(new StageMinionElement()); } }
  public StageMinionElement GetElMinion6(StageMinionElement obj) { return obj.__init(bb_pos + 52, bb); }
  public StageMinionElement ElMinion7 { get { return GetElMinion7(new StageMinionElement()); } }
  public StageMinionElement GetElMinion7(StageMinionElement obj) { return obj.__init(bb_pos + 60, bb); }
  public StageMinionElement ElMinion8 { get { return GetElMinion8(new StageMinionElement()); } }
  public StageMinionElement GetElMinion8(StageMinionElement obj) { return obj.__init(bb_pos + 68, bb); }
  public StageMinionElement ElMinion9 { get { return GetElMinion9(new StageMinionElement()); } }
  public StageMinionElement GetElMinion9(StageMinionElement obj) { return obj.__init(bb_pos + 76, bb); }

  public static Offset<StageParam> CreateStageParam(FlatBufferBuilder builder, int NumElement, int elMinion0_MinionIndex, int elMinion0_MinionNum, int elMinion1_MinionIndex, int elMinion1_MinionNum, int elMinion2_MinionIndex, int elMinion2_MinionNum, int elMinion3_MinionIndex, int elMinion3_MinionNum, int elMinion4_MinionIndex, int elMinion4_MinionNum, int elMinion5_MinionIndex, int elMinion5_MinionNum, int elMinion6_MinionIndex, int elMinion6_MinionNum, int elMinion7_MinionIndex, int elMinion7_MinionNum, int elMinion8_MinionIndex, int elMinion8_MinionNum, int elMinion9_MinionIndex, int elMinion9_MinionNum) {
    // Reserves the outer 84 bytes. Each inner Prep(4, 8) then only checks alignment, and because
    // every write is 4 bytes no padding is added between slots.
    builder.Prep(4, 84);
    builder.Prep(4, 8);
    // Slot 9 is written first because the builder fills toward the front. Within each slot
    // MinionNum goes before MinionIndex, so MinionIndex ends at the slot's lower address.
    builder.PutInt(elMinion9_MinionNum);
    builder.PutInt(elMinion9_MinionIndex);
    builder.Prep(4, 8);
    builder.PutInt(elMinion8_MinionNum);
    builder.PutInt(elMinion8_MinionIndex);
    builder.Prep(4, 8);
    builder.PutInt(elMinion7_MinionNum);
    builder.PutInt(elMinion7_MinionIndex);
    builder.Prep(4, 8);
    builder.PutInt(elMinion6_MinionNum);
    builder.PutInt(elMinion6_MinionIndex);
    builder.Prep(4, 8);
    builder.PutInt(elMinion5_MinionNum);
    builder.PutInt(elMinion5_MinionIndex);
    builder.Prep(4, 8);
    builder.PutInt(elMinion4_MinionNum);
    builder.PutInt(elMinion4_MinionIndex);
    builder.Prep(4, 8);
    builder.PutInt(elMinion3_MinionNum);
    builder.PutInt(elMinion3_MinionIndex);
    builder.Prep(4, 8);
    builder.PutInt(elMinion2_MinionNum);
    builder.PutInt(elMinion2_MinionIndex);
    builder.Prep(4, 8);
    builder.PutInt(elMinion1_MinionNum);
    builder.PutInt(elMinion1_MinionIndex);
    builder.Prep(4, 8);
    builder.PutInt(elMinion0_MinionNum);
    builder.PutInt(elMinion0_MinionIndex);
    // Written last, NumElement lands at offset 0, and builder.Offset now points at it.
    builder.PutInt(NumElement);
    return new Offset<StageParam>(builder.Offset);
  }
};


}
