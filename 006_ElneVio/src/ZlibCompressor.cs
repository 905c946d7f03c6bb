/*
 * Produces zlib-format output by wrapping a deflate engine that writes into a shared bit buffer:
 * callers set a level, supply input, and call Deflate repeatedly to drain compressed bytes. The
 * state field holds bit flags: 1 after a preset dictionary, 4 to flush, 8 to finish (which also
 * blocks further input), and 0x10 once the header is written. The value 0x1c means finishing with
 * the header written, and 30 means finished.
 */
using System;

internal sealed class ZlibCompressor
{
    private int level;
    private bool noHeader;
    private int state;
    private long totalOut;
    private BitWriter pending;
    private DeflateEngine engine;

    public ZlibCompressor() : this(-1, false)
    {
    }

    public ZlibCompressor(int level) : this(level, false)
    {
    }

    /// <summary>
    /// -1 selects level 6, and any other value outside 0-9 throws before anything is allocated.
    /// </summary>
    public ZlibCompressor(int level, bool noHeader)
    {
        if (level == -1)
        {
            level = 6;
        }
        else if (level < 0 || level > 9)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-1509006212));
        }
        this.pending = new BitWriter();
        this.engine = new DeflateEngine(this.pending);
        this.noHeader = noHeader;
        this.SetStrategy(CompressionStrategy.Default);
        this.SetLevel(level);
        this.Reset();
    }

    public void Reset()
    {
        // With noHeader, the header bit is set from the start, so Deflate writes neither the
        // header nor the trailing checksum and SetDictionary is refused.
        this.state = this.noHeader ? 0x10 : 0;
        this.totalOut = 0L;
        this.pending.Reset();
        this.engine.Reset();
    }

    public int GetAdler()
    {
        return this.engine.GetAdler();
    }

    /// <summary>
    /// Returns the bytes copied to callers' output arrays, while GetTotalIn below returns the
    /// engine's input count.
    /// </summary>
    public long GetTotalOut()
    {
        return this.totalOut;
    }

    public long GetTotalIn()
    {
        return this.engine.GetTotalIn();
    }

    public void Flush()
    {
        this.state |= 4;
    }

    /// <summary>
    /// Sets the flush bit and bit 8 together, so after this call SetInput throws and Deflate runs
    /// on to the trailer and state 30.
    /// </summary>
    public void Finish()
    {
        this.state |= 12;
    }

    public bool IsFinished()
    {
        return (this.state == 30) && this.pending.IsFlushed();
    }

    public bool NeedsInput()
    {
        return this.engine.NeedsInput();
    }

    public void SetInput(byte[] buf)
    {
        this.SetInput(buf, 0, buf.Length);
    }

    public void SetInput(byte[] buf, int off, int len)
    {
        if ((this.state & 8) != 0)
        {
            throw new InvalidOperationException(ResourceStrings.Lookup(-1509006233));
        }
        this.engine.SetInput(buf, off, len);
    }

    public void SetLevel(int level)
    {
        if (level == -1)
        {
            level = 6;
        }
        else if (level < 0 || level > 9)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-1509006203));
        }
        if (this.level != level)
        {
            this.level = level;
            this.engine.SetLevel(level);
        }
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetStrategy(CompressionStrategy strategy)
    {
        this.engine.SetStrategy(strategy);
    }

    public int Deflate(byte[] output)
    {
        return this.Deflate(output, 0, output.Length);
    }

    public int Deflate(byte[] output, int offset, int length)
    {
        int header;
        int bits;
        int adler;
        int levelFlags;
        int bytesFromPending;
        int count = length;
        if (this.state == 0x7f)
        {
            throw new InvalidOperationException(ResourceStrings.Lookup(-1509006200));
        }
        if (this.state < 0x10)
        {
            // The header is 0x7800 plus a level field in bits 6-7 and the dictionary flag 0x20,
            // then raised to a multiple of 31. For level 6, (6-1)>>1 = 2 shifts to 0x80; 0x7880 %
            // 31 is 3, and adding 28 gives 0x789C. Level 0 computes -64 and level 9 computes 256,
            // and both are clamped to 192.
            header = 0x7800;
            levelFlags = ((this.level - 1) >> 1) << 6;
            if (levelFlags < 0 || levelFlags > 192)
            {
                levelFlags = 192;
            }
            header |= levelFlags;
            if ((this.state & 1) != 0)
            {
                header |= 0x20;
            }
            header += 0x1f - (header % 0x1f);
            this.pending.WriteShortMSB(header);
            if ((this.state & 1) != 0)
            {
                // The dictionary's Adler-32 follows the header, high half first, and is then reset
                // so that the trailer covers only the data.
                adler = this.engine.GetAdler();
                this.engine.ResetAdler();
                this.pending.WriteShortMSB(adler >> 0x10);
                this.pending.WriteShortMSB(adler & 0xffff);
            }
            this.state = 0x10 | (this.state & 12);
        }
        while (true)
        {
            bytesFromPending = this.pending.Flush(output, offset, length);
            offset += bytesFromPending;
            this.totalOut += bytesFromPending;
            length -= bytesFromPending;
            if ((length == 0) || (this.state == 30))
            {
                break;
            }
            // When the engine returns false, the state decides the next step.
            if (!this.engine.Deflate((this.state & 4) != 0, (this.state & 8) != 0))
            {
                if (this.state == 0x10)
                {
                    return (count - length);
                }
                // In flush state 0x14, unless the level is 0, 10-bit groups are written until they
                // cover at least 8 bits past the next byte boundary: with 3 bits pending, 8 + 5 =
                // 13 needs two groups. The flush bit is then cleared.
                if (this.state == 20)
                {
                    if (this.level != 0)
                    {
                        for (bits = 8 + (-this.pending.BitCount() & 7); bits > 0; bits -= 10)
                        {
                            this.pending.WriteBits(2, 10);
                        }
                    }
                    this.state = 0x10;
                }
                else if (this.state == 0x1c)
                {
                    // In finish state 0x1c, after byte alignment the data's Adler-32 follows
                    // unless noHeader is set, and state 30 ends the loop.
                    this.pending.AlignToByte();
                    if (!this.noHeader)
                    {
                        adler = this.engine.GetAdler();
                        this.pending.WriteShortMSB(adler >> 0x10);
                        this.pending.WriteShortMSB(adler & 0xffff);
                    }
                    this.state = 30;
                }
            }
        }
        return (count - length);
    }

    public void SetDictionary(byte[] dict)
    {
        this.SetDictionary(dict, 0, dict.Length);
    }

    /// <summary>
    /// Valid only in state 0, before a header is written; bit 1 makes that header carry the
    /// dictionary flag and the dictionary's checksum.
    /// </summary>
    public void SetDictionary(byte[] buffer, int offset, int length)
    {
        if (this.state != 0)
        {
            throw new InvalidOperationException();
        }
        this.state = 1;
        this.engine.SetDictionary(buffer, offset, length);
    }
}
