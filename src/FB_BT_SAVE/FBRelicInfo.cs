/*
 * A fixed 20-byte relic entry stored inline in FBRelic's relic vector: an unsigned id, three ints
 * and a one-byte flag at offsets 0, 4, 8, 12 and 16.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBRelicInfo : Struct {
  public FBRelicInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public uint Id { get { return bb.GetUint(bb_pos + 0); } }
  public int Index { get { return bb.GetInt(bb_pos + 4); } }
  public int Rank { get { return bb.GetInt(bb_pos + 8); } }
  public int Reinforce { get { return bb.GetInt(bb_pos + 12); } }
  public bool IsOnDeck { get { return 0!=bb.Get(bb_pos + 16); } }

  public static Offset<FBRelicInfo> CreateFBRelicInfo(FlatBufferBuilder builder, uint Id, int Index, int Rank, int Reinforce, bool IsOnDeck) {
    // Fields are put last to first because the builder writes backward. Pad(3) fills bytes 17..19,
    // so 4+4+4+4+1+3 = 20 matches the stride used by FBRelic.
    builder.Prep(4, 20);
    builder.Pad(3);
    builder.PutBool(IsOnDeck);
    builder.PutInt(Reinforce);
    builder.PutInt(Rank);
    builder.PutInt(Index);
    builder.PutUint(Id);
    return new Offset<FBRelicInfo>(builder.Offset);
  }
};


}
