/*
 * Keeps one printer's native DevMode in step with PdfPrintPageSettings. LoadPrinterSettings reads
 * the DevMode through NativePrinter into a managed DeviceMode and a raw byte buffer, snapshots it
 * as the default, fetches the paper size, resolution and source lists, and builds the loaded and
 * current page settings from it. When the current settings change, RebuildPageSettings restores
 * the snapshot, writes paper size, resolution, source, orientation and color back into the
 * DevMode, pushes the bytes to the native pointer, gets a handle from NativePrinter and rebuilds
 * the current settings from that handle. The loaded settings stay as read at load, so
 * HasPageSettingsChanged always compares against them. The Log methods dump this shared state to
 * the trace only when tracing is on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using ElneVio;

/// <summary>
/// The public constructor loads everything from the printer, while the private one exists for
/// Clone, which fills every field itself; every native call in the class goes through the printer
/// name, the DevMode pointer and the handle held here.
/// </summary>
internal sealed class PageSettingsUtil
{
    /// <summary>
    /// The <see cref="DeviceMode"/> representation of the previous DevMode structure.
    /// This field detects any changes made between print dialog popups.
    /// </summary>
    private DeviceMode previousDevMode;

    /// <summary>
    /// The <see cref="DeviceMode"/> representation of the current DevMode structure.
    /// </summary>
    private DeviceMode devMode;

    /// <summary>
    /// A <see cref="PaperSize"/> collection specific to this printer
    /// </summary>
    private List<PaperSize> paperSizes;

    /// <summary>
    /// A <see cref="PrinterResolution"/> collection specific to this printer
    /// </summary>
    private List<PrinterResolution> printerResolutions;

    /// <summary>
    /// A <see cref="PaperSource"/> collection specific to this printer
    /// </summary>
    private List<PaperSource> paperSources;

    /// <summary>
    /// The printer name
    /// </summary>
    private string printerName;

    /// <summary>
    /// The pointer to the DevMode structure of the printer.
    /// </summary>
    private IntPtr devModePointer;

    /// <summary>
    /// The port name of the printer
    /// </summary>
    private string portName;

    /// <summary>
    /// The IC pointer returned by the 'CreateIC' and 'ResetDC' functions
    /// </summary>
    private IntPtr devModeHandle;

    /// <summary>
    /// The driver name of the printer
    /// </summary>
    private string driverName;

    /// <summary>
    /// The start page <see cref="ElneVio.PdfPrintPageSettings"/> derived from the docment settings that was passed to this constructor.
    /// </summary>
    private PdfPrintPageSettings loadedPageSettings;

    /// <summary>
    /// The current PrintPage <see cref="ElneVio.PdfPrintPageSettings"/> during printing.
    /// </summary>
    private PdfPrintPageSettings pageSettings;

    /// <summary>
    /// The buffer assocciated with the DevMode structure sent to the printer driver.
    /// </summary>
    private byte[] devModeBytes;

    /// <summary>
    /// A cache dictionary of <see cref="PaperSize"/> objects looked up by real <see cref="SizeF"/> object similarity.
    /// </summary>
    private Dictionary<SizeF, PaperSize> paperSizeCache = new Dictionary<SizeF, PaperSize>();

    /// <summary>
    /// DevMode field flag: paper size.
    /// </summary>
    private const int FieldPaperSize = 2;

    /// <summary>
    /// DevMode field flag: paper length.
    /// </summary>
    private const int FieldPaperLength = 4;

    /// <summary>
    /// DevMode field flag: paper width.
    /// </summary>
    private const int FieldPaperWidth = 8;

    /// <summary>
    /// DevMode field flag: default source.
    /// </summary>
    private const int FieldDefaultSource = 512;

    /// <summary>
    /// DevMode field flag: print quality.
    /// </summary>
    private const int FieldPrintQuality = 1024;

    /// <summary>
    /// DevMode field flag: Y resolution.
    /// </summary>
    private const int FieldYResolution = 8192;

    /// <summary>
    /// DevMode field flag: form name.
    /// </summary>
    private const int FieldFormName = 65536;

    /// <summary>
    /// DevMode orientation code written for portrait; on reading back, any code other than
    /// OrientationLandscape is treated as portrait by CreatePageSettingsFromDevMode.
    /// </summary>
    private const int OrientationPortrait = 1;

    /// <summary>
    /// DevMode orientation code written by ApplyPageSettingsToDevMode when Landscape is true and
    /// tested for by CreatePageSettingsFromDevMode.
    /// </summary>
    private const int OrientationLandscape = 2;

    /// <summary>
    /// DevMode color code written when Color is false; on reading back, anything other than
    /// ColorColor counts as monochrome.
    /// </summary>
    private const int ColorMonochrome = 1;

    /// <summary>
    /// DevMode color code for color output; it is the only value that makes
    /// CreatePageSettingsFromDevMode report Color as true.
    /// </summary>
    private const int ColorColor = 2;

    /// <summary>
    /// Constructs a new PrinterSetting object. This is done at the point where the 
    /// <see cref="T:ElneVio.PdfPrintDocument"/> is constructed.
    /// </summary>
    /// <param name="printerName">The name of the printer</param>
    public PageSettingsUtil(string printerName)
    {
        // Set first because every native query in LoadPrinterSettings takes the printer name.
        this.SetPrinterName(printerName);
        // Must come before LoadPrinterSettings, because CreatePageSettingsFromDevMode copies
        // Margins, Scale and CustomScale from the current page settings, so these start at the
        // PdfPrintPageSettings defaults.
        this.SetPageSettings(new PdfPrintPageSettings());
        // Placeholder only; LoadPrinterSettings replaces it with settings built from the printer's
        // DevMode.
        this.SetLoadedPageSettings(new PdfPrintPageSettings());
        // SaveDevModeAsDefault copies field by field into the object held here, so it has to exist
        // before LoadPrinterSettings calls it.
        this.SetDefaultDevMode(new DeviceMode());
        // Runs last, once the name, placeholder settings and snapshot target are in place.
        this.LoadPrinterSettings();
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    private PageSettingsUtil()
    {
    }

    /// <summary>
    /// Gets the previously returned DevMode structure.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <value>The 'previous' DevMode structure</value>
    public DeviceMode GetDefaultDevMode()
    {
        // Returns the snapshot filled by SaveDevModeAsDefault; RestoreDevModeFromDefault copies it
        // back over the current DevMode before each apply.
        return this.previousDevMode;
    }

    /// <summary>
    /// Sets the previously returned DevMode structure.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="value">The 'previous' <see cref="DeviceMode"/> structure</param>
    public void SetDefaultDevMode(DeviceMode value)
    {
        // Replacing this object discards the snapshot; SaveDevModeAsDefault and
        // RestoreDevModeFromDefault both need a non-null object here.
        this.previousDevMode = value;
    }

    /// <summary>
    /// Gets the DevMode structure used by the printer driver.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <value>The DevMode structure current in use.</value>
    public DeviceMode GetDevMode()
    {
        // The same object is handed out, so a caller that changes its fields changes what
        // WriteDevModeToBuffer later sends to the native DevMode.
        return this.devMode;
    }

    /// <summary>
    /// Sets the DevMode structure used by the printer driver.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="value">The DevMode structure to use.</param>
    public void SetDevMode(DeviceMode value)
    {
        // Replacing the object detaches any DeviceMode a caller still holds; later applies and
        // writes use only the one set here.
        this.devMode = value;
    }

    /// <summary>
    /// Gets the list of PaperSize structures registered with the printer driver.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <value>The list of PaperSize structures registered with the printer driver.</value>
    public List<PaperSize> GetPaperSizes()
    {
        // Returns the live list rather than a copy; FindClosestPaperSize and
        // GetPaperSizeFromDevMode search it in order, so list order decides ties.
        return this.paperSizes;
    }

    /// <summary>
    /// Sets the list of PaperSize structures registered with the printer driver.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="value">The list of PaperSize structures registered with the printer driver.</param>
    public void SetPaperSizes(List<PaperSize> value)
    {
        // paperSizeCache is not cleared here, so sizes already found by FindClosestPaperSize keep
        // being returned after the list is replaced.
        this.paperSizes = value;
    }

    /// <summary>
    /// Gets the list of PrinterResolution structures registered with the printer driver.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <value>The list of PrinterResolution structures registered with the printer driver.</value>
    public List<PrinterResolution> GetPrinterResolutions()
    {
        // Live list searched in order by GetPrinterResolutionFromDevMode; the first matching entry
        // wins.
        return this.printerResolutions;
    }

    /// <summary>
    /// Sets the list of PrinterResolution structures registered with the printer driver.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="value">The list of PrinterResolution structures registered with the printer driver.</param>
    public void SetPrinterResolutions(List<PrinterResolution> value)
    {
        // Replacing the list changes which entries GetPrinterResolutionFromDevMode can match on
        // the next rebuild.
        this.printerResolutions = value;
    }

    /// <summary>
    /// Gets the list of PaperSource structures registered with the printer driver.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <value>The list of PaperSource structures registered with the printer driver.</value>
    public List<PaperSource> GetPaperSources()
    {
        // Live list searched in order by GetSelectedPaperSource and FindPaperSourceByName; the
        // first matching entry wins.
        return this.paperSources;
    }

    /// <summary>
    /// Sets the list of PaperSource structures registered with the printer driver.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="value">The list of PrinterSource structures registered with the printer driver.</param>
    public void SetPaperSources(List<PaperSource> value)
    {
        // Replacing the list changes which entries GetSelectedPaperSource can match on the next
        // rebuild.
        this.paperSources = value;
    }

    /// <summary>
    /// Locates a PaperSource by it's source name and returns the structure.
    /// </summary>
    /// <param name="sourceName">The string to locate.</param>
    /// <returns>A PaperSource object for use in a PrinterSetting object.</returns>
    public PaperSource FindPaperSourceByName(string sourceName)
    {
        // Both names are lowercased with the current culture and trimmed, so " Tray 1" matches
        // "tray 1"; a null sourceName throws when ToLower is called on it.
        foreach (PaperSource ps in this.GetPaperSources())
        {
            if (ps.SourceName.ToLower().Trim().Equals(sourceName.ToLower().Trim()))
            {
                // The first match in list order is returned, even if later sources have the same
                // normalized name.
                return ps;
            }
        }
        // Reached when nothing matches, including when the list is empty.
        return null;
    }

    /// <summary>
    /// Gets the printer name.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <value>The name of the printer.</value>
    public string GetPrinterName()
    {
        return this.printerName;
    }

    /// <summary>
    /// Sets the printer name.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="value">The name of the printer.</param>
    public void SetPrinterName(string value)
    {
        // Changing the name reloads nothing; the native calls in LoadPrinterSettings and
        // ResolveDevModeHandle read it at the moment they run.
        this.printerName = value;
    }

    /// <summary>
    /// Gets the memory pointer to the DevMode structure.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <value>The memory pointer to the DevMode structure.</value>
    private IntPtr GetDevModePointer()
    {
        // Points at the native DevMode from LoadPrinterSettings; WriteDevModeToBuffer overwrites
        // it and ReleaseNativeResources frees it with Marshal.FreeHGlobal.
        return this.devModePointer;
    }

    /// <summary>
    /// Sets the memory pointer to the DevMode structure.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="value">The memory pointer to the DevMode structure.</param>
    private void SetDevModePointer(IntPtr value)
    {
        this.devModePointer = value;
    }

    /// <summary>
    /// Gets the port name of the printer.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <value>The port name of the printer.</value>
    public string GetPortName()
    {
        // Read once during load and passed to the paper size, resolution and source list queries.
        return this.portName;
    }

    /// <summary>
    /// Sets the port name of the printer.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="value">The port name of the printer.</param>
    public void SetPortName(string value)
    {
        this.portName = value;
    }

    /// <summary>
    /// Gets the device context of the system initialized and returned by the CreateIC() or ResetDC() methods.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <value>The device context (IC).</value>
    public IntPtr GetDevModeHandle()
    {
        // Zero until ResolveDevModeHandle first stores a handle from NativePrinter.CreateIC;
        // CreatePageSettingsFromDevMode passes it to every NativePrinter.GetDeviceCapability query.
        return this.devModeHandle;
    }

    /// <summary>
    /// Sets the device context of the system initialized and returned by the CreateIC() or ResetDC() methods.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="value">The device context (IC).</param>
    public void SetDevModeHandle(IntPtr value)
    {
        // RebuildPageSettings stores here whatever ResolveDevModeHandle returns, including the ResetDC
        // result on later calls.
        this.devModeHandle = value;
    }

    /// <summary>
    /// Gets the driver name.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <value>The driver name.</value>
    public string GetDriverName()
    {
        // LoadPrinterSettings sets this to an empty string; only LogPrinterInfo and Clone read it.
        return this.driverName;
    }

    /// <summary>
    /// Sets the driver name.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="value">The driver name.</param>
    public void SetDriverName(string value)
    {
        this.driverName = value;
    }

    /// <summary>
    /// Gets the start PrintPage event <see cref="PdfPrintPageSettings"/> derived from the docment settings that was passed to this printer.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <value>The start PrintPage event <see cref="PdfPrintPageSettings"/>.</value>
    public PdfPrintPageSettings GetLoadedPageSettings()
    {
        // Baseline for HasPageSettingsChanged; set at load and left alone by RebuildPageSettings.
        return this.loadedPageSettings;
    }

    /// <summary>
    /// Sets the start PrintPage event <see cref="PdfPrintPageSettings"/> derived from the docment settings that was passed to this printer.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="value">The start PrintPage event <see cref="PdfPrintPageSettings"/>.</param>
    public void SetLoadedPageSettings(PdfPrintPageSettings value)
    {
        // Replacing the baseline changes what HasPageSettingsChanged compares against.
        this.loadedPageSettings = value;
    }

    /// <summary>
    /// Gets the page constructed in memory for each individual PrintPage event.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <value>The current in-memory page.</value>
    public PdfPrintPageSettings GetPageSettings()
    {
        // RebuildPageSettings reads this to fill the DevMode and then replaces it with a new
        // object, so a reference kept by a caller stops being the current settings.
        return this.pageSettings;
    }

    /// <summary>
    /// Sets the page constructed in memory for each individual PrintPage event.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="value">The page constructed in memory for each individual PrintPage event.</param>
    public void SetPageSettings(PdfPrintPageSettings value)
    {
        // The settings set here are what the next ApplyPageSettingsToDevMode writes into the
        // DevMode.
        this.pageSettings = value;
    }

    /// <summary>
    /// Reads the DevMode of the printer, copies its data to the buffer and
    /// loads the port name, paper sizes, resolutions, paper sources and page settings.<br/>
    /// To be run at the end of the constructor.<br/>
    /// Consider private.
    /// </summary>
    private void LoadPrinterSettings()
    {
        // printerHandle is used only within this method: ReadDevMode takes it to produce the DevMode
        // pointer, and it is handed to ClosePrinterHandle once the bytes have been copied.
        IntPtr printerHandle = NativePrinter.OpenPrinter(this.GetPrinterName());
        this.SetDevModePointer(NativePrinter.ReadDevMode(this.GetPrinterName(), printerHandle));

        // Marshals the fixed part of the native DevMode into a managed DeviceMode; the
        // driver-private tail that follows it is kept only in devModeBytes.
        this.SetDevMode((DeviceMode)Marshal.PtrToStructure(this.GetDevModePointer(), typeof(DeviceMode)));
        // The size is the sum of the standard size of the structure
        // and the size of the driver-dependent information
        this.SetDevModeBytes(new byte[this.GetDevMode().Size + this.GetDevMode().DriverExtra]);

        // Copies Size + DriverExtra bytes, e.g. 1720 when Size is 220 and DriverExtra 1500, so
        // WriteDevModeToBuffer can write the driver-private tail back unchanged.
        Marshal.Copy(this.GetDevModePointer(),this.GetDevModeBytes(), 0, this.GetDevModeBytes().Length);            
        // Called only after both the structure and the raw bytes have been read from the pointer.
        NativePrinter.ClosePrinterHandle(printerHandle);

        // Store these settings for printer status checks and restorative timings
        this.SaveDevModeAsDefault();

        // Fetched before the three list queries because each of them takes the port name.
        this.SetPortName(NativePrinter.GetPortName(this.GetPrinterName()));
        // The list queries pass IntPtr.Zero rather than the DevMode pointer.
        this.SetPaperSizes(NativePrinter.GetPaperSizes(this.GetPrinterName(),IntPtr.Zero,this.GetPortName()));
        this.SetPrinterResolutions(NativePrinter.GetPrinterResolutions(this.GetPrinterName(),IntPtr.Zero,this.GetPortName()));
        this.SetPaperSources(NativePrinter.GetPaperSources(this.GetPrinterName(),IntPtr.Zero,this.GetPortName()));
        // Two separate calls give the loaded and current settings distinct objects, so editing the
        // current settings leaves the baseline intact.
        this.SetLoadedPageSettings(this.CreatePageSettingsFromDevMode());
        // This call also reads Margins, Scale and CustomScale from the placeholder current
        // settings set in the constructor.
        this.SetPageSettings(this.CreatePageSettingsFromDevMode());

        // The driver name is left empty for the lifetime of the instance unless SetDriverName is
        // called.
        this.SetDriverName(string.Empty);
    }

    /// <summary>
    /// Repacks the devmode since print dialog values are lost about every 1/2 second.
    /// </summary>
    public void WriteDevModeToBuffer()
    {
        // The temporary unmanaged block is sized to the fixed structure only, not to the driver
        // tail.
        IntPtr ptrDEVMODE = Marshal.AllocHGlobal(this.GetDevMode().Size);
        // false tells StructureToPtr not to free any old contents first, which suits a block that
        // was just allocated.
        Marshal.StructureToPtr(this.GetDevMode(), ptrDEVMODE, false);
        // Overwrites only the first Size bytes of devModeBytes; the DriverExtra tail copied at
        // load stays as it was.
        Marshal.Copy(ptrDEVMODE, this.GetDevModeBytes(), 0, this.GetDevMode().Size);
        // Writes the whole buffer, fixed part plus driver tail, to the native DevMode at
        // devModePointer.
        Marshal.Copy(this.GetDevModeBytes(),0, this.GetDevModePointer(),this.GetDevModeBytes().Length);
        // Frees only the temporary block; devModePointer stays valid for later calls.
        Marshal.FreeHGlobal(ptrDEVMODE);
    }

    /// <summary>
    /// Writes a message set to the structure trace file.
    /// </summary>
    /// <param name="settings">a message set</param>
    /// <param name="message">the location id</param>
    public void LogPageSettings(PdfPrintPageSettings settings, string message)
    {
        try
        {
            // Tracing switch: while fzd() is false nothing is logged and no settings are read.
            if (!Logger.Instance().GetSettings().fzd())
            {
                return;
            }

            // The caller's location id comes first so the lines below can be tied to it in the
            // trace.
            Logger.Instance().Log(message, LogLevel.MEDIUM);
            Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509010829), settings.Bounds.Width, settings.Bounds.Height), LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025534) + settings.Color.ToString(), LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025481) + settings.HardMarginX, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025502) + settings.HardMarginY, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025443) + settings.Landscape.ToString(), LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025458) + settings.Margins, LogLevel.MEDIUM);
            // PaperSize, PaperSource and PrinterResolution can be null, so each has a separate
            // line for the null case instead of being dereferenced.
            if (settings.PaperSize != null)
            {
                Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509025411), settings.PaperSize.RawKind, settings.PaperSize.PaperName, settings.PaperSize.Width, settings.PaperSize.Height), LogLevel.MEDIUM);
            }
            else
            {
                Logger.Instance().Log(ResourceStrings.Lookup(-1509025401), LogLevel.MEDIUM);
            }
            if (settings.PaperSource != null)
            {
                Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509025345), settings.PaperSource.RawKind, settings.PaperSource.SourceName), LogLevel.MEDIUM);
            }
            else
            {
                Logger.Instance().Log(ResourceStrings.Lookup(-1509025313), LogLevel.MEDIUM);
            }

            if (settings.PrinterResolution != null)
            {
                Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509025294), settings.PrinterResolution.Kind, settings.PrinterResolution.X, settings.PrinterResolution.Y), LogLevel.MEDIUM);
            }
            else
            {
                Logger.Instance().Log(ResourceStrings.Lookup(-1509025276), LogLevel.MEDIUM);
            }
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025244) + settings.Scale, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025239) + settings.CustomScale, LogLevel.MEDIUM);
            Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509010796), settings.PrintableArea.Width, settings.PrintableArea.Height), LogLevel.MEDIUM);
        }
        catch (Exception ex)
        {
            // Any exception while formatting is logged at ERROR and not rethrown, so tracing
            // cannot stop the caller.
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025212) + ex.Message, LogLevel.ERROR);
        }
    }

    /// <summary>
    /// Writes a devmode from the structure into the trace file.
    /// </summary>
    /// <param name="devMode">a devmod structure</param>
    /// <param name="message">the location id</param>
    public void LogDevMode(DeviceMode devMode, string message)
    {
        try
        {
            // The same tracing switch as LogPageSettings; when it is off the DevMode is not
            // touched.
            if (!Logger.Instance().GetSettings().fzd())
            {
                return;
            }

            // The header wraps the caller's location id between two resource strings.
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025181) + message + ResourceStrings.Lookup(-1509025134), LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025146) + devMode.BitsPerPixel, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025103) + devMode.Collate, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025118) + devMode.Color, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025071) + devMode.Copies, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025087) + devMode.DefaultSource, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025032) + devMode.DeviceName, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025004) + devMode.DisplayFlags, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025022) + devMode.DisplayFrequency, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509024988) + devMode.DitherType, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509024944) + devMode.DriverExtra, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509024947) + devMode.DriverVersion, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509024924) + devMode.Duplex, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509024876) + devMode.Fields, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509024892) + devMode.FormName, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509024842) + devMode.IcmIntent, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509024863) + devMode.IcmMethod, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509024804) + devMode.LogPixels, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509024817) + devMode.MediaType, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509024774) + devMode.Orientation, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026793) + devMode.PanningHeight, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026802) + devMode.PanningWidth, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026780) + devMode.PaperLength, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026735) + devMode.PaperSize, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026740) + devMode.PaperWidth, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026696) + devMode.PelsHeight, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026668) + devMode.PelsWidth, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026681) + devMode.PrintQuality, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026627) + devMode.Reserved1, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026648) + devMode.Reserved2, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026597) + devMode.Scale, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026614) + devMode.Size, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026568) + devMode.SpecVersion, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026539) + devMode.TrueTypeOption, LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026553) + devMode.YResolution, LogLevel.MEDIUM);
            // The closing line marks the end of this DevMode dump.
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026500), LogLevel.MEDIUM);
        }
        catch (Exception ex)
        {
            // Exceptions are logged at ERROR and swallowed, as in LogPageSettings.
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026519) + ex.Message, LogLevel.ERROR);
        }
    }

    /// <summary>
    /// Writes the current real printer DeviceSettings to the structure trace file.
    /// </summary>
    /// <param name="message">the location id</param>
    public void LogPrinterInfo(string message)
    {
        try
        {
            if (!Logger.Instance().GetSettings().fzd())
            {
                return;
            }

            Logger.Instance().Log(ResourceStrings.Lookup(-1509026494) + message, LogLevel.MEDIUM);
            // The load-time snapshot is logged before the current DevMode, so differences between
            // the two appear in that order.
            this.LogDevMode(this.GetDefaultDevMode(), ResourceStrings.Lookup(-1509026435));
            this.LogDevMode(this.GetDevMode(), ResourceStrings.Lookup(-1509026454));
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026425) + this.GetPrinterName(), LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026371) + this.GetDriverName(), LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026387), LogLevel.MEDIUM);
            // Each list is written one entry per line and closed by the same resource string used
            // after every list.
            foreach (PaperSize p in this.GetPaperSizes())
            {
                Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509026342), p.RawKind, p.PaperName, p.Width, p.Height), LogLevel.MEDIUM);
            }
            Logger.Instance().Log(ResourceStrings.Lookup(-1509010988), LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026331), LogLevel.MEDIUM);
            foreach (PaperSource p in this.GetPaperSources())
            {
                Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509026276), p.RawKind, p.SourceName), LogLevel.MEDIUM);
            }
            Logger.Instance().Log(ResourceStrings.Lookup(-1509010988), LogLevel.MEDIUM);
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026293), LogLevel.MEDIUM);
            foreach (PrinterResolution p in this.GetPrinterResolutions())
            {
                Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509026272), p.Kind, p.X, p.Y), LogLevel.MEDIUM);
            }
            Logger.Instance().Log(ResourceStrings.Lookup(-1509010988), LogLevel.MEDIUM);

            // The baseline settings come before the current ones, matching the order
            // HasPageSettingsChanged compares them.
            this.LogPageSettings(this.GetLoadedPageSettings(), ResourceStrings.Lookup(-1509026213));
            this.LogPageSettings(this.GetPageSettings(), ResourceStrings.Lookup(-1509026179));
        }
        catch (Exception ex)
        {
            // The two helpers catch their own errors, so exceptions reaching here come from this
            // method's own lines, such as the list loops, and are logged at INFO.
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026153) + ex.Message, LogLevel.INFO);
        }
    }

    /// <summary>
    /// Checks whether two page settings are different
    /// </summary>
    public static bool ArePageSettingsDifferent(PdfPrintPageSettings first, PdfPrintPageSettings second)
    {
        // Rectangle

        if (!first.Bounds.Equals(second.Bounds))
        {
            // The method returns at the first difference found, so later fields are never
            // examined.
            return true;
        }

        // Color
        if (first.Color != second.Color)
        {
            return true;
        }

        // Hard margin x
        if (first.HardMarginX != second.HardMarginX)
        {
            return true;
        }

        // Hard margin y
        if (first.HardMarginY != second.HardMarginY)
        {
            return true;
        }

        // Landscape
        if (first.Landscape != second.Landscape)
        {
            return true;
        }

        // Margins
        if (first.Margins == null ||
             !first.Margins.Equals(second.Margins))
        {
            // A null Margins on the first settings counts as a difference, even if the second also
            // has null Margins.
            return true;
        }

        // Paper size
        if (first.PaperSize.Height != second.PaperSize.Height)
        {
            // Paper sizes are compared by Height and Width only, so two sizes with different names
            // or kinds but equal dimensions count as equal.
            return true;
        }

        if (first.PaperSize.Width != second.PaperSize.Width)
        {
            return true;
        }

        // Printable area
        if (!first.PrintableArea.Equals(second.PrintableArea))
        {
            // PrintableArea is a RectangleF compared by value, so any change in margin offsets or
            // printable size shows here.
            return true;
        }

        // Printer resolution
        if (first.PrinterResolution.X != second.PrinterResolution.X)
        {
            // Resolutions are compared by X and Y only; Kind is not checked.
            return true;
        }

        if (first.PrinterResolution.Y != second.PrinterResolution.Y)
        {
            return true;
        }

        // Paper source
        if (first.PaperSource.Kind != second.PaperSource.Kind ||
             first.PaperSource.RawKind != second.PaperSource.RawKind ||
             !string.Equals(first.PaperSource.SourceName, second.PaperSource.SourceName))
        {
            // Sources differ if Kind, RawKind or SourceName differ; names are compared ordinally
            // and are case-sensitive.
            return true;
        }

        // Misc
        if (first.Scale != second.Scale)
        {
            // Scale and CustomScale are compared last, after all hardware-derived fields.
            return true;
        }

        if (first.CustomScale != second.CustomScale)
        {
            return true;
        }
        // Reached only when every checked field matches.
        return false;
    }

    /// <summary>
    /// Checks whether the loaded page settings differ from the current page settings
    /// </summary>
    public bool HasPageSettingsChanged()
    {
        // The loaded settings go first, so a null Margins in the baseline is always reported as a
        // change.
        return ArePageSettingsDifferent(this.GetLoadedPageSettings(), this.GetPageSettings());
    }

    /// <summary>
    /// Gets the data buffer for the memory containing the DevMode structure whose memory address  is returned by the CreateIC() and the ResetDC()methods.<br/>
    /// Consider friends only.
    /// </summary>
    /// <value>Data buffer of the DevMode structure. </value>
    /// <remarks>Required to block the device driver from writing outside of the size of the structure.</remarks>
    public byte[] GetDevModeBytes()
    {
        // The buffer length is Size + DriverExtra from load; WriteDevModeToBuffer needs it to be
        // at least Size.
        return this.devModeBytes;
    }

    /// <summary>
    /// Sets the data buffer for the memory containing the DevMode structure whose memory address  is returned by the CreateIC() and the ResetDC()methods.<br/>
    /// Consider internal with friends only.
    /// </summary>
    /// <param name="value">Data buffer of the DevMode structure. </param>
    /// <remarks>Required to block the device driver from writing outside of the size of the structure.</remarks>
    public void SetDevModeBytes(byte[] value)
    {
        // A replacement buffer must be at least the DevMode Size long, or the copy in
        // WriteDevModeToBuffer fails.
        this.devModeBytes = value;
    }

    /// <summary>
    /// Get a new CreateIC value by first sending it to the driver with the given DevMode and retrieve it with the Mode() method.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <returns>Returns a device context pointer for the settings given to this.</returns>
    public IntPtr ResolveDevModeHandle()
    {
        Logger.Instance().Log(ResourceStrings.Lookup(-1509026113), LogLevel.INFO);
        // Pushes managed DevMode changes to the native memory before devModePointer is handed to
        // NativePrinter.
        this.WriteDevModeToBuffer();

        // On the first call a handle is made with CreateIC from the printer name and stored; later
        // calls pass the existing handle to ResetDC instead.
        if (this.GetDevModeHandle() == IntPtr.Zero)
        {
            this.SetDevModeHandle(NativePrinter.CreateIC(this.GetPrinterName(), this.GetDevModePointer()));
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026090), LogLevel.MEDIUM);

            // Returns the handle it has just stored, so the caller storing it again changes
            // nothing.
            return this.GetDevModeHandle();
        }
        else
        {
            // The ResetDC result is returned without being stored here; RebuildPageSettings stores it.
            IntPtr resetHandle = NativePrinter.ResetDC(this.GetDevModeHandle(), this.GetDevModePointer());
            Logger.Instance().Log(ResourceStrings.Lookup(-1509026099), LogLevel.MEDIUM);

            return resetHandle;
        }
    }

    /// <summary>
    /// Updates the printer settings to use a new DEVMODE with CreateIC().
    /// </summary>
    /// <remarks>
    /// Black magic that forces the print dialog to change both the CreateIC(), ResetDC() function calls and back.
    /// This forces the PrintDocument printing engine to use the given <see cref="PrinterSetting"/> because the 
    /// Print() function specifies to use DefaultPageSettings.  Since PrinterSettings.DefaultPageSettings derives
    /// from the read only PrinterSetting.<br/>
    /// Consider internal with friends.
    /// </remarks>
    public void RebuildPageSettings()
    {
        Logger.Instance().Log(ResourceStrings.Lookup(-1509026076), LogLevel.INFO);
        // Starts from the load-time snapshot and reapplies the current page settings, so the
        // DevMode reflects only those settings.
        this.ApplyPageSettingsToDevMode();

        // Must follow the DevMode update, because CreatePageSettingsFromDevMode next queries this
        // handle for margins and printable area.
        this.SetDevModeHandle(this.ResolveDevModeHandle()); // System calls occur

        // Update any cached page settings
        this.SetPageSettings(this.CreatePageSettingsFromDevMode());
        // The loaded settings are not touched, so HasPageSettingsChanged still compares against
        // load time.
        Logger.Instance().Log(ResourceStrings.Lookup(-1509026021), LogLevel.INFO);
    }

    /// <summary>
    /// Locates a PaperSize by height and width or adds a new one.
    /// </summary>
    /// <param name="size">A Size object that specifies the height and width, in points, of the paper.</param>
    /// <param name="allowCustom">Whether a custom paper size is created when no close match exists.</param>
    /// <returns>A PaperSize object for use in a PrinterSetting object.</returns>
    public PaperSize FindClosestPaperSize(SizeF size, bool allowCustom)
    {
        // Cache quicker results
        if (this.paperSizeCache.ContainsKey(size))
        {
            // Keys are the exact SizeF passed in, before rounding and swapping, so 595 x 842 and
            // 842 x 595 are cached separately; a cached entry is returned whatever allowCustom is.
            return this.paperSizeCache[size];
        }
        PaperSize r = null;

        // Convert from floating-point values to integral values to match PaperSize.Width and PaperSize.Height
        int w = (int)Math.Round(size.Width / 72f * 100f, 0);
        // Points to hundredths of an inch: 842 / 72 * 100 = 1169.4, rounded to 1169, and 595 gives
        // 826.
        int h = (int)Math.Round(size.Height / 72f * 100f, 0);
        // Smallest error found so far; it stays at float.MaxValue when the list is empty, which
        // then counts as no match.
        float bestError = float.MaxValue;

        // Force smallest dimension to be width of paper.  PaperSize.Width is always smallest of the two properties of PaperSize
        if (w > h)
        {
            // Swaps so w is the shorter side, e.g. 1169 x 826 becomes w 826, h 1169.
            int temp = w;
            w = h;
            h = temp;
        }

        // Find the closest match to width and height coming from a PDF PrintPage event
        foreach (PaperSize ps in this.GetPaperSizes())
        {
            // The error is the sum of both absolute differences; a listed 827 x 1169 against 826 x
            // 1169 gives 1.
            float resultError = Math.Abs(ps.Width - w)
                + Math.Abs(ps.Height - h);
            // The strict comparison keeps the first of several equally close sizes.
            if (bestError > resultError)
            {
                bestError = resultError;
                r = ps;

                // Exact equals perfect solution
                if (bestError == 0)
                {
                    // An exact match cannot be beaten, so the search stops.
                    break;
                }
            }

            // Good solution: shortcut for A4 paper
            if (resultError == 1 && ps.RawKind == (int)PaperKind.A4)
            {
                // Stops at an A4 entry whose error is exactly 1, a one-unit rounding difference,
                // without looking at any later entry.
                break;
            }
        }            
        // Total error above 2 hundredths of an inch is no match; an error of 3 gives null.
        if (bestError > 2)
        {
            // Not equal
            r = null;
        }
        if (bestError > 2 && allowCustom)
        {
            // The custom size uses the rounded, swapped w and h, so its Width is never larger than
            // its Height.
            r = new PaperSize(ResourceStrings.Lookup(-1508967074), w, h);
        }

        // Cache quicker results
        if (r != null)
        {
            // Only non-null results are cached, so a size that found no match is searched again on
            // every call.
            this.paperSizeCache.Add(size, r);
        }
        // The result is null only when the best error is above 2 and allowCustom is false.
        return r;
    }

    /// <summary>
    /// Updates the PCL Orientation, Page Size, and Printable Area regions.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="ps">The paper size used.</param>
    public void ApplyPaperSize(PaperSize ps)
    {
        if (ps == null)
        {
            // A null size leaves the DevMode unchanged and is only logged.
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025992), LogLevel.INFO);
            return;
        }
        Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509025984), ps.RawKind, ps.Width, ps.Height, ps.PaperName), LogLevel.INFO);
        // Each DevMode field is written only when its flag is set in Fields, except that a custom
        // size forces the width and length flags on.
        if (this.HasField(FieldPaperSize))
        {
            // RawKind is narrowed to short to fit the DevMode field.
            this.GetDevMode().PaperSize = (short)ps.RawKind;
        }
        if (this.HasField(FieldFormName))
        {
            // The form name is taken from the PaperSize's PaperName.
            this.GetDevMode().FormName = ps.PaperName;
        }
        if (ps.Kind == System.Drawing.Printing.PaperKind.Custom || this.HasField(FieldPaperWidth))
        {
            if (ps.Kind == System.Drawing.Printing.PaperKind.Custom)
            {
                // A custom size sets the width flag in Fields.
                this.GetDevMode().Fields |= FieldPaperWidth;
            }
            // Hundredths of an inch to tenths of a millimetre: 827 becomes about 2101, since 827 *
            // 2.54 = 2100.58.
            this.GetDevMode().PaperWidth = (short)System.Drawing.Printing.PrinterUnitConvert.Convert(ps.Width, System.Drawing.Printing.PrinterUnit.Display, System.Drawing.Printing.PrinterUnit.TenthsOfAMillimeter);
        }
        this.GetDevMode().PaperWidth = (short)System.Drawing.Printing.PrinterUnitConvert.Convert(ps.Width, System.Drawing.Printing.PrinterUnit.Display, System.Drawing.Printing.PrinterUnit.TenthsOfAMillimeter);
        if (ps.Kind == System.Drawing.Printing.PaperKind.Custom || this.HasField(FieldPaperLength))
        {
            if (ps.Kind == System.Drawing.Printing.PaperKind.Custom)
            {
                // A custom size sets the length flag in Fields, as for width.
                this.GetDevMode().Fields |= FieldPaperLength;
            }
            // Height goes to PaperLength the same way: 1169 becomes about 2969.
            this.GetDevMode().PaperLength = (short)System.Drawing.Printing.PrinterUnitConvert.Convert(ps.Height, System.Drawing.Printing.PrinterUnit.Display, System.Drawing.Printing.PrinterUnit.TenthsOfAMillimeter);
        }
        this.GetDevMode().PaperLength = (short)System.Drawing.Printing.PrinterUnitConvert.Convert(ps.Height, System.Drawing.Printing.PrinterUnit.Display, System.Drawing.Printing.PrinterUnit.TenthsOfAMillimeter);
    }

    /// <summary>
    /// Updates the PCL Orientation X/Y Resolution regions.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="pr">The printer resolution used.</param>
    public void ApplyPrinterResolution(PrinterResolution pr)
    {
        // A null resolution leaves the DevMode unchanged and is only logged.
        if (pr == null)
        {
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025904), LogLevel.INFO);
            return;
        }
        // With both the quality and Y-resolution flags set, PrintQuality holds the X dots per inch
        // and YResolution the Y, e.g. 600 and 600.
        if (this.HasField(FieldPrintQuality) && this.HasField(FieldYResolution))
        {
            this.GetDevMode().PrintQuality = (short)pr.X;
            this.GetDevMode().YResolution = (short)pr.Y;
            return;
        }
        // Otherwise only the Kind enum value is stored in PrintQuality; PrinterResolutionKind uses
        // negative values from Draft to High and 0 for Custom.
        this.GetDevMode().PrintQuality = (short)pr.Kind;
    }

    /// <summary>
    /// Updates the PCL DefaultSource region.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <param name="ps">The paper source used.</param>
    public void ApplyPaperSource(PaperSource ps)
    {
        // A null source leaves DefaultSource unchanged and is only logged.
        if (ps == null)
        {
            Logger.Instance().Log(ResourceStrings.Lookup(-1509025880), LogLevel.INFO);
            return;
        }
        // RawKind is written whether or not the DefaultSource flag is set, unlike the flag-guarded
        // paper size fields.
        this.GetDevMode().DefaultSource = (short)ps.RawKind;
    }

    /// <summary>
    /// Checks a flag field for a flag existence
    /// </summary>
    /// <param name="flag">The flag to check.</param>
    /// <returns>True if all bits of the flag are set.</returns>
    private bool HasField(int flag)
    {
        // All bits of flag must be set: for Fields 0x10A and flag 8, 0x10A & 8 = 8, so the result
        // is true.
        return (this.GetDevMode().Fields & flag) == flag;
    }

    /// <summary>
    /// Retrieves the PCL DefaultSource field.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <returns>The paper source used by the PCL printer.</returns>
    public PaperSource GetSelectedPaperSource()
    {
        // The source list is searched only when the DefaultSource flag is set.
        if (this.HasField(FieldDefaultSource))
        {
            for (int i = 0; i < this.GetPaperSources().Count; i++)
            {
                // RawKind is narrowed to short to match the short DefaultSource.
                if ((short)this.GetPaperSources()[i].RawKind == this.GetDevMode().DefaultSource)
                {
                    return this.GetPaperSources()[i];
                }
            }
        }
        // With no flag or no match, a new source with a resource-string name and the raw
        // DefaultSource code is returned, so the result is never null.
        return new PaperSource()
        {
            SourceName = ResourceStrings.Lookup(-1509025796),
            RawKind = this.GetDevMode().DefaultSource
        };
    }

    /// <summary>
    /// Retrieves a Generic PaperSize based on the PCL Orientation, Page Size, and Printable Area Regions.<br/>
    /// Consider private.
    /// </summary>
    /// <returns>The paper size used by the PCL printer.</returns>
    private PaperSize GetPaperSizeFromDevMode()
    {
        // Matches the DevMode PaperSize code against each RawKind; the first hit wins.
        if (this.HasField(FieldPaperSize))
        {
            for (int i = 0; i < this.GetPaperSizes().Count; i++)
            {
                if (this.GetPaperSizes()[i].RawKind == this.GetDevMode().PaperSize)
                {
                    return this.GetPaperSizes()[i];
                }
            }
        }
        // The fallback converts PaperWidth and PaperLength from tenths of a millimetre back to
        // hundredths of an inch, e.g. 2100 becomes 827.
        return new PaperSize(ResourceStrings.Lookup(-1508982958), System.Drawing.Printing.PrinterUnitConvert.Convert(this.GetDevMode().PaperWidth, System.Drawing.Printing.PrinterUnit.TenthsOfAMillimeter, System.Drawing.Printing.PrinterUnit.Display), System.Drawing.Printing.PrinterUnitConvert.Convert(this.GetDevMode().PaperLength, System.Drawing.Printing.PrinterUnit.TenthsOfAMillimeter, System.Drawing.Printing.PrinterUnit.Display))
        {
            // RawKind 0 is PaperKind.Custom, so passing this size to ApplyPaperSize sets the width
            // and length flags.
            RawKind = 0
        };
    }

    /// <summary>
    /// Retrieves a Generic PrinterResolution based on the PCL Orientation X/Y Resolution regions.<br/>
    /// Consider internal with friends.
    /// </summary>
    /// <returns>The printer resolution used by the PCL printer.</returns>
    private PrinterResolution GetPrinterResolutionFromDevMode()
    {
        // The flag tests sit inside the loop but give the same answer on every pass, since Fields
        // does not change.
        for (int i = 0; i < this.GetPrinterResolutions().Count; i++)
        {
            if (this.HasField(FieldPrintQuality) && this.HasField(FieldYResolution))
            {
                // X is matched to PrintQuality and Y to YResolution, the same layout
                // ApplyPrinterResolution writes.
                if (this.GetPrinterResolutions()[i].X == this.GetDevMode().PrintQuality && this.GetPrinterResolutions()[i].Y == this.GetDevMode().YResolution)
                {
                    return this.GetPrinterResolutions()[i];
                }
            }
            else if (this.HasField(FieldPrintQuality) && (int)this.GetPrinterResolutions()[i].Kind == this.GetDevMode().PrintQuality)
            {
                // With only the PrintQuality flag, the stored value is matched against the Kind
                // enum value.
                return this.GetPrinterResolutions()[i];
            }
        }
        // With no match, or without the PrintQuality flag, a Custom resolution carrying the raw
        // DevMode values is returned, so the result is never null.
        return new PrinterResolution() { Kind = PrinterResolutionKind.Custom, X = this.GetDevMode().PrintQuality, Y = this.GetDevMode().YResolution };
    }


    /// <summary>
    /// Updates the internal DevMode with the changed print dialog settings.
    /// </summary>
    public void ApplyPageSettingsToDevMode()
    {
        Logger.Instance().Log(ResourceStrings.Lookup(-1509025822), LogLevel.INFO);
        // Restoring first also resets Fields, so width and length flags added for a custom size on
        // an earlier call do not stay set.
        this.RestoreDevModeFromDefault();

        // Each Apply method skips a null value, so a missing part of the page settings keeps the
        // snapshot's value.
        this.ApplyPaperSize(this.GetPageSettings().PaperSize);
        this.ApplyPrinterResolution(this.GetPageSettings().PrinterResolution);
        this.ApplyPaperSource(this.GetPageSettings().PaperSource);
        // Orientation and Color are written directly, with no Fields check.
        this.GetDevMode().Orientation = (short)(this.GetPageSettings().Landscape ? OrientationLandscape : OrientationPortrait);
        this.GetDevMode().Color = (short)(this.GetPageSettings().Color ? ColorColor : ColorMonochrome);
        Logger.Instance().Log(ResourceStrings.Lookup(-1509027782), LogLevel.INFO);
    }

    /// <summary>
    /// Constructs a PdfPrintPageSettings from the given PageSettings object.
    /// </summary>
    /// <param name="settings">The PageSettings to copy over</param>
    /// <returns>A PdfPrintPageSettings</returns>
    public static PdfPrintPageSettings ConvertFromStandardPageSettings(PageSettings settings)
    {
        // Only orientation, paper size, source, resolution and color are set; bounds, margins,
        // hard margins, printable area and scale keep the PdfPrintPageSettings defaults.
        return new PdfPrintPageSettings()
        {
            // New values
            Landscape = settings.Landscape,
            PaperSize = settings.PaperSize,
            PaperSource = settings.PaperSource,
            PrinterResolution = settings.PrinterResolution,
            Color = settings.Color
        };
    }

    /// <summary>
    /// Constructs a new PdfPrintPageSettings object from the registered HardMarginX/Y, DevMode, PaperSize, and PrinterResolution.
    /// </summary>
    /// <returns>A page settings object.</returns>
    public PdfPrintPageSettings CreatePageSettingsFromDevMode()
    {
        Logger.Instance().Log(ResourceStrings.Lookup(-1509027728), LogLevel.INFO);
        // The paper size is resolved first because the bounds below are built from its Width and
        // Height.
        PdfPrintPageSettings result = new PdfPrintPageSettings()
        {
            // Portrait or Landscape
            Landscape = (this.GetDevMode().Orientation == OrientationLandscape),
            // New values
            PaperSize = this.GetPaperSizeFromDevMode()
        };

        // Bounds are the physical size of the paper, orientation dependent.
        if (result.Landscape)
        {
            // Landscape swaps the sides: an 827 x 1169 sheet gives 1169 x 827 bounds.
            result.SetBounds(new Rectangle(0, 0, result.PaperSize.Height, result.PaperSize.Width));
        }
        else
        {
            result.SetBounds(new Rectangle(0, 0, result.PaperSize.Width, result.PaperSize.Height));
        }

        // Color is true only for ColorColor, so any other code reads as monochrome.
        result.Color = this.GetDevMode().Color == ColorColor;
        float hardMarginX, hardMarginY;

        int logPixelsX = NativePrinter.GetDeviceCapability(this.GetDevModeHandle(), 88); // LOGPIXELSX
        // Margin = query 112 result * 100 / LOGPIXELSX result, e.g. 100 and 600 give 16.67; a zero
        // divisor gives infinity or NaN rather than an exception because the math is floating
        // point.
        hardMarginX = (float)(((NativePrinter.GetDeviceCapability(this.GetDevModeHandle(), 112) * 100.0)) / logPixelsX);
        result.SetHardMarginX(hardMarginX);

        int logPixelsY = NativePrinter.GetDeviceCapability(this.GetDevModeHandle(), 90); // LOGPIXELSY
        // The Y margin uses query 113 and the LOGPIXELSY result in the same way.
        hardMarginY = (float)(((NativePrinter.GetDeviceCapability(this.GetDevModeHandle(), 113) * 100.0)) / logPixelsY);
        result.SetHardMarginY(hardMarginY);

        // Unaffected by hardware
        result.Margins = this.GetPageSettings().Margins;

        // Calculate the printable area
        float printableWidth = NativePrinter.GetDeviceCapability(this.GetDevModeHandle(), 8) * 100.0f / logPixelsX;
        // Printable sizes use the same scaling per axis, e.g. 4800 and 600 give 800.
        float printableHeight = NativePrinter.GetDeviceCapability(this.GetDevModeHandle(), 10) * 100.0f / logPixelsY;

        // Portrait and landscape are orientation dependent
        if (result.Landscape)
        {
            // Landscape swaps both the margin offsets and the printable sizes.
            result.SetPrintableArea(new RectangleF(hardMarginY, hardMarginX, printableHeight, printableWidth));
        }
        else
        {
            result.SetPrintableArea(new RectangleF(hardMarginX, hardMarginY, printableWidth, printableHeight));
        }

        // Lookup the closest supported mode
        result.PrinterResolution = this.GetPrinterResolutionFromDevMode();
        // The lookup always returns a value, falling back to a source built from DefaultSource.
        result.PaperSource = this.GetSelectedPaperSource();

        // Unaffected by hardware
        result.Scale = this.GetPageSettings().Scale;
        // Scale values come from the current settings, which the constructor set before load, and
        // are not read from the DevMode.
        result.CustomScale = this.GetPageSettings().CustomScale;
        Logger.Instance().Log(ResourceStrings.Lookup(-1509027692), LogLevel.INFO);

        return result;
    }

    /// <summary>
    /// Copies the fields of one DevMode structure to another.
    /// </summary>
    /// <param name="source">Copyable structur</param>
    /// <param name="destination">Destination structure</param>
    public void CopyDevMode(DeviceMode source, DeviceMode destination)
    {
        // Copies every managed field, including Size and DriverExtra; the driver-private bytes are
        // not part of DeviceMode and stay in devModeBytes. A field added to DeviceMode must also
        // be copied here, or saving and restoring will skip it.
        destination.BitsPerPixel = source.BitsPerPixel;
        destination.Collate = source.Collate;
        destination.Color = source.Color;
        destination.Copies = source.Copies;
        destination.DefaultSource = source.DefaultSource;
        destination.DeviceName = source.DeviceName;
        destination.DisplayFlags = source.DisplayFlags;
        destination.DisplayFrequency = source.DisplayFrequency;
        destination.DitherType = source.DitherType;
        destination.DriverExtra = source.DriverExtra;
        destination.DriverVersion = source.DriverVersion;
        destination.Duplex = source.Duplex;
        destination.Fields = source.Fields;
        destination.FormName = source.FormName;
        destination.IcmIntent = source.IcmIntent;
        destination.IcmMethod = source.IcmMethod;
        destination.LogPixels = source.LogPixels;
        destination.MediaType = source.MediaType;
        destination.Orientation = source.Orientation;
        destination.PanningHeight = source.PanningHeight;
        destination.PanningWidth = source.PanningWidth;
        destination.PaperLength = source.PaperLength;
        destination.PaperSize = source.PaperSize;
        destination.PaperWidth = source.PaperWidth;
        destination.PelsHeight = source.PelsHeight;
        destination.PelsWidth = source.PelsWidth;
        destination.PrintQuality = source.PrintQuality;
        destination.Reserved1 = source.Reserved1;
        destination.Reserved2 = source.Reserved2;
        destination.Scale = source.Scale;
        destination.Size = source.Size;
        destination.SpecVersion = source.SpecVersion;
        destination.TrueTypeOption = source.TrueTypeOption;
        destination.YResolution = source.YResolution;
    }

    /// <summary>
    /// Copies the current DevMode structure onto the previous (default) DevMode structure.
    /// </summary>
    public void SaveDevModeAsDefault()
    {
        // Called once during load; the snapshot changes again only if a caller invokes this
        // method.
        this.CopyDevMode(this.GetDevMode(), this.GetDefaultDevMode());
    }

    /// <summary>
    /// Copies the previous (default) DevMode structure onto the current DevMode structure.
    /// </summary>
    public void RestoreDevModeFromDefault()
    {
        // Undoes every change to the current DevMode since the last SaveDevModeAsDefault,
        // including changes to Fields.
        this.CopyDevMode(this.GetDefaultDevMode(), this.GetDevMode());
    }

    /// <summary>
    /// Creates a copy of this object.
    /// </summary>
    /// <returns>A printer settings object local to the system but with different settings handles.</returns>
    public PageSettingsUtil Clone()
    {
        // The private constructor makes no native calls, and paperSizeCache starts empty through
        // its field initializer.
        PageSettingsUtil result = new PageSettingsUtil();

        // Fields not deep copyable must be set
        result.SetDefaultDevMode(new DeviceMode());
        result.SetDevMode(new DeviceMode());
        result.SetPaperSizes(new List<PaperSize>());
        result.SetPrinterResolutions(new List<PrinterResolution>());
        result.SetPaperSources(new List<PaperSource>());
        // The buffer has the same length as the source so the CopyTo below fits exactly.
        result.SetDevModeBytes(new byte[this.GetDevModeBytes().Length]);

        // Deep copy these structures
        this.CopyDevMode(this.GetDefaultDevMode(), result.GetDefaultDevMode());
        // Both DevMode copies go into new objects, so changing the clone's DevMode leaves this
        // instance's DevMode unchanged.
        this.CopyDevMode(this.GetDevMode(), result.GetDevMode());
        // The new lists hold the same PaperSize, PrinterResolution and PaperSource objects as this
        // instance.
        result.GetPaperSizes().AddRange(this.GetPaperSizes());
        result.GetPrinterResolutions().AddRange(this.GetPrinterResolutions());
        result.GetPaperSources().AddRange(this.GetPaperSources());

        // The rest are just shallow copy
        result.SetPrinterName(this.GetPrinterName());
        // The clone gets its own native DevMode and makes its own handle on first use, so releasing
        // both instances frees each block once.
        result.SetDevModePointer(Marshal.AllocHGlobal(this.GetDevModeBytes().Length));
        Marshal.Copy(this.GetDevModeBytes(), 0, result.GetDevModePointer(), this.GetDevModeBytes().Length);
        result.SetPortName(this.GetPortName());
        result.SetDriverName(this.GetDriverName());
        result.SetLoadedPageSettings(this.GetLoadedPageSettings().Copy());
        result.SetPageSettings(this.GetPageSettings().Copy());
        this.GetDevModeBytes().CopyTo(result.GetDevModeBytes(), 0);

        return result;
    }

    /// <summary>
    /// Releases resources of the printer settings.
    /// </summary>
    public void ReleaseNativeResources()
    {
        // Free the local HDC
        if (this.GetDevModeHandle() != IntPtr.Zero)
        {
            // A zero handle means none was ever made, so nothing is passed to DeleteDeviceContext.
            NativePrinter.DeleteDeviceContext(this.GetDevModeHandle());
        }

        // Free the last allocated DevMode reference
        if (this.GetDevModePointer() != IntPtr.Zero)
        {
            // The DevMode pointer is freed with Marshal.FreeHGlobal when it is non-zero.
            Marshal.FreeHGlobal(this.GetDevModePointer());
        }
    }
}
