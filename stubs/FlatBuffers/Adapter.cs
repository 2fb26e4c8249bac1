// Stands in for the FlatBuffers C# runtime of 2015-16 (namespace FlatBuffers) that the old-style generated
// classes in src/BT_DB and src/FB_BT_SAVE and the SAVELOAD files are written against: classes Table/Struct,
// Offset<T> of a class, StartObject/EndObject, ByteBuffer.Data. The work is done by NuGet Google.FlatBuffers.
using G = Google.FlatBuffers;

namespace FlatBuffers {

public class ByteBuffer : G.ByteBuffer {
	public ByteBuffer(byte[] buffer) : base(buffer) { }
}

public class FlatBufferBuilder : G.FlatBufferBuilder {
	public FlatBufferBuilder(int initialSize) : base(initialSize) { }
}

public struct VectorOffset {
	public int Value;
	public VectorOffset(int value) { Value = value; }
	public static implicit operator VectorOffset(G.VectorOffset offset) { return new VectorOffset(offset.Value); }
}

public struct StringOffset {
	public int Value;
	public StringOffset(int value) { Value = value; }
	public static implicit operator StringOffset(G.StringOffset offset) { return new StringOffset(offset.Value); }
}

public struct Offset<T> where T : class {
	public int Value;
	public Offset(int value) { Value = value; }
}

public abstract class Table {
	protected int bb_pos;
	protected ByteBuffer bb;

	private G.Table T { get { return new G.Table(bb_pos, bb); } }
	protected int __offset(int vtableOffset) { return T.__offset(vtableOffset); }
	protected int __indirect(int offset) { return T.__indirect(offset); }
	protected string __string(int offset) { return T.__string(offset); }
	protected int __vector_len(int offset) { return T.__vector_len(offset); }
	protected int __vector(int offset) { return T.__vector(offset); }
	protected static bool __has_identifier(ByteBuffer bb, string ident) { return G.Table.__has_identifier(bb, ident); }
}

public abstract class Struct {
	protected int bb_pos;
	protected ByteBuffer bb;
}

public static class Extensions {
	public static void StartObject(this G.FlatBufferBuilder builder, int numfields) { builder.StartTable(numfields); }
	public static int EndObject(this G.FlatBufferBuilder builder) { return builder.EndTable(); }

	extension(G.ByteBuffer bb) {
		// The whole backing array; a finished buffer occupies it from Position on.
		public byte[] Data { get { return bb.ToFullArray(); } }
	}
}

}
