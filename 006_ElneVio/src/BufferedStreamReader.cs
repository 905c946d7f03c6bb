/*
 * Gives random access to the bytes of a stream: a MemoryStream's own buffer is used directly, and
 * any other stream is first read to its end into a new MemoryStream. Reads are relative to
 * position, which only ResetPosition and SetPosition move. ReadUInt16 and ReadUInt32 build values
 * in either byte order from ReadByteAt, which returns 0 after an assertion when out of range.
 */
using System.IO;

internal sealed class BufferedStreamReader
{
    public void ResetPosition()
    {
        this.position = 0;
    }

    private readonly Stream sourceStream;

    private int position;

    /// <summary>
    /// The array can be longer than length, since MemoryStream.GetBuffer returns the whole
    /// capacity.
    /// </summary>
    private readonly byte[] buffer;

    /// <summary>
    /// Count of valid bytes; reads at or past it are out of range.
    /// </summary>
    private readonly int length;

    /// <summary>
    /// null when the caller passed a MemoryStream.
    /// </summary>
    private readonly MemoryStream copiedStream;

    internal BufferedStreamReader(Stream stream)
    {
        this.sourceStream = stream;
        MemoryStream memoryStream = stream as MemoryStream;
        if (memoryStream == null)
        {
            this.copiedStream = (memoryStream = new MemoryStream());
            // Copies from the stream's current position to its end, leaving the source at its end.
            CopyStream(stream, memoryStream);
        }
        // GetBuffer throws UnauthorizedAccessException for a MemoryStream whose buffer is not
        // publicly visible.
        this.buffer = memoryStream.GetBuffer();
        // The full Length of the MemoryStream, whatever its current Position.
        this.length = (int)memoryStream.Length;
    }

    internal byte ReadByteAt(int offset)
    {
        // For position 10, offset 5 and length 15 the read is out of range.
        bool outOfRange = this.position + offset >= this.length;
        byte result;
        if (outOfRange)
        {
            Assertions.Assert(false);
            result = 0;
        }
        else
        {
            result = this.buffer[this.position + offset];
        }
        return result;
    }

    internal ushort ReadUInt16(int offset, bool bigEndian)
    {
        // For bytes 0x12 and 0x34, big-endian gives 0x12 * 256 + 0x34 = 0x1234 and little-endian
        // gives 0x3412.
        return (ushort)(bigEndian ? this.ReadByteAt(offset) * 256 + this.ReadByteAt(offset + 1) : this.ReadByteAt(offset) + this.ReadByteAt(offset + 1) * 256);
    }

    internal uint ReadUInt32(int offset, bool bigEndian)
    {
        bool littleEndian = !bigEndian;
        uint result;
        if (littleEndian)
        {
            // Little-endian puts the low word first and multiplies the high word by 65536.
            result = (uint)this.ReadUInt16(offset, false) + (uint)this.ReadUInt16(offset + 2, false) * 65536u;
        }
        else
        {
            result = (uint)this.ReadUInt16(offset, true) * 65536u + (uint)this.ReadUInt16(offset + 2, true);
        }
        return result;
    }

    private static void CopyStream(Stream source, Stream destination)
    {
        // Reads in 64 KB chunks until Read returns 0.
        byte[] array = new byte[65536];
        int count;
        while ((count = source.Read(array, 0, array.Length)) > 0)
        {
            destination.Write(array, 0, count);
        }
    }

    public Stream GetSourceStream()
    {
        return this.sourceStream;
    }

    internal int GetPosition()
    {
        return this.position;
    }

    internal void SetPosition(int value)
    {
        this.position = value;
    }

    public byte[] GetBuffer()
    {
        return this.buffer;
    }

    public int GetLength()
    {
        return this.length;
    }

    public MemoryStream GetMemoryStream()
    {
        return this.copiedStream;
    }
}
