/*
 * The toolbar's e-mail hand-off: keeps the file to attach (SetAttachment) and opens the desktop's mail
 * program with a new message carrying it (SendMail), returning once the program has the file
 * (the toolbar deletes its temporary copy right after). On Windows through Simple MAPI
 * (MAPISendMail with its dialog), elsewhere through xdg-email (xdg-utils). Failures are logged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace PdfViewerControl
{
    internal class EmailSender
    {
        private string attachment;

        public void SetAttachment(string fileName)
        {
            attachment = fileName;
        }

        public void SendMail(string subject, string body)
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    SendWithXdgEmail(subject, body);
                else
                    SendWithMapi(subject, body);
            }
            catch (Exception ex)
            {
                Logger.Instance().Log("EmailSender: " + ex.Message, LogLevel.ERROR);
            }
        }

        private void SendWithXdgEmail(string subject, string body)
        {
            var info = new ProcessStartInfo("xdg-email") { UseShellExecute = false };
            info.Arguments = "--subject " + Quote(subject) + " --body " + Quote(body)
                + (string.IsNullOrEmpty(attachment) ? "" : " --attach " + Quote(attachment));
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                    Logger.Instance().Log("EmailSender: xdg-email exit code " + process.ExitCode, LogLevel.ERROR);
            }
        }

        private static string Quote(string value)
        {
            return "\"" + (value ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position = -1;
            public string path;
            public string name;
            public IntPtr type;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        private const int MAPI_LOGON_UI = 0x1, MAPI_DIALOG = 0x8;

        private void SendWithMapi(string subject, string body)
        {
            var message = new MapiMessage { subject = subject, noteText = body };
            IntPtr files = IntPtr.Zero;
            try
            {
                if (!string.IsNullOrEmpty(attachment))
                {
                    var file = new MapiFileDesc { path = attachment, name = Path.GetFileName(attachment) };
                    files = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiFileDesc)));
                    Marshal.StructureToPtr(file, files, false);
                    message.fileCount = 1;
                    message.files = files;
                }
                int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_DIALOG | MAPI_LOGON_UI, 0);
                if (result > 1)
                    Logger.Instance().Log("EmailSender: MAPISendMail error " + result, LogLevel.ERROR);
            }
            finally
            {
                if (files != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(files, typeof(MapiFileDesc));
                    Marshal.FreeHGlobal(files);
                }
            }
        }
    }
}
