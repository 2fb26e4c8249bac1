/*
 * Root table with three vectors: plain integers in slot 0, and two vectors of 8-byte NumJisu
 * structs in slots 1 and 2. Readers resolve the root with GetRootAsUpgradeDB and index into each
 * vector. An absent vector reads as length 0, where the integer getter returns 0 and the struct
 * getters return null. Writers finish all three vectors before starting the table.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class UpgradeDB : Table {
  public static UpgradeDB GetRootAsUpgradeDB(ByteBuffer _bb) { return GetRootAsUpgradeDB(_bb, new UpgradeDB()); }
  public static UpgradeDB GetRootAsUpgradeDB(ByteBuffer _bb, UpgradeDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public UpgradeDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// Returns 0 both when the vector is missing and when the stored value is 0, so
  /// CostReinforceListLength tells the two apart. Element j is read at the data start plus 4*j.
  /// </summary>
  public int GetCostReinforceList(int j) { int o = __offset(4); return o != 0 ? bb.GetInt(__vector(o) + j * 4) : (int)0; }
  public int CostReinforceListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  public NumJisu GetCostLevupList(int j) { return GetCostLevupList(new NumJisu(), j); }
  /// <summary>
  /// Elements step by 8 bytes, the element size passed in StartCostLevupListVector.
  /// </summary>
  public NumJisu GetCostLevupList(NumJisu obj, int j) { int o = __offset(6); return o != 0 ? obj.__init(__vector(o) + j * 8, bb) : null; }
  public int CostLevupListLength { get { int o = __offset(6); return o != 0 ? __vector_len(o) : 0; } }
  public NumJisu GetSpecBaseList(int j) { return GetSpecBaseList(new NumJisu(), j); }
  /// <summary>
  /// Same 8-byte NumJisu stride as the list in slot 1, but read from slot 2.
  /// </summary>
  public NumJisu GetSpecBaseList(NumJisu obj, int j) { int o = __offset(8); return o != 0 ? obj.__init(__vector(o) + j * 8, bb) : null; }
  public int SpecBaseListLength { get { int o = __offset(8); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<UpgradeDB> CreateUpgradeDB(FlatBufferBuilder builder,
      VectorOffset costReinforceListOffset = default(VectorOffset),
      VectorOffset costLevupListOffset = default(VectorOffset),
      VectorOffset specBaseListOffset = default(VectorOffset)) {
    builder.StartObject(3);
    // Slots are added in the order 2, 1, 0; the slot number inside each Add call, not the call
    // order, decides where each field is read back.
    UpgradeDB.AddSpecBaseList(builder, specBaseListOffset);
    UpgradeDB.AddCostLevupList(builder, costLevupListOffset);
    UpgradeDB.AddCostReinforceList(builder, costReinforceListOffset);
    return UpgradeDB.EndUpgradeDB(builder);
  }

  public static void StartUpgradeDB(FlatBufferBuilder builder) { builder.StartObject(3); }
  public static void AddCostReinforceList(FlatBufferBuilder builder, VectorOffset costReinforceListOffset) { builder.AddOffset(0, costReinforceListOffset.Value, 0); }
  /// <summary>
  /// Adds the values from last to first so data[0] ends up first. For example, {5, 7} is written 7
  /// then 5, and GetCostReinforceList(0) reads back 5.
  /// </summary>
  public static VectorOffset CreateCostReinforceListVector(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddInt(data[i]); return builder.EndVector(); }
  public static void StartCostReinforceListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static void AddCostLevupList(FlatBufferBuilder builder, VectorOffset costLevupListOffset) { builder.AddOffset(1, costLevupListOffset.Value, 0); }
  /// <summary>
  /// After this call, write numElems NumJisu structs in reverse order and close with
  /// builder.EndVector() before adding the offset to the table.
  /// </summary>
  public static void StartCostLevupListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(8, numElems, 4); }
  public static void AddSpecBaseList(FlatBufferBuilder builder, VectorOffset specBaseListOffset) { builder.AddOffset(2, specBaseListOffset.Value, 0); }
  public static void StartSpecBaseListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(8, numElems, 4); }
  public static Offset<UpgradeDB> EndUpgradeDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<UpgradeDB>(o);
  }
};


}
