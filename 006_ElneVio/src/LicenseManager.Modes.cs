/*
 * The licence modes and the entry points callers use around LicenseManager's own evaluation.
 */
using System;

internal static partial class LicenseManager
{
    internal enum DisplayMode
    {
        None = 0,
        Monthly,
        Yearly,
        Perpetual,
        Standard,
        Bound,
        Suite,
        RetailerOEM,
        Enterprise,
        DoNotNote,
        Confidential,
    }

    internal enum LicenseScope
    {
        Oem,
        Retail,
    }

    /// <summary>
    /// The mode a licensee name and key give on this release date; None on any failure.
    /// </summary>
    internal static DisplayMode GetDisplayMode(string name, string key, bool checkMode, string productName, DisplayMode requested)
    {
        try
        {
            return EvaluateLicense(name, key, checkMode, ProductInfo.GetExpirationDate(), requested);
        }
        catch
        {
            return DisplayMode.None;
        }
    }

    internal static void Validate(LicenseRecord record)
    {
        ParseLicense(record);
    }
}
