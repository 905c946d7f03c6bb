/*
 * Reads a fixed-layout binary table from a font container into public fields, in one pass started
 * by the constructor. The fields are read in strict order: 16-bit and 32-bit integers, a 10-byte
 * block and a 4-character string. Format version 1 adds two 32-bit values, and version 2 adds five
 * more 16-bit values. Any read failure is rethrown as an InvalidOperationException that wraps the
 * original cause. Two helpers test single bits of Attributes.
 */
using System;
using System.Linq;

internal sealed class FontTableHeader : OpenTypeTable
{
    public ushort FormatVersion;

    public short Revision;

    public ushort Flags;

    public ushort Style;

    public ushort Weight;

    public short Left;

    public short Top;

    public short Right;

    public short Bottom;

    public short Ascent;

    public short Descent;

    public short LineGap;

    public short MaxAdvance;

    public short Kerning;

    public short Baseline;

    public short Padding;

    public byte[] Signature;

    public uint Checksum;

    public uint Length;

    public uint Offset;

    public uint Timestamp;

    public string Tag;

    public ushort Attributes;

    public ushort Index;

    public ushort Count;

    public short Shift;

    public short Skew;

    public short Slant;

    public ushort Order;

    public ushort Rank;

    public uint ExtensionSize;

    public uint ExtensionOffset;

    public short Bias;

    public short Scale;

    public ushort Mark;

    public ushort Group;

    public ushort Level;

    public FontTableHeader(CompiledFont font) : base(font, ResourceStrings.Lookup(-1508983486))
    {
        this.ReadFields();
    }

    /// <summary>
    /// The read order must match the table layout exactly; moving or removing a read shifts every
    /// later field.
    /// </summary>
    public void ReadFields()
    {
        try
        {
            this.FormatVersion = container.ReadUShort();
            this.Revision = container.ReadShort();
            this.Flags = container.ReadUShort();
            this.Style = container.ReadUShort();
            this.Weight = container.ReadUShort();
            this.Left = container.ReadShort();
            this.Top = container.ReadShort();
            this.Right = container.ReadShort();
            this.Bottom = container.ReadShort();
            this.Ascent = container.ReadShort();
            this.Descent = container.ReadShort();
            this.LineGap = container.ReadShort();
            this.MaxAdvance = container.ReadShort();
            this.Kerning = container.ReadShort();
            this.Baseline = container.ReadShort();
            this.Padding = container.ReadShort();
            this.Signature = container.ReadBytes(10);
            this.Checksum = container.ReadUInt32();
            this.Length = container.ReadUInt32();
            this.Offset = container.ReadUInt32();
            this.Timestamp = container.ReadUInt32();
            this.Tag = container.ReadString(4);
            this.Attributes = container.ReadUShort();
            this.Index = container.ReadUShort();
            this.Count = container.ReadUShort();
            this.Shift = container.ReadShort();
            this.Skew = container.ReadShort();
            this.Slant = container.ReadShort();
            this.Order = container.ReadUShort();
            this.Rank = container.ReadUShort();
            // Version 0 stops after Rank, version 1 also reads the two extension values, and
            // version 2 or above reads everything. Fields that are not read keep their default of
            // zero.
            if (this.FormatVersion >= 1)
            {
                this.ExtensionSize = container.ReadUInt32();
                this.ExtensionOffset = container.ReadUInt32();
                if (this.FormatVersion >= 2)
                {
                    this.Bias = container.ReadShort();
                    this.Scale = container.ReadShort();
                    this.Mark = container.ReadUShort();
                    this.Group = container.ReadUShort();
                    this.Level = container.ReadUShort();
                }
            }
        }
        catch (Exception innerException)
        {
            // Every read error surfaces as the same exception type; the original error is
            // available as the inner exception.
            throw new InvalidOperationException(ErrorMessages.fil(), innerException);
        }
    }

    public bool HasExtendedFlag()
    {
        // Tests bit 5 (value 32) of Attributes.
        return (this.Attributes & 32) != 0;
    }

    public bool HasSimpleFlag()
    {
        // Tests bit 0 (value 1) of Attributes.
        return (this.Attributes & 1) != 0;
    }
}
