/*
 * Links a font table to its entry in a compiled font by tag, reusing an existing entry or creating
 * an empty one, and always points the entry's owner back at the table. It also offers a
 * four-byte-lane checksum.
 */
using System;

internal class OpenTypeTable : ICloneable
{
    internal CompiledFont container;
    public StateEntry entry;
    public OpenTypeTable(CompiledFont font, string tag)
    {
        container = font;
        if (font != null && font.Tables.ContainsKey(tag))
        {
            entry = font.Tables[tag];
        }
        else
        {
            entry = new StateEntry(tag);
        }
        entry.owner = this;
    }
    public object Clone()
    {
        return CloneCore();
    }

    /// <summary>
    /// Copies fields shallowly with MemberwiseClone, then resets the entry's offset to 0 and points
    /// its owner at the copy.
    /// </summary>
    protected virtual OpenTypeTable CloneCore()
    {
        OpenTypeTable modelObject = (OpenTypeTable)MemberwiseClone();
        modelObject.entry.offset = 0;
        modelObject.entry.owner = modelObject;
        return modelObject;
    }

    public CompiledFont GetContainer()
    {
        return container;
    }

    public virtual void OnLoad()
    {
    }

    public virtual void OnBind(BinaryChunkWriter writer)
    {
    }

    /// <summary>
    /// Requires a length that is a multiple of 4; an empty array yields 0.
    /// </summary>
    public static uint ComputeChecksum(byte[] data)
    {
        Assertions.Assert((data.Length & 3) == 0);
        uint checksum = 0u;
        uint sum0, sum1, sum2, sum3;
        sum3 = (sum2 = (sum1 = (sum0 = checksum)));
        int last = data.Length - 1;
        int index = 0;
        while (index <= last)
        {
            sum0 += data[index];
            sum1 += data[index + 1];
            sum2 += data[index + 2];
            sum3 += data[index + 3];
            index += 4;
        }

        // Combines the lanes as big-endian words with uint wraparound: bytes 00 00 00 FF and 00 00
        // 00 01 give sum3 256, the same as 255 + 1.
        return (sum0 * 16777216u) + sum1 * 65536u + sum2 * 256u + sum3;
    }
}
