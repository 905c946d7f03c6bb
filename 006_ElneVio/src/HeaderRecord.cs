/*
 * Reads a fixed-layout font header table as soon as the record is constructed, taking values from
 * the container stream field by field in declaration order. Any failure while reading is rethrown
 * as an InvalidOperationException with a wrong-header-format message, keeping the original as the
 * inner exception.
 */
using System;

internal sealed class HeaderRecord : OpenTypeTable
{
    public int Version;
    public short Width;
    public short Height;
    public short Depth;
    public ushort Format;
    public short OffsetX;
    public short OffsetY;
    public short ScaleX;
    public short Left;
    public short Top;
    public short Right;
    public short Bottom;
    public short HalfWidth;
    public short HalfHeight;
    public short Spacing;
    public short Padding;
    public ushort Checksum;

    /// <summary>
    /// ReadFields runs inside the constructor, so container must already be usable once the base
    /// constructor returns with the owning font and the table tag.
    /// </summary>
    public HeaderRecord(CompiledFont font) : base(font, ResourceStrings.Lookup(-1508983640))
    {
        this.ReadFields();
    }

    public void ReadFields()
    {
        try
        {
            // Each read advances the stream, so reordering or removing any of these lines would
            // shift every later field.
            this.Version = container.ReadInt32Value();
            this.Width = container.ReadInt16Value();
            this.Height = container.ReadInt16Value();
            this.Depth = container.ReadInt16Value();
            this.Format = container.ReadUInt16Value();
            this.OffsetX = container.ReadInt16Value();
            this.OffsetY = container.ReadInt16Value();
            this.ScaleX = container.ReadInt16Value();
            this.Left = container.ReadShort();
            this.Top = container.ReadShort();
            this.Right = container.ReadShort();
            this.Bottom = container.ReadShort();
            this.HalfWidth = container.ReadShort();
            this.HalfHeight = container.ReadShort();
            this.Spacing = container.ReadShort();
            this.Padding = container.ReadShort();
            this.Checksum = container.ReadUShort();
        }
        catch (Exception exception)
        {
            // Callers see one exception type for any read failure in this table, whatever the
            // underlying cause.
            throw new InvalidOperationException(ErrorMessages.GetWrongHeaderFormat(), exception);
        }
    }
}
