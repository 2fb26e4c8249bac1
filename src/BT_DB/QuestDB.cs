/*
 * Reads and builds a table holding one vector of 76-byte QuestParam structs stored inline. A
 * builder writes the entries between StartQuestListVector and EndVector, then passes the offset to
 * CreateQuestDB. A reader indexes the entries up to QuestListLength.
 */
namespace BT_DB
{

using System;
using FlatBuffers;

public sealed class QuestDB : Table {
  public static QuestDB GetRootAsQuestDB(ByteBuffer _bb) { return GetRootAsQuestDB(_bb, new QuestDB()); }
  public static QuestDB GetRootAsQuestDB(ByteBuffer _bb, QuestDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public QuestDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public QuestParam GetQuestList(int j) { return GetQuestList(new QuestParam(), j); }
  /// <summary>
  /// Entry j starts j × 76 bytes into the vector data, so j = 4 begins at byte 304. The result is
  /// null when the list was never written.
  /// </summary>
  public QuestParam GetQuestList(QuestParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 76, bb) : null; }
  public int QuestListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<QuestDB> CreateQuestDB(FlatBufferBuilder builder,
      VectorOffset questListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    QuestDB.AddQuestList(builder, questListOffset);
    return QuestDB.EndQuestDB(builder);
  }

  public static void StartQuestDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddQuestList(FlatBufferBuilder builder, VectorOffset questListOffset) { builder.AddOffset(0, questListOffset.Value, 0); }
  /// <summary>
  /// Each element is 76 bytes at 4-byte alignment. The entries are written last to first before
  /// EndVector closes the vector.
  /// </summary>
  public static void StartQuestListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(76, numElems, 4); }
  public static Offset<QuestDB> EndQuestDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<QuestDB>(o);
  }
};


}
