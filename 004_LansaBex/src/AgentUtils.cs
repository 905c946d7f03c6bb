using Weltador.Application.Docman.MacroManagement;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace LansaBex
{
    internal static class AgentUtils
    {
        // An absolute local path: a drive letter on Windows, a leading '/' where that is the separator
        internal static readonly string AbsolutePathPattern = Path.DirectorySeparatorChar == '/' ? "^/" : @"^[A-Za-z]:[\\\/]";

        internal static void ValidateDownloadPath(string path)
        {
            // Reject UNC paths for security
            if (path.StartsWith(@"\\"))
            {
                throw new Exception("Network paths are not supported for security reasons. Please map the network location to a drive letter.");
            }
            
            // Require absolute path (drive letter)
            if (!Regex.IsMatch(path, AbsolutePathPattern))
            {
                throw new Exception("The path must be an absolute path.");
            }

            // Check if directory exists and is accessible
            string normalized = Path.GetFullPath(path);
            if (!Directory.Exists(normalized))
            {
                throw new Exception("Directory does not exist or is not accessible: " + normalized);
            }
        }

        internal static void ValidateMandatoryParameter(string paramname, string param)
        {
            if (string.IsNullOrEmpty(param))
            {
                throw new Exception("Missing or empty mandatory parameter: " + paramname);
            }
        }

        internal static string DefaultToDownloadFolder(string filename)
        {
            // Sanitize the filename to remove invalid chars
            filename = sanitizeFilename(filename);

            if (filename.IndexOf(':') < 0 && !filename.StartsWith("\\\\") && !filename.StartsWith("//")
                && !(Path.DirectorySeparatorChar == '/' && filename.StartsWith("/")))
            {
                string downloads = KnownFolders.GetPath(KnownFolder.Downloads);
                string combined = downloads + ("\\/".Contains(filename[0].ToString()) ? filename : Path.DirectorySeparatorChar + filename);
                string root = Path.GetFullPath(downloads).TrimEnd('\\', '/');
                string full = Path.GetFullPath(combined).TrimEnd('\\', '/');
                if (!full.Equals(root, StringComparison.OrdinalIgnoreCase) &&
                    !full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    throw new Exception("The file name must stay inside the Downloads folder: " + filename);
                }
                return combined;
            }
            else
                return filename;
        }

        // Remove invalid characters from filenames
        private static string sanitizeFilename(string filename)
        {
            // preserve the file:// in URLs ... also preserver UNC shortcuts
            if (!filename.ToLower().StartsWith("file://") && Path.DirectorySeparatorChar == '\\')
            {
                filename = filename.Replace('/', '\\');
                if (filename.StartsWith("\\\\")) filename = "\\\\" + filename;
                filename = filename.Replace("\\\\", "\\");
            }
            string invalidChars = Regex.Escape(new string(Path.GetInvalidPathChars()));
            string invalidRegStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);

            return Regex.Replace(filename, invalidRegStr, "_");
        }

        // a very very basic function to replace "filtered down" projection from OData Urls
        internal static string GetProjectionUrlFromODataOrContext(string oDataUrl, string contextSvc)
        {
            return ODataUrlStartsWithProjectionName(oDataUrl)
                ? GetBaseUrl(contextSvc) + GetProjectionNameFromODataUrl(oDataUrl)
                : contextSvc;
        }

        private static string GetBaseUrl(string contextSvc) => new Regex(@"(https?://.*/)[A-Za-z]+\.svc$").Match(contextSvc).Groups[1].ToString();
        private static bool ODataUrlStartsWithProjectionName(string oDataUrl) => GetProjectionMatchFromODataUrl(oDataUrl).Success;
        private static string GetProjectionNameFromODataUrl(string oDataUrl) => GetProjectionMatchFromODataUrl(oDataUrl).Groups[1].ToString();
        private static Match GetProjectionMatchFromODataUrl(string oDataUrl) => new Regex(@"^([A-Za-z]+\.svc)/(.*)").Match(oDataUrl);

        internal static string GetODataWithoutProjection(string oDataUrl)
        {
            return ODataUrlStartsWithProjectionName(oDataUrl)
                ? GetProjectionMatchFromODataUrl(oDataUrl).Groups[2].ToString()
                : oDataUrl;
        }

        internal static string GetChromeVersion()
        {
            string platformKey = @"HKEY_CURRENT_USER\Software\Google\Chrome\BLBeacon";
            return (string)Registry.GetValue(platformKey, "version", null);
        }
    }
}
