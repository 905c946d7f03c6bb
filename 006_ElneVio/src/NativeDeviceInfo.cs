/*
 * Declares a sequentially laid-out record for passing device data to native code. The two name
 * strings marshal as inline buffers of 32 characters each, and CharSet.Auto chooses ANSI or
 * Unicode by platform, which changes the native size. The field order defines the binary layout
 * and must not change.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
internal sealed class NativeDeviceInfo
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 0x20)]
    public string DeviceName;
    public short Major;
    public short Minor;
    public short Build;
    public short Revision;
    public int Size;
    public short ImageWidth;
    public short ImageHeight;
    public short ImageDepth;
    public short Planes;
    public short Compression;
    public short Dpi;
    public short Colors;
    public short Palette;
    public short Gamma;
    public short Profile;
    public short Intent;
    public short Rendering;
    public short Flags;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 0x20)]
    public string DriverName;
    public short Units;
    public int Offset1;
    public int Offset2;
    public int Offset3;
    public int Offset4;
    public int Extent1;
    public int Extent2;
    public int Extent3;
    public int Extent4;
    public int Origin1;
    public int Origin2;
    public int Origin3;
    public int Origin4;
    public int Reserved;
}
