/*
 * Holds an outgoing mail attachment's path and optional display name. The two-argument constructor
 * scans the path for any character above 127 and, if one is found, asks kernel32 for the short
 * path, keeping the given path when that call returns zero.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Linq;

namespace Weltador.Fnd.Mail
{
   public class Attachment
   {
      [DllImport("kernel32.dll", EntryPoint = "GetShortPathName", CharSet = CharSet.Auto, BestFitMapping = false, ThrowOnUnmappableChar = true)]
      private static extern uint GetShortPathName(
        [MarshalAs(UnmanagedType.LPTStr)]
        string path,
        [MarshalAs(UnmanagedType.LPTStr)]
        StringBuilder shortPath,
        int shortPathLength);

      private string pathName;
      private string fileName;

      public string PathName
      {
         get { return pathName; }
         set { pathName = value; }
      }

      public string FileName
      {
         get { return fileName; }
         set { fileName = value; }
      }

      /// <summary>
      /// Leaves the display name null.
      /// </summary>
      public Attachment( string pathName )
         : this( pathName, null )
      {
      }

      public Attachment( string pathName, string fileName )
      {
         FileName = fileName;
         if( ContainsNonAsciiCharacter(pathName) )
         {
            StringBuilder shortPath = new StringBuilder(255);
            // A zero return signals failure (or no kernel32), so the else branch keeps the path as given.
            uint length;
            try { length = GetShortPathName(pathName, shortPath, shortPath.Capacity); }
            catch( System.EntryPointNotFoundException ) { length = 0; } // no kernel32 (Mono)
            if( length != 0 )
            {
               PathName = shortPath.ToString();
            }
            else
            {
               PathName = pathName;
            }
         }
         else
         {
            PathName = pathName;
         }
      }

      private bool ContainsNonAsciiCharacter(string inputString)
      {
         // 127 is the last ASCII code, so a path with "é" (code 233) counts as non-ASCII and gets
         // shortened.
         const int MaxAsciiCode = 127;
         return inputString.Any(c => c > MaxAsciiCode);
      }
   }
}
