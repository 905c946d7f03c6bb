/*
 * Static helpers for the viewer: three string maps built from resource lookups on first request
 * and cached in static fields, DPI queries that decide how toolbar controls are placed and
 * resized, and a parser that splits a fixed-position digit code into numbers for a label
 * formatter. ParseCode runs ParseFields and passes its nine results positionally to FormatLabel,
 * so the parsed year becomes the page number, the month the start value, and so on; changing the
 * argument order of either method changes the label.
 */
using PdfEdit;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

internal sealed class LayoutHelper
{
    /// <summary>
    /// The viewer's UI texts (buttons, menus, messages, progress captions) by plain key.
    /// </summary>
    public static readonly Dictionary<string, string> UiTexts = new Dictionary<string, string>
    {
        { "ACTUAL_SIZE", "Actual size" },
        { "CASE_SENSITIVE", "Case sensitive" },
        { "COPY_CONTEXT_MENU", "Copy" },
        { "DOCUMENT_INFORMATION", "Document information" },
        { "DOCUMENT_NOT_SET", "Document not set" },
        { "EMAIL_PDF_DOCUMENT", "E-mail PDF document" },
        { "ERROR", "Error" },
        { "FILE_DOESNT_EXIST", "File doesn't exist" },
        { "FILE_IS_SAVED", "File is saved" },
        { "INVALID_DOCUMENT_PASSWORD", "Invalid document password" },
        { "INVALID_PAGE_NUMBER", "Invalid page number" },
        { "INVALID_PASSWORD", "Invalid password" },
        { "INVALID_PDF_DOCUMENT", "Invalid PDF document" },
        { "LOAD_WAS_CANCELLED", "Load was cancelled" },
        { "MULTI_PAGE_VIEW", "Multi-page view" },
        { "NEXT_PAGE", "Next page" },
        { "NEXT_VISITED_PAGE", "Next visited page" },
        { "OPEN_DOCUMENT_ERROR", "Open document error" },
        { "OPEN_PDF_DOCUMENT", "Open PDF document" },
        { "OUTPUT_FILE_NAME_NOT_SET", "Output file name not set" },
        { "PASSWORD_NOT_ENTERED", "Password not entered" },
        { "PASSWORD_REQUIRED", "Password required" },
        { "PDF_SAVE_ERROR", "PDF save error" },
        { "PDF_SAVE_SUCCESS", "PDF document saved" },
        { "PREVIOUS_PAGE", "Previous page" },
        { "PREVIOUS_VISITED_PAGE", "Previous visited page" },
        { "PRINTING_PROGRESS", "Printing…" },
        { "PRINT_PDF_DOCUMENT", "Print PDF document" },
        { "PROPERTIES", "Properties" },
        { "ROTATE_CLOCKWISE", "Rotate clockwise" },
        { "ROTATE_COUNTER_CLOCKWISE", "Rotate counter-clockwise" },
        { "SAVE_PDF_DOCUMENT", "Save PDF document" },
        { "SAVE_WAS_CANCELLED", "Save was cancelled" },
        { "SEARCH_PROGRESS", "Searching…" },
        { "SELECT_ALL_TEXT", "Select all text" },
        { "SELECT_ALL_TEXT_PROGRESS", "Selecting all text…" },
        { "SHOW_BOOKMARK", "Show bookmarks" },
        { "SINGLE_PAGE_VIEW", "Single page view" },
        { "TEXT_NOT_FOUND", "Text not found" },
        { "VIEW_NOT_LOADED", "View not loaded" },
        { "WHOLE_WORDS_ONLY", "Whole words only" },
        { "ZOOM_IN", "Zoom in" },
        { "ZOOM_OUT", "Zoom out" },
        { "ZOOM_TO_PAGE_LEVEL", "Zoom to page level" },
    };

    /// <summary>
    /// Each cache stays null until its getter first runs; after that every caller receives the same
    /// Dictionary instance, so a change made by one caller is seen by all.
    /// </summary>
    static Dictionary<string, string> dicAnsi;
    static Dictionary<string, string> dicOem;
    static Dictionary<string, string> dicMac;

    /// <summary>
    /// Fills ten pairs on the first call and returns the cached map afterwards; Dictionary.Add
    /// throws ArgumentException if two lookups yield the same key.
    /// </summary>
    public static Dictionary<string, string> GetShortCodeMap()
    {
        if (dicAnsi == null)
        {
            dicAnsi = new Dictionary<string, string>();
            dicAnsi.Add(ResourceStrings.Lookup(-1509022949), ResourceStrings.Lookup(-1508903655));
            dicAnsi.Add(ResourceStrings.Lookup(-1509022965), ResourceStrings.Lookup(-1508903629));
            dicAnsi.Add(ResourceStrings.Lookup(-1509022919), ResourceStrings.Lookup(-1508903637));
            dicAnsi.Add(ResourceStrings.Lookup(-1509022883), ResourceStrings.Lookup(-1508903608));
            dicAnsi.Add(ResourceStrings.Lookup(-1509022858), ResourceStrings.Lookup(-1508903573));
            dicAnsi.Add(ResourceStrings.Lookup(-1509022872), ResourceStrings.Lookup(-1508903500));
            dicAnsi.Add(ResourceStrings.Lookup(-1509022788), ResourceStrings.Lookup(-1508903461));
            dicAnsi.Add(ResourceStrings.Lookup(-1509022766), ResourceStrings.Lookup(-1508903426));
            dicAnsi.Add(ResourceStrings.Lookup(-1509022955), ResourceStrings.Lookup(-1508903398));
            dicAnsi.Add(ResourceStrings.Lookup(-1509022981), ResourceStrings.Lookup(-1508903373));
        }
        return dicAnsi;
    }

    /// <summary>
    /// Same build-once pattern with seventeen pairs; every pair is also added inverted in
    /// GetReverseCodeMap, so a pair added here without its mirror there maps one way only.
    /// </summary>
    public static Dictionary<string, string> GetLongCodeMap()
    {
        if (dicOem == null)
        {
            dicOem = new Dictionary<string, string>();
            dicOem.Add(ResourceStrings.Lookup(-1509022732), ResourceStrings.Lookup(-1508903344));
            dicOem.Add(ResourceStrings.Lookup(-1509022727), ResourceStrings.Lookup(-1508903349));
            dicOem.Add(ResourceStrings.Lookup(-1509022743), ResourceStrings.Lookup(-1508903319));
            dicOem.Add(ResourceStrings.Lookup(-1509024763), ResourceStrings.Lookup(-1508903285));
            dicOem.Add(ResourceStrings.Lookup(-1509024757), ResourceStrings.Lookup(-1508903249));
            dicOem.Add(ResourceStrings.Lookup(-1509024709), ResourceStrings.Lookup(-1508903219));
            dicOem.Add(ResourceStrings.Lookup(-1509024685), ResourceStrings.Lookup(-1508903189));
            dicOem.Add(ResourceStrings.Lookup(-1509024652), ResourceStrings.Lookup(-1508903118));
            dicOem.Add(ResourceStrings.Lookup(-1509024665), ResourceStrings.Lookup(-1508903085));
            dicOem.Add(ResourceStrings.Lookup(-1509024623), ResourceStrings.Lookup(-1508903053));
            dicOem.Add(ResourceStrings.Lookup(-1509024633), ResourceStrings.Lookup(-1508903017));
            dicOem.Add(ResourceStrings.Lookup(-1509024629), ResourceStrings.Lookup(-1508903031));
            dicOem.Add(ResourceStrings.Lookup(-1509024583), ResourceStrings.Lookup(-1508902995));
            dicOem.Add(ResourceStrings.Lookup(-1509024600), ResourceStrings.Lookup(-1508902974));
            dicOem.Add(ResourceStrings.Lookup(-1509024493), ResourceStrings.Lookup(-1508902933));
            dicOem.Add(ResourceStrings.Lookup(-1509024506), ResourceStrings.Lookup(-1508904948));
            dicOem.Add(ResourceStrings.Lookup(-1509024458), ResourceStrings.Lookup(-1508904926));
        }
        return dicOem;
    }

    /// <summary>
    /// Build-once map of eighty pairs: twenty-seven invert the two maps above and the rest are its
    /// own. Keys must be distinct across all of them, the inverted ones included, or Add throws on
    /// the first call.
    /// </summary>
    public static Dictionary<string, string> GetReverseCodeMap()
    {
        if (dicMac == null)
        {
            dicMac = new Dictionary<string, string>();
            dicMac.Add(ResourceStrings.Lookup(-1508904872), ResourceStrings.Lookup(-1508904886));
            dicMac.Add(ResourceStrings.Lookup(-1508904860), ResourceStrings.Lookup(-1508904810));
            dicMac.Add(ResourceStrings.Lookup(-1509029331), ResourceStrings.Lookup(-1508904832));
            dicMac.Add(ResourceStrings.Lookup(-1509029324), ResourceStrings.Lookup(-1508904782));
            dicMac.Add(ResourceStrings.Lookup(-1508901484), ResourceStrings.Lookup(-1509029101));
            dicMac.Add(ResourceStrings.Lookup(-1509029024), ResourceStrings.Lookup(-1508904789));
            dicMac.Add(ResourceStrings.Lookup(-1509028964), ResourceStrings.Lookup(-1508904737));
            dicMac.Add(ResourceStrings.Lookup(-1509030578), ResourceStrings.Lookup(-1508904768));
            dicMac.Add(ResourceStrings.Lookup(-1509030533), ResourceStrings.Lookup(-1509030435));
            dicMac.Add(ResourceStrings.Lookup(-1509030354), ResourceStrings.Lookup(-1508904707));
            dicMac.Add(ResourceStrings.Lookup(-1509030310), ResourceStrings.Lookup(-1508904727));
            dicMac.Add(ResourceStrings.Lookup(-1509030275), ResourceStrings.Lookup(-1508904692));
            dicMac.Add(ResourceStrings.Lookup(-1509030244), ResourceStrings.Lookup(-1508904669));
            dicMac.Add(ResourceStrings.Lookup(-1509030261), ResourceStrings.Lookup(-1508904614));
            dicMac.Add(ResourceStrings.Lookup(-1509030237), ResourceStrings.Lookup(-1508904590));
            dicMac.Add(ResourceStrings.Lookup(-1509030157), ResourceStrings.Lookup(-1508904554));
            dicMac.Add(ResourceStrings.Lookup(-1509030201), ResourceStrings.Lookup(-1508904570));
            dicMac.Add(ResourceStrings.Lookup(-1509030173), ResourceStrings.Lookup(-1508904526));
            dicMac.Add(ResourceStrings.Lookup(-1509030119), ResourceStrings.Lookup(-1508904536));
            dicMac.Add(ResourceStrings.Lookup(-1509030096), ResourceStrings.Lookup(-1508904505));
            dicMac.Add(ResourceStrings.Lookup(-1509030105), ResourceStrings.Lookup(-1508904458));
            dicMac.Add(ResourceStrings.Lookup(-1509030059), ResourceStrings.Lookup(-1508904476));
            dicMac.Add(ResourceStrings.Lookup(-1509030066), ResourceStrings.Lookup(-1508904419));
            dicMac.Add(ResourceStrings.Lookup(-1509030042), ResourceStrings.Lookup(-1508904395));
            dicMac.Add(ResourceStrings.Lookup(-1509029986), ResourceStrings.Lookup(-1508904403));
            dicMac.Add(ResourceStrings.Lookup(-1509029900), ResourceStrings.Lookup(-1508904378));
            dicMac.Add(ResourceStrings.Lookup(-1509029907), ResourceStrings.Lookup(-1508904337));
            dicMac.Add(ResourceStrings.Lookup(-1509031930), ResourceStrings.Lookup(-1508904272));
            dicMac.Add(ResourceStrings.Lookup(-1509031892), ResourceStrings.Lookup(-1508904277));
            dicMac.Add(ResourceStrings.Lookup(-1509031845), ResourceStrings.Lookup(-1508904253));
            dicMac.Add(ResourceStrings.Lookup(-1509031823), ResourceStrings.Lookup(-1508904198));
            dicMac.Add(ResourceStrings.Lookup(-1509031831), ResourceStrings.Lookup(-1508904173));
            dicMac.Add(ResourceStrings.Lookup(-1509031602), ResourceStrings.Lookup(-1508904137));
            dicMac.Add(ResourceStrings.Lookup(-1509031764), ResourceStrings.Lookup(-1508904112));
            dicMac.Add(ResourceStrings.Lookup(-1509031672), ResourceStrings.Lookup(-1508904075));
            dicMac.Add(ResourceStrings.Lookup(-1508901593), ResourceStrings.Lookup(-1508904081));
            dicMac.Add(ResourceStrings.Lookup(-1508901539), ResourceStrings.Lookup(-1508904033));
            dicMac.Add(ResourceStrings.Lookup(-1508901508), ResourceStrings.Lookup(-1508904016));
            dicMac.Add(ResourceStrings.Lookup(-1508901998), ResourceStrings.Lookup(-1508903908));
            dicMac.Add(ResourceStrings.Lookup(-1508902013), ResourceStrings.Lookup(-1508903877));
            dicMac.Add(ResourceStrings.Lookup(-1508901966), ResourceStrings.Lookup(-1508903786));
            dicMac.Add(ResourceStrings.Lookup(-1508904030), ResourceStrings.Lookup(-1508903974));
            dicMac.Add(ResourceStrings.Lookup(-1508901362), ResourceStrings.Lookup(-1508903987));
            dicMac.Add(ResourceStrings.Lookup(-1508901339), ResourceStrings.Lookup(-1508905968));
            dicMac.Add(ResourceStrings.Lookup(-1508905951), ResourceStrings.Lookup(-1508905890));
            // Key and value come from the same lookup, so this entry maps a string to itself.
            dicMac.Add(ResourceStrings.Lookup(-1508905864), ResourceStrings.Lookup(-1508905864));
            dicMac.Add(ResourceStrings.Lookup(-1509030937), ResourceStrings.Lookup(-1508905887));
            dicMac.Add(ResourceStrings.Lookup(-1508902022), ResourceStrings.Lookup(-1508905826));
            dicMac.Add(ResourceStrings.Lookup(-1508905802), ResourceStrings.Lookup(-1508905812));
            dicMac.Add(ResourceStrings.Lookup(-1508905766), ResourceStrings.Lookup(-1508905736));
            dicMac.Add(ResourceStrings.Lookup(-1509031579), ResourceStrings.Lookup(-1508905700));
            // These ten entries are GetShortCodeMap's pairs with key and value swapped, in the
            // same order, and the next seventeen do the same for GetLongCodeMap, so looking up a
            // value from either map here returns its original key.
            dicMac.Add(ResourceStrings.Lookup(-1508903655), ResourceStrings.Lookup(-1509022949));
            dicMac.Add(ResourceStrings.Lookup(-1508903629), ResourceStrings.Lookup(-1509022965));
            dicMac.Add(ResourceStrings.Lookup(-1508903637), ResourceStrings.Lookup(-1509022919));
            dicMac.Add(ResourceStrings.Lookup(-1508903608), ResourceStrings.Lookup(-1509022883));
            dicMac.Add(ResourceStrings.Lookup(-1508903573), ResourceStrings.Lookup(-1509022858));
            dicMac.Add(ResourceStrings.Lookup(-1508903500), ResourceStrings.Lookup(-1509022872));
            dicMac.Add(ResourceStrings.Lookup(-1508903461), ResourceStrings.Lookup(-1509022788));
            dicMac.Add(ResourceStrings.Lookup(-1508903426), ResourceStrings.Lookup(-1509022766));
            dicMac.Add(ResourceStrings.Lookup(-1508903398), ResourceStrings.Lookup(-1509022955));
            dicMac.Add(ResourceStrings.Lookup(-1508903373), ResourceStrings.Lookup(-1509022981));
            dicMac.Add(ResourceStrings.Lookup(-1508903344), ResourceStrings.Lookup(-1509022732));
            dicMac.Add(ResourceStrings.Lookup(-1508903349), ResourceStrings.Lookup(-1509022727));
            dicMac.Add(ResourceStrings.Lookup(-1508903319), ResourceStrings.Lookup(-1509022743));
            dicMac.Add(ResourceStrings.Lookup(-1508903285), ResourceStrings.Lookup(-1509024763));
            dicMac.Add(ResourceStrings.Lookup(-1508903249), ResourceStrings.Lookup(-1509024757));
            dicMac.Add(ResourceStrings.Lookup(-1508903219), ResourceStrings.Lookup(-1509024709));
            dicMac.Add(ResourceStrings.Lookup(-1508903189), ResourceStrings.Lookup(-1509024685));
            dicMac.Add(ResourceStrings.Lookup(-1508903118), ResourceStrings.Lookup(-1509024652));
            dicMac.Add(ResourceStrings.Lookup(-1508903085), ResourceStrings.Lookup(-1509024665));
            dicMac.Add(ResourceStrings.Lookup(-1508903053), ResourceStrings.Lookup(-1509024623));
            dicMac.Add(ResourceStrings.Lookup(-1508903017), ResourceStrings.Lookup(-1509024633));
            dicMac.Add(ResourceStrings.Lookup(-1508903031), ResourceStrings.Lookup(-1509024629));
            dicMac.Add(ResourceStrings.Lookup(-1508902995), ResourceStrings.Lookup(-1509024583));
            dicMac.Add(ResourceStrings.Lookup(-1508902974), ResourceStrings.Lookup(-1509024600));
            dicMac.Add(ResourceStrings.Lookup(-1508902933), ResourceStrings.Lookup(-1509024493));
            dicMac.Add(ResourceStrings.Lookup(-1508904948), ResourceStrings.Lookup(-1509024506));
            dicMac.Add(ResourceStrings.Lookup(-1508904926), ResourceStrings.Lookup(-1509024458));
            dicMac.Add(ResourceStrings.Lookup(-1508905673), ResourceStrings.Lookup(-1508905693));
            dicMac.Add(ResourceStrings.Lookup(-1509031880), ResourceStrings.Lookup(-1508905551));
        }
        return dicMac;
    }

    /// <summary>
    /// FindForm walks up the parent chain, so this is true while neither the control nor any of its
    /// ancestors is on a Form.
    /// </summary>
    public static bool IsDetached(Control control)
    {
        return control.FindForm() == null;
    }

    /// <summary>
    /// Returns the Y coordinate for a control in a frame that is frameHeight pixels tall. At 96 DPI
    /// the control's current Y is kept; at any other DPI it is centered vertically, and moved 2
    /// pixels lower at 120 DPI. Example: a 22-pixel control in a 30-pixel frame gives (30 - 22) / 2
    /// + 2 = 6 at 120 DPI and 4 at 144 DPI. Integer division drops the half when the gap is odd, so
    /// a 23-pixel control gives 3 at 144 DPI.
    /// </summary>
    public static int GetTopOffset(Control control, int frameHeight)
    {
        int dpi = GetDpi(control);
        if (dpi == 96) return control.Location.Y;
        if (dpi == 120) return (frameHeight - control.Height) / 2 + 2;
        return (frameHeight - control.Height) / 2;
    }

    /// <summary>
    /// Changes a control's height only when the control belongs to a toolbar whose parent is a
    /// viewer reporting IsCalledFromWPF, and that viewer's DPI is not 96. In every other case the
    /// control is left as it is.
    /// </summary>
    public static void SyncHeight(Control control, int height)
    {
        // This check comes first because the next line reads control.Parent.Parent.
        if (control.Parent == null) return;
        // The toolbar may be the direct parent or the grandparent, as when the control sits inside
        // an intermediate container; a toolbar nested any deeper is not found, and the method
        // returns.
        PdfViewerControl.CustomToolbar tupParent = (control.Parent is PdfViewerControl.CustomToolbar ? control.Parent : control.Parent.Parent) as PdfViewerControl.CustomToolbar;
        if (tupParent == null) return;
        PdfViewerNet.PdfViewer viewerParent = tupParent.Parent as PdfViewerNet.PdfViewer;
        if (viewerParent == null) return;

        if (viewerParent.IsCalledFromWPF)
        {
            // DPI is measured on the viewer rather than on the control, and Height is assigned
            // only when it differs from the requested value.
            if (GetDpi(viewerParent) != 96)
                if (control.Height != height)
                    control.Height = height;
            return;
        }
    }

    /// <summary>
    /// Returns the horizontal DPI of a Graphics created for the control, truncated to an int, so
    /// 120.5 becomes 120. A null control, or any exception from CreateGraphics or DpiX, yields 96,
    /// which the callers above treat as unscaled. The finally block disposes the Graphics on every
    /// path, including after the return.
    /// </summary>
    public static int GetDpi(Control control)
    {
        if (control == null) return 96;

        Graphics graphics = null;
        try
        {
            graphics = control.CreateGraphics();
            return (int)graphics.DpiX;
        }
        catch
        {
            return 96;
        }
        finally
        {
            if (graphics != null) graphics.Dispose();
        }
    }

    /// <summary>
    /// Builds a label in up to three format steps from resource format strings. Pages below 1 give
    /// an empty string, and if iStart or iStyle is zero the plain page number is returned, so page
    /// 7 with iStart 0 gives "7". Otherwise style, start and page form the first string. That
    /// string becomes the first argument of a second format when iPrefixLen and iFirst are both
    /// nonzero, and then of a third format when iNumPadding is not -1.
    /// </summary>
    public static string FormatLabel(int iCurrentPage,
            int iStart, int iStyle, int iPrefixLen, int iFirst, int iNumPadding, String sPrefix, int iChapNumSep, int iChapLen)
    {
        String sPageLabel = String.Empty;
        if (iCurrentPage < 1) return String.Empty;
        if (iStart != 0 && iStyle != 0)
        {
            sPageLabel = String.Format(ResourceStrings.Lookup(-1508905563), iStyle, iStart, iCurrentPage);
        }
        else return iCurrentPage.ToString();

        if (iPrefixLen != 0 && iFirst != 0)
            sPageLabel = String.Format(ResourceStrings.Lookup(-1508905507), sPageLabel, iPrefixLen, iFirst);
        // Any value except -1, including 0, triggers this padding step.
        if (iNumPadding != -1)
            sPageLabel = String.Format(ResourceStrings.Lookup(-1508905525), sPageLabel, iNumPadding);
        return sPageLabel;
    }

    /// <summary>
    /// Example: for "12345678901234", ParseFields yields 1234, 56, 78, 90, 12 and 34, which
    /// FormatLabel receives as page, start, style, prefix length, first and padding. Every check
    /// passes, so all three format steps run. A code under four characters, or one whose first four
    /// characters are not a number, leaves the page at 0 and returns an empty string.
    /// </summary>
    public static string ParseCode(String sDate)
    {
        int iYear = 0, iMonth = 0, iDay = 0, iHour = 0, iMinute = 0, iChapter = 0, iChapLen = 0;
        String sPrefix = String.Empty;
        // Starts at -1, FormatLabel's no-padding value, so a code too short to reach the seconds
        // digits adds no padding step.
        int iNumPadding = -1;
        ParseFields(sDate, ref iYear, ref iMonth, ref iDay, ref iHour, ref iMinute, ref iNumPadding, ref sPrefix, ref iChapter, ref iChapLen);
        return FormatLabel(iYear, iMonth, iDay, iHour, iMinute, iNumPadding, sPrefix, iChapter, iChapLen);
    }

    /// <summary>
    /// Reads fixed-width decimal fields by position into the ref arguments, after dropping the
    /// first two characters when the code starts with a resource-defined marker. The layout is four
    /// characters at 0, then two each at 4, 6, 8, 10 and 12, then one prefix character at 14, and
    /// for two particular prefixes two more 2-digit fields at 15 and 17. A null sDate throws before
    /// the try. Otherwise parsing stops silently at the first field that is too short or not
    /// numeric: values already assigned are kept and the rest stay as the caller passed them.
    /// </summary>
    public static void ParseFields(string sDate, ref int iYear, ref int iMonth, ref int iDay, ref int iHour, ref int iMinute, ref int iSecond, ref string sPrefix, ref int iChapter, ref int iChapLen)
    {
        if (sDate.StartsWith(ResourceStrings.Lookup(-1508998581)))
        {
            sDate = sDate.Remove(0, 2);
        }

        try
        {
            // int.Parse accepts a leading sign and surrounding spaces, so a field such as " 5" or
            // "-5" parses and does not stop the sequence.
            string sYear = sDate.Substring(0, 4);
            iYear = int.Parse(sYear);
            string sMonth = sDate.Substring(4, 2);
            iMonth = int.Parse(sMonth);
            string sDay = sDate.Substring(6, 2);
            iDay = int.Parse(sDay);
            string sHour = sDate.Substring(8, 2);
            iHour = int.Parse(sHour);
            string sMinute = sDate.Substring(10, 2);
            iMinute = int.Parse(sMinute);
            string sSecond = sDate.Substring(12, 2);
            iSecond = int.Parse(sSecond);
            // For a code of exactly 14 characters this Substring throws, so sPrefix stays
            // unchanged while the six numeric fields are already set.
            sPrefix = sDate.Substring(14, 1);
            // Only these two prefix values carry chapter digits; any other prefix leaves iChapter
            // and iChapLen at the caller's values, which ParseCode sets to 0.
            if (sPrefix.Equals(ResourceStrings.Lookup(-1508983451)) || sPrefix.Equals(ResourceStrings.Lookup(-1509015918)))
            {
                string sChap = sDate.Substring(15, 2);
                iChapter = int.Parse(sChap);
                string sChapLen = sDate.Substring(17, 2);
                iChapLen = int.Parse(sChapLen);
            }
        }
        catch { }
    }
}
