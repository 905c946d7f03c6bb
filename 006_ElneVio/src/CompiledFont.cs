/*
 * Parses an sfnt font ('OTTO' or another version) held in a byte buffer and can build a smaller
 * font from it. ParseTables reads the 12-byte header and the table records. It then seeks to each
 * known table and passes `this` to that table's constructor, which reads through the shared
 * `position` cursor with the big-endian Read methods. Subset makes an empty copy and attaches
 * tables with AddTable. It fills a new glyph table and a new loca table, and Compile writes a
 * fresh header, directory and table data that become the copy's source. AddTable works only while
 * a font has no source, so every AddTable call must come before Compile.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

internal sealed class CompiledFont
{
    private readonly string fontName;
    /// <summary>
    /// Cache for ComputeChecksum; 0 means "not computed yet".
    /// </summary>
    private ulong checksum;
    private PdfEdit.Drawing.XFontSource source;
    internal FontFormat Format;
    internal CompiledFont.TableDirectoryHeader Header;
    internal CmapTable Cmap;
    internal HeadTable Head;
    internal HheaTable Hhea;
    internal MaxpTable Maxp;
    internal FontNameTable FontNames;
    internal FontInfoTable FontInfo;
    internal HmtxTable Hmtx;
    internal HeaderRecord Os2;
    internal PostTable Post;
    internal FontTableHeader Cvt;
    internal FpgmTable Fpgm;
    internal GlyphTable Glyphs;
    internal LocaTable Loca;
    internal PrepTable Prep;
    internal KernTable Kern;
    internal GaspTable Gasp;
    /// <summary>
    /// Shared read cursor into source.Bytes. Every Read method starts here and advances it, and
    /// SeekTable moves it, so table constructors read from wherever the last seek left it.
    /// </summary>
    private int position;
    /// <summary>
    /// Keyed by each record's `cmp` value. ParseTables fills it from the font's directory; in a
    /// subset, AddTable fills it and Compile writes one record per entry.
    /// </summary>
    internal Dictionary<string, StateEntry> Tables = new Dictionary<string, StateEntry>();

    /// <summary>
    /// floor(log2(n)) for n = 1..30 (index 0 also gives 0), as used by the sfnt binary-search
    /// header fields. Compile indexes it by table count, so more than 30 tables throws
    /// IndexOutOfRangeException.
    /// </summary>
    private static readonly int[] EntrySelectors = new int[] { 0, 0, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4 };

    /// <summary>
    /// Used only by Subset: it copies the header and name but leaves `source` null, so the new font
    /// counts as empty and accepts AddTable until Compile sets a source.
    /// </summary>
    private CompiledFont(CompiledFont font)
    {
        this.Header = font.Header;
        this.fontName = font.fontName;
    }

    public CompiledFont(byte[] data, string name)
    {
        this.fontName = name;
        int length = data.Length;
        byte[] bytes = new byte[length];
        // Copies the caller's array, so later changes to `data` do not reach the parsed font.
        Array.Copy(data, bytes, length);
        this.SetSource(PdfEdit.Drawing.XFontSource.CreateCompiledFont(bytes));
        this.ParseTables();
    }

    public CompiledFont(PdfEdit.Drawing.XFontSource fontSource)
    {
        this.SetSource(fontSource);
        this.ParseTables();
        // The name is taken after parsing, so this needs ParseTables to have set FontNames; a font
        // without that table dereferences null here.
        this.fontName = this.FontNames.FullName;
    }

    public static CompiledFont FromFontSource(PdfEdit.Drawing.XFontSource fontSource)
    {
        CompiledFont font;
        // Returns the instance already registered under fontSource.hca(), if there is one.
        if (HandleRegistry.TryGetById(fontSource.hca(), out font))
        {
            return font;
        }

        // Otherwise it registers hby() and asserts that the registry hands back that same object,
        // so later lookups return it.
        Assertions.Assert(fontSource.hby() != null);
        font = HandleRegistry.Register(fontSource.hby());
        Assertions.Assert(object.ReferenceEquals(fontSource.hby(), font));
        return font;
    }

    public string FontName()
    {
        return this.fontName;
    }

    public ulong ComputeChecksum()
    {
        // Computed on first call over the whole source buffer. A real checksum of 0 is
        // indistinguishable from "unset" and is recomputed each time.
        if (this.checksum == 0ul)
        {
            this.checksum = Checksum.ake(this.GetSource().Bytes);
        }

        return this.checksum;
    }

    public PdfEdit.Drawing.XFontSource GetSource()
    {
        return this.source;
    }

    private void SetSource(PdfEdit.Drawing.XFontSource fontSource)
    {
        // Both constructors and Compile go through here, so a font can never be given a null
        // source; a null source exists only on the private copy before it is compiled.
        if (fontSource == null)
        {
            throw new InvalidOperationException(ResourceStrings.Lookup(-1508983364));
        }

        this.source = fontSource;
    }

    public bool HasSource()
    {
        return this.GetSource() != null;
    }

    public bool IsEmpty()
    {
        return this.GetSource() == null;
    }

    /// <summary>
    /// Attaches a table to a font under construction by Subset; it throws once the font has a
    /// source.
    /// </summary>
    public void AddTable(OpenTypeTable table)
    {
        if (!this.IsEmpty())
        {
            throw new InvalidOperationException(ResourceStrings.Lookup(-1508983341));
        }

        if (table == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-1508983304));
        }

        // An unowned table, such as the fresh glyph and loca tables in Subset, is claimed by this
        // font. A table that already belongs to a parsed font is wrapped in a TableProxy instead,
        // so its own container stays unchanged.
        if (table.container == null)
        {
            table.container = this;
        }
        else
        {
            Assertions.Assert(table.container.HasSource());
            table = new TableProxy(this, table);
        }

        // The indexer replaces any earlier table with the same tag rather than throwing. The typed
        // field below is set with `as`, so it is null when the stored object (possibly the proxy)
        // is not of that type. Kern and Gasp are not matched and are stored only in Tables.
        this.Tables[table.entry.cmp] = table.entry;
        string tag = table.entry.cmp;

        if (tag == ResourceStrings.Lookup(-1508981782))
        {
            this.Cmap = table as CmapTable;
        }
        else if (tag == ResourceStrings.Lookup(-1508983694))
        {
            this.Head = table as HeadTable;
        }
        else if (tag == ResourceStrings.Lookup(-1508983704))
        {
            this.Hhea = table as HheaTable;
        }
        else if (tag == ResourceStrings.Lookup(-1508983468))
        {
            this.Maxp = table as MaxpTable;
        }
        else if (tag == ResourceStrings.Lookup(-1508983457))
        {
            this.FontNames = table as FontNameTable;
        }
        else if (tag == ResourceStrings.Lookup(-1508983707))
        {
            this.Hmtx = table as HmtxTable;
        }
        else if (tag == ResourceStrings.Lookup(-1508983640))
        {
            this.Os2 = table as HeaderRecord;
        }
        else if (tag == ResourceStrings.Lookup(-1508983597))
        {
            this.Post = table as PostTable;
        }
        else if (tag == ResourceStrings.Lookup(-1508983486))
        {
            this.Cvt = table as FontTableHeader;
        }
        else if (tag == ResourceStrings.Lookup(-1508983325))
        {
            this.Fpgm = table as FpgmTable;
        }
        else if (tag == ResourceStrings.Lookup(-1508983661))
        {
            this.Glyphs = table as GlyphTable;
        }
        else if (tag == ResourceStrings.Lookup(-1508983610))
        {
            this.Loca = table as LocaTable;
        }
        else if (tag == ResourceStrings.Lookup(-1508983674))
        {
            this.Prep = table as PrepTable;
        }
        else if (tag == ResourceStrings.Lookup(-1508983729))
        {
            this.FontInfo = table as FontInfoTable;
        }
    }

    internal void ParseTables()
    {
        // Reading starts at whatever `position` holds, which is 0 for a freshly constructed font.
        uint version = this.ReadUInt32();

        // 'ttcf': font collections are not supported
        if (version == 1953784678u)
        {
            this.Format = FontFormat.TrueTypeCollection;
            throw new InvalidOperationException(ResourceStrings.Lookup(-1508983274));
        }

        this.Header.SfntVersion = version;
        this.Header.TableCount = this.ReadUShort();
        this.Header.SearchRange = this.ReadUShort();
        this.Header.EntrySelector = this.ReadUShort();
        this.Header.RangeShift = this.ReadUShort();
        // 4-byte version plus four 2-byte fields leave the cursor exactly at the first table
        // record.
        Assertions.Assert(this.position == 12);

        // 'OTTO'
        if (this.Header.SfntVersion == 1330926671u)
        {
            this.Format = FontFormat.OpenType;
        }
        else
        {
            this.Format = FontFormat.TrueType;
        }

        for (int index = 0; index < this.Header.TableCount; index++)
        {
            // StateEntry.cmv reads one record from the current position. Dictionary.Add throws
            // ArgumentException if two records share a tag.
            StateEntry entry = StateEntry.cmv(this);
            this.Tables.Add(entry.cmp, entry);
        }

        // A font containing this tag is rejected before any table is parsed.
        if (this.Tables.ContainsKey(ResourceStrings.Lookup(-1508983216)))
        {
            throw new NotSupportedException(ResourceStrings.Lookup(-1508983205));
        }

        // Each SeekTable moves the cursor to the table's `cmr` offset right before its constructor
        // runs; a tag missing from the directory leaves its field null.
        if (this.SeekTable(ResourceStrings.Lookup(-1508981782)) != -1)
        {
            this.Cmap = new CmapTable(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983694)) != -1)
        {
            this.Head = new HeadTable(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983704)) != -1)
        {
            this.Hhea = new HheaTable(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983468)) != -1)
        {
            this.Maxp = new MaxpTable(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983457)) != -1)
        {
            this.FontNames = new FontNameTable(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983707)) != -1)
        {
            this.Hmtx = new HmtxTable(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983640)) != -1)
        {
            this.Os2 = new HeaderRecord(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983597)) != -1)
        {
            this.Post = new PostTable(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983486)) != -1)
        {
            this.Cvt = new FontTableHeader(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983325)) != -1)
        {
            this.Fpgm = new FpgmTable(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983661)) != -1)
        {
            this.Glyphs = new GlyphTable(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983610)) != -1)
        {
            this.Loca = new LocaTable(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983674)) != -1)
        {
            this.Prep = new PrepTable(this);
        }

        if (this.SeekTable(ResourceStrings.Lookup(-1508983729)) != -1)
        {
            this.FontInfo = new FontInfoTable(this);
        }
    }

    /// <summary>
    /// Builds a new font holding only the glyphs in `glyphs`, keeping the loca length count (`cia`)
    /// and the shared tables of this font. Cmap and Hmtx are added without a null check, unlike the
    /// other optional tables.
    /// </summary>
    public CompiledFont Subset(Dictionary<int, object> glyphs, bool omitCmap)
    {
        CompiledFont font = new CompiledFont(this);
        LocaTable loca = new LocaTable();
        loca.cia = this.Loca.cia;
        GlyphTable glyphTable = new GlyphTable();

        if (!omitCmap)
        {
            font.AddTable(this.Cmap);
        }

        if (this.Head != null)
        {
            font.AddTable(this.Head);
        }

        if (this.Hhea != null)
        {
            font.AddTable(this.Hhea);
        }

        // The new glyph and loca tables have no container yet, so AddTable makes the subset their
        // owner; the tables taken from this font are proxied.
        font.AddTable(glyphTable);
        font.AddTable(this.Hmtx);
        if (this.Os2 != null)
        {
            font.AddTable(this.Os2);
        }

        if (this.Post != null)
        {
            font.AddTable(this.Post);
        }

        font.AddTable(loca);

        if (this.Maxp != null)
        {
            font.AddTable(this.Maxp);
        }

        if (this.FontInfo != null)
        {
            font.AddTable(this.FontInfo);
        }

        if (this.Cvt != null)
        {
            font.AddTable(this.Cvt);
        }

        if (this.Fpgm != null)
        {
            font.AddTable(this.Fpgm);
        }

        if (this.Prep != null)
        {
            font.AddTable(this.Prep);
        }

        // This runs before the keys are copied, so the id list and count below reflect the
        // dictionary as ebb leaves it.
        this.Glyphs.ebb(glyphs);

        int count = glyphs.Count;
        int[] glyphIds = new int[count];
        glyphs.Keys.CopyTo(glyphIds, 0);
        // The copy loop walks glyph ids upward and advances `next` only on a match, so the ids
        // must be sorted. Ids that are negative or not below the glyph count are never copied.
        Array.Sort<int>(glyphIds);

        int totalLength = 0;
        for (int index = 0; index < count; index++)
        {
            totalLength += this.Glyphs.eaz(glyphIds[index]);
        }

        // The summed lengths are stored before the buffer is allocated, because the buffer size
        // comes from entry.cmu().
        glyphTable.entry.cms = totalLength;

        int glyphCount = this.Maxp.fjj;
        // One offset per glyph plus a final end offset. Glyphs not in the set get the same offset
        // as the next glyph, which gives them zero length. Example: 4 glyphs, ids {0,2} with
        // lengths 10 and 6 give chz = [0,10,10,16,16].
        loca.chz = new int[glyphCount + 1];
        glyphTable.eaw = new byte[glyphTable.entry.cmu()];

        int offset = 0;
        int next = 0;
        for (int glyph = 0; glyph < glyphCount; glyph++)
        {
            loca.chz[glyph] = offset;

            if (next < count && glyphIds[next] == glyph)
            {
                next++;
                byte[] data = this.Glyphs.eay(glyph);
                int length = data.Length;

                if (length > 0)
                {
                    Buffer.BlockCopy(data, 0, glyphTable.eaw, offset, length);
                    offset += length;
                }
            }
        }

        loca.chz[glyphCount] = offset;
        // Writes the subset into a new buffer and makes it this copy's source.
        font.Compile();
        return font;
    }

    /// <summary>
    /// Serializes the font: a 12-byte header, then one 16-byte directory record per table, then the
    /// table data. It takes the tables in ordinal tag order.
    /// </summary>
    private void Compile()
    {
        MemoryStream stream = new MemoryStream();
        BinaryChunkWriter writer = new BinaryChunkWriter(stream);
        int tableCount = this.Tables.Count;
        int selector = EntrySelectors[tableCount];

        // Always writes version 0x00010000, whatever the source's version was.
        this.Header.SfntVersion = 65536u;
        this.Header.TableCount = tableCount;
        // With 10 tables: selector 3, searchRange 8*16 = 128, rangeShift (10-8)*16 = 32.
        this.Header.SearchRange = (ushort)((1 << selector) * 16);
        this.Header.EntrySelector = (ushort)selector;
        this.Header.RangeShift = (ushort)((tableCount - (1 << selector)) * 16);
        this.Header.Write(writer);

        string[] tags = new string[tableCount];
        this.Tables.Keys.CopyTo(tags, 0);
        // Ordinal order sorts the ASCII tags byte by byte, giving the ascending tag order that
        // sfnt directories use.
        Array.Sort<string>(tags, StringComparer.Ordinal);

        // Table data starts right after the directory.
        int offset = 12 + 16 * tableCount;
        for (int index = 0; index < tableCount; index++)
        {
            StateEntry entry = this.Tables[tags[index]];
            // For each table, `offset` goes to awq before the table's OnBind writes, and awp's
            // value afterwards becomes the next table's offset. Then directory slot 12+16*index
            // goes to awq before cmx writes that table's record, after `cmr` has been set to the
            // table's start.
            entry.cmt.OnLoad();
            entry.cmr = offset;
            writer.awq(offset);
            entry.cmt.OnBind(writer);
            offset = writer.awp();
            writer.awq(12 + 16 * index);
            entry.cmx(writer);
        }

        writer.awx().Flush();
        // Setting a source ends the construction phase; AddTable now throws for this font.
        this.SetSource(PdfEdit.Drawing.XFontSource.CreateCompiledFont(stream.ToArray()));
    }

    public int GetPosition()
    {
        return this.position;
    }

    public void SetPosition(int value)
    {
        this.position = value;
    }

    /// <summary>
    /// Returns the table's offset and moves the cursor there, or returns -1 and leaves the cursor
    /// unchanged.
    /// </summary>
    public int SeekTable(string tag)
    {
        if (this.Tables.ContainsKey(tag))
        {
            this.position = this.Tables[tag].cmr;
            return this.position;
        }

        return -1;
    }

    public int Skip(int count)
    {
        this.position += count;
        return this.position;
    }

    public byte ReadByte()
    {
        return this.source.Bytes[this.position++];
    }

    /// <summary>
    /// Big-endian: bytes FF FE read as -2 here and as 65534 in ReadUShort.
    /// </summary>
    public short ReadShort()
    {
        int start = this.position;
        this.position += 2;
        return (short)(this.source.Bytes[start] << 8 | this.source.Bytes[start + 1]);
    }

    public ushort ReadUShort()
    {
        int start = this.position;
        this.position += 2;
        return (ushort)(this.source.Bytes[start] << 8 | this.source.Bytes[start + 1]);
    }

    public int ReadInt32()
    {
        int start = this.position;
        this.position += 4;
        // A first byte of 0x80 or above makes the result negative.
        return this.source.Bytes[start] << 24 | this.source.Bytes[start + 1] << 16 | this.source.Bytes[start + 2] << 8 | this.source.Bytes[start + 3];
    }

    public uint ReadUInt32()
    {
        int start = this.position;
        this.position += 4;
        // Each byte is cast to uint before shifting, so a high first byte yields a large unsigned
        // value instead of a negative int.
        return (uint)this.source.Bytes[start] << 24 | (uint)this.source.Bytes[start + 1] << 16 | (uint)this.source.Bytes[start + 2] << 8 | this.source.Bytes[start + 3];
    }

    public int ReadInt32Value()
    {
        int start = this.position;
        this.position += 4;
        // Same big-endian decoding as ReadInt32.
        return this.source.Bytes[start] << 24 | this.source.Bytes[start + 1] << 16 | this.source.Bytes[start + 2] << 8 | this.source.Bytes[start + 3];
    }

    public short ReadInt16Value()
    {
        int start = this.position;
        this.position += 2;
        return (short)(this.source.Bytes[start] << 8 | this.source.Bytes[start + 1]);
    }

    public ushort ReadUInt16Value()
    {
        int start = this.position;
        this.position += 2;
        return (ushort)(this.source.Bytes[start] << 8 | this.source.Bytes[start + 1]);
    }

    public long ReadInt64()
    {
        int start = this.position;
        this.position += 8;
        byte[] bytes = this.source.Bytes;
        return (long)bytes[start] << 56 | (long)bytes[start + 1] << 48 | (long)bytes[start + 2] << 40 | (long)bytes[start + 3] << 32 | (long)bytes[start + 4] << 24 | (long)bytes[start + 5] << 16 | (long)bytes[start + 6] << 8 | bytes[start + 7];
    }

    /// <summary>
    /// Each byte becomes one char of the same code (0-255), so four-byte tags come back as their
    /// ASCII text.
    /// </summary>
    public string ReadString(int length)
    {
        char[] chars = new char[length];
        for (int index = 0; index < length; index++)
        {
            chars[index] = (char)this.source.Bytes[this.position++];
        }

        return new string(chars);
    }

    public byte[] ReadBytes(int length)
    {
        byte[] bytes = new byte[length];
        for (int index = 0; index < length; index++)
        {
            bytes[index] = this.source.Bytes[this.position++];
        }

        return bytes;
    }

    public void ReadInto(byte[] buffer)
    {
        this.ReadInto(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Buffer.BlockCopy throws if fewer than `count` bytes remain; in that case the cursor is not
    /// advanced.
    /// </summary>
    public void ReadInto(byte[] buffer, int offset, int count)
    {
        Buffer.BlockCopy(this.source.Bytes, this.position, buffer, offset, count);
        this.position += count;
    }

    public string ReadTag()
    {
        return this.ReadString(4);
    }

    internal string Describe()
    {
        return string.Format(CultureInfo.InvariantCulture, ResourceStrings.Lookup(-1508983148), new object[] { this.fontName });
    }

    internal struct TableDirectoryHeader
    {
        public uint SfntVersion;
        /// <summary>
        /// Read from a 2-byte field in ParseTables, but held as int and written with aws.
        /// </summary>
        public int TableCount;
        public ushort SearchRange;
        public ushort EntrySelector;
        public ushort RangeShift;

        public void Write(BinaryChunkWriter writer)
        {
            writer.awv(SfntVersion);
            writer.aws(TableCount);
            writer.awt(SearchRange);
            writer.awt(EntrySelector);
            writer.awt(RangeShift);
        }
    }
}
