/*
 * A fixed 24-byte, 8-aligned dungeon record read straight from the buffer: IsDoing at 0, seven pad
 * bytes, Time at 8, Difficulty at 16 and Progress at 20.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBDungeonInfo : Struct {
  public FBDungeonInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public bool IsDoing { get { return 0!=bb.Get(bb_pos + 0); } }
  public double Time { get { return bb.GetDouble(bb_pos + 8); } }
  public int Difficulty { get { return bb.GetInt(bb_pos + 16); } }
  public int Progress { get { return bb.GetInt(bb_pos + 20); } }

  public static Offset<FBDungeonInfo> CreateFBDungeonInfo(FlatBufferBuilder builder, bool IsDoing, double Time, int Difficulty, int Progress) {
    // The builder writes backwards, so the fields go in from the last offset to the first.
    builder.Prep(8, 24);
    builder.PutInt(Progress);
    builder.PutInt(Difficulty);
    builder.PutDouble(Time);
    builder.Pad(7);
    builder.PutBool(IsDoing);
    return new Offset<FBDungeonInfo>(builder.Offset);
  }
};


}
