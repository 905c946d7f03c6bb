/*
 * Static helpers for product metadata and the environment. They cover range checks, a version
 * string read from the executing or a referenced assembly, and license queries forwarded to one
 * lazily created LicenseChecker. They also build numbered output file names, turn print status
 * codes into text, log printer capabilities and build paths under the system temp folder. Most
 * text, separators and format strings come from ResourceStrings.Lookup.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using ElneVio;

internal sealed class ProductInfo
{
    private static LicenseChecker licenseChecker;

    internal static bool IsPositiveAndNotAbove(int value, int maximum)
    {
        // Returns true for 1 through maximum. For example, (5, 5) is true, while (0, 5) and (6, 5)
        // are false.
        return value > 0 && value <= maximum;
    }

    internal static bool IsPageNumberInRange(int value, int maximum)
    {
        return IsPositiveAndNotAbove(value, maximum);
    }

    internal static bool IsRestricted()
    {
        // The product counts as restricted exactly when it is not registered.
        return !IsRegistered();
    }

    internal static string GetProductName()
    {
        return GetProductFolderName();
    }

    internal static DateTime GetExpirationDate()
    {
        // Returns a fixed, hard-coded moment at the last second of its day; nothing is read at run
        // time.
        return new DateTime(2024, 10, 10, 23, 59, 59);
    }

    internal static string GetProductFolderName()
    {
        return ResourceStrings.Lookup(-1509009737);
    }

    internal static string GetVersionString()
    {
        try
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // If the executing assembly's full name contains the looked-up text, its own version
            // is returned.
            if (executingAssembly.FullName.Contains(ResourceStrings.Lookup(-1509009755)))
            {
                return executingAssembly.GetName().Version.ToString();
            }
            // Otherwise the version of the first referenced assembly whose upper-cased name starts
            // with the looked-up prefix is returned.
            foreach (AssemblyName assemblyName in Assembly.GetExecutingAssembly().GetReferencedAssemblies())
            {
                if (assemblyName.Name.ToUpper().StartsWith(ResourceStrings.Lookup(-1509009710)))
                {
                    return assemblyName.Version.ToString();
                }
            }
        }
        catch
        {
        }
        // Reached when nothing matches or any step throws, for example on a null Version.
        return ResourceStrings.Lookup(-1508967325);
    }

    private static LicenseChecker GetLicenseChecker()
    {
        // Creates the checker on first use, and every later license query reuses it.
        if (ProductInfo.licenseChecker == null)
        {
            ProductInfo.licenseChecker = new LicenseChecker();
        }
        return ProductInfo.licenseChecker;
    }

    internal static bool IsDebugMode()
    {
        // Returns a constant rather than checking the build or a debugger.
        return false;
    }

    internal static bool IsReleaseMode()
    {
        return true;
    }

    internal static bool Is64BitProcess()
    {
        // A pointer size of 8 bytes means the process runs as 64-bit.
        return IntPtr.Size == 8;
    }

    internal static bool IsRegistered()
    {
        return ProductInfo.GetLicenseChecker().bqs();
    }

    internal static bool IsTrialValid()
    {
        return ProductInfo.GetLicenseChecker().bqq();
    }

    internal static bool IsOnlineCheckPassed()
    {
        return ProductInfo.GetLicenseChecker().bqw();
    }

    internal static bool IsOfflineAllowed()
    {
        return ProductInfo.GetLicenseChecker().bqu();
    }

    internal static bool IsLicenseUpdated()
    {
        return ProductInfo.GetLicenseChecker().bqy();
    }

    internal static bool IsPrintEnabled()
    {
        return ProductInfo.GetLicenseChecker().bra();
    }

    internal static string BuildNumberedFileName(string path, int number, string extension)
    {
        string directoryName = Path.GetDirectoryName(path);
        string fileName = Path.GetFileName(path);
        // Only the last dot splits the name: "a.b.pdf" gives base "a.b" and extension ".pdf". The
        // extension parameter is ignored when the file name already has one.
        int dotIndex = fileName.LastIndexOf('.');
        if (dotIndex > -1)
        {
            string baseName = fileName.Substring(0, dotIndex);
            string existingExtension = fileName.Substring(dotIndex);
            // GetDirectoryName can return null or an empty string for a bare file name. Both cases
            // skip the directory and separator.
            if (string.IsNullOrEmpty(directoryName))
            {
                return string.Concat(new string[]
                {
                    baseName,
                    number.ToString(ResourceStrings.Lookup(-1509009727)),
                    existingExtension
                });
            }
            return string.Concat(new string[]
            {
                directoryName,
                ResourceStrings.Lookup(-1509009718),
                baseName,
                number.ToString(ResourceStrings.Lookup(-1509009727)),
                existingExtension
            });
        }
        else
        {
            if (string.IsNullOrEmpty(directoryName))
            {
                // With no dot, the number, a looked-up separator and the given extension are
                // appended. For example, "out" with 3 becomes "out", then the formatted 3, then
                // the separator and the extension.
                return fileName + number.ToString(ResourceStrings.Lookup(-1509009727)) + ResourceStrings.Lookup(-1508987557) + extension;
            }
            return string.Concat(new string[]
            {
                directoryName,
                ResourceStrings.Lookup(-1509009718),
                fileName,
                number.ToString(ResourceStrings.Lookup(-1509009727)),
                ResourceStrings.Lookup(-1508987557),
                extension
            });
        }
    }

    private static string StatusToText(PdfPrint.Status status)
    {
        // Each known status maps to its own looked-up message. Any other value falls through to
        // the default at the end.
        if (status == PdfPrint.Status.OK)
        {
            return ResourceStrings.Lookup(-1509009678);
        }
        if (status == PdfPrint.Status.FILE_DOESNT_EXIST)
        {
            return ResourceStrings.Lookup(-1509009686);
        }
        if (status == PdfPrint.Status.CANNOT_PRINT_FILE)
        {
            return ResourceStrings.Lookup(-1509009652);
        }
        if (status == PdfPrint.Status.PRINTER_DOESNT_EXIST)
        {
            return ResourceStrings.Lookup(-1509009627);
        }
        if (status == PdfPrint.Status.INVALID_DEVMOD)
        {
            return ResourceStrings.Lookup(-1509009575);
        }
        if (status == PdfPrint.Status.NOT_AVAILABLE_PRINTER_PROPERTIES)
        {
            return ResourceStrings.Lookup(-1509009555);
        }
        if (status == PdfPrint.Status.CANT_INITIALIZE_PRINTER)
        {
            return ResourceStrings.Lookup(-1509009487);
        }
        if (status == PdfPrint.Status.PASSWORD_INVALID)
        {
            return ResourceStrings.Lookup(-1509009455);
        }
        if (status == PdfPrint.Status.INVALID_PDF)
        {
            return ResourceStrings.Lookup(-1509009428);
        }
        if (status == PdfPrint.Status.FILENAME_NOT_SET)
        {
            return ResourceStrings.Lookup(-1509011456);
        }
        if (status == PdfPrint.Status.PASSWORD_NOT_PROVIDED)
        {
            return ResourceStrings.Lookup(-1509011419);
        }
        if (status == PdfPrint.Status.UNKNOWN_ERROR)
        {
            return ResourceStrings.Lookup(-1509011334);
        }
        if (status == PdfPrint.Status.INVALID_PRINT_RANGE)
        {
            return ResourceStrings.Lookup(-1509011305);
        }
        if (status == PdfPrint.Status.PAGE_NUMBER_DOESNT_EXIST)
        {
            return ResourceStrings.Lookup(-1509011318);
        }
        if (status == PdfPrint.Status.PRINTING_CANCELLED)
        {
            return ResourceStrings.Lookup(-1509011285);
        }
        if (status == PdfPrint.Status.INVALID_ADOBE_PRINT_RANGE)
        {
            return ResourceStrings.Lookup(-1509011251);
        }
        if (status == PdfPrint.Status.NOT_32_BIT)
        {
            return ResourceStrings.Lookup(-1509011218);
        }
        if (status == PdfPrint.Status.INVALID_IMAGE_TYPE)
        {
            return ResourceStrings.Lookup(-1509011151);
        }
        return ResourceStrings.Lookup(-1509011157);
    }

    internal static string DescribeStatus(PdfPrint.Status status)
    {
        return ProductInfo.StatusToText(status);
    }

    internal static void LogPrinterSettings(PrinterSettings settings, string label)
    {
        try
        {
            // Logs nothing unless the logger settings' fzd() returns true.
            if (Logger.Instance().GetSettings().fzd())
            {
                Logger.Instance().Log(ResourceStrings.Lookup(-1509011126) + label, LogLevel.MEDIUM);
                Logger.Instance().Log(ResourceStrings.Lookup(-1509011091) + settings.PrinterName, LogLevel.MEDIUM);
                Logger.Instance().Log(ResourceStrings.Lookup(-1509011046), LogLevel.MEDIUM);
                // Paper sizes, paper sources and resolutions are each logged one per line, and
                // each group is followed by the same looked-up divider line.
                foreach (object sizeItem in settings.PaperSizes)
                {
                    PaperSize paperSize = (PaperSize)sizeItem;
                    Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509011020), new object[]
                    {
                        paperSize.RawKind,
                        paperSize.PaperName,
                        paperSize.Width,
                        paperSize.Height
                    }), LogLevel.MEDIUM);
                }
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010988), LogLevel.MEDIUM);
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010999), LogLevel.MEDIUM);
                foreach (object sourceItem in settings.PaperSources)
                {
                    PaperSource paperSource = (PaperSource)sourceItem;
                    Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509010971), paperSource.RawKind, paperSource.SourceName), LogLevel.MEDIUM);
                }
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010988), LogLevel.MEDIUM);
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010927), LogLevel.MEDIUM);
                foreach (object resolutionItem in settings.PrinterResolutions)
                {
                    PrinterResolution printerResolution = (PrinterResolution)resolutionItem;
                    // Resolutions are logged at INFO level, while the rest of this method logs at
                    // MEDIUM.
                    Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509010934), printerResolution.Kind, printerResolution.X, printerResolution.Y), LogLevel.INFO);
                }
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010988), LogLevel.MEDIUM);
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010910) + settings.Collate.ToString(), LogLevel.MEDIUM);
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010861) + settings.Copies, LogLevel.MEDIUM);
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010877) + settings.Duplex, LogLevel.MEDIUM);
                Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509010829), settings.DefaultPageSettings.Bounds.Width, settings.DefaultPageSettings.Bounds.Height), LogLevel.MEDIUM);
                Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509010796), settings.DefaultPageSettings.PrintableArea.Width, settings.DefaultPageSettings.PrintableArea.Height), LogLevel.MEDIUM);
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010764) + settings.DefaultPageSettings.Landscape.ToString(), LogLevel.MEDIUM);
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010777) + settings.DefaultPageSettings.PrinterResolution, LogLevel.MEDIUM);
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010726) + settings.DefaultPageSettings.PaperSource, LogLevel.MEDIUM);
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010697) + settings.DefaultPageSettings.PaperSize, LogLevel.MEDIUM);
                Logger.Instance().Log(ResourceStrings.Lookup(-1509010718) + settings.DefaultPageSettings.Color.ToString(), LogLevel.MEDIUM);
            }
        }
        catch (Exception ex)
        {
            // Any exception while reading the settings is logged at ERROR and not rethrown, so the
            // caller carries on.
            Logger.Instance().Log(ResourceStrings.Lookup(-1509010671) + ex.Message, LogLevel.ERROR);
        }
    }

    internal static string GetTempPathLabel()
    {
        return string.Format(ResourceStrings.Lookup(-1509010627), Path.GetTempPath());
    }

    /// <summary>
    /// Builds a path under the system temp folder that grows one segment per depth level. ROOT adds
    /// a fixed folder, BASE adds the product folder, and BIT adds a segment chosen by process
    /// bitness. PLATFORM returns the same path as BIT, and PRIMARY adds one more segment. Any other
    /// value throws.
    /// </summary>
    internal static string GetTempSubfolder(ProductInfo.TempFolderDepth depth)
    {
        string path = Path.GetTempPath();
        path = Path.Combine(path, ResourceStrings.Lookup(-1509010595));
        if (depth == ProductInfo.TempFolderDepth.ROOT)
        {
            return path;
        }
        path = Path.Combine(path, ProductInfo.GetProductFolderName());
        if (depth == ProductInfo.TempFolderDepth.BASE)
        {
            return path;
        }
        path = Path.Combine(path, ProductInfo.Is64BitProcess() ? ResourceStrings.Lookup(-1509010567) : ResourceStrings.Lookup(-1509010576));
        if (depth == ProductInfo.TempFolderDepth.BIT)
        {
            return path;
        }
        if (depth == ProductInfo.TempFolderDepth.PLATFORM)
        {
            return path;
        }
        path = Path.Combine(path, ResourceStrings.Lookup(-1509010590));
        if (depth != ProductInfo.TempFolderDepth.PRIMARY)
        {
            throw new Exception(ResourceStrings.Lookup(-1509010541));
        }
        return path;
    }

    /// <summary>
    /// Each value tells GetTempSubfolder how far to extend the path. Values are compared by
    /// equality only, so their order does not matter.
    /// </summary>
    internal enum TempFolderDepth
    {
        ROOT,
        BASE,
        BIT,
        PLATFORM,
        PRIMARY
    }
}
