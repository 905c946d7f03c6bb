/*
 * Reads bytes from a stream through a refillable buffer of at least 1024 bytes and offers
 * little-endian integer helpers. Fill loads as much as the buffer holds. Every read takes bytes
 * from position filledCount - remaining and refills when remaining reaches zero.
 */
using System;
using System.IO;

internal sealed class BufferedStreamReader2 {
    public BufferedStreamReader2(Stream stream) : this(stream, 4096) { }
    /// <summary>
    /// Sizes under 1024 are raised to 1024, and currentBuffer refers to the same array as buffer.
    /// </summary>
    public BufferedStreamReader2(Stream baseStream, int bufferSize) { stream = baseStream; if (bufferSize < 1024) { bufferSize = 1024; } buffer = new byte[bufferSize]; currentBuffer = buffer; }
    public int GetFilledCount() { return filledCount; } public byte[] GetBuffer() { return buffer; } public int GetValidCount() { return validCount; }
    public byte[] GetCurrentBuffer() { return currentBuffer; } public int GetRemaining() { return remaining; }
    public void SetRemaining(int value) { remaining = value; }
    /// <summary>
    /// Hands the unread tail to the sink and then marks it consumed.
    /// </summary>
    public void FlushTo(ByteSink b) { if (remaining > 0) { b.ckm(currentBuffer, validCount - remaining, remaining); remaining = 0; } }
    /// <summary>
    /// Loops because Stream.Read may return fewer bytes than asked. It stops at end of stream, so a
    /// short final fill leaves filledCount below the buffer length.
    /// </summary>
    public void Fill() { filledCount = 0; int b = buffer.Length; while (b > 0) { int c = stream.Read(buffer, filledCount, b); if (c <= 0) { break; } filledCount += c; b -= c; } validCount = filledCount; remaining = validCount; }
    public int Read(byte[] output) { return Read(output, 0, output.Length); }
    public int Read(byte[] output, int offset, int count) {
        if (count < 0) { throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-1509006954)); } int destination = offset; int left = count;
        // Example: with filledCount 4096 and remaining 100, the copy starts at index 3996. The
        // method returns count once all bytes are copied, or 0 if the stream ends first.
        while (left > 0) { if (remaining <= 0) { Fill(); if (remaining <= 0) { return 0; } } int chunk = Math.Min(left, remaining); Array.Copy(buffer, filledCount - remaining, output, destination, chunk); destination += chunk; left -= chunk; remaining -= chunk; }
        return count;
    }
    public int ReadCurrent(byte[] output, int offset, int count) {
        if (count < 0) { throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-1509006951)); } int destination = offset; int left = count;
        while (left > 0) { if (remaining <= 0) { Fill(); if (remaining <= 0) { return 0; } } int chunk = Math.Min(left, remaining); Array.Copy(currentBuffer, validCount - remaining, output, destination, chunk); destination += chunk; left -= chunk; remaining -= chunk; }
        return count;
    }
    /// <summary>
    /// At end of stream this throws FaultException rather than returning -1.
    /// </summary>
    public int ReadByte() { if (remaining <= 0) { Fill(); if (remaining <= 0) { throw new FaultException(ResourceStrings.Lookup(-1509006964)); } } byte b = buffer[filledCount - remaining]; remaining--; return b; }
    /// <summary>
    /// The low byte comes first, so bytes 0x34 then 0x12 give 0x1234. The uint cast in ReadInt64
    /// keeps the low half from sign-extending.
    /// </summary>
    public int ReadUInt16() { return ReadByte() | ReadByte() << 8; } public int ReadUInt32() { return ReadUInt16() | ReadUInt16() << 16; } public long ReadInt64() { return (uint)ReadUInt32() | (long)ReadUInt32() << 32; }
    private int filledCount; private byte[] buffer; private int validCount; private byte[] currentBuffer; private int remaining; private Stream stream;
}
