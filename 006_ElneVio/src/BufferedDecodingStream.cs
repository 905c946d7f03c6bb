/*
 * Presents a read-only, forward-only stream whose bytes come from a ByteSink decoder, fed by a
 * buffered reader over the base stream. Read takes bytes from the decoder. When the decoder's cko
 * check is true, FillBuffer refills the BufferedStreamReader2 from the base stream and passes its
 * contents to the decoder. Seeking, writing and setting the length always throw
 * NotSupportedException. Close closes the base stream only while OwnsInnerStream is true, which is
 * the default.
 */
using System;
using System.Text;
using System.IO;

internal sealed class BufferedDecodingStream : Stream
{
    /// <summary>
    /// True by default, so Close also closes the base stream unless SetOwnsInnerStream(false) is
    /// called first.
    /// </summary>
    bool ownsInnerStream = true;
    protected ByteSink Decoder;
    protected BufferedStreamReader2 ReadBuffer;

    private Stream innerStream;
    private bool isClosed;

    public BufferedDecodingStream(Stream baseStream)
    : this(baseStream, new ByteSink(), 4096) { }

    public BufferedDecodingStream(Stream baseStream, ByteSink decryptor) :
        this(baseStream, decryptor, 4096) { }

    /// <summary>
    /// Rejects a null stream, a null decoder and a buffer size of zero or less. ReadBuffer reads
    /// from the same base stream that innerStream holds.
    /// </summary>
    public BufferedDecodingStream(Stream baseStream, ByteSink decryptor, int bufferSize)
    {
        if (baseStream == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-1509006920));
        if (decryptor == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-1509006941));
        if (bufferSize <= 0)
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-1509006890));

        innerStream = baseStream;

        Decoder = decryptor;

        ReadBuffer = new BufferedStreamReader2(baseStream, bufferSize);
    }

    public bool OwnsInnerStream()
    {
        return ownsInnerStream;
    }
    public void SetOwnsInnerStream(bool value)
    {
        ownsInnerStream = value;
    }

    /// <summary>
    /// A seekable base stream is moved forward by count, and count is returned without checking for
    /// the end. Otherwise bytes are read and discarded in chunks of at most 2048 until count is
    /// reached or a read returns 0, so 5000 bytes go as 2048, 2048 and 904. Works on innerStream
    /// directly and does not touch ReadBuffer or Decoder.
    /// </summary>
    public long SkipBytes(long count)
    {
        if (count <= 0)
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-1509006887));

        if (innerStream.CanSeek)
        {
            innerStream.Seek(count, SeekOrigin.Current);
            return count;
        }

        const int maxChunk = 2048;

        int chunk = maxChunk;
        if (count < maxChunk)
            chunk = (int)count;

        byte[] buffer = new byte[maxChunk];
        int read = 1;
        long remaining = count;
        while (remaining > 0 && read > 0)
        {
            if (remaining < chunk)
                chunk = (int)remaining;
            read = innerStream.Read(buffer, 0, chunk);
            remaining -= read;
        }
        return (count - remaining);
    }

    protected void ResetState()
    {

    }

    /// <summary>
    /// Returns 1 while Decoder.ckq() is false and 0 once it is true; it is a flag, not a byte
    /// count.
    /// </summary>
    public int Available()
    {
        if (!Decoder.ckq())
            return 1;
        else
            return 0;
    }

    /// <summary>
    /// Refills ReadBuffer only when it is empty. If a refill still yields nothing,
    /// ProcessingException is thrown, so the end of input shows up here. The buffered bytes are
    /// then passed to Decoder.
    /// </summary>
    protected void FillBuffer()
    {
        if (ReadBuffer.GetRemaining() <= 0)
        {
            ReadBuffer.Fill();
            if (ReadBuffer.GetRemaining() <= 0)
                throw new ProcessingException(ResourceStrings.Lookup(-1509006900));
        }

        ReadBuffer.FlushTo(Decoder);
    }
    public override bool CanRead
    {
        get { return innerStream.CanRead; }
    }

    public override bool CanSeek
    {
        get { return false; }
    }

    public override bool CanWrite
    {
        get { return false; }
    }

    public override long Length
    {
        // Reports ReadBuffer.GetFilledCount(), not the base stream's length.
        get { return ReadBuffer.GetFilledCount(); }
    }

    public override long Position
    {
        // Reports the base stream's position; setting it always throws.
        get { return innerStream.Position; }
        set { throw new NotSupportedException(ResourceStrings.Lookup(-1509006855)); }
    }
    public override void Flush()
    {
        innerStream.Flush();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException(ResourceStrings.Lookup(-1509006838));
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException(ResourceStrings.Lookup(-1509006813));
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException(ResourceStrings.Lookup(-1509006723));
    }

    public override void WriteByte(byte value)
    {
        throw new NotSupportedException(ResourceStrings.Lookup(-1509006717));
    }

    public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count,
        AsyncCallback callback, Object state)
    {
        throw new NotSupportedException(ResourceStrings.Lookup(-1509006627));
    }

    public override void Close()
    {
        // isClosed makes later Close calls do nothing.
        if (!isClosed)
        {
            isClosed = true;
            if (ownsInnerStream)
            {
                innerStream.Close();
            }
        }
    }

    /// <summary>
    /// Throws at once when Decoder.ckp() is true. Otherwise it loops: it takes what ckn gives,
    /// stops when count is met or ckq() is true, calls FillBuffer when cko() is true, and throws
    /// FaultException when ckn gave nothing and cko() is false. The return value can be below count
    /// only when ckq() ended the loop.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (Decoder.ckp())
            throw new ProcessingException(ResourceStrings.Lookup(-1509006616));

        int remaining = count;
        while (true)
        {
            int read = Decoder.ckn(buffer, offset, remaining);
            offset += read;
            remaining -= read;
            if (remaining == 0 || Decoder.ckq())
                break;
            if (Decoder.cko())
            {
                FillBuffer();
            }
            else if (read == 0)
                throw new FaultException(ResourceStrings.Lookup(-1509006592));
        }

        return (count - remaining);
    }
}
