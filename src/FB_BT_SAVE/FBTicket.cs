/*
 * A 16-byte struct of an int count and a double time, stored inline in FBTokens' four ticket
 * fields.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBTicket : Struct {
  public FBTicket __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int Num { get { return bb.GetInt(bb_pos + 0); } }
  public double Time { get { return bb.GetDouble(bb_pos + 8); } }

  public static Offset<FBTicket> CreateFBTicket(FlatBufferBuilder builder, int Num, double Time) {
    // Aligns to 8 for the double. Pad(4) fills bytes 4..7, which places Time at offset 8 and Num
    // at offset 0.
    builder.Prep(8, 16);
    builder.PutDouble(Time);
    builder.Pad(4);
    builder.PutInt(Num);
    return new Offset<FBTicket>(builder.Offset);
  }
};


}
