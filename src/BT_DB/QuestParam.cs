/*
 * Reads and writes one fixed 76-byte FlatBuffers struct of nineteen 4-byte integers. The reader is
 * a thin view over a position in a shared ByteBuffer. The writer lays the same bytes into a
 * FlatBufferBuilder.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class QuestParam : Struct {
  /// <summary>
  /// Points this view at byte _i of _bb and copies nothing, so a single instance can be reused for
  /// another element by calling __init again.
  /// </summary>
  public QuestParam __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// Field k is read at bb_pos + 4*k; for example BuffValue, the nineteenth field, sits at offset
  /// 72.
  /// </summary>
  public int Index { get { return bb.GetInt(bb_pos + 0); } }
  public int RpsF { get { return bb.GetInt(bb_pos + 4); } }
  public int RpsJ { get { return bb.GetInt(bb_pos + 8); } }
  public int Time { get { return bb.GetInt(bb_pos + 12); } }
  public int RewardF { get { return bb.GetInt(bb_pos + 16); } }
  public int RewardJ { get { return bb.GetInt(bb_pos + 20); } }
  public int OpenF { get { return bb.GetInt(bb_pos + 24); } }
  public int OpenJ { get { return bb.GetInt(bb_pos + 28); } }
  public int RewardLevupF { get { return bb.GetInt(bb_pos + 32); } }
  public int RewardLevupJ { get { return bb.GetInt(bb_pos + 36); } }
  public int CostUpgradeF { get { return bb.GetInt(bb_pos + 40); } }
  public int CostUpgradeJ { get { return bb.GetInt(bb_pos + 44); } }
  public int AutoCostF { get { return bb.GetInt(bb_pos + 48); } }
  public int AutoCostJ { get { return bb.GetInt(bb_pos + 52); } }
  public int AutoCostDia { get { return bb.GetInt(bb_pos + 56); } }
  public int BuffLevActive { get { return bb.GetInt(bb_pos + 60); } }
  public int BuffOpenCondition { get { return bb.GetInt(bb_pos + 64); } }
  public int BuffIndex { get { return bb.GetInt(bb_pos + 68); } }
  public int BuffValue { get { return bb.GetInt(bb_pos + 72); } }

  /// <summary>
  /// Writes the struct inline and returns its start, since structs carry no vtable. Call it only
  /// where the builder expects raw inline data, such as inside a vector started with a 76-byte
  /// element size.
  /// </summary>
  public static Offset<QuestParam> CreateQuestParam(FlatBufferBuilder builder, int Index, int RpsF, int RpsJ, int Time, int RewardF, int RewardJ, int OpenF, int OpenJ, int RewardLevupF, int RewardLevupJ, int CostUpgradeF, int CostUpgradeJ, int AutoCostF, int AutoCostJ, int AutoCostDia, int BuffLevActive, int BuffOpenCondition, int BuffIndex, int BuffValue) {
    // Aligns to 4 bytes and makes room for all 76 bytes, so the puts below land back to back.
    builder.Prep(4, 76);
    // The builder fills from the end of its buffer toward the front, so fields are put last to
    // first; Index goes last and ends up at offset 0.
    builder.PutInt(BuffValue);
    builder.PutInt(BuffIndex);
    builder.PutInt(BuffOpenCondition);
    builder.PutInt(BuffLevActive);
    builder.PutInt(AutoCostDia);
    builder.PutInt(AutoCostJ);
    builder.PutInt(AutoCostF);
    builder.PutInt(CostUpgradeJ);
    builder.PutInt(CostUpgradeF);
    builder.PutInt(RewardLevupJ);
    builder.PutInt(RewardLevupF);
    builder.PutInt(OpenJ);
    builder.PutInt(OpenF);
    builder.PutInt(RewardJ);
    builder.PutInt(RewardF);
    builder.PutInt(Time);
    builder.PutInt(RpsJ);
    builder.PutInt(RpsF);
    builder.PutInt(Index);
    // builder.Offset now marks where Index was written, which is the struct's first byte.
    return new Offset<QuestParam>(builder.Offset);
  }
};


}
