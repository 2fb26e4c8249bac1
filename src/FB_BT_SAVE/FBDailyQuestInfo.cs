/*
 * Fixed 64-byte FlatBuffers struct of sixteen 4-byte ints: Mindex0-3, Num0-3, RewardDia,
 * RewardGold, RewardHonor, Progress0-3 and IsDone. Getters read at bb_pos plus a fixed offset, and
 * the builder writes the same fields in reverse order.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

/// @cond FB_INTERNAL
public sealed class FBDailyQuestInfo : Struct {
  /// <summary>
  /// Rebinds this accessor to a position in a buffer, so one object can read many structs.
  /// </summary>
  public FBDailyQuestInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// Offsets step by 4 from 0 to 60 in declaration order and must stay matched to the PutInt order
  /// below.
  /// </summary>
  public int Mindex0 { get { return bb.GetInt(bb_pos + 0); } }
  public int Mindex1 { get { return bb.GetInt(bb_pos + 4); } }
  public int Mindex2 { get { return bb.GetInt(bb_pos + 8); } }
  public int Mindex3 { get { return bb.GetInt(bb_pos + 12); } }
  public int Num0 { get { return bb.GetInt(bb_pos + 16); } }
  public int Num1 { get { return bb.GetInt(bb_pos + 20); } }
  public int Num2 { get { return bb.GetInt(bb_pos + 24); } }
  public int Num3 { get { return bb.GetInt(bb_pos + 28); } }
  public int RewardDia { get { return bb.GetInt(bb_pos + 32); } }
  public int RewardGold { get { return bb.GetInt(bb_pos + 36); } }
  public int RewardHonor { get { return bb.GetInt(bb_pos + 40); } }
  public int Progress0 { get { return bb.GetInt(bb_pos + 44); } }
  public int Progress1 { get { return bb.GetInt(bb_pos + 48); } }
  public int Progress2 { get { return bb.GetInt(bb_pos + 52); } }
  public int Progress3 { get { return bb.GetInt(bb_pos + 56); } }
  public int IsDone { get { return bb.GetInt(bb_pos + 60); } }

  public static Offset<FBDailyQuestInfo> CreateFBDailyQuestInfo(FlatBufferBuilder builder, int Mindex0, int Mindex1, int Mindex2, int Mindex3, int Num0, int Num1, int Num2, int Num3, int RewardDia, int RewardGold, int RewardHonor, int Progress0, int Progress1, int Progress2, int Progress3, int IsDone) {
    // Aligns to 4 bytes and reserves 64. FlatBufferBuilder fills its buffer from the end, so
    // IsDone, written first, lands at offset 60, and Mindex0, written last, lands at offset 0.
    builder.Prep(4, 64);
    builder.PutInt(IsDone);
    builder.PutInt(Progress3);
    builder.PutInt(Progress2);
    builder.PutInt(Progress1);
    builder.PutInt(Progress0);
    builder.PutInt(RewardHonor);
    builder.PutInt(RewardGold);
    builder.PutInt(RewardDia);
    builder.PutInt(Num3);
    builder.PutInt(Num2);
    builder.PutInt(Num1);
    builder.PutInt(Num0);
    builder.PutInt(Mindex3);
    builder.PutInt(Mindex2);
    builder.PutInt(Mindex1);
    builder.PutInt(Mindex0);
    // After the last PutInt, builder.Offset marks the struct's start.
    return new Offset<FBDailyQuestInfo>(builder.Offset);
  }
};


/// @endcond
}
