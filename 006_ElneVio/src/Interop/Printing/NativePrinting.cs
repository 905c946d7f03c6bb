/*
 * Wraps a native PDF engine that is embedded in the program's resources and loaded into memory on
 * first use. GetLibrary decodes and loads the engine once, and each Get*Proc method then looks up
 * one exported function by a name taken from StringTable, caching the address in a static field.
 * Each public method fetches its function pointer, copies its string arguments into unmanaged
 * UTF-16 memory, wraps the pointer in a delegate and calls it. Every path goes through GetLibrary,
 * so whichever public method runs first pays the loading cost.
 */
using ElneVio;
using ElneVio.Properties;
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Interop.Printing
{
    internal static partial class NativePrinting
    {
        #region Declarations

        /// <summary>
        /// Pointer to the loaded engine, shared by every lookup below; it stays null until
        /// GetLibrary runs, and a null value means the engine has not been loaded yet.
        /// </summary>
        private static unsafe NativeLoader.LoadedLibrary* library;

        /// <summary>
        /// Cached addresses of engine functions, one per public method; each is null until its
        /// getter has looked it up once.
        /// </summary>
        private static unsafe ulong* printProc;
        private static unsafe ulong* pageCountProc;
        private static unsafe ulong* renderProc;
        private static unsafe ulong* validateProc;
        private static unsafe ulong* passwordProc;
        private static unsafe ulong* taintedProc;

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr hObject);

        #endregion

        #region Methods
        /// <summary>
        /// Decodes the embedded resource using a string from StringTable and passes the bytes to
        /// NativeLoader.Load; the result is stored so later calls return the same library without
        /// decoding again.
        /// </summary>
        private static unsafe NativeLoader.LoadedLibrary* GetLibrary()
        {
            if (library == null)
            {
                byte[] image = ResourceReader.Decode(Resources.en64c
                    , StringTable.GetString(14)
                    );
                library = NativeLoader.Load(image);
            }
            return library;
        }
        /// <summary>
        /// Copies text into unmanaged memory as UTF-16 and returns a raw byte pointer, because
        /// NativeLoader.GetProcAddress takes the function name in that form.
        /// </summary>
        private static unsafe byte* ToUnicodePointer(string text)
        {
            return (byte*)Marshal.StringToHGlobalUni(text).ToPointer();
        }
        /// <summary>
        /// Loads the library if needed before looking up the function, since GetProcAddress needs
        /// the loaded library pointer; the same lazy pattern repeats in each getter below.
        /// </summary>
        private static unsafe ulong* GetPrintProc()
        {
            if (printProc == null)
            {
                library = GetLibrary();
                printProc = NativeLoader.GetProcAddress(library, ToUnicodePointer(StringTable.GetString(46)));
            }
            return printProc;
        }
        private static unsafe ulong* GetPageCountProc()
        {
            if (pageCountProc == null)
            {
                library = GetLibrary();
                pageCountProc = NativeLoader.GetProcAddress(library, ToUnicodePointer(StringTable.GetString(82)));
            }
            return pageCountProc;
        }
        private static unsafe ulong* GetRenderProc()
        {
            if (renderProc == null)
            {
                library = GetLibrary();
                renderProc = NativeLoader.GetProcAddress(library, ToUnicodePointer(StringTable.GetString(112)));
            }
            return renderProc;
        }
        private static unsafe ulong* GetValidateProc()
        {
            if (validateProc == null)
            {
                library = GetLibrary();
                validateProc = NativeLoader.GetProcAddress(library, ToUnicodePointer(
                    StringTable.GetString(140)));
            }
            return validateProc;
        }
        private static unsafe ulong* GetPasswordProc()
        {
            if (passwordProc == null)
            {
                library = GetLibrary();
                passwordProc = NativeLoader.GetProcAddress(library,
                    ToUnicodePointer(StringTable.GetString(182)));
            }
            return passwordProc;
        }
        private static unsafe ulong* GetTaintedProc()
        {
            if (taintedProc == null)
            {
                library = GetLibrary();
                taintedProc = NativeLoader.GetProcAddress(library,
                    ToUnicodePointer(StringTable.GetString(216)));
            }
            return taintedProc;
        }
        #endregion

        #region Unsafe

        #region GetPageCount
        /// <summary>
        /// Returns the engine's integer result unchanged, with no translation or error check on
        /// this side; options defaults to empty and is still passed as a terminated string.
        /// </summary>
        public static unsafe int GetPageCount(
            string fileName
            , string options = ""
            )
        {
            pageCountProc = GetPageCountProc();
            IntPtr file = Marshal.StringToHGlobalUni(fileName + '\0'), option = Marshal.StringToHGlobalUni(options + '\0');
            // The raw address is turned into a StartJobDelegate on every call, so that delegate's
            // signature must match what the engine function expects.
            StartJobDelegate function = (StartJobDelegate)Marshal.GetDelegateForFunctionPointer(new IntPtr((void*)pageCountProc), typeof(StartJobDelegate));
            int result = function(file
                    , option);
            Marshal.FreeHGlobal(file);
            Marshal.FreeHGlobal(option);
            return result;
        }
        #endregion

        #region PrintPdf
        /// <summary>
        /// The enum values are passed to the engine as plain ints, so their numbering must match
        /// what the engine expects; owner is passed through as the parent window handle for any
        /// dialog.
        /// </summary>
        public static unsafe int PrintPdf(
            string fileName
            , string printerName
            , IntPtr owner
            , PdfPrint.RangeTypes rangeType
            , PdfPrint.ScaleTypes scaleType
            , string pages
            , bool showDialog
            , string options = ""
            )
        {
            printProc = GetPrintProc();
            IntPtr printer = Marshal.StringToHGlobalUni(printerName + '\0')
                , file = Marshal.StringToHGlobalUni(fileName + '\0')
                , range = Marshal.StringToHGlobalUni(pages + '\0')
                , option = Marshal.StringToHGlobalUni(options + '\0');
            PrintOptionsDelegate function = (PrintOptionsDelegate)Marshal.GetDelegateForFunctionPointer(new IntPtr((void*)printProc)
                  , typeof(PrintOptionsDelegate));

            // The arguments must follow PrintOptionsDelegate's order exactly; the third and fourth
            // arguments are always false and IntPtr.Zero here.
            int result = function(file
                  , printer
                  , false
                  , IntPtr.Zero
                  , owner
                  , (int)rangeType
                  , (int)scaleType
                  , range
                  , showDialog
                  , option);
            Marshal.FreeHGlobal(printer);
            Marshal.FreeHGlobal(file);
            Marshal.FreeHGlobal(range);
            Marshal.FreeHGlobal(option);
            return result;
        }
        #endregion

        #region RenderPage
        /// <summary>
        /// The engine returns a GDI bitmap handle rather than pixel data, and it is turned into a
        /// managed Bitmap before the method returns.
        /// </summary>
        public static unsafe Bitmap RenderPage(
            string fileName
            , int page
            , int maxWidth
            , bool antialias
            , string options = ""
            )
        {
            renderProc = GetRenderProc();
            IntPtr file = Marshal.StringToHGlobalUni(fileName + '\0'), option = Marshal.StringToHGlobalUni(options + '\0');
            RenderDelegate function = (RenderDelegate)Marshal.GetDelegateForFunctionPointer(new IntPtr((void*)renderProc)
                  , typeof(RenderDelegate));
            IntPtr hBitmap = function(file
                , page, maxWidth
                , antialias, option);
            Marshal.FreeHGlobal(file);
            Marshal.FreeHGlobal(option);
            try
            {
                // Image.FromHbitmap makes a managed copy of the GDI bitmap, so the native handle can
                // be released right afterwards.
                return Image.FromHbitmap(hBitmap);
            }
            finally
            {
                // Deletes the GDI handle once the copy exists, or the copy failed; doing this before
                // FromHbitmap would leave nothing to copy.
                DeleteObject(hBitmap);
            }
        }
        #endregion

        #region ValidatePdf
        /// <summary>
        /// Returns the engine's verdict on the file directly; any exception from loading or lookup
        /// reaches the caller.
        /// </summary>
        public static unsafe bool ValidatePdf(
            string fileName)
        {
            validateProc = GetValidateProc();
            IntPtr file = Marshal.StringToHGlobalUni(fileName + '\0');
            QueryDelegate function = (QueryDelegate)Marshal.GetDelegateForFunctionPointer(new IntPtr((void*)validateProc)
                  , typeof(QueryDelegate)
                  );
            bool result = function(file);
            Marshal.FreeHGlobal(file);
            return result;
        }
        #endregion

        #region UpdatePassword
        /// <summary>
        /// An empty password is the default and is sent as a terminated empty string, not as a null
        /// pointer.
        /// </summary>
        public static unsafe bool UpdatePassword(
            string fileName
            , string password = ""
            )
        {
            passwordProc = GetPasswordProc();
            IntPtr file = Marshal.StringToHGlobalUni(fileName + '\0')
                , secret = Marshal.StringToHGlobalUni(password + '\0');
            SetupDelegate function = (SetupDelegate)Marshal.GetDelegateForFunctionPointer(new IntPtr((void*)passwordProc)
                  , typeof(SetupDelegate));
            bool result = function(file
                  , secret);
            Marshal.FreeHGlobal(file);
            Marshal.FreeHGlobal(secret);
            return result;
        }
        #endregion

        #region IsTainted
        /// <summary>
        /// Passes only the file name and returns the engine's boolean result unchanged.
        /// </summary>
        public static unsafe bool IsTainted(string fileName)
        {
            taintedProc = GetTaintedProc();
            IntPtr file = Marshal.StringToHGlobalUni(fileName + '\0');
            OptionDelegate function = (OptionDelegate)Marshal.GetDelegateForFunctionPointer(new IntPtr((void*)taintedProc)
                    , typeof(OptionDelegate));
            bool result = function(file);
            Marshal.FreeHGlobal(file);
            return result;
        }
        #endregion
        #endregion

        /// <summary>
        /// Sets every cached pointer to null so that the first call to each getter performs its
        /// load or lookup.
        /// </summary>
        static unsafe NativePrinting()
        {
            library = null;
            printProc = null;
            pageCountProc = null;
            renderProc = null;
            validateProc = null;
            passwordProc = null;
            taintedProc = null;
        }
    }
}
