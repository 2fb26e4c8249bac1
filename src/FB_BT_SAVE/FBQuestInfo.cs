/*
 * A 16-byte, 8-aligned quest record: the IsOpened and IsDoing bytes at 0 and 1, two pad bytes, Lev
 * at 4 and Time at 8.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBQuestInfo : Struct {
  public FBQuestInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public bool IsOpened { get { return 0!=bb.Get(bb_pos + 0); } }
  public bool IsDoing { get { return 0!=bb.Get(bb_pos + 1); } }
  public int Lev { get { return bb.GetInt(bb_pos + 4); } }
  public double Time { get { return bb.GetDouble(bb_pos + 8); } }

  public static Offset<FBQuestInfo> CreateFBQuestInfo(FlatBufferBuilder builder, bool IsOpened, bool IsDoing, int Lev, double Time) {
    builder.Prep(8, 16);
    builder.PutDouble(Time);
    builder.PutInt(Lev);
    // Pad(2) fills offsets 2..3 so that Lev stays 4-aligned at 4. With the backwards builder it is
    // written between Lev and the two flags.
    builder.Pad(2);
    builder.PutBool(IsDoing);
    builder.PutBool(IsOpened);
    return new Offset<FBQuestInfo>(builder.Offset);
  }
};


}
