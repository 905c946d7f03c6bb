/*
 * Win32 printer calls (winspool.drv, gdi32.dll) behind the names PageSettingsUtil calls. They serve
 * the Windows print path only; under Mono printing runs through System.Drawing.Printing and these
 * entry points do not exist (DllNotFoundException / EntryPointNotFoundException).
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

internal static class NativePrinter
{
    private const int DM_OUT_BUFFER = 2;
    private const short DC_PAPERS = 2, DC_PAPERSIZE = 3, DC_BINS = 6, DC_BINNAMES = 12, DC_ENUMRESOLUTIONS = 13, DC_PAPERNAMES = 16;

    [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool OpenPrinterW(string printerName, out IntPtr printer, IntPtr defaults);

    [DllImport("winspool.drv", SetLastError = true)]
    private static extern bool ClosePrinter(IntPtr printer);

    [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern int DocumentPropertiesW(IntPtr hwnd, IntPtr printer, string deviceName, IntPtr devModeOutput, IntPtr devModeInput, int mode);

    [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool GetPrinterW(IntPtr printer, int level, IntPtr buffer, int size, out int needed);

    [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern int DeviceCapabilitiesW(string device, string port, short capability, IntPtr output, IntPtr devMode);

    [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern IntPtr CreateICW(string driver, string device, string port, IntPtr devMode);

    [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern IntPtr ResetDCW(IntPtr hdc, IntPtr devMode);

    [DllImport("gdi32.dll")]
    private static extern int GetDeviceCaps(IntPtr hdc, int index);

    [DllImport("gdi32.dll")]
    private static extern bool DeleteDC(IntPtr hdc);

    /// <summary>OpenPrinter: the printer handle, zero on failure.</summary>
    public static IntPtr OpenPrinter(string printer)
    {
        IntPtr handle;
        return OpenPrinterW(printer, out handle, IntPtr.Zero) ? handle : IntPtr.Zero;
    }

    /// <summary>DocumentProperties: the printer's DEVMODE in memory from AllocHGlobal (the caller frees it).</summary>
    public static IntPtr ReadDevMode(string printer, IntPtr hPrinter)
    {
        int size = DocumentPropertiesW(IntPtr.Zero, hPrinter, printer, IntPtr.Zero, IntPtr.Zero, 0);
        if (size <= 0)
        {
            return IntPtr.Zero;
        }
        IntPtr devMode = Marshal.AllocHGlobal(size);
        DocumentPropertiesW(IntPtr.Zero, hPrinter, printer, devMode, IntPtr.Zero, DM_OUT_BUFFER);
        return devMode;
    }

    /// <summary>ClosePrinter.</summary>
    public static void ClosePrinterHandle(IntPtr hPrinter)
    {
        if (hPrinter != IntPtr.Zero)
        {
            ClosePrinter(hPrinter);
        }
    }

    /// <summary>The port name of a printer (PRINTER_INFO_2.pPortName).</summary>
    public static string GetPortName(string printer)
    {
        IntPtr handle = OpenPrinter(printer);
        if (handle == IntPtr.Zero)
        {
            return string.Empty;
        }
        try
        {
            int needed;
            GetPrinterW(handle, 2, IntPtr.Zero, 0, out needed);
            if (needed <= 0)
            {
                return string.Empty;
            }
            IntPtr buffer = Marshal.AllocHGlobal(needed);
            try
            {
                if (!GetPrinterW(handle, 2, buffer, needed, out needed))
                {
                    return string.Empty;
                }
                // pServerName, pPrinterName, pShareName, pPortName
                return Marshal.PtrToStringUni(Marshal.ReadIntPtr(buffer, 3 * IntPtr.Size)) ?? string.Empty;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
        finally
        {
            ClosePrinterHandle(handle);
        }
    }

    /// <summary>The paper sizes of a printer (DeviceCapabilities sizes in 0.1 mm, given in 0.01 inch).</summary>
    public static List<PaperSize> GetPaperSizes(string printer, IntPtr devMode, string port)
    {
        List<PaperSize> result = new List<PaperSize>();
        int count = DeviceCapabilitiesW(printer, port, DC_PAPERS, IntPtr.Zero, devMode);
        if (count <= 0)
        {
            return result;
        }
        IntPtr kinds = Marshal.AllocHGlobal(count * 2);
        IntPtr sizes = Marshal.AllocHGlobal(count * 8);
        IntPtr names = Marshal.AllocHGlobal(count * 64 * 2);
        try
        {
            DeviceCapabilitiesW(printer, port, DC_PAPERS, kinds, devMode);
            DeviceCapabilitiesW(printer, port, DC_PAPERSIZE, sizes, devMode);
            DeviceCapabilitiesW(printer, port, DC_PAPERNAMES, names, devMode);
            for (int i = 0; i < count; i++)
            {
                string name = Marshal.PtrToStringUni(names + i * 128, 64).TrimEnd('\0');
                int width = (int)Math.Round(Marshal.ReadInt32(sizes, i * 8) / 2.54);
                int height = (int)Math.Round(Marshal.ReadInt32(sizes, i * 8 + 4) / 2.54);
                result.Add(new PaperSize(name, width, height) { RawKind = Marshal.ReadInt16(kinds, i * 2) });
            }
        }
        finally
        {
            Marshal.FreeHGlobal(kinds);
            Marshal.FreeHGlobal(sizes);
            Marshal.FreeHGlobal(names);
        }
        return result;
    }

    /// <summary>The paper sources (bins) of a printer.</summary>
    public static List<PaperSource> GetPaperSources(string printer, IntPtr devMode, string port)
    {
        List<PaperSource> result = new List<PaperSource>();
        int count = DeviceCapabilitiesW(printer, port, DC_BINS, IntPtr.Zero, devMode);
        if (count <= 0)
        {
            return result;
        }
        IntPtr bins = Marshal.AllocHGlobal(count * 2);
        IntPtr names = Marshal.AllocHGlobal(count * 24 * 2);
        try
        {
            DeviceCapabilitiesW(printer, port, DC_BINS, bins, devMode);
            DeviceCapabilitiesW(printer, port, DC_BINNAMES, names, devMode);
            for (int i = 0; i < count; i++)
            {
                result.Add(new PaperSource { SourceName = Marshal.PtrToStringUni(names + i * 48, 24).TrimEnd('\0'), RawKind = Marshal.ReadInt16(bins, i * 2) });
            }
        }
        finally
        {
            Marshal.FreeHGlobal(bins);
            Marshal.FreeHGlobal(names);
        }
        return result;
    }

    /// <summary>The resolutions of a printer (pairs of dpi).</summary>
    public static List<PrinterResolution> GetPrinterResolutions(string printer, IntPtr devMode, string port)
    {
        List<PrinterResolution> result = new List<PrinterResolution>();
        int count = DeviceCapabilitiesW(printer, port, DC_ENUMRESOLUTIONS, IntPtr.Zero, devMode);
        if (count <= 0)
        {
            return result;
        }
        IntPtr pairs = Marshal.AllocHGlobal(count * 8);
        try
        {
            DeviceCapabilitiesW(printer, port, DC_ENUMRESOLUTIONS, pairs, devMode);
            for (int i = 0; i < count; i++)
            {
                result.Add(new PrinterResolution { Kind = PrinterResolutionKind.Custom, X = Marshal.ReadInt32(pairs, i * 8), Y = Marshal.ReadInt32(pairs, i * 8 + 4) });
            }
        }
        finally
        {
            Marshal.FreeHGlobal(pairs);
        }
        return result;
    }

    /// <summary>CreateIC for the printer with the DEVMODE.</summary>
    public static IntPtr CreateIC(string printer, IntPtr devMode)
    {
        return CreateICW(null, printer, null, devMode);
    }

    /// <summary>ResetDC with a changed DEVMODE.</summary>
    public static IntPtr ResetDC(IntPtr hdc, IntPtr devMode)
    {
        return ResetDCW(hdc, devMode);
    }

    /// <summary>GetDeviceCaps.</summary>
    public static int GetDeviceCapability(IntPtr hdc, int index)
    {
        return GetDeviceCaps(hdc, index);
    }

    /// <summary>DeleteDC.</summary>
    public static void DeleteDeviceContext(IntPtr hdc)
    {
        DeleteDC(hdc);
    }
}
