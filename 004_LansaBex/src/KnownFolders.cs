using System;
using System.IO;
using System.Runtime.InteropServices;

namespace LansaBex
{
    public enum KnownFolder
    {
        Contacts,
        Desktop,
        Documents,
        Downloads,
        Favorites,
        Links,
        Music,
        Pictures,
        SavedGames,
        SavedSearches,
        Videos
    }

    public static class KnownFolders
    {
        private static readonly string[] _guids =
        {
            "{56784854-C6CB-462B-8169-88E350ACB882}", // Contacts
            "{B4BFCC3A-DB2C-424C-B029-7FE99A87C641}", // Desktop
            "{FDD39AD0-238F-46AF-ADB4-6C85480369C7}", // Documents
            "{374DE290-123F-4565-9164-39C4925E467B}", // Downloads
            "{1777F761-68AD-4D8A-87BD-30B759FA33DD}", // Favorites
            "{BFB9D5E0-C6A9-404C-B2B2-AE6DB6AF4968}", // Links
            "{4BD8D571-6D19-48D3-BE97-422220080E43}", // Music
            "{33E28130-4E1E-4676-835A-98395C3BC3BB}", // Pictures
            "{4C5C32FF-BB9D-43B0-B5B4-2D72E54EAAA4}", // SavedGames
            "{7D1D3A04-DEBB-4115-95CF-2F29DA2920DA}", // SavedSearches
            "{18989B1D-99B5-455B-841C-AB7C74E4DDFC}", // Videos
        };

        public static string GetPath(KnownFolder knownFolder)
        {
            if (Path.DirectorySeparatorChar == '/')
                return GetUnixPath(knownFolder);
            int result = SHGetKnownFolderPath(new Guid(_guids[(int)knownFolder]), 0, IntPtr.Zero, out IntPtr outPath);
            if (result < 0)
                throw new ExternalException("Unable to retrieve the known folder path.", result);
            string path = Marshal.PtrToStringUni(outPath);
            Marshal.FreeCoTaskMem(outPath);
            return path;
        }

        // The XDG user folder (XDG_<NAME>_DIR), else the folder of that name in the home folder.
        private static string GetUnixPath(KnownFolder knownFolder)
        {
            string name = knownFolder.ToString();
            string xdgName = knownFolder == KnownFolder.Downloads ? "DOWNLOAD" : name.ToUpperInvariant();
            string xdg = Environment.GetEnvironmentVariable("XDG_" + xdgName + "_DIR");
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return string.IsNullOrEmpty(xdg) ? Path.Combine(home, name) : xdg;
        }

        [DllImport("Shell32.dll")]
        private static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, IntPtr hToken, out IntPtr ppszPath);
    }
}
