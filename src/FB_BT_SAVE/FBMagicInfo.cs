/*
 * A 20-byte, 4-aligned spell record: Index at 0, the IsOpened byte at 4 and three pad bytes, then
 * DeckNum, Lev and Time at 8, 12 and 16.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBMagicInfo : Struct {
  public FBMagicInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int Index { get { return bb.GetInt(bb_pos + 0); } }
  public bool IsOpened { get { return 0!=bb.Get(bb_pos + 4); } }
  public int DeckNum { get { return bb.GetInt(bb_pos + 8); } }
  public int Lev { get { return bb.GetInt(bb_pos + 12); } }
  public int Time { get { return bb.GetInt(bb_pos + 16); } }

  public static Offset<FBMagicInfo> CreateFBMagicInfo(FlatBufferBuilder builder, int Index, bool IsOpened, int DeckNum, int Lev, int Time) {
    builder.Prep(4, 20);
    builder.PutInt(Time);
    builder.PutInt(Lev);
    builder.PutInt(DeckNum);
    // Pad(3) fills offsets 5..7 so that DeckNum starts 4-aligned at 8; without it every later
    // field would shift.
    builder.Pad(3);
    builder.PutBool(IsOpened);
    builder.PutInt(Index);
    return new Offset<FBMagicInfo>(builder.Offset);
  }
};


}
