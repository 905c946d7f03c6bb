/*
 * P/Invoke declarations over the PDFium library (NuGet bblanchon.PDFium.Linux, mapped to
 * "pdfium" through ElneVio.dll.config) and the small wrappers the engine calls. Every PDFium
 * import is private and reached only through a wrapper that holds one lock for its whole body:
 * PDFium takes one caller at a time across all documents, and the viewer renders on worker
 * threads. The gdi32 imports serve the Windows device-context path only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using ElneVio;

internal static class NativeMethods
{
    private const string Pdfium = "pdfium";

    /// <summary>
    /// Serialises every PDFium call. Monitor is re-entrant, so the write callback that runs inside
    /// FPDF_SaveAsCopy on the same thread does not block.
    /// </summary>
    internal static readonly object Sync = new object();

    #region ' Types '

    /// <summary>
    /// FPDF_FORMFILLINFO, version 1 with no callbacks.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal sealed class NativeDocumentInfo
    {
        public int version = 1;
        public IntPtr Release, FFI_Invalidate, FFI_OutputSelectedRect, FFI_SetCursor, FFI_SetTimer, FFI_KillTimer,
            FFI_GetLocalTime, FFI_OnChange, FFI_GetPage, FFI_GetCurrentPage, FFI_GetRotation, FFI_ExecuteNamedAction,
            FFI_SetTextFieldFocus, FFI_DoURIAction, FFI_DoGoToAction;
        public IntPtr m_pJsPlatform;
        public int xfa_disabled;
        public IntPtr FFI_DisplayCaret, FFI_GetCurrentPageIndex, FFI_SetCurrentPage, FFI_GotoURL, FFI_GetPageViewRect,
            FFI_PageEvent, FFI_PopupMenu, FFI_OpenFile, FFI_EmailTo, FFI_UploadTo, FFI_GetPlatform, FFI_GetLanguage,
            FFI_DownloadFromURL, FFI_PostRequestURL, FFI_PutRequestURL, FFI_OnFocusChange, FFI_DoURIActionWithKeyboardModifier;
    }

    /// <summary>
    /// XFORM of gdi32.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct NativeScale
    {
        public float M11, M12, M21, M22, Dx, Dy;
    }

    /// <summary>
    /// POINT of gdi32.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct NativeOrigin
    {
        public int x, y;
    }

    /// <summary>
    /// FS_RECTF; a class so that PDFium fills the caller's instance.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal sealed class NativeRect
    {
        public float left, top, right, bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct NativeMatrix
    {
        public float a, b, c, d, e, f;
    }

    #endregion

    #region ' PDFium imports '

    [DllImport(Pdfium, EntryPoint = "FPDF_InitLibrary")] private static extern void ImportInitLibrary();
    [DllImport(Pdfium, EntryPoint = "FPDF_LoadMemDocument")] private static extern IntPtr ImportLoadMemDocument(IntPtr data, int size, string password);
    [DllImport(Pdfium, EntryPoint = "FPDF_GetLastError")] private static extern UIntPtr ImportGetLastError();
    [DllImport(Pdfium, EntryPoint = "FPDF_CloseDocument")] private static extern void ImportCloseDocument(IntPtr document);
    [DllImport(Pdfium, EntryPoint = "FPDF_GetFormType")] private static extern int ImportGetFormType(IntPtr document);
    [DllImport(Pdfium, EntryPoint = "FPDFDOC_InitFormFillEnvironment")] private static extern IntPtr ImportInitFormFillEnvironment(IntPtr document, IntPtr formInfo);
    [DllImport(Pdfium, EntryPoint = "FPDFDOC_ExitFormFillEnvironment")] private static extern void ImportExitFormFillEnvironment(IntPtr form);
    [DllImport(Pdfium, EntryPoint = "FPDF_LoadXFA")] private static extern int ImportLoadXFA(IntPtr document);
    [DllImport(Pdfium, EntryPoint = "FORM_DoDocumentOpenAction")] private static extern void ImportDoDocumentOpenAction(IntPtr form);
    [DllImport(Pdfium, EntryPoint = "FORM_DoDocumentJSAction")] private static extern void ImportDoDocumentJSAction(IntPtr form);
    [DllImport(Pdfium, EntryPoint = "FORM_DoDocumentAAction")] private static extern void ImportDoDocumentAAction(IntPtr form, int type);
    [DllImport(Pdfium, EntryPoint = "FORM_OnAfterLoadPage")] private static extern void ImportOnAfterLoadPage(IntPtr page, IntPtr form);
    [DllImport(Pdfium, EntryPoint = "FORM_OnBeforeClosePage")] private static extern void ImportOnBeforeClosePage(IntPtr page, IntPtr form);
    [DllImport(Pdfium, EntryPoint = "FORM_DoPageAAction")] private static extern void ImportDoPageAAction(IntPtr page, IntPtr form, int type);
    [DllImport(Pdfium, EntryPoint = "FPDF_FFLDraw")] private static extern void ImportFFLDraw(IntPtr form, IntPtr bitmap, IntPtr page, int x, int y, int width, int height, int rotate, int flags);
    [DllImport(Pdfium, EntryPoint = "FPDF_GetPageCount")] private static extern int ImportGetPageCount(IntPtr document);
    [DllImport(Pdfium, EntryPoint = "FPDF_GetPageSizeByIndex")] private static extern int ImportGetPageSizeByIndex(IntPtr document, int index, out double width, out double height);
    [DllImport(Pdfium, EntryPoint = "FPDF_LoadPage")] private static extern IntPtr ImportLoadPage(IntPtr document, int index);
    [DllImport(Pdfium, EntryPoint = "FPDF_ClosePage")] private static extern void ImportClosePage(IntPtr page);
    [DllImport(Pdfium, EntryPoint = "FPDF_GetPageWidth")] private static extern double ImportGetPageWidth(IntPtr page);
    [DllImport(Pdfium, EntryPoint = "FPDF_GetPageHeight")] private static extern double ImportGetPageHeight(IntPtr page);
    [DllImport(Pdfium, EntryPoint = "FPDF_PageToDevice")] private static extern int ImportPageToDevice(IntPtr page, int x, int y, int width, int height, int rotate, double pageX, double pageY, out int deviceX, out int deviceY);
    [DllImport(Pdfium, EntryPoint = "FPDFPage_Flatten")] private static extern int ImportPageFlatten(IntPtr page, int flag);
    [DllImport(Pdfium, EntryPoint = "FPDF_RenderPageBitmap")] private static extern void ImportRenderPageBitmap(IntPtr bitmap, IntPtr page, int x, int y, int width, int height, int rotate, int flags);
    [DllImport(Pdfium, EntryPoint = "FPDF_RenderPage")] private static extern void ImportRenderPage(IntPtr dc, IntPtr page, int x, int y, int width, int height, int rotate, int flags);
    [DllImport(Pdfium, EntryPoint = "FPDFBitmap_CreateEx")] private static extern IntPtr ImportBitmapCreateEx(int width, int height, int format, IntPtr scan0, int stride);
    [DllImport(Pdfium, EntryPoint = "FPDFBitmap_FillRect")] private static extern int ImportBitmapFillRect(IntPtr bitmap, int left, int top, int width, int height, UIntPtr color);
    [DllImport(Pdfium, EntryPoint = "FPDFBitmap_Destroy")] private static extern void ImportBitmapDestroy(IntPtr bitmap);
    [DllImport(Pdfium, EntryPoint = "FPDFBitmap_GetWidth")] private static extern int ImportBitmapGetWidth(IntPtr bitmap);
    [DllImport(Pdfium, EntryPoint = "FPDFBitmap_GetHeight")] private static extern int ImportBitmapGetHeight(IntPtr bitmap);
    [DllImport(Pdfium, EntryPoint = "FPDFBitmap_GetStride")] private static extern int ImportBitmapGetStride(IntPtr bitmap);
    [DllImport(Pdfium, EntryPoint = "FPDFBitmap_GetFormat")] private static extern int ImportBitmapGetFormat(IntPtr bitmap);
    [DllImport(Pdfium, EntryPoint = "FPDFBitmap_GetBuffer")] private static extern IntPtr ImportBitmapGetBuffer(IntPtr bitmap);
    [DllImport(Pdfium, EntryPoint = "FPDF_GetDocPermissions")] private static extern UIntPtr ImportGetDocPermissions(IntPtr document);
    [DllImport(Pdfium, EntryPoint = "FPDF_GetFileVersion")] private static extern int ImportGetFileVersion(IntPtr document, out int version);
    [DllImport(Pdfium, EntryPoint = "FPDF_GetMetaText")] private static extern UIntPtr ImportGetMetaText(IntPtr document, string tag, byte[] buffer, UIntPtr length);
    [DllImport(Pdfium, EntryPoint = "FPDF_SaveAsCopy")] private static extern int ImportSaveAsCopy(IntPtr document, NativeWriter writer, UIntPtr flags);
    [DllImport(Pdfium, EntryPoint = "FPDF_CreateNewDocument")] private static extern IntPtr ImportCreateNewDocument();
    [DllImport(Pdfium, EntryPoint = "FPDF_CopyViewerPreferences")] private static extern int ImportCopyViewerPreferences(IntPtr dest, IntPtr src);
    [DllImport(Pdfium, EntryPoint = "FPDF_ImportPages")] private static extern int ImportImportPages(IntPtr dest, IntPtr src, string range, int index);
    [DllImport(Pdfium, EntryPoint = "FPDFBookmark_GetFirstChild")] private static extern IntPtr ImportBookmarkGetFirstChild(IntPtr document, IntPtr bookmark);
    [DllImport(Pdfium, EntryPoint = "FPDFBookmark_GetNextSibling")] private static extern IntPtr ImportBookmarkGetNextSibling(IntPtr document, IntPtr bookmark);
    [DllImport(Pdfium, EntryPoint = "FPDFBookmark_GetTitle")] private static extern UIntPtr ImportBookmarkGetTitle(IntPtr bookmark, byte[] buffer, UIntPtr length);
    [DllImport(Pdfium, EntryPoint = "FPDFBookmark_GetDest")] private static extern IntPtr ImportBookmarkGetDest(IntPtr document, IntPtr bookmark);
    [DllImport(Pdfium, EntryPoint = "FPDFBookmark_GetAction")] private static extern IntPtr ImportBookmarkGetAction(IntPtr bookmark);
    [DllImport(Pdfium, EntryPoint = "FPDFDest_GetDestPageIndex")] private static extern int ImportDestGetDestPageIndex(IntPtr document, IntPtr dest);
    [DllImport(Pdfium, EntryPoint = "FPDFAction_GetType")] private static extern UIntPtr ImportActionGetType(IntPtr action);
    [DllImport(Pdfium, EntryPoint = "FPDFAction_GetDest")] private static extern IntPtr ImportActionGetDest(IntPtr document, IntPtr action);
    [DllImport(Pdfium, EntryPoint = "FPDFAction_GetFilePath")] private static extern UIntPtr ImportActionGetFilePath(IntPtr action, byte[] buffer, UIntPtr length);
    [DllImport(Pdfium, EntryPoint = "FPDFAction_GetURIPath")] private static extern UIntPtr ImportActionGetURIPath(IntPtr document, IntPtr action, byte[] buffer, UIntPtr length);
    [DllImport(Pdfium, EntryPoint = "FPDFLink_Enumerate")] private static extern int ImportLinkEnumerate(IntPtr page, ref int position, out IntPtr link);
    [DllImport(Pdfium, EntryPoint = "FPDFLink_GetDest")] private static extern IntPtr ImportLinkGetDest(IntPtr document, IntPtr link);
    [DllImport(Pdfium, EntryPoint = "FPDFLink_GetAction")] private static extern IntPtr ImportLinkGetAction(IntPtr link);
    [DllImport(Pdfium, EntryPoint = "FPDFLink_GetAnnotRect")] private static extern int ImportLinkGetAnnotRect(IntPtr link, [In, Out] NativeRect rect);
    [DllImport(Pdfium, EntryPoint = "FPDFLink_LoadWebLinks")] private static extern IntPtr ImportLinkLoadWebLinks(IntPtr textPage);
    [DllImport(Pdfium, EntryPoint = "FPDFLink_CountWebLinks")] private static extern int ImportLinkCountWebLinks(IntPtr links);
    [DllImport(Pdfium, EntryPoint = "FPDFLink_GetURL")] private static extern int ImportLinkGetURL(IntPtr links, int index, byte[] buffer, int length);
    [DllImport(Pdfium, EntryPoint = "FPDFLink_CountRects")] private static extern int ImportLinkCountRects(IntPtr links, int index);
    [DllImport(Pdfium, EntryPoint = "FPDFLink_GetRect")] private static extern int ImportLinkGetRect(IntPtr links, int index, int rectIndex, out double left, out double top, out double right, out double bottom);
    [DllImport(Pdfium, EntryPoint = "FPDFLink_CloseWebLinks")] private static extern void ImportLinkCloseWebLinks(IntPtr links);
    [DllImport(Pdfium, EntryPoint = "FPDFText_LoadPage")] private static extern IntPtr ImportTextLoadPage(IntPtr page);
    [DllImport(Pdfium, EntryPoint = "FPDFText_ClosePage")] private static extern void ImportTextClosePage(IntPtr textPage);
    [DllImport(Pdfium, EntryPoint = "FPDFText_CountChars")] private static extern int ImportTextCountChars(IntPtr textPage);
    [DllImport(Pdfium, EntryPoint = "FPDFText_GetText")] private static extern int ImportTextGetText(IntPtr textPage, int start, int count, byte[] result);
    [DllImport(Pdfium, EntryPoint = "FPDFText_GetCharBox")] private static extern int ImportTextGetCharBox(IntPtr textPage, int index, out double left, out double right, out double bottom, out double top);
    [DllImport(Pdfium, EntryPoint = "FPDFText_FindStart")] private static extern IntPtr ImportTextFindStart(IntPtr textPage, byte[] findWhat, UIntPtr flags, int start);
    [DllImport(Pdfium, EntryPoint = "FPDFText_FindNext")] private static extern int ImportTextFindNext(IntPtr search);
    [DllImport(Pdfium, EntryPoint = "FPDFText_GetSchResultIndex")] private static extern int ImportTextGetSchResultIndex(IntPtr search);
    [DllImport(Pdfium, EntryPoint = "FPDFText_GetSchCount")] private static extern int ImportTextGetSchCount(IntPtr search);
    [DllImport(Pdfium, EntryPoint = "FPDFText_FindClose")] private static extern void ImportTextFindClose(IntPtr search);
    [DllImport(Pdfium, EntryPoint = "FPDFPage_CountObjects")] private static extern int ImportPageCountObjects(IntPtr page);
    [DllImport(Pdfium, EntryPoint = "FPDFPage_GetObject")] private static extern IntPtr ImportPageGetObject(IntPtr page, int index);
    [DllImport(Pdfium, EntryPoint = "FPDFPageObj_GetType")] private static extern int ImportPageObjGetType(IntPtr pageObject);
    [DllImport(Pdfium, EntryPoint = "FPDFPageObj_GetBounds")] private static extern int ImportPageObjGetBounds(IntPtr pageObject, out float left, out float bottom, out float right, out float top);
    [DllImport(Pdfium, EntryPoint = "FPDFPageObj_GetMatrix")] private static extern int ImportPageObjGetMatrix(IntPtr pageObject, out NativeMatrix matrix);
    [DllImport(Pdfium, EntryPoint = "FPDFTextObj_GetText")] private static extern UIntPtr ImportTextObjGetText(IntPtr textObject, IntPtr textPage, byte[] buffer, UIntPtr length);
    [DllImport(Pdfium, EntryPoint = "FPDFTextObj_GetFontSize")] private static extern int ImportTextObjGetFontSize(IntPtr textObject, out float size);
    [DllImport(Pdfium, EntryPoint = "FPDFTextObj_GetFont")] private static extern IntPtr ImportTextObjGetFont(IntPtr textObject);
    [DllImport(Pdfium, EntryPoint = "FPDFFont_GetFontData")] private static extern int ImportFontGetFontData(IntPtr font, byte[] buffer, UIntPtr length, out UIntPtr required);
    [DllImport(Pdfium, EntryPoint = "FPDFImageObj_GetBitmap")] private static extern IntPtr ImportImageObjGetBitmap(IntPtr imageObject);

    #endregion

    #region ' gdi32 (Windows device contexts) '

    [DllImport("gdi32.dll")] internal static extern int SetGraphicsMode(IntPtr hdc, int mode);
    [DllImport("gdi32.dll")] internal static extern bool ModifyWorldTransform(IntPtr hdc, ref NativeScale m, uint mode);
    [DllImport("gdi32.dll")] internal static extern bool GetWindowOrgEx(IntPtr hdc, out NativeOrigin p);
    [DllImport("gdi32.dll")] internal static extern bool SetWindowOrgEx(IntPtr hdc, int x, int y, out NativeOrigin previous);

    #endregion

    #region ' Library and document '

    internal static void InitLibrary()
    {
        lock (Sync) { ImportInitLibrary(); }
    }

    /// <summary>
    /// Copies the content into unmanaged memory handed back in contentPointer: PDFium keeps
    /// reading it until the document is closed, and the caller frees it then.
    /// </summary>
    internal static IntPtr FPDF_LoadMemDocument(byte[] content, int length, string password, ref IntPtr contentPointer)
    {
        lock (Sync)
        {
            contentPointer = Marshal.AllocHGlobal(Math.Max(length, 1));
            Marshal.Copy(content, 0, contentPointer, length);
            return ImportLoadMemDocument(contentPointer, length, password);
        }
    }

    /// <summary>
    /// Loads and closes the content: 0 opens, 3 is no PDF, 4 a password is missing or wrong.
    /// </summary>
    internal static int TryLoadDocument(byte[] content, string password)
    {
        NativeInitializer.EnsureInitialized();
        lock (Sync)
        {
            IntPtr buffer = IntPtr.Zero;
            try
            {
                IntPtr document = FPDF_LoadMemDocument(content, content.Length, password, ref buffer);
                if (document == IntPtr.Zero)
                {
                    return (int)ImportGetLastError().ToUInt64();
                }
                ImportCloseDocument(document);
                return 0;
            }
            finally
            {
                if (buffer != IntPtr.Zero) Marshal.FreeHGlobal(buffer);
            }
        }
    }

    internal static void FPDF_CloseDocument(IntPtr document)
    {
        lock (Sync) { ImportCloseDocument(document); }
    }

    internal static int FPDF_GetFormType(IntPtr document)
    {
        lock (Sync) { return ImportGetFormType(document); }
    }

    /// <summary>
    /// Starts the form fill environment and returns its handle, then loads XFA (false in a build
    /// without XFA).
    /// </summary>
    internal static IntPtr FPDFDOC_InitFormFillEnvironment(IntPtr document, IntPtr formInfo)
    {
        lock (Sync)
        {
            IntPtr form = ImportInitFormFillEnvironment(document, formInfo);
            try { ImportLoadXFA(document); } catch (EntryPointNotFoundException) { }
            return form;
        }
    }

    internal static void FORM_DoDocumentOpenAction(IntPtr form)
    {
        lock (Sync) { if (form != IntPtr.Zero) ImportDoDocumentOpenAction(form); }
    }

    internal static void FORM_DoDocumentJSAction(IntPtr form)
    {
        lock (Sync) { if (form != IntPtr.Zero) ImportDoDocumentJSAction(form); }
    }

    internal static void FORM_DoDocumentAAction(IntPtr form, NativeEnums.NativeSaveFlags flag)
    {
        lock (Sync) { if (form != IntPtr.Zero) ImportDoDocumentAAction(form, (int)flag); }
    }

    internal static void FPDFDOC_ExitFormFillEnvironment(IntPtr form)
    {
        lock (Sync) { if (form != IntPtr.Zero) ImportExitFormFillEnvironment(form); }
    }

    internal static int FPDF_GetPageCount(IntPtr document)
    {
        lock (Sync) { return ImportGetPageCount(document); }
    }

    internal static uint FPDF_GetDocPermissions(IntPtr document)
    {
        lock (Sync) { return (uint)ImportGetDocPermissions(document).ToUInt64(); }
    }

    internal static string GetFileVersionString(IntPtr document)
    {
        lock (Sync)
        {
            int version;
            if (ImportGetFileVersion(document, out version) == 0)
            {
                return string.Empty;
            }
            return (version / 10) + "." + (version % 10);
        }
    }

    internal static string GetPDFProperty(IntPtr document, string tag)
    {
        lock (Sync)
        {
            ulong length = ImportGetMetaText(document, tag, null, UIntPtr.Zero).ToUInt64();
            if (length <= 2)
            {
                return string.Empty;
            }
            byte[] buffer = new byte[length];
            ImportGetMetaText(document, tag, buffer, new UIntPtr(length));
            return Encoding.Unicode.GetString(buffer, 0, (int)length - 2);
        }
    }

    #endregion

    #region ' Save, import, flatten '

    internal static bool FPDF_SaveAsCopy(IntPtr document, NativeWriter writer, NativeWriteOptions options)
    {
        lock (Sync) { return ImportSaveAsCopy(document, writer, new UIntPtr((uint)options)) != 0; }
    }

    internal static IntPtr FPDF_CreateNewDocument()
    {
        lock (Sync) { return ImportCreateNewDocument(); }
    }

    internal static bool FPDF_CopyViewerPreferences(IntPtr dest, IntPtr src)
    {
        lock (Sync) { return ImportCopyViewerPreferences(dest, src) != 0; }
    }

    internal static bool FPDF_ImportPages(IntPtr dest, IntPtr src, string range, int index)
    {
        lock (Sync) { return ImportImportPages(dest, src, range, index) != 0; }
    }

    /// <summary>
    /// Page options have no counterpart in PDFium.
    /// </summary>
    internal static void FPDFPage_SetOption(IntPtr page, int option)
    {
    }

    /// <summary>
    /// PDFium flattens without the form handle.
    /// </summary>
    internal static int FPDFPage_Flatten(IntPtr page, IntPtr form, NativeEnums.NativeFlag flag)
    {
        lock (Sync) { return ImportPageFlatten(page, (int)flag); }
    }

    #endregion

    #region ' Pages '

    internal static IntPtr FPDF_LoadPage(IntPtr document, int index)
    {
        lock (Sync) { return ImportLoadPage(document, index); }
    }

    internal static IntPtr LoadPage(IntPtr document, int index)
    {
        return FPDF_LoadPage(document, index);
    }

    internal static void FPDF_ClosePage(IntPtr page)
    {
        lock (Sync) { if (page != IntPtr.Zero) ImportClosePage(page); }
    }

    internal static void ClosePage(IntPtr page)
    {
        FPDF_ClosePage(page);
    }

    internal static void FORM_OnAfterLoadPage(IntPtr page, IntPtr form)
    {
        lock (Sync) { if (form != IntPtr.Zero && page != IntPtr.Zero) ImportOnAfterLoadPage(page, form); }
    }

    internal static void OnAfterLoadPage(IntPtr page, IntPtr form)
    {
        FORM_OnAfterLoadPage(page, form);
    }

    internal static void FORM_OnBeforeClosePage(IntPtr page, IntPtr form)
    {
        lock (Sync) { if (form != IntPtr.Zero && page != IntPtr.Zero) ImportOnBeforeClosePage(page, form); }
    }

    internal static void OnBeforeClosePage(IntPtr page, IntPtr form)
    {
        FORM_OnBeforeClosePage(page, form);
    }

    internal static void DoPageAction(IntPtr page, IntPtr form, NativeEnums.NativeFlag flag)
    {
        lock (Sync) { if (form != IntPtr.Zero && page != IntPtr.Zero) ImportDoPageAAction(page, form, (int)flag); }
    }

    internal static void GetPageSize(IntPtr document, int index, out double width, out double height)
    {
        lock (Sync)
        {
            if (ImportGetPageSizeByIndex(document, index, out width, out height) == 0)
            {
                width = 0;
                height = 0;
            }
        }
    }

    /// <summary>
    /// The page's transformation from PDF points to a device area, from three mapped corners.
    /// </summary>
    internal static void GetPageMatrix(IntPtr page, int x, int y, int width, int height, int rotate,
        out double a, out double b, out double c, out double d, out double e, out double f)
    {
        lock (Sync)
        {
            double w = ImportGetPageWidth(page);
            double h = ImportGetPageHeight(page);
            int x0, y0, x1, y1, x2, y2;
            ImportPageToDevice(page, x, y, width, height, rotate, 0, 0, out x0, out y0);
            ImportPageToDevice(page, x, y, width, height, rotate, w, 0, out x1, out y1);
            ImportPageToDevice(page, x, y, width, height, rotate, 0, h, out x2, out y2);
            a = w == 0 ? 0 : (x1 - x0) / w;
            b = w == 0 ? 0 : (y1 - y0) / w;
            c = h == 0 ? 0 : (x2 - x0) / h;
            d = h == 0 ? 0 : (y2 - y0) / h;
            e = x0;
            f = y0;
        }
    }

    /// <summary>
    /// PDF space to the page's SizeForCustomDPI space with a top-left origin.
    /// </summary>
    internal static RectangleF ConvertToPageRect(PdfPage page, double left, double top, double right, double bottom)
    {
        SizeF size = page.SizeForCustomDPI;
        IntPtr handle = page.GetPageHandle();
        lock (Sync)
        {
            int x0, y0, x1, y1;
            int w = (int)Math.Round(size.Width), h = (int)Math.Round(size.Height);
            ImportPageToDevice(handle, 0, 0, w, h, 0, left, top, out x0, out y0);
            ImportPageToDevice(handle, 0, 0, w, h, 0, right, bottom, out x1, out y1);
            return RectangleF.FromLTRB(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
        }
    }

    internal static RectangleF ConvertToPageRect(PdfPage page, float left, float top, float right, float bottom)
    {
        return ConvertToPageRect(page, (double)left, (double)top, (double)right, (double)bottom);
    }

    #endregion

    #region ' Rendering '

    internal static IntPtr FPDFBitmap_CreateEx(int width, int height, int format, IntPtr scan0, int stride)
    {
        lock (Sync) { return ImportBitmapCreateEx(width, height, format, scan0, stride); }
    }

    internal static void FPDFBitmap_FillRect(IntPtr bitmap, int left, int top, int width, int height, uint color)
    {
        lock (Sync) { ImportBitmapFillRect(bitmap, left, top, width, height, new UIntPtr(color)); }
    }

    internal static void FPDFBitmap_Destroy(IntPtr bitmap)
    {
        lock (Sync) { if (bitmap != IntPtr.Zero) ImportBitmapDestroy(bitmap); }
    }

    internal static void RenderPageBitmap(IntPtr bitmap, IntPtr page, int x, int y, int width, int height, int rotate, NativeEnums.NativeRenderFlags flags)
    {
        lock (Sync) { ImportRenderPageBitmap(bitmap, page, x, y, width, height, rotate, (int)flags); }
    }

    internal static void DrawForms(IntPtr form, IntPtr bitmap, IntPtr page, int x, int y, int width, int height, int rotate, NativeEnums.NativeRenderFlags flags)
    {
        lock (Sync) { ImportFFLDraw(form, bitmap, page, x, y, width, height, rotate, (int)flags); }
    }

    /// <summary>
    /// Rendering to a device context exists only in Windows builds of PDFium; PDFium reports no
    /// status here.
    /// </summary>
    internal static void FPDF_RenderPageEx(IntPtr dc, IntPtr page, int x, int y, int width, int height, int rotate, NativeEnums.NativeRenderFlags flags, ref int status)
    {
        if (Environment.OSVersion.Platform == PlatformID.Unix)
        {
            throw new PlatformNotSupportedException();
        }
        lock (Sync) { ImportRenderPage(dc, page, x, y, width, height, rotate, (int)flags); }
    }

    #endregion

    #region ' Bookmarks, destinations, actions, links '

    internal static IntPtr FPDFBookmark_GetFirstChild(IntPtr document, IntPtr bookmark)
    {
        lock (Sync) { return ImportBookmarkGetFirstChild(document, bookmark); }
    }

    internal static IntPtr FPDFBookmark_GetNextSibling(IntPtr document, IntPtr bookmark)
    {
        lock (Sync) { return ImportBookmarkGetNextSibling(document, bookmark); }
    }

    internal static uint FPDFBookmark_GetTitle(IntPtr bookmark, byte[] buffer, uint length)
    {
        lock (Sync) { return (uint)ImportBookmarkGetTitle(bookmark, buffer, new UIntPtr(length)).ToUInt64(); }
    }

    internal static IntPtr FPDFBookmark_GetDest(IntPtr document, IntPtr bookmark)
    {
        lock (Sync) { return ImportBookmarkGetDest(document, bookmark); }
    }

    internal static IntPtr FPDFBookmark_GetAction(IntPtr bookmark)
    {
        lock (Sync) { return ImportBookmarkGetAction(bookmark); }
    }

    internal static uint FPDFDest_GetPageIndex(IntPtr document, IntPtr dest)
    {
        lock (Sync) { return (uint)ImportDestGetDestPageIndex(document, dest); }
    }

    /// <summary>
    /// Null for no destination; page numbers start at 1, -1 when unknown.
    /// </summary>
    internal static PdfDestination GetDestination(IntPtr document, IntPtr dest)
    {
        if (dest == IntPtr.Zero)
        {
            return null;
        }
        lock (Sync)
        {
            int index = ImportDestGetDestPageIndex(document, dest);
            PdfDestination result = new PdfDestination();
            result.Handle = dest;
            result.PageNumber = index < 0 ? -1 : index + 1;
            result.Name = result.PageNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return result;
        }
    }

    internal static PdfDestination FPDFDest_GetDestInfo(IntPtr document, IntPtr dest)
    {
        return GetDestination(document, dest);
    }

    /// <summary>
    /// Null for no action. An external-document action always carries a destination.
    /// </summary>
    internal static PdfAction GetAction(IntPtr document, IntPtr action)
    {
        if (action == IntPtr.Zero)
        {
            return null;
        }
        lock (Sync)
        {
            PdfAction result = new PdfAction();
            result.Handle = action;
            ulong type = ImportActionGetType(action).ToUInt64();
            result.Type = type <= 4 ? (PdfAction.ActionType)type : PdfAction.ActionType.Unsupported;
            result.Destination = GetDestination(document, ImportActionGetDest(document, action));
            if (result.Destination == null && result.Type == PdfAction.ActionType.ExternalDoc)
            {
                result.Destination = new PdfDestination { PageNumber = -1, Name = string.Empty };
            }
            if (result.Type == PdfAction.ActionType.Uri)
            {
                ulong length = ImportActionGetURIPath(document, action, null, UIntPtr.Zero).ToUInt64();
                byte[] buffer = new byte[length];
                if (length > 0) ImportActionGetURIPath(document, action, buffer, new UIntPtr(length));
                result.ActionURL = length > 0 ? Encoding.ASCII.GetString(buffer, 0, (int)length - 1) : string.Empty;
            }
            else if (result.Type == PdfAction.ActionType.ExternalDoc || result.Type == PdfAction.ActionType.Application)
            {
                ulong length = ImportActionGetFilePath(action, null, UIntPtr.Zero).ToUInt64();
                byte[] buffer = new byte[length];
                if (length > 0) ImportActionGetFilePath(action, buffer, new UIntPtr(length));
                result.ActionURL = length > 0 ? Encoding.UTF8.GetString(buffer, 0, (int)length - 1) : string.Empty;
            }
            return result;
        }
    }

    internal static PdfAction FPDFAction_GetActionInfo(IntPtr document, IntPtr action)
    {
        return GetAction(document, action);
    }

    internal static bool EnumLinks(IntPtr page, ref int position, out IntPtr link)
    {
        lock (Sync) { return ImportLinkEnumerate(page, ref position, out link) != 0; }
    }

    internal static IntPtr GetLinkDest(IntPtr document, IntPtr link)
    {
        lock (Sync) { return ImportLinkGetDest(document, link); }
    }

    internal static IntPtr GetLinkAction(IntPtr link)
    {
        lock (Sync) { return ImportLinkGetAction(link); }
    }

    internal static bool GetLinkRect(IntPtr link, NativeRect rect)
    {
        lock (Sync) { return ImportLinkGetAnnotRect(link, rect) != 0; }
    }

    /// <summary>
    /// The web links found in the page text, each with its URL and areas.
    /// </summary>
    internal static List<FormField> GetWebLinks(PdfPage page)
    {
        List<FormField> result = new List<FormField>();
        IntPtr textPage = page.GetTextPageHandle();
        lock (Sync)
        {
            IntPtr links = ImportLinkLoadWebLinks(textPage);
            if (links == IntPtr.Zero)
            {
                return result;
            }
            try
            {
                int count = ImportLinkCountWebLinks(links);
                for (int i = 0; i < count; i++)
                {
                    int length = ImportLinkGetURL(links, i, null, 0);
                    byte[] buffer = new byte[Math.Max(length, 1) * 2];
                    ImportLinkGetURL(links, i, buffer, length);
                    FormField field = new FormField();
                    field.Url = Encoding.Unicode.GetString(buffer, 0, Math.Max(length - 1, 0) * 2);
                    field.SetKind(ObjectKind.Link);
                    field.SetPageNumber(page.PageNumber);
                    RectangleF bounds = RectangleF.Empty;
                    int rects = ImportLinkCountRects(links, i);
                    for (int r = 0; r < rects; r++)
                    {
                        double left, top, right, bottom;
                        if (ImportLinkGetRect(links, i, r, out left, out top, out right, out bottom) != 0)
                        {
                            RectangleF area = ConvertToPageRect(page, left, top, right, bottom);
                            field.GetAreas().Add(area);
                            bounds = bounds.IsEmpty ? area : RectangleF.Union(bounds, area);
                        }
                    }
                    field.SetRectangle(bounds);
                    result.Add(field);
                }
            }
            finally
            {
                ImportLinkCloseWebLinks(links);
            }
        }
        return result;
    }

    #endregion

    #region ' Text '

    internal static IntPtr LoadTextPage(IntPtr page)
    {
        lock (Sync) { return page == IntPtr.Zero ? IntPtr.Zero : ImportTextLoadPage(page); }
    }

    internal static void CloseTextPage(IntPtr textPage)
    {
        lock (Sync) { if (textPage != IntPtr.Zero) ImportTextClosePage(textPage); }
    }

    internal static int FPDFText_CountChars(IntPtr textPage)
    {
        lock (Sync) { return ImportTextCountChars(textPage); }
    }

    internal static int CountChars(IntPtr textPage)
    {
        return FPDFText_CountChars(textPage);
    }

    /// <summary>
    /// The text page is parsed when it is loaded.
    /// </summary>
    internal static void ParseTextPage(IntPtr textPage, int start, int count)
    {
    }

    internal static int FPDFText_GetText(IntPtr textPage, int start, int count, byte[] result)
    {
        lock (Sync) { return ImportTextGetText(textPage, start, count, result); }
    }

    internal static int GetText(IntPtr textPage, int start, int count, byte[] result)
    {
        return FPDFText_GetText(textPage, start, count, result);
    }

    internal static bool FPDFText_GetCharBox(IntPtr textPage, int index, out double left, out double right, out double bottom, out double top)
    {
        lock (Sync) { return ImportTextGetCharBox(textPage, index, out left, out right, out bottom, out top) != 0; }
    }

    internal static bool GetCharBox(IntPtr textPage, int index, out double left, out double right, out double bottom, out double top)
    {
        return FPDFText_GetCharBox(textPage, index, out left, out right, out bottom, out top);
    }

    /// <summary>
    /// The search text is UTF-16LE; PDFium reads it up to a NUL, which is appended here.
    /// </summary>
    internal static IntPtr FPDFText_FindStart(IntPtr textPage, byte[] findWhat, NativeEnums.NativeSearchFlags flags, int start)
    {
        byte[] text = new byte[findWhat.Length + 2];
        Array.Copy(findWhat, text, findWhat.Length);
        lock (Sync) { return ImportTextFindStart(textPage, text, new UIntPtr((uint)flags), start); }
    }

    internal static bool FPDFText_FindNext(IntPtr search)
    {
        lock (Sync) { return search != IntPtr.Zero && ImportTextFindNext(search) != 0; }
    }

    internal static int FPDFText_GetSchResultIndex(IntPtr search)
    {
        lock (Sync) { return ImportTextGetSchResultIndex(search); }
    }

    internal static int FPDFText_GetSchCount(IntPtr search)
    {
        lock (Sync) { return ImportTextGetSchCount(search); }
    }

    internal static void FPDFText_FindClose(IntPtr search)
    {
        lock (Sync) { if (search != IntPtr.Zero) ImportTextFindClose(search); }
    }

    #endregion

    #region ' Page objects '

    internal static int GetPageObjectCount(IntPtr page)
    {
        lock (Sync) { return ImportPageCountObjects(page); }
    }

    internal static IntPtr GetPageObject(IntPtr page, int index)
    {
        lock (Sync) { return ImportPageGetObject(page, index); }
    }

    internal static NativeObjectType GetPageObjectType(IntPtr pageObject)
    {
        lock (Sync) { return (NativeObjectType)ImportPageObjGetType(pageObject); }
    }

    internal static void GetObjectBounds(IntPtr pageObject, PdfPage page, out float left, out float top, out float right, out float bottom)
    {
        lock (Sync)
        {
            if (ImportPageObjGetBounds(pageObject, out left, out bottom, out right, out top) == 0)
            {
                left = top = right = bottom = 0;
            }
        }
    }

    /// <summary>
    /// The text of a text object with its font program; every character gets the object's angle.
    /// </summary>
    internal static void GetTextObjectChars(IntPtr textObject, IntPtr textPage, out byte[] fontFile, out char[] charCodes, out float[] charAngles)
    {
        lock (Sync)
        {
            ulong length = ImportTextObjGetText(textObject, textPage, null, UIntPtr.Zero).ToUInt64();
            byte[] buffer = new byte[Math.Max(length, 2)];
            if (length > 0) ImportTextObjGetText(textObject, textPage, buffer, new UIntPtr(length));
            charCodes = Encoding.Unicode.GetString(buffer, 0, (int)Math.Max(length, 2) - 2).ToCharArray();

            fontFile = new byte[0];
            IntPtr font = ImportTextObjGetFont(textObject);
            UIntPtr required;
            if (font != IntPtr.Zero && ImportFontGetFontData(font, null, UIntPtr.Zero, out required) != 0 && required.ToUInt64() > 0)
            {
                fontFile = new byte[required.ToUInt64()];
                ImportFontGetFontData(font, fontFile, required, out required);
            }

            NativeMatrix matrix;
            float angle = 0;
            if (ImportPageObjGetMatrix(textObject, out matrix) != 0)
            {
                angle = (float)(Math.Atan2(matrix.b, matrix.a) * 180.0 / Math.PI);
            }
            charAngles = new float[charCodes.Length];
            for (int i = 0; i < charAngles.Length; i++)
            {
                charAngles[i] = angle;
            }
        }
    }

    internal static float GetTextObjectFontSize(IntPtr textObject)
    {
        lock (Sync)
        {
            float size;
            return ImportTextObjGetFontSize(textObject, out size) != 0 ? size : 0;
        }
    }

    /// <summary>
    /// The image of an image object as a new 32-bit ARGB bitmap, null when PDFium gives none.
    /// </summary>
    internal static Bitmap GetImageObjectBitmap(IntPtr imageObject)
    {
        lock (Sync)
        {
            IntPtr source = ImportImageObjGetBitmap(imageObject);
            if (source == IntPtr.Zero)
            {
                return null;
            }
            try
            {
                int width = ImportBitmapGetWidth(source);
                int height = ImportBitmapGetHeight(source);
                int stride = ImportBitmapGetStride(source);
                int format = ImportBitmapGetFormat(source);
                IntPtr buffer = ImportBitmapGetBuffer(source);
                if (width <= 0 || height <= 0 || buffer == IntPtr.Zero)
                {
                    return null;
                }
                int bytesPerPixel = format == 1 ? 1 : format == 2 ? 3 : 4;
                byte[] pixels = new byte[stride * height];
                Marshal.Copy(buffer, pixels, 0, pixels.Length);

                Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                BitmapData data = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                try
                {
                    byte[] row = new byte[width * 4];
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            int s = y * stride + x * bytesPerPixel;
                            byte b = pixels[s], g = bytesPerPixel == 1 ? b : pixels[s + 1], r = bytesPerPixel == 1 ? b : pixels[s + 2];
                            byte a = format == 4 || format == 5 ? pixels[s + 3] : (byte)255;
                            row[x * 4] = b;
                            row[x * 4 + 1] = g;
                            row[x * 4 + 2] = r;
                            row[x * 4 + 3] = a;
                        }
                        Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                    }
                }
                finally
                {
                    result.UnlockBits(data);
                }
                return result;
            }
            finally
            {
                ImportBitmapDestroy(source);
            }
        }
    }

    #endregion
}
