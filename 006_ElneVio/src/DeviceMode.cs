/*
 * Declares a managed copy of the Windows DEVMODE device-settings structure so that printer
 * settings can be passed through platform calls. Sequential layout marshals the fields in
 * declaration order, and CharSet.Auto picks the platform's character width for the two name
 * strings. Fields must therefore stay in this order and keep these types.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
internal sealed class DeviceMode
{
    /// <summary>
    /// ByValTStr with SizeConst 32 marshals the name as an inline buffer of 32 characters rather
    /// than as a pointer.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public String DeviceName;
    public short SpecVersion = 0;
    public short DriverVersion = 0;
    public short Size = 0;
    public short DriverExtra = 0;
    public int Fields = 0;
    public short Orientation = 0;
    public short PaperSize = 0;
    public short PaperLength = 0;
    public short PaperWidth = 0;
    public short Scale = 0;
    public short Copies = 0;
    public short DefaultSource = 0;
    public short PrintQuality = 0;
    public short Color = 0;
    public short Duplex = 0;
    public short YResolution = 0;
    public short TrueTypeOption = 0;
    public short Collate = 0;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public String FormName;
    public short LogPixels = 0;
    public int BitsPerPixel = 0;
    public int PelsWidth = 0;
    public int PelsHeight = 0;
    public int DisplayFlags = 0;
    public int DisplayFrequency = 0;
    public int IcmMethod = 0;
    public int IcmIntent = 0;
    public int MediaType = 0;
    public int DitherType = 0;
    public int Reserved1 = 0;
    public int Reserved2 = 0;
    public int PanningWidth = 0;
    public int PanningHeight = 0;

    public DeviceMode() { }
}
