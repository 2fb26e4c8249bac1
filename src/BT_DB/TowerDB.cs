/*
 * Root table whose slot 0 holds a vector of 56-byte TowerParam structs. It is read from the root
 * offset and written by building the vector first and then starting, filling and ending the table.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class TowerDB : Table {
  public static TowerDB GetRootAsTowerDB(ByteBuffer _bb) { return GetRootAsTowerDB(_bb, new TowerDB()); }
  public static TowerDB GetRootAsTowerDB(ByteBuffer _bb, TowerDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public TowerDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public TowerParam GetTowerList(int j) { return GetTowerList(new TowerParam(), j); }
  /// <summary>
  /// Returns null if the vector was never written; element j starts at the vector data plus j*56.
  /// </summary>
  public TowerParam GetTowerList(TowerParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 56, bb) : null; }
  public int TowerListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<TowerDB> CreateTowerDB(FlatBufferBuilder builder,
      VectorOffset towerListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    TowerDB.AddTowerList(builder, towerListOffset);
    return TowerDB.EndTowerDB(builder);
  }

  public static void StartTowerDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddTowerList(FlatBufferBuilder builder, VectorOffset towerListOffset) { builder.AddOffset(0, towerListOffset.Value, 0); }
  /// <summary>
  /// The 56-byte element size must match the Prep(4, 56) in TowerParam.CreateTowerParam.
  /// </summary>
  public static void StartTowerListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(56, numElems, 4); }
  public static Offset<TowerDB> EndTowerDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<TowerDB>(o);
  }
};


}
