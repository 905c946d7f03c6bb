/*
 * Enums, the write callback and the one-time library start used with NativeMethods (PDFium).
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// PDFium's flag values as the engine passes them.
/// </summary>
internal static class NativeEnums
{
    [Flags]
    internal enum NativeRenderFlags
    {
        Annotations = 0x01,
        LcdText = 0x02,
        NoNativeText = 0x04,
        Grayscale = 0x08,
        LimitedImageCache = 0x200,
        ForceHalftone = 0x400,
        Printing = 0x800,
    }

    [Flags]
    internal enum NativeSearchFlags
    {
        MatchCase = 1,
        MatchWholeWord = 2,
    }

    internal enum NativeSaveFlags
    {
        WillClose = 0x10,
        WillSave,
        DidSave,
        WillPrint,
        DidPrint,
    }

    internal enum NativeFlag
    {
        PageOpen = 0,
        PageClose = 1,
        Print = 1,
    }
}

/// <summary>
/// FPDF_PAGEOBJ_* values.
/// </summary>
internal enum NativeObjectType
{
    Unknown,
    Text,
    Path,
    Image,
    Shading,
    Form,
}

/// <summary>
/// FPDF_SaveAsCopy flags.
/// </summary>
internal enum NativeWriteOptions
{
    Incremental = 1,
    NoIncremental = 2,
    RemoveSecurity = 4,
}

/// <summary>
/// FPDF_FILEWRITE.WriteBlock: PDFium hands over each block of the saved file.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal delegate bool WriteCallback(NativeWriter writer, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] block, int size);

/// <summary>
/// Starts PDFium once per process.
/// </summary>
internal static class NativeInitializer
{
    private static bool initialized;

    internal static void EnsureInitialized()
    {
        lock (NativeMethods.Sync)
        {
            if (!initialized)
            {
                NativeMethods.InitLibrary();
                initialized = true;
            }
        }
    }
}
