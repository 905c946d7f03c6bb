/*
 * Holds one font's measurements as plain fields; the constructor sets nothing, so each field keeps
 * its default until assigned.
 */
using System;

internal sealed partial class FontMetrics
{
    internal FontMetrics.FontDescriptor Descriptor;
    internal uint UnitsPerEm;
    internal uint Flags;
    internal decimal Ascender;
    internal decimal Descender;
    internal decimal LineGap;
    internal decimal CapHeight;
    internal decimal XHeight;
    internal decimal ItalicAngle;
    internal uint Weight;

    public FontMetrics()
    {
    }
}
