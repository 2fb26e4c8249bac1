/*
 * Reads and writes the user record of a save: three strings, thirteen ints, one int vector, eleven
 * doubles and eleven more ints, 39 slots in all. Every read goes through the vtable, so an absent
 * field gives null for a string, 0 or 0.0 for a number and length 0 for the vector. A writer
 * builds the strings and the NumBuyShopItem vector first, then calls either CreateFBUser with
 * named arguments or StartFBUser, the Add methods and EndFBUser, and passes the offset to
 * Save.AddUser.
 */
namespace FB_BT_SAVE
{
using FlatBuffers;

public sealed class FBUser : Table {
  /// <summary>
  /// The int at the buffer's current Position is the distance to the table; with Position 0 and a
  /// stored 12, the table starts at byte 12. This only fits a buffer whose root is an FBUser.
  /// Inside a save, use Save.GetRootAsSave and then Save.User.
  /// </summary>
  public static FBUser GetRootAsFBUser(ByteBuffer _bb) { return GetRootAsFBUser(_bb, new FBUser()); }
  /// <summary>
  /// Repositions an existing wrapper instead of allocating a new one.
  /// </summary>
  public static FBUser GetRootAsFBUser(ByteBuffer _bb, FBUser obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public FBUser __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// String slot 0 at vtable offset 4; null when the field was never written.
  /// </summary>
  public string Id { get { int o = __offset(4); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Name { get { int o = __offset(6); return o != 0 ? __string(o + bb_pos) : null; } }
  public string LastCoupon { get { int o = __offset(8); return o != 0 ? __string(o + bb_pos) : null; } }
  /// <summary>
  /// Int slot 3 at vtable offset 10. AddCurrentFloor skips 0 as the default, so a stored 0 and an
  /// absent field both read as 0.
  /// </summary>
  public int CurrentFloor { get { int o = __offset(10); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int CurrentMaxFloor { get { int o = __offset(12); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int LevDeckMinion { get { int o = __offset(14); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int LevInvenMinion { get { int o = __offset(16); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int LevInvenRelic { get { int o = __offset(18); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int LevDungeonTicket { get { int o = __offset(20); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int ArchievementTotalMedal { get { int o = __offset(22); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int ArchievementTotalReinforce { get { int o = __offset(24); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int ArchievementTotalRev { get { int o = __offset(26); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int ScoreMaxStage { get { int o = __offset(28); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Speed2Time { get { int o = __offset(30); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Powerup10Time { get { int o = __offset(32); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int GetGoldTime { get { int o = __offset(34); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  /// <summary>
  /// Vector slot 16 at offset 36 holds 4-byte ints, so entry j is j * 4 bytes past the vector
  /// start; j = 3 reads bytes 12..15. An absent vector gives 0 for every j, and callers keep j
  /// below NumBuyShopItemLength.
  /// </summary>
  public int GetNumBuyShopItem(int j) { int o = __offset(36); return o != 0 ? bb.GetInt(__vector(o) + j * 4) : (int)0; }
  public int NumBuyShopItemLength { get { int o = __offset(36); return o != 0 ? __vector_len(o) : 0; } }
  /// <summary>
  /// Double slot 17 at offset 38; the double fields read 0.0 when absent.
  /// </summary>
  public double TimeAttedReward { get { int o = __offset(38); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  public double TimeReserve1 { get { int o = __offset(40); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  public double TimeReserve2 { get { int o = __offset(42); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  public double TimeReserve3 { get { int o = __offset(44); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  public double TimeReserve4 { get { int o = __offset(46); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  public double TimeReserve5 { get { int o = __offset(48); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  public double TimeReserve6 { get { int o = __offset(50); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  public double TimeReserve7 { get { int o = __offset(52); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  public double TimeReserve8 { get { int o = __offset(54); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  public double TimeReserve9 { get { int o = __offset(56); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  public double TimeReserve10 { get { int o = __offset(58); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  /// <summary>
  /// Reserve0..Reserve10 are int slots 28..38 at vtable offsets 60..80, since 4 + 2 * 38 = 80.
  /// </summary>
  public int Reserve0 { get { int o = __offset(60); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Reserve1 { get { int o = __offset(62); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Reserve2 { get { int o = __offset(64); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Reserve3 { get { int o = __offset(66); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Reserve4 { get { int o = __offset(68); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Reserve5 { get { int o = __offset(70); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Reserve6 { get { int o = __offset(72); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Reserve7 { get { int o = __offset(74); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Reserve8 { get { int o = __offset(76); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Reserve9 { get { int o = __offset(78); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Reserve10 { get { int o = __offset(80); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }

  /// <summary>
  /// Builds the whole record in one call. Every argument defaults to 0, 0.0 or a zero offset, which
  /// the Add methods treat as the default, so fields left unspecified are not written and take no
  /// space. Offsets passed in must come from strings and vectors already finished on the same
  /// builder.
  /// </summary>
  public static Offset<FBUser> CreateFBUser(FlatBufferBuilder builder,
      StringOffset idOffset = default(StringOffset),
      StringOffset nameOffset = default(StringOffset),
      StringOffset lastCouponOffset = default(StringOffset),
      int currentFloor = 0,
      int currentMaxFloor = 0,
      int levDeckMinion = 0,
      int levInvenMinion = 0,
      int levInvenRelic = 0,
      int levDungeonTicket = 0,
      int archievementTotalMedal = 0,
      int archievementTotalReinforce = 0,
      int archievementTotalRev = 0,
      int scoreMaxStage = 0,
      int speed2Time = 0,
      int powerup10Time = 0,
      int getGoldTime = 0,
      VectorOffset numBuyShopItemOffset = default(VectorOffset),
      double timeAttedReward = 0.0,
      double timeReserve1 = 0.0,
      double timeReserve2 = 0.0,
      double timeReserve3 = 0.0,
      double timeReserve4 = 0.0,
      double timeReserve5 = 0.0,
      double timeReserve6 = 0.0,
      double timeReserve7 = 0.0,
      double timeReserve8 = 0.0,
      double timeReserve9 = 0.0,
      double timeReserve10 = 0.0,
      int reserve0 = 0,
      int reserve1 = 0,
      int reserve2 = 0,
      int reserve3 = 0,
      int reserve4 = 0,
      int reserve5 = 0,
      int reserve6 = 0,
      int reserve7 = 0,
      int reserve8 = 0,
      int reserve9 = 0,
      int reserve10 = 0) {
    // 39 slots cover field ids 0..38. A smaller count would leave the highest slots outside the
    // vtable.
    builder.StartObject(39);
    // The eleven 8-byte doubles are added first and the 4-byte ints and offsets after them, so
    // little alignment padding is needed. Each field is found by its slot id, not by this order.
    FBUser.AddTimeReserve10(builder, timeReserve10);
    FBUser.AddTimeReserve9(builder, timeReserve9);
    FBUser.AddTimeReserve8(builder, timeReserve8);
    FBUser.AddTimeReserve7(builder, timeReserve7);
    FBUser.AddTimeReserve6(builder, timeReserve6);
    FBUser.AddTimeReserve5(builder, timeReserve5);
    FBUser.AddTimeReserve4(builder, timeReserve4);
    FBUser.AddTimeReserve3(builder, timeReserve3);
    FBUser.AddTimeReserve2(builder, timeReserve2);
    FBUser.AddTimeReserve1(builder, timeReserve1);
    FBUser.AddTimeAttedReward(builder, timeAttedReward);
    FBUser.AddReserve10(builder, reserve10);
    FBUser.AddReserve9(builder, reserve9);
    FBUser.AddReserve8(builder, reserve8);
    FBUser.AddReserve7(builder, reserve7);
    FBUser.AddReserve6(builder, reserve6);
    FBUser.AddReserve5(builder, reserve5);
    FBUser.AddReserve4(builder, reserve4);
    FBUser.AddReserve3(builder, reserve3);
    FBUser.AddReserve2(builder, reserve2);
    FBUser.AddReserve1(builder, reserve1);
    FBUser.AddReserve0(builder, reserve0);
    // With no vector passed, Value 0 matches the default and the field is left out, so
    // NumBuyShopItemLength reads 0.
    FBUser.AddNumBuyShopItem(builder, numBuyShopItemOffset);
    FBUser.AddGetGoldTime(builder, getGoldTime);
    FBUser.AddPowerup10Time(builder, powerup10Time);
    FBUser.AddSpeed2Time(builder, speed2Time);
    FBUser.AddScoreMaxStage(builder, scoreMaxStage);
    FBUser.AddArchievementTotalRev(builder, archievementTotalRev);
    FBUser.AddArchievementTotalReinforce(builder, archievementTotalReinforce);
    FBUser.AddArchievementTotalMedal(builder, archievementTotalMedal);
    FBUser.AddLevDungeonTicket(builder, levDungeonTicket);
    FBUser.AddLevInvenRelic(builder, levInvenRelic);
    FBUser.AddLevInvenMinion(builder, levInvenMinion);
    FBUser.AddLevDeckMinion(builder, levDeckMinion);
    FBUser.AddCurrentMaxFloor(builder, currentMaxFloor);
    FBUser.AddCurrentFloor(builder, currentFloor);
    // The string offsets come last; a zero StringOffset leaves the string absent and its getter
    // returns null.
    FBUser.AddLastCoupon(builder, lastCouponOffset);
    FBUser.AddName(builder, nameOffset);
    FBUser.AddId(builder, idOffset);
    return FBUser.EndFBUser(builder);
  }

  /// <summary>
  /// Use this instead of CreateFBUser to add fields one at a time. Every Add call goes between this
  /// call and EndFBUser, with no string or vector created in between.
  /// </summary>
  public static void StartFBUser(FlatBufferBuilder builder) { builder.StartObject(39); }
  /// <summary>
  /// Stores in slot 0 the distance to an already written string; a Value of 0 is skipped as the
  /// default.
  /// </summary>
  public static void AddId(FlatBufferBuilder builder, StringOffset idOffset) { builder.AddOffset(0, idOffset.Value, 0); }
  public static void AddName(FlatBufferBuilder builder, StringOffset nameOffset) { builder.AddOffset(1, nameOffset.Value, 0); }
  public static void AddLastCoupon(FlatBufferBuilder builder, StringOffset lastCouponOffset) { builder.AddOffset(2, lastCouponOffset.Value, 0); }
  /// <summary>
  /// AddInt drops a value equal to the default 0 unless the builder forces defaults, so writing 0
  /// costs nothing and still reads back as 0.
  /// </summary>
  public static void AddCurrentFloor(FlatBufferBuilder builder, int currentFloor) { builder.AddInt(3, currentFloor, 0); }
  public static void AddCurrentMaxFloor(FlatBufferBuilder builder, int currentMaxFloor) { builder.AddInt(4, currentMaxFloor, 0); }
  public static void AddLevDeckMinion(FlatBufferBuilder builder, int levDeckMinion) { builder.AddInt(5, levDeckMinion, 0); }
  public static void AddLevInvenMinion(FlatBufferBuilder builder, int levInvenMinion) { builder.AddInt(6, levInvenMinion, 0); }
  public static void AddLevInvenRelic(FlatBufferBuilder builder, int levInvenRelic) { builder.AddInt(7, levInvenRelic, 0); }
  public static void AddLevDungeonTicket(FlatBufferBuilder builder, int levDungeonTicket) { builder.AddInt(8, levDungeonTicket, 0); }
  public static void AddArchievementTotalMedal(FlatBufferBuilder builder, int archievementTotalMedal) { builder.AddInt(9, archievementTotalMedal, 0); }
  public static void AddArchievementTotalReinforce(FlatBufferBuilder builder, int archievementTotalReinforce) { builder.AddInt(10, archievementTotalReinforce, 0); }
  public static void AddArchievementTotalRev(FlatBufferBuilder builder, int archievementTotalRev) { builder.AddInt(11, archievementTotalRev, 0); }
  public static void AddScoreMaxStage(FlatBufferBuilder builder, int scoreMaxStage) { builder.AddInt(12, scoreMaxStage, 0); }
  public static void AddSpeed2Time(FlatBufferBuilder builder, int speed2Time) { builder.AddInt(13, speed2Time, 0); }
  public static void AddPowerup10Time(FlatBufferBuilder builder, int powerup10Time) { builder.AddInt(14, powerup10Time, 0); }
  public static void AddGetGoldTime(FlatBufferBuilder builder, int getGoldTime) { builder.AddInt(15, getGoldTime, 0); }
  /// <summary>
  /// Slot 16 takes the offset from CreateNumBuyShopItemVector, or from StartNumBuyShopItemVector
  /// followed by the builder's EndVector.
  /// </summary>
  public static void AddNumBuyShopItem(FlatBufferBuilder builder, VectorOffset numBuyShopItemOffset) { builder.AddOffset(16, numBuyShopItemOffset.Value, 0); }
  /// <summary>
  /// Copies data into a new int vector. The loop runs from the last element down because the
  /// builder writes toward the front of the buffer: for {5, 7} it adds 7 and then 5, and the reader
  /// sees 5 at index 0. An empty array still gives a stored vector of length 0, unlike a default
  /// offset.
  /// </summary>
  public static VectorOffset CreateNumBuyShopItemVector(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddInt(data[i]); return builder.EndVector(); }
  /// <summary>
  /// For callers that write the elements themselves: add the ints last to first with
  /// builder.AddInt, then call builder.EndVector, all before StartFBUser.
  /// </summary>
  public static void StartNumBuyShopItemVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  /// <summary>
  /// AddDouble drops 0.0 as the default, in the same way the int fields drop 0.
  /// </summary>
  public static void AddTimeAttedReward(FlatBufferBuilder builder, double timeAttedReward) { builder.AddDouble(17, timeAttedReward, 0.0); }
  public static void AddTimeReserve1(FlatBufferBuilder builder, double timeReserve1) { builder.AddDouble(18, timeReserve1, 0.0); }
  public static void AddTimeReserve2(FlatBufferBuilder builder, double timeReserve2) { builder.AddDouble(19, timeReserve2, 0.0); }
  public static void AddTimeReserve3(FlatBufferBuilder builder, double timeReserve3) { builder.AddDouble(20, timeReserve3, 0.0); }
  public static void AddTimeReserve4(FlatBufferBuilder builder, double timeReserve4) { builder.AddDouble(21, timeReserve4, 0.0); }
  public static void AddTimeReserve5(FlatBufferBuilder builder, double timeReserve5) { builder.AddDouble(22, timeReserve5, 0.0); }
  public static void AddTimeReserve6(FlatBufferBuilder builder, double timeReserve6) { builder.AddDouble(23, timeReserve6, 0.0); }
  public static void AddTimeReserve7(FlatBufferBuilder builder, double timeReserve7) { builder.AddDouble(24, timeReserve7, 0.0); }
  public static void AddTimeReserve8(FlatBufferBuilder builder, double timeReserve8) { builder.AddDouble(25, timeReserve8, 0.0); }
  public static void AddTimeReserve9(FlatBufferBuilder builder, double timeReserve9) { builder.AddDouble(26, timeReserve9, 0.0); }
  public static void AddTimeReserve10(FlatBufferBuilder builder, double timeReserve10) { builder.AddDouble(27, timeReserve10, 0.0); }
  /// <summary>
  /// The reserve int slots 28..38 follow the eleven double slots 17..27.
  /// </summary>
  public static void AddReserve0(FlatBufferBuilder builder, int reserve0) { builder.AddInt(28, reserve0, 0); }
  public static void AddReserve1(FlatBufferBuilder builder, int reserve1) { builder.AddInt(29, reserve1, 0); }
  public static void AddReserve2(FlatBufferBuilder builder, int reserve2) { builder.AddInt(30, reserve2, 0); }
  public static void AddReserve3(FlatBufferBuilder builder, int reserve3) { builder.AddInt(31, reserve3, 0); }
  public static void AddReserve4(FlatBufferBuilder builder, int reserve4) { builder.AddInt(32, reserve4, 0); }
  public static void AddReserve5(FlatBufferBuilder builder, int reserve5) { builder.AddInt(33, reserve5, 0); }
  public static void AddReserve6(FlatBufferBuilder builder, int reserve6) { builder.AddInt(34, reserve6, 0); }
  public static void AddReserve7(FlatBufferBuilder builder, int reserve7) { builder.AddInt(35, reserve7, 0); }
  public static void AddReserve8(FlatBufferBuilder builder, int reserve8) { builder.AddInt(36, reserve8, 0); }
  public static void AddReserve9(FlatBufferBuilder builder, int reserve9) { builder.AddInt(37, reserve9, 0); }
  public static void AddReserve10(FlatBufferBuilder builder, int reserve10) { builder.AddInt(38, reserve10, 0); }
  /// <summary>
  /// Closes the object opened by StartFBUser or CreateFBUser and writes its vtable; slots that were
  /// never added read as their defaults.
  /// </summary>
  public static Offset<FBUser> EndFBUser(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<FBUser>(o);
  }
};


}
