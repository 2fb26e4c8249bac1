/*
 * Reads and writes a table of string fields and four inline FBTicket structs, reached through
 * Save.Token or read as a root. Each string getter returns a decoded string, or null when the
 * field is absent; each ticket getter wraps the struct where it lies. A writer creates all strings
 * before StartFBTokens, writes each ticket with CreateFBTicket right before its AddTicket call,
 * and ends with EndFBTokens.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBTokens : Table {
  public static FBTokens GetRootAsFBTokens(ByteBuffer _bb) { return GetRootAsFBTokens(_bb, new FBTokens()); }
  public static FBTokens GetRootAsFBTokens(ByteBuffer _bb, FBTokens obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public FBTokens __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// Field slot n is found at vtable offset 4 + 2n, so Gold is slot 0 at offset 4 and Material4 is
  /// slot 13 at offset 30. __string follows the stored offset and decodes a new string on every
  /// read, so keep the result when it is read often.
  /// </summary>
  public string Gold { get { int o = __offset(4); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Medal { get { int o = __offset(6); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Dia { get { int o = __offset(8); return o != 0 ? __string(o + bb_pos) : null; } }
  public string HighMedal { get { int o = __offset(10); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Trophy { get { int o = __offset(12); return o != 0 ? __string(o + bb_pos) : null; } }
  /// <summary>
  /// The property allocates a new FBTicket wrapper on each read; passing an existing one to
  /// GetTicketDungeon reuses it. The struct lies inside the table, so o + bb_pos points at it
  /// directly, with no __indirect as Save uses for its sub-tables.
  /// </summary>
  public FBTicket TicketDungeon { get { return GetTicketDungeon(new FBTicket()); } }
  public FBTicket GetTicketDungeon(FBTicket obj) { int o = __offset(14); return o != 0 ? obj.__init(o + bb_pos, bb) : null; }
  public FBTicket TicketMinion { get { return GetTicketMinion(new FBTicket()); } }
  public FBTicket GetTicketMinion(FBTicket obj) { int o = __offset(16); return o != 0 ? obj.__init(o + bb_pos, bb) : null; }
  public FBTicket TicketRelic { get { return GetTicketRelic(new FBTicket()); } }
  public FBTicket GetTicketRelic(FBTicket obj) { int o = __offset(18); return o != 0 ? obj.__init(o + bb_pos, bb) : null; }
  public FBTicket TicketPVP { get { return GetTicketPVP(new FBTicket()); } }
  public FBTicket GetTicketPVP(FBTicket obj) { int o = __offset(20); return o != 0 ? obj.__init(o + bb_pos, bb) : null; }
  public string Material0 { get { int o = __offset(22); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Material1 { get { int o = __offset(24); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Material2 { get { int o = __offset(26); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Material3 { get { int o = __offset(28); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Material4 { get { int o = __offset(30); return o != 0 ? __string(o + bb_pos) : null; } }

  /// <summary>
  /// Opens a table with 14 slots, 0..13. Strings must be created before this call, because the
  /// builder rejects new strings while an object is open.
  /// </summary>
  public static void StartFBTokens(FlatBufferBuilder builder) { builder.StartObject(14); }
  public static void AddGold(FlatBufferBuilder builder, StringOffset goldOffset) { builder.AddOffset(0, goldOffset.Value, 0); }
  public static void AddMedal(FlatBufferBuilder builder, StringOffset medalOffset) { builder.AddOffset(1, medalOffset.Value, 0); }
  public static void AddDia(FlatBufferBuilder builder, StringOffset diaOffset) { builder.AddOffset(2, diaOffset.Value, 0); }
  public static void AddHighMedal(FlatBufferBuilder builder, StringOffset highMedalOffset) { builder.AddOffset(3, highMedalOffset.Value, 0); }
  public static void AddTrophy(FlatBufferBuilder builder, StringOffset trophyOffset) { builder.AddOffset(4, trophyOffset.Value, 0); }
  /// <summary>
  /// AddStruct needs the ticket to be the last thing written, so call CreateFBTicket immediately
  /// before this call or the builder throws. An offset of 0 leaves the field absent, and
  /// TicketDungeon then reads as null.
  /// </summary>
  public static void AddTicketDungeon(FlatBufferBuilder builder, Offset<FBTicket> ticketDungeonOffset) { builder.AddStruct(5, ticketDungeonOffset.Value, 0); }
  public static void AddTicketMinion(FlatBufferBuilder builder, Offset<FBTicket> ticketMinionOffset) { builder.AddStruct(6, ticketMinionOffset.Value, 0); }
  public static void AddTicketRelic(FlatBufferBuilder builder, Offset<FBTicket> ticketRelicOffset) { builder.AddStruct(7, ticketRelicOffset.Value, 0); }
  public static void AddTicketPVP(FlatBufferBuilder builder, Offset<FBTicket> ticketPVPOffset) { builder.AddStruct(8, ticketPVPOffset.Value, 0); }
  public static void AddMaterial0(FlatBufferBuilder builder, StringOffset material0Offset) { builder.AddOffset(9, material0Offset.Value, 0); }
  public static void AddMaterial1(FlatBufferBuilder builder, StringOffset material1Offset) { builder.AddOffset(10, material1Offset.Value, 0); }
  public static void AddMaterial2(FlatBufferBuilder builder, StringOffset material2Offset) { builder.AddOffset(11, material2Offset.Value, 0); }
  public static void AddMaterial3(FlatBufferBuilder builder, StringOffset material3Offset) { builder.AddOffset(12, material3Offset.Value, 0); }
  public static void AddMaterial4(FlatBufferBuilder builder, StringOffset material4Offset) { builder.AddOffset(13, material4Offset.Value, 0); }
  /// <summary>
  /// Closes the table and returns the offset that Save.AddToken takes; slots that were never added
  /// read as null.
  /// </summary>
  public static Offset<FBTokens> EndFBTokens(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<FBTokens>(o);
  }
};


}
