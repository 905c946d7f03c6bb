/*
 * Decides which license mode the component runs in from a product name and an encrypted license
 * string. ParseLicense decrypts the string, strips its marker wrapping and any dated or expiring
 * section, and sets flags on a LicenseRecord. EvaluateLicense reduces those flags to one
 * DisplayMode, and UpdateStatus stores it in CurrentStatus, which the access checks read together
 * with LicenseText. BuildLicenseString writes strings in the layout ParseLicense reads. A raw
 * string equal to the MD5 tag of the wrapped product name counts as a monthly license.
 */
using System;
using System.Security.Cryptography;

internal static partial class LicenseManager
{
    /// <summary>
    /// Searched by the Bound branches of the access checks below.
    /// </summary>
    internal static String LicenseText = string.Empty;

    /// <summary>
    /// Starts as None, so every access check returns false until a status is stored.
    /// </summary>
    internal static DisplayMode CurrentStatus = DisplayMode.None;

    /// <summary>
    /// Monthly and Standard always pass. Bound passes when LicenseText contains the resource text
    /// that ParseLicense uses to set the monthly flag of a bound license.
    /// </summary>
    internal static bool HasBasicAccess()
    {
        if (CurrentStatus == DisplayMode.Monthly || CurrentStatus == DisplayMode.Standard)
        {
            return true;
        }
        return CurrentStatus == DisplayMode.Bound && LicenseText.Contains(ResourceStrings.Lookup(-1508967332));
    }

    /// <summary>
    /// Monthly and Standard always pass. Bound needs the resource text that ParseLicense uses for
    /// the yearly flag.
    /// </summary>
    internal static bool HasFullAccess()
    {
        if (CurrentStatus == DisplayMode.Monthly || CurrentStatus == DisplayMode.Standard)
        {
            return true;
        }
        return CurrentStatus == DisplayMode.Bound && LicenseText.Contains(ResourceStrings.Lookup(-1508967360));
    }

    /// <summary>
    /// Perpetual and Standard pass. Bound needs the resource text that ParseLicense uses for the
    /// perpetual flag.
    /// </summary>
    internal static bool HasRemoteAccess()
    {
        if (CurrentStatus == DisplayMode.Perpetual || CurrentStatus == DisplayMode.Standard)
        {
            return true;
        }
        return CurrentStatus == DisplayMode.Bound && LicenseText.Contains(ResourceStrings.Lookup(-1508967307));
    }

    /// <summary>
    /// Only Standard passes outright. Bound needs the resource text that ParseLicense treats as
    /// standard; &amp;&amp; binds tighter than ||, so the Bound test is evaluated as one unit.
    /// </summary>
    internal static bool HasLifetimeAccess()
    {
        return CurrentStatus == DisplayMode.Standard || CurrentStatus == DisplayMode.Bound && LicenseText.Contains(ResourceStrings.Lookup(-1508967304));
    }

    /// <summary>
    /// The range is 16 characters: the start date is in the first 8 and the end date in the next 8.
    /// </summary>
    private static DateTime ParseStartDate(String range)
    {
        return ParseDate(range.Substring(0, 8));
    }

    private static DateTime ParseEndDate(String range)
    {
        return ParseDate(range.Substring(8, 8));
    }

    /// <summary>
    /// Reads an 8-character date as 4 year digits, 2 month digits and 2 day digits. A non-numeric
    /// part returns DateTime.MinValue, which callers test with IsSameDay. Numbers that form no real
    /// date make the DateTime constructor throw, which ParseLicense catches. The time is set to
    /// 23:59:59 so the date counts through its whole day.
    /// </summary>
    private static DateTime ParseDate(String text)
    {
        String yearText = text.Substring(0, 4);
        int year = 0;
        if (!int.TryParse(yearText, out year))
        {
            return DateTime.MinValue;
        }

        String monthText = text.Substring(4, 2);
        int month = 0;
        if (!int.TryParse(monthText, out month))
        {
            return DateTime.MinValue;
        }

        String dayText = text.Substring(6, 2);
        int day = 0;
        if (!int.TryParse(dayText, out day))
        {
            return DateTime.MinValue;
        }

        return new DateTime(year, month, day, 23, 59, 59);
    }

    /// <summary>
    /// Fills record from its raw license and never throws. Any exception, such as bad Base64 text
    /// or a substring past the end, is stored as the error message and leaves the valid flag as it
    /// was.
    /// </summary>
    internal static void ParseLicense(LicenseRecord record)
    {
        try
        {
            // decode serial number
            record.SetErrorMessage(string.Empty);
            record.SetCategory(ResourceStrings.Lookup(-1508967325));

            String decoded = CryptoHelper.DecryptBase64(record.RawLicense());

            // detect product classifications
            String marker = (decoded.StartsWith(ResourceStrings.Lookup(-1508967280))) ? ResourceStrings.Lookup(-1508967280) :
                ResourceStrings.Lookup(-1508967282);

            // isOem repeats the marker test above; it chooses the prefix now and the OEM branches
            // later.
            bool isOem = decoded.StartsWith(ResourceStrings.Lookup(-1508967280));
            record.SetPrefix((isOem) ? ResourceStrings.Lookup(-1508967211) : ResourceStrings.Lookup(-1508967233));

            // Reached only when the decoded text is not wrapped in a marker; a raw license equal
            // to this tag is then accepted as the free monthly form.
            String freeTag = CryptoHelper.ComputeMd5Tag(ResourceStrings.Lookup(-1508967282) + record.ProductName() + ResourceStrings.Lookup(-1508967282));
            // The text must begin and end with the same marker; otherwise only the free-form check
            // above can make it valid.
            if (!(decoded.StartsWith(marker) && decoded.EndsWith(marker)))
            {
                if (freeTag.Equals(record.RawLicense()))
                {
                    record.SetMonthly(true);
                    record.SetValid(true);
                }
                else
                {
                    record.SetErrorMessage(ResourceStrings.Lookup(-1508967219));
                }

                return;
            }

            // Drops one marker from each end: a 3-character marker on 20 characters leaves 14.
            decoded = decoded.Substring(marker.Length, decoded.Length - marker.Length * 2);

            // Dated licenses end with a 16-character range. The first 5 characters and that range
            // are removed so the later checks see the inner text. Parsing stops if the start date
            // cannot be read.
            if (decoded.StartsWith(ResourceStrings.Lookup(-1508967176)))
            {
                String range = decoded.Substring(decoded.Length - 16);
                record.SetStartDate(ParseStartDate(range));
                record.SetValidUntil(ParseEndDate(range));
                if (IsSameDay(record.StartDate(), DateTime.MinValue))
                {
                    record.SetErrorMessage(ResourceStrings.Lookup(-1508967188));
                    return;
                }

                decoded = decoded.Substring(5, decoded.Length - 5 - 16);
            }

            // An expiring license ends with an 8-character date, which is not removed here. It
            // grants every flag, and expired is set when the date is earlier than now.
            if (decoded.StartsWith(ResourceStrings.Lookup(-1508967168)))
            {
                String expiry = decoded.Substring(decoded.Length - 8);
                record.SetExpiryDate(ParseDate(expiry));
                if (IsSameDay(record.ExpiryDate(), DateTime.MinValue))
                {
                    record.SetErrorMessage(ResourceStrings.Lookup(-1508967116));
                    return;
                }

                record.SetDated(true);
                record.SetStandard(true);
                record.SetMonthly(true);
                record.SetYearly(true);
                record.SetPerpetual(true);

                record.SetExpired((record.ExpiryDate().CompareTo(DateTime.Now) < 0));
            }
            else if (isOem)
            {
                // OEM text counts as standard only when it equals the product name exactly.
                record.SetCategory(ResourceStrings.Lookup(-1508967122));
                record.SetStandard(decoded.Equals(record.ProductName()));
            }
            else
            {
                // Bound text is the product name and a resource separator, followed by tags. Each
                // tag found anywhere in the rest sets its flag, and the standard tag implies the
                // other three.
                record.SetBound(decoded.StartsWith(record.ProductName() + ResourceStrings.Lookup(-1508967074)));
                if (record.IsBound())
                {
                    decoded = decoded.Replace(record.ProductName() + ResourceStrings.Lookup(-1508967074), string.Empty);

                    record.SetDisplayText(decoded);
                    record.SetStandard(decoded.Contains(ResourceStrings.Lookup(-1508967304)));
                    record.SetMonthly(record.IsStandard() || decoded.Contains(ResourceStrings.Lookup(-1508967332)));
                    record.SetYearly(record.IsStandard() || decoded.Contains(ResourceStrings.Lookup(-1508967360)));
                    record.SetPerpetual(record.IsStandard() || decoded.Contains(ResourceStrings.Lookup(-1508967307)));

                    record.SetCategory((decoded.Contains(ResourceStrings.Lookup(-1508967101))) ? ResourceStrings.Lookup(-1508967101)
                        : ResourceStrings.Lookup(-1508967122));
                }
                else
                {
                    // Unbound non-OEM text must equal the product name plus at most one tag. The
                    // bare product name means monthly, and the standard tag sets all four flags.
                    record.SetStandard(decoded.Equals(record.ProductName() + ResourceStrings.Lookup(-1508967304)));
                    record.SetMonthly(decoded.Equals(record.ProductName()) || decoded.Equals(record.ProductName() + ResourceStrings.Lookup(-1508967304)));
                    record.SetYearly(decoded.Equals(record.ProductName() + ResourceStrings.Lookup(-1508967360)) || decoded.Equals(record.ProductName() +
                        ResourceStrings.Lookup(-1508967304)));
                    record.SetPerpetual(decoded.Equals(record.ProductName() + ResourceStrings.Lookup(-1508967307)) || decoded.Equals(record.ProductName() +
                        ResourceStrings.Lookup(-1508967304)));
                }
            }

            // Any granted flag makes the record valid. An expired record still counts as valid
            // here; EvaluateLicense handles expiry.
            record.SetValid(record.IsMonthly() || record.IsYearly() || record.IsPerpetual() || record.IsStandard() || record.IsBound());

            // A valid OEM record is raised to standard, whatever flag made it valid.
            if (isOem && record.IsValid())
            {
                record.SetStandard(true);
            }

            // The display text is rebuilt from the flags, replacing any text set in the bound
            // branch. It is either the standard tag alone or, for non-OEM records, the perpetual
            // tag followed by the monthly and yearly parts, trimmed.
            record.SetDisplayText(string.Empty);
            if (record.IsStandard())
            {
                record.SetDisplayText(ResourceStrings.Lookup(-1508967304));
            }
            else if (!isOem)
            {
                if (record.IsPerpetual())
                {
                    record.SetDisplayText(ResourceStrings.Lookup(-1508967307));
                }

                if (record.IsMonthly())
                {
                    record.SetDisplayText(record.DisplayText() + ResourceStrings.Lookup(-1508967051));
                }

                if (record.IsYearly())
                {
                    record.SetDisplayText(record.DisplayText() + ResourceStrings.Lookup(-1508967046));
                }

                record.SetDisplayText(record.DisplayText().Trim());
            }
        }
        catch (Exception ex)
        {
            record.SetErrorMessage(ex.Message);
        }
    }

    /// <summary>
    /// Compares only the date part, ignoring the time of day. Callers compare against
    /// DateTime.MinValue to mean a date was never set.
    /// </summary>
    internal static bool IsSameDay(DateTime first, DateTime second)
    {
        return first.Year == second.Year && first.Month == second.Month && first.Day == second.Day;
    }

    /// <summary>
    /// Gives the same MD5 tag that ParseLicense and MatchOfflineKey accept as a free license for
    /// productName.
    /// </summary>
    internal static String ComputeChecksum(String productName)
    {
        return CryptoHelper.ComputeMd5Tag(ResourceStrings.Lookup(-1508967282) + productName + ResourceStrings.Lookup(-1508967282));
    }

    /// <summary>
    /// Evaluates with checkMode false, so the stored status is only ever Standard or None. It
    /// returns true exactly when productName is set and a valid, unexpired license whose range has
    /// not ended before date was found.
    /// </summary>
    internal static bool UpdateStatus(String productName, String rawLicense, DateTime date)
    {
        CurrentStatus = EvaluateLicense(productName, rawLicense, false, date, DisplayMode.None);

        return CurrentStatus == DisplayMode.Standard;
    }

    /// <summary>
    /// Builds a string that ParseLicense reads for productName. The expiring section wraps the base
    /// text first and the dated section wraps that, matching ParseLicense, which strips the dated
    /// part before it looks for the expiring one. The expiry is DateTime.Now plus days; the dated
    /// range runs from startDate to startDate plus years.
    /// </summary>
    internal static String BuildLicenseString(String productName, LicenseScope scope, bool dated, DateTime startDate, DisplayMode mode, int years,
        bool expiring, int days, String boundText)
    {
        String license = productName;
        String suffix = string.Empty;
        String marker = (scope == LicenseScope.Oem) ? ResourceStrings.Lookup(-1508967280) : ResourceStrings.Lookup(-1508967282);
        switch (mode)
        {
            case DisplayMode.Standard:
                // OEM standard licenses get no suffix, since ParseLicense requires OEM text to
                // equal the product name exactly.
                if (mode == DisplayMode.Standard && scope != LicenseScope.Oem)
                {
                    suffix = ResourceStrings.Lookup(-1508967304);
                }

                break;
            case DisplayMode.Yearly:
                suffix = ResourceStrings.Lookup(-1508967360);
                break;
            case DisplayMode.Perpetual:
                suffix = ResourceStrings.Lookup(-1508967307);
                break;
            case DisplayMode.Bound:
                // Uses the same separator ParseLicense looks for, followed by the caller's tags.
                suffix = ResourceStrings.Lookup(-1508967074) + boundText;
                break;
            // Monthly and any other mode get no suffix, and ParseLicense reads a bare product name
            // as monthly.
            default:
                suffix = string.Empty;
                break;
        }

        license += suffix;
        if (expiring)
        {
            String expiry = string.Format(ResourceStrings.Lookup(-1508967064),
                DateTime.Now.AddDays((double)days));
            license = ResourceStrings.Lookup(-1508967168) + license + expiry;
        }

        if (dated)
        {
            String start = string.Format(ResourceStrings.Lookup(-1508967064), startDate);
            String end = string.Format(ResourceStrings.Lookup(-1508967064),
                startDate.AddYears(years));

            license = ResourceStrings.Lookup(-1508967176) + license + start + end;
        }

        // serial number encoding
        license = marker + license + marker;
        // The marker is added last, so it is the outermost layer, which ParseLicense checks first
        // after decrypting.
        return CryptoHelper.EncryptToBase64(license);
    }

    /// <summary>
    /// True only when the record has the flag for the requested mode and has not expired; None and
    /// Bound never pass here.
    /// </summary>
    internal static bool CanUseStatus(LicenseRecord record, DisplayMode mode)
    {
        if (mode == DisplayMode.None)
        {
            return false;
        }

        if (record.IsStandard() && mode == DisplayMode.Standard)
        {
            return !record.IsExpired();
        }

        if (record.IsMonthly() && mode == DisplayMode.Monthly)
        {
            return !record.IsExpired();
        }

        if (record.IsPerpetual() && mode == DisplayMode.Perpetual)
        {
            return !record.IsExpired();
        }

        return record.IsYearly() && mode == DisplayMode.Yearly && !record.IsExpired();
    }

    /// <summary>
    /// Fallback for records that failed to parse: with checkMode set, a raw license equal to the
    /// free MD5 tag gives Monthly.
    /// </summary>
    internal static DisplayMode MatchOfflineKey(String productName, String rawLicense, bool checkMode)
    {
        if (!checkMode)
        {
            return DisplayMode.None;
        }

        // check free version
        String tagged = ResourceStrings.Lookup(-1508967282) + productName + ResourceStrings.Lookup(-1508967282);
        String tag = CryptoHelper.ComputeMd5Tag(tagged);
        return (tag.Equals(rawLicense)) ? DisplayMode.Monthly : DisplayMode.None;
    }

    /// <summary>
    /// Empty inputs return None at once, and failed parses go to MatchOfflineKey. A set end date
    /// earlier than now gives None. Without checkMode, any valid, unexpired record counts as
    /// Standard. With checkMode, the requested mode wins when allowed. Otherwise the first granted
    /// flag in the order Standard, Monthly, Yearly, Perpetual, Bound decides the result, which is
    /// None if the record has expired.
    /// </summary>
    internal static DisplayMode EvaluateLicense(String productName, String rawLicense, bool checkMode, DateTime now, DisplayMode requested)
    {
        if (String.IsNullOrEmpty(productName))
        {
            return DisplayMode.None;
        }

        if (string.IsNullOrEmpty(rawLicense))
        {
            return DisplayMode.None;
        }

        LicenseRecord record = new LicenseRecord(productName, rawLicense);
        ParseLicense(record);
        if (!record.IsValid())
        {
            return MatchOfflineKey(productName, rawLicense, checkMode);
        }

        // Undated records keep ValidUntil at its default, DateTime.MinValue, so they skip this
        // range check.
        if (!IsSameDay(record.ValidUntil(), DateTime.MinValue))
        {
            if (record.ValidUntil().CompareTo(now) == -1)
            {
                return DisplayMode.None;
            }
        }

        if (!checkMode)
        {
            return (record.IsExpired()) ? DisplayMode.None : DisplayMode.Standard;
        }

        if (CanUseStatus(record, requested))
        {
            return requested;
        }

        if (record.IsStandard())
        {
            return (!record.IsExpired()) ? DisplayMode.Standard : DisplayMode.None;
        }

        if (record.IsMonthly())
        {
            return (!record.IsExpired()) ? DisplayMode.Monthly : DisplayMode.None;
        }

        if (record.IsYearly())
        {
            return (!record.IsExpired()) ? DisplayMode.Yearly : DisplayMode.None;
        }

        if (record.IsPerpetual())
        {
            return (!record.IsExpired()) ? DisplayMode.Perpetual : DisplayMode.None;
        }

        if (record.IsBound())
        {
            return (!record.IsExpired()) ? DisplayMode.Bound : DisplayMode.None;
        }

        return DisplayMode.None;
    }

    /// <summary>
    /// Plain holder for parse results: every field has one getter and one setter with no checks.
    /// Date fields default to DateTime.MinValue, which ParseLicense and EvaluateLicense read as not
    /// set.
    /// </summary>
    internal sealed class LicenseRecord
    {
        private bool valid = false;
        private bool monthly = false;
        private bool yearly = false;
        private bool perpetual = false;
        private bool standard = false;
        private bool bound = false;
        private String displayText;
        private String rawLicense;
        private String productName;
        private bool dated = false;
        private DateTime expiryDate;
        private DateTime startDate;
        private DateTime validUntil;
        private bool expired = false;
        private String errorMessage;
        private String prefix;
        private String category;

        public LicenseRecord(String productName, String rawLicense)
        {
            SetProductName(productName);
            SetRawLicense(rawLicense);
        }

        public DateTime GetCreationDate() { return StartDate(); }

        public DateTime GetUpgradeValidDate() { return ValidUntil(); }

        public bool IsValid()
        {
            return this.valid;
        }

        public void SetValid(bool value)
        {
            this.valid = value;
        }

        public bool IsMonthly()
        {
            return this.monthly;
        }

        public void SetMonthly(bool value)
        {
            this.monthly = value;
        }

        public bool IsYearly()
        {
            return this.yearly;
        }

        public void SetYearly(bool value)
        {
            this.yearly = value;
        }

        public bool IsPerpetual()
        {
            return this.perpetual;
        }

        public void SetPerpetual(bool value)
        {
            this.perpetual = value;
        }

        public bool IsStandard()
        {
            return this.standard;
        }

        public void SetStandard(bool value)
        {
            this.standard = value;
        }

        public bool IsBound()
        {
            return this.bound;
        }

        public void SetBound(bool value)
        {
            this.bound = value;
        }

        public String DisplayText()
        {
            return this.displayText;
        }

        public void SetDisplayText(String value)
        {
            this.displayText = value;
        }

        public String RawLicense()
        {
            return this.rawLicense;
        }

        public void SetRawLicense(String value)
        {
            this.rawLicense = value;
        }

        public String ProductName()
        {
            return this.productName;
        }

        public void SetProductName(String value)
        {
            this.productName = value;
        }

        public bool IsDated()
        {
            return this.dated;
        }

        public void SetDated(bool value)
        {
            this.dated = value;
        }

        public DateTime ExpiryDate()
        {
            return this.expiryDate;
        }

        public void SetExpiryDate(DateTime value)
        {
            this.expiryDate = value;
        }

        public DateTime StartDate()
        {
            return this.startDate;
        }

        public void SetStartDate(DateTime value)
        {
            this.startDate = value;
        }

        public DateTime ValidUntil()
        {
            return this.validUntil;
        }

        public void SetValidUntil(DateTime value)
        {
            this.validUntil = value;
        }

        public bool IsExpired()
        {
            return this.expired;
        }

        public void SetExpired(bool value)
        {
            this.expired = value;
        }

        public String ErrorMessage()
        {
            return this.errorMessage;
        }

        public void SetErrorMessage(String value)
        {
            this.errorMessage = value;
        }

        public String Prefix()
        {
            return this.prefix;
        }

        public void SetPrefix(String value)
        {
            this.prefix = value;
        }

        public String Category()
        {
            return this.category;
        }

        public void SetCategory(String value)
        {
            this.category = value;
        }
    }
}
