/*
 * A 16-byte, 8-aligned struct with a flag byte at offset 0 and a double at offset 8, stored inline
 * in FBDungeon's LastSearch slot.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBDungeonTimeInfo : Struct {
  public FBDungeonTimeInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public bool IsDoing { get { return 0!=bb.Get(bb_pos + 0); } }
  public double Time { get { return bb.GetDouble(bb_pos + 8); } }

  public static Offset<FBDungeonTimeInfo> CreateFBDungeonTimeInfo(FlatBufferBuilder builder, bool IsDoing, double Time) {
    builder.Prep(8, 16);
    builder.PutDouble(Time);
    // Fills offsets 1..7 so that Time lands 8-aligned.
    builder.Pad(7);
    builder.PutBool(IsDoing);
    return new Offset<FBDungeonTimeInfo>(builder.Offset);
  }
};


}
