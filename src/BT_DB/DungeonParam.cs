/*
 * Reads and writes a fixed-layout 44-byte FlatBuffers struct made of five ints followed by three
 * 8-byte minion pairs. Property getters read at fixed offsets from bb_pos, and CreateDungeonParam
 * writes the same layout into a builder.
 */
namespace BT_DB {
using FlatBuffers;

public sealed class DungeonParam : Struct {
  public DungeonParam __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int Reinforce { get { return bb.GetInt(bb_pos + 0); } }
  public int RewardF { get { return bb.GetInt(bb_pos + 4); } }
  public int RewardJ { get { return bb.GetInt(bb_pos + 8); } }
  public int MapIndex { get { return bb.GetInt(bb_pos + 12); } }
  public int BossIndex { get { return bb.GetInt(bb_pos + 16); } }
  public StageMinionElement ElMinion0 { get { return GetElMinion0(new StageMinionElement()); } }
  /// <summary>
  /// The element reads from the same buffer at offset 20. Passing in an existing obj lets callers
  /// reuse it instead of allocating a new one.
  /// </summary>
  public StageMinionElement GetElMinion0(StageMinionElement obj) { return obj.__init(bb_pos + 20, bb); }
  public StageMinionElement ElMinion1 { get { return GetElMinion1(new StageMinionElement()); } }
  public StageMinionElement GetElMinion1(StageMinionElement obj) { return obj.__init(bb_pos + 28, bb); }
  public StageMinionElement ElMinion2 { get { return GetElMinion2(new StageMinionElement()); } }
  public StageMinionElement GetElMinion2(StageMinionElement obj) { return obj.__init(bb_pos + 36, bb); }

  public static Offset<DungeonParam> CreateDungeonParam(FlatBufferBuilder builder, int Reinforce, int RewardF, int RewardJ, int MapIndex, int BossIndex, int elMinion0_MinionIndex, int elMinion0_MinionNum, int elMinion1_MinionIndex, int elMinion1_MinionNum, int elMinion2_MinionIndex, int elMinion2_MinionNum) {
    // The builder writes back to front, so fields go in reverse order. Minion pair 2 goes first
    // and Reinforce goes last, which puts Reinforce at offset 0.
    builder.Prep(4, 44);
    builder.Prep(4, 8);
    // Num is put before Index in each pair, so Index ends up at the pair's lower offset.
    builder.PutInt(elMinion2_MinionNum);
    builder.PutInt(elMinion2_MinionIndex);
    builder.Prep(4, 8);
    builder.PutInt(elMinion1_MinionNum);
    builder.PutInt(elMinion1_MinionIndex);
    builder.Prep(4, 8);
    builder.PutInt(elMinion0_MinionNum);
    builder.PutInt(elMinion0_MinionIndex);
    builder.PutInt(BossIndex);
    builder.PutInt(MapIndex);
    builder.PutInt(RewardJ);
    builder.PutInt(RewardF);
    builder.PutInt(Reinforce);
    // The builder's current Offset points at the struct that was just written.
    return new Offset<DungeonParam>(builder.Offset);
  }
};


}
