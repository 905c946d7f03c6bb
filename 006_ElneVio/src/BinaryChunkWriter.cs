/*
 * Writes a four-character code as four bytes, keeping the low byte of each character, after an
 * assertion on its length of four.
 */
using System.IO;

internal sealed class BinaryChunkWriter : BinaryWriterBase {
    public BinaryChunkWriter(Stream b) : base(b) { }
    public void WriteFourChars(string b) { Assertions.Assert(b.Length == 4); awr((byte)b[0]); awr((byte)b[1]); awr((byte)b[2]); awr((byte)b[3]); }
}
