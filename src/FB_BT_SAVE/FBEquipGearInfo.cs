/*
 * An 8-byte, 4-aligned struct with Status at offset 0 and RelicId at offset 4.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBEquipGearInfo : Struct {
  public FBEquipGearInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int Status { get { return bb.GetInt(bb_pos + 0); } }
  public uint RelicId { get { return bb.GetUint(bb_pos + 4); } }

  public static Offset<FBEquipGearInfo> CreateFBEquipGearInfo(FlatBufferBuilder builder, int Status, uint RelicId) {
    builder.Prep(4, 8);
    // RelicId goes in first because the builder fills from the back, which leaves Status at offset
    // 0.
    builder.PutUint(RelicId);
    builder.PutInt(Status);
    return new Offset<FBEquipGearInfo>(builder.Offset);
  }
};


}
