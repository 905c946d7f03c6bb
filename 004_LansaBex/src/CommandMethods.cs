/*
 * Carries out the agent's commands against the local machine: it reads and writes per-user
 * registry properties, resolves and picks folders and files, moves files to and from an OData
 * service, opens and prints them, reports printer details, and runs document macros. Most commands
 * validate their arguments, resolve relative names into the download folder, and then act.
 * Commands that take several files expect them joined by the record-separator character, and split
 * them into one call per file of a private worker method. The constructor's logger, context and
 * app are shared by every command, and the "detailed" log level adds extra request and response
 * lines to the log. Combined commands always finish the download before the file is opened,
 * printed or mailed.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows.Forms;
using static System.String;
using System.Web;
using Weltador.Fnd.Mail;
using Newtonsoft.Json;
using System.Drawing.Printing;
using System.Diagnostics;
using System.Text;
using Weltador.Application.Docman.MacroManagement;
using System.Net.Http;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace LansaBex
{
    public partial class CommandMethods
    {
        /// <summary>
        /// Shared by every instance: the send handler sets it when a mail item is sent.
        /// </summary>
        private static bool mailWasSent = false;
        private AgentLogger logger;
        AgentContext context;
        AurenaAgentTrayApp app;
        public const string VERSION = "0.1";
        /// <summary>
        /// Static, so one mail item is held at a time for all instances.
        /// </summary>
        static Microsoft.Office.Interop.Outlook.MailItem outlookMessage;
        /// <summary>
        /// Application context whose message loop the mail close handler ends; static because the
        /// static handlers have no instance to reach.
        /// </summary>
        private static ApplicationContext _context;
        /// <summary>
        /// Several-file arguments put this character between their values, e.g. "a.pdf" + RS +
        /// "b.pdf" names two files.
        /// </summary>
        private char RS = (char)30; //ASCII value of Record Separator
        /// <summary>
        /// Read once per instance, when it is built; only the value "detailed" turns on the extra
        /// request and response logging in the commands below.
        /// </summary>
        string logLevel=getLogLevel();

        public CommandMethods()
        {
            
        }
                
        /// <summary>
        /// The dynamic context is converted to AgentContext at run time on assignment, and its svc
        /// and url members are used later to build service addresses.
        /// </summary>
        public CommandMethods(AgentLogger logger, dynamic context, AurenaAgentTrayApp app)
        {
            this.logger = logger;
            this.context = context;
            this.app = app;
        }
        

        #region COMMAND METHODS

        public string Hello()
        {
            return "Hi!";
        }

        public string Echo(string text)
        {
            // Null and the empty string both get the prompt reply instead of an echo.
            if (IsNullOrEmpty(text))
                return "Say something!";
            else
                return text;
        }

        /// <summary>
        /// <c>GetLocalProperty(<value><property> <typeparamref name="domain"/></property> <typeparamref name="property"/></value>)</c>
        /// <para>Example: <c>GetLocalProperty("Shortcuts.Apps","ApurnaClient")</c></para>
        /// </summary>
        public string GetLocalProperty(string domain, string property)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(domain), domain);
            AgentUtils.ValidateMandatoryParameter("name", property);
            // A slash in the domain becomes a subkey step, so "Shortcuts/Apps" reads from the
            // subkey Shortcuts\Apps under the fixed per-user software key.
            var registryKey = @"HKEY_CURRENT_USER\Software\WELTADOR\" + domain.Replace('/', '\\');
            // A missing key or value yields null; the cast throws if the stored value is not a
            // string.
            return (string)Registry.GetValue(registryKey, property, null);
        }


        /// <summary>
        /// <c>SetLocalProperty(<value><dompertyain>[<c><property></c>]<domain type="System.String"/>domain</value><value>[<c><property></c>]<property type="System.String"/>property</value><value>[<c><property></c>]<value type="System.String"/>value</value>)</c>
        /// </summary>
        public void SetLocalProperty(string domain, string property, string value)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(domain), domain);
            AgentUtils.ValidateMandatoryParameter(nameof(property), property);
            AgentUtils.ValidateMandatoryParameter(nameof(value), value);
            // Only the DocumentFolder property, in any letter case, has its value checked as a
            // download path before it is stored.
            if (property.Equals("DocumentFolder", StringComparison.OrdinalIgnoreCase))
            {
                AgentUtils.ValidateDownloadPath(value);
            }
            var registryKey = @"HKEY_CURRENT_USER\Software\WELTADOR\" + domain.Replace('/', '\\');
            // Registry.SetValue creates the key if it is missing and stores the value as a string.
            Registry.SetValue(registryKey, property, value);
        }

        /// <summary>
        /// <c>GetLocalFolder(<value><folder><typeparamref name="folder"/></folder></value>)</c>
        /// <para>Example: <c>GetLocalFolder("Downloads")</c></para>
        /// </summary>
        public string GetLocalFolder(string folder)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(folder), folder);
            // The two application-data names are matched in any case; every other name goes to the
            // known-folder lookup.
            if ("appdata".Equals(folder.ToLower()))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
            else if ("localappdata".Equals(folder.ToLower()))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            else
            {
                // Enum.Parse here is case-sensitive and throws for a name that is not a
                // KnownFolder member, so "Downloads" works but "downloads" does not.
                return KnownFolders.GetPath((KnownFolder)Enum.Parse(typeof(KnownFolder), folder));
            }
        }

        /// <summary>
        /// <c>ChooseLocalFolder(<value></value>)</c>
        /// </summary>
        public string ChooseLocalFolder(string description)
        {
            // Bringing the main form forward and making it topmost keeps the dialog, which is
            // owned by that form, in front of other windows.
            app.MainForm.Activate();
            app.MainForm.Focus();
            app.MainForm.TopMost = true;

            string result = null;

            // The dialog runs on its own thread, set to a single-threaded apartment as Windows
            // Forms common dialogs require.
            Thread tr = new Thread(() =>
            {
                var browseDlg = new FolderBrowserDialog()
                    {
                        Description = IsNullOrEmpty(description) ? "" : description,
                        ShowNewFolderButton = true
                    };
                if (browseDlg.ShowDialog(app.MainForm) == DialogResult.OK)
                {
                    result = browseDlg.SelectedPath;
                }
            });

            tr.SetApartmentState(ApartmentState.STA);
            tr.Start();
            // Join blocks the caller until the dialog closes, so the method returns the chosen
            // path, or null when the user cancels.
            tr.Join();

            return result;
        }

        /// <summary>
        /// <c>ChooseLocalFile(<value><title><typeparamref name="title"/></title></value><value><folder><typeparamref name="folder"/></folder></value><value><filter><typeparamref name="filter"/></filter></value>)</c>
        /// </summary>
        public string ChooseLocalFile(string title, string folder, string filter)
        {
            app.MainForm.Activate();
            app.MainForm.Focus();
            app.MainForm.TopMost = true;

            string result = null;

            Thread tr = new Thread(() =>
            {
                // Each unset argument gets a default: a fixed title, the Downloads folder, and an
                // all-files filter.
                var browseDlg = new OpenFileDialog()
                    {
                        Title = (IsNullOrEmpty(title) ? "Choose a File" : title),
                        InitialDirectory = (IsNullOrEmpty(folder) ? KnownFolders.GetPath((KnownFolder.Downloads)) : folder),
                        Filter = (IsNullOrEmpty(filter) ? "All files|*.*" : filter),
                    };
                if (browseDlg.ShowDialog(app.MainForm) == DialogResult.OK)
                {
                    result = browseDlg.FileName;
                }
            });

            tr.SetApartmentState(ApartmentState.STA);
            tr.Start();
            tr.Join();

            // Null when the dialog was cancelled.
            return result;
        }

        /// <summary>
        /// Several downloads are paired by position: the n-th OData path is saved under the n-th
        /// file name.
        /// </summary>
        public void Download(string odata, string filename, string setreadonly, string overwritereadonly)
        {
            if (odata.Contains(RS))
            {
                string[] odatas = odata.Split(RS);
                string[] filenames = filename.Split(RS);
                int i = 0;
                foreach(string od in odatas)
                {
                    DownloadS(od, filenames[i], setreadonly, overwritereadonly);
                    i++;
                }
            }
            else
            {
                // A single path without a separator goes straight to the one-file worker.
                DownloadS(odata, filename, setreadonly, overwritereadonly);
            }
        }

        // A yes-flag argument is set when, in upper case, it stands in "TRUE|YES|ON".
        private static bool IsYes(string flag)
        {
            return !IsNullOrEmpty(flag) && "TRUE|YES|ON".Contains(flag.ToUpper());
        }

        /// <summary>
        /// Reads settings.txt from the current working directory; the first line starting with
        /// "loglevel=" gives the text after its first '=', e.g. "loglevel=detailed" gives
        /// "detailed". With no file or no such line the level is "basic".
        /// </summary>
        private static string getLogLevel()
        {
            if (File.Exists("settings.txt"))
            {
                var textLines = File.ReadAllLines("settings.txt").ToList();

                foreach (var item in textLines)
                {
                    if (item.StartsWith("loglevel="))
                        return item.Split('=')[1];
                }
            }
            return "basic";
        }

        /// <summary>
        /// Downloads one OData resource into one local file, which the caller names.
        /// </summary>
        private void DownloadS(string odata, string filename, string setreadonly, string overwritereadonly)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(odata), odata);
            AgentUtils.ValidateMandatoryParameter(nameof(filename), filename);
            // A file name without a folder is placed in the download folder.
            filename = AgentUtils.DefaultToDownloadFolder(filename);
            if("detailed".Equals(logLevel)) logger.log("Downloading: " + AgentUtils.GetProjectionUrlFromODataOrContext(odata,context.svc) + "/" + AgentUtils.GetODataWithoutProjection(odata));

            // The projection URL comes from the OData path itself or, failing that, from the
            // context's service URL.
            var httpClient = new WELTADOROdataProvider(AgentUtils.GetProjectionUrlFromODataOrContext(odata, context.svc), logger);
            httpClient.initializeConnection(context, true);
    
            FileInfo file = new FileInfo(filename);
            file.Directory.Create(); // If the directory already exists, this method does nothing.
            // A read-only target is made writable only when overwriting is asked for; otherwise
            // opening it for writing below fails.
            if(File.Exists(filename) && IsYes(overwritereadonly))
            {
                file.IsReadOnly = false;
            }
            // OpenOrCreate leaves existing content in place, so a failed request does not empty an
            // existing file.
            using (var fs = new FileStream(filename,
                                  FileMode.OpenOrCreate,
                                  FileAccess.ReadWrite))
            {
                try
                {
                    // Result blocks on the request and wraps any failure in an AggregateException,
                    // which the catch block unwraps.
                    using (var stream = httpClient.GetStreamAsync(AgentUtils.GetODataWithoutProjection(odata)).Result)
                    {
                        fs.SetLength(0); // the old content goes only once the server has answered
                        stream.CopyTo(fs);
                    }
                    // The read-only flag is set only after the content is written in full.
                    if (IsYes(setreadonly))
                    {
                        file.IsReadOnly = true;
                    }
                    logger.log("File saved to :" + filename);
                }
                catch (Exception ex)
                {
                    // An HTTP 423 status in the inner error's message is reported as a file still
                    // under scan, so the caller can retry later.
                    if (ex is AggregateException aggregateException
                        && aggregateException.InnerException != null
                        && aggregateException.InnerException is HttpRequestException httpException
                        && httpException.Message.Contains("423"))
                    {
                        logger.log("Error in downloading file: " + ex);
                        throw new Exception("File is being scanned and cannot be downloaded at this time. Try again later.");
                    }
                    logger.log("Error in downloading file: " + ex);
                    // Every other failure is rethrown as a plain Exception that carries the
                    // original message.
                    throw new Exception("Error in downloading file: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sends a local file's content to the given OData path as a PATCH request.
        /// </summary>
        public void Upload(string odata, string filename, string removefile)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(odata), odata);
            // With no file name the user is asked to pick one.
            if (IsNullOrEmpty(filename))
            {
                filename = ChooseLocalFile("Upload", null, null);
            }
            filename = AgentUtils.DefaultToDownloadFolder(filename);
            // Throws unless the path matches the absolute-path pattern, the file exists, is not
            // write-locked and is not empty.
            CheckUpload(filename);
            if("detailed".Equals(logLevel)) logger.log("Uploading: " + filename + " to " + AgentUtils.GetProjectionUrlFromODataOrContext(odata, context.svc) +
                "/"+AgentUtils.GetODataWithoutProjection(odata));
    
            FileInfo file = new FileInfo(filename);
            if(file.Length > 0){
                var httpClient = new WELTADOROdataProvider(AgentUtils.GetProjectionUrlFromODataOrContext(odata, context.svc), logger);
                httpClient.initializeConnection(context, true);

                var fstream = new StreamContent(File.OpenRead(filename));
                var result = httpClient.PatchAsync(AgentUtils.GetODataWithoutProjection(odata), fstream, filename, file.Length);
            
                // A non-success status throws with the reason phrase, so the local file is then
                // kept even when removal was asked for.
                if (!result.IsSuccessStatusCode)
                {
                    throw new Exception(result.ReasonPhrase);
                }
                if ("detailed".Equals(logLevel)) 
                    logger.log("Response:" + result.ToString());
            }
            else
            {
                throw new Exception("File empty!");
            }
            // Removal runs only after a successful upload; the read-only flag is cleared first
            // because a read-only file cannot be deleted.
            if (IsYes(removefile))
            {
                FileInfo file2 = new FileInfo(filename);
                file2.IsReadOnly = false;
                file2.Delete();
            }
        }

        /// <summary>
        /// Checks run in order: path shape, existence, write lock, size. The method returns true or
        /// throws the first failure.
        /// </summary>
        public bool CheckUpload(string filename)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(filename, AgentUtils.AbsolutePathPattern))
            {
                throw new Exception("Can not open file. Illegal path.");
            }
    
            if(!File.Exists(filename))
                throw new Exception("Local file does not exist: " + filename);

            FileInfo file = new FileInfo(filename);
            if (IsFileWriteLocked(file))
                throw new Exception("Local file is still open in another application: " + filename);
            if (file.Length == 0)
                throw new Exception("File is empty!");
            return true;
        }

        /// <summary>
        /// <c>OpenFile(<value><filename><typeparamref name="filename"/></filename></value>)</c>
        /// </summary>
        public void OpenFile(string filename)
        {
            // A several-file argument opens each file in turn; an exception on one file stops the
            // rest.
            foreach (string file in filename.Split(RS))
                OpenFileS(file);
        }

        public void OpenFileS(string filename)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(filename), filename);
            filename = AgentUtils.DefaultToDownloadFolder(filename);
            // The FileExists command returns the text "FALSE" for a missing path, which is treated
            // here as an illegal path too.
            if (!System.Text.RegularExpressions.Regex.IsMatch(filename, AgentUtils.AbsolutePathPattern) || FileExists(filename) == "FALSE")
            {
                throw new Exception("Can not open file. Illegal path.");
            }
            
            Process proc = new Process();
            proc.StartInfo.FileName = filename;
            // Shell execution opens the file with whatever program is set for its type.
            proc.StartInfo.UseShellExecute = true;
            if (Path.DirectorySeparatorChar == '/') // Mono cannot shell-execute a document: the desktop's opener
            {
                proc.StartInfo.FileName = "xdg-open";
                proc.StartInfo.Arguments = "\"" + filename + "\"";
                proc.StartInfo.UseShellExecute = false;
            }
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.Start();
        }

        /// <summary>
        /// The file names are checked here as well, before anything is downloaded.
        /// </summary>
        public void DownloadAndOpen(string odata, string filename, string setreadonly, string overwritereadonly)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(odata), odata);
            AgentUtils.ValidateMandatoryParameter(nameof(filename), filename);
            // Opening waits until every file has been downloaded.
            Download(odata, filename, setreadonly, overwritereadonly);
            OpenFile(filename);
        }

        public void DownloadAndSend(string odata, string filename, string subject, string body, string setreadonly, string overwritereadonly)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(odata), odata);
            AgentUtils.ValidateMandatoryParameter(nameof(filename), filename);
            AgentUtils.ValidateMandatoryParameter(nameof(subject), subject);
            AgentUtils.ValidateMandatoryParameter(nameof(body), body);
            Download(odata, filename, setreadonly, overwritereadonly);
            logger.log("file Name:" + filename);
            // The downloaded files go to the mail helper as attachments, with no recipient given.
            SendEmailUsingOutlook(null, subject, body, filename);
        }

        public void SendLinks(string subject, string body)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(subject), subject);
            AgentUtils.ValidateMandatoryParameter(nameof(body), body);
            SendEmailUsingOutlook(null, subject, body, null);
        }

        /// <summary>
        /// Each separated file name becomes one attachment.
        /// </summary>
        private void AttachFile(MailMessage mail, string filename)
        {
            foreach (string file in filename.Split(RS))
                mail.Attachments.Add(new Weltador.Fnd.Mail.Attachment(file));
        }

        /// <summary>
        /// Event handler matching a mail item's send event; it only records that the mail went out.
        /// </summary>
        static void MailItem_onSend(ref bool Cancel)
        {
            mailWasSent = true;
        }

        /// <summary>
        /// Ending the application context's thread stops the message loop that keeps the mail item
        /// alive.
        /// </summary>
        static void MailItem_onClose(ref bool Cancel)
        {
            _context.ExitThread();
        }

        /// <summary>
        /// <c>DownloadAndPrint(<value><odata><typeparamref name="odata"/></odata></value><value><filename><typeparamref name="filename"/></filename></value>)</c>
        /// </summary>
        public void DownloadAndPrint(string odata, string filename, string printpdfusingwindowsdefault="False")
        {
            AgentUtils.ValidateMandatoryParameter(nameof(odata), odata);
            AgentUtils.ValidateMandatoryParameter(nameof(filename), filename);
            // The downloaded file is left writable, and any read-only copy already there is
            // overwritten.
            Download(odata, filename, "FALSE", "TRUE");
            Print(filename, printpdfusingwindowsdefault);
        }

        private void Print(string filename, string printpdfusingwindowsdefault="False")
        {
            foreach (string file in filename.Split(RS))
                PrintS(file, printpdfusingwindowsdefault);
        }

        /// <summary>
        /// PDFs go to PrintHandler unless the flag asks for the system's default handler. Only the
        /// exact text "False" or an empty value selects PrintHandler, so "FALSE" sends a PDF to the
        /// shell's Print verb.
        /// </summary>
        private void PrintS(string filename, string printpdfusingwindowsdefault="False")
        {
            filename = AgentUtils.DefaultToDownloadFolder(filename);
            FileInfo fi = new FileInfo(filename);
            if (fi.Extension.ToLower().Equals(".pdf") && (printpdfusingwindowsdefault=="False" || IsNullOrEmpty(printpdfusingwindowsdefault)))
            {
                PrintHandler ph = new PrintHandler();
                ph.print(filename, null, 1, null, logger);
            }
            else if (Path.DirectorySeparatorChar == '/')
            {
                // Mono cannot run the shell's Print verb: the file goes to the default CUPS queue (-s: lp's
                // request id would land in the agent's answer stream)
                Process.Start(new ProcessStartInfo("lp", "-s \"" + filename + "\"") { UseShellExecute = false }).WaitForExit();
            }
            else
            {
                // On Windows the Print verb of the file's registered application prints it to the
                // default printer.
                ProcessStartInfo info = new ProcessStartInfo(filename);

                info.CreateNoWindow = true;
                info.WindowStyle = ProcessWindowStyle.Hidden;
                info.Verb = "Print";

                Process.Start(info);
            }
        }

        /// <summary>
        /// <c>DownloadAndPrintTo(<value><odata><typeparamref name="odata"/></odata></value><value>[<c><filename></c>]<filename type="System.String"/>filename</value><value>[<c><filename></c>]<printer type="System.String"/>printer</value>)</c>
        /// </summary>
        public void DownloadAndPrintTo(string odata, string filename, string printer, string copies)
        {
            // An empty copy count means one copy; a value that is not a number makes short.Parse
            // throw.
            if (IsNullOrEmpty(copies))
            {
                copies = "1";
            }
            AgentUtils.ValidateMandatoryParameter(nameof(odata), odata);
            AgentUtils.ValidateMandatoryParameter(nameof(filename), filename);
            // As in DownloadAndPrint, the file is left writable and an existing read-only copy is
            // overwritten.
            Download(odata, filename, "FALSE", "TRUE");
            PrintTo(filename, printer, short.Parse(copies));
        }

        private void PrintTo(string filename, string printer, short copies)
        {
            foreach (string file in filename.Split(RS))
                PrintToS(file, printer, copies);
        }

        /// <summary>
        /// Prints one file to the named printer. With no printer named, a print dialog chooses both
        /// the printer and the copy count.
        /// </summary>
        private void PrintToS(string filename, string printer, short copies)
        {
            filename = AgentUtils.DefaultToDownloadFolder(filename);
            using (PrintDialog printDialog = new System.Windows.Forms.PrintDialog())
            {
                if (string.IsNullOrEmpty(printer))
                {
                    app.MainForm.Activate();
                    app.MainForm.Focus();
                    app.MainForm.TopMost = true;
                    // If the dialog is cancelled the printer stays empty and the file is not
                    // printed.
                    if (printDialog.ShowDialog(app.MainForm) == DialogResult.OK)
                    {
                        printer = printDialog.PrinterSettings.PrinterName;
                        copies = printDialog.PrinterSettings.Copies;
                    }
                }
                // PDFs always go through PrintHandler here, whatever the default-handler setting
                // of PrintS.
                if (!string.IsNullOrEmpty(printer))
                {
                    FileInfo fi = new FileInfo(filename);
                    if (fi.Extension.ToLower().Equals(".pdf"))
                    {
                        PrintHandler ph = new PrintHandler();
                        ph.print(filename, printer, copies, null, logger);
                    }
                    else if (Path.DirectorySeparatorChar == '/')
                    {
                        // Mono cannot run the shell's PrintTo verb: lp to the queue, once per copy
                        for (int i = 0; i < copies; i++)
                        {
                            Process.Start(new ProcessStartInfo("lp", "-s -d \"" + printer + "\" \"" + filename + "\"") { UseShellExecute = false }).WaitForExit();
                        }
                    }
                    else
                    {
                        ProcessStartInfo info = new ProcessStartInfo(filename);
                        // The PrintTo verb takes the printer name as its argument, quoted so names
                        // with spaces pass whole.
                        info.Arguments = "\"" + printer + "\"";
                        info.CreateNoWindow = true;
                        info.WindowStyle = ProcessWindowStyle.Hidden;
                        info.Verb = "PrintTo";
                        // The verb prints one copy per call, so it is started once per copy; a
                        // copy count of zero or less prints nothing.
                        for (int i = 0; i < copies; i++)
                        {
                            Process.Start(info);
                        }
                    }
                }
            }
        }

        public string[] EnumeratePrinters()
        {
            List<string> printerNames = new List<string>();
            // InstalledPrinters gives printer names as strings, copied here into an array.
            foreach (String printer in PrinterSettings.InstalledPrinters)
            {
                printerNames.Add(printer);
            }
            return printerNames.ToArray();
        }

        public PrinterInfo GetPrinterInfo(string printer)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(printer), printer);
            // Setting PrinterName points the settings at that printer; an unknown name gives Valid
            // = false instead of an error.
            var pset = new PrinterSettings();
            pset.PrinterName = printer;
            PrinterInfo pi = new PrinterInfo();
            StringBuilder sb = new StringBuilder();
            // Each tray is written as "RawKind;Kind;SourceName", with commas between trays.
            foreach (PaperSource ps in pset.PaperSources)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                sb.Append(ps.RawKind);
                sb.Append(";");
                sb.Append(ps.Kind);
                sb.Append(";");
                sb.Append(ps.SourceName);
            }
            pi.Trays = sb.ToString();
            sb.Clear();
            // Paper sizes are listed by name only, separated by commas.
            foreach (PaperSize ps in pset.PaperSizes)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                sb.Append(ps.PaperName);
            }
            pi.Sizes = sb.ToString();
            pi.Name = pset.PrinterName;
            pi.DefaultPrinter = pset.IsDefaultPrinter;
            pi.CanDuplex = pset.CanDuplex;
            pi.Valid = pset.IsValid;
            pi.SupportsColor = pset.SupportsColor;

            return pi;
        }

        public void ShowBalloon(string title, string message)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(title), title);
            AgentUtils.ValidateMandatoryParameter(nameof(message), message);
            // The balloon tip asks for a 500 ms timeout.
            app.notifyIcon.ShowBalloonTip(500, title, message, ToolTipIcon.Info);
        }

        /// <summary>
        /// <c>Wait(<value><time><typeparamref name="time"/></time></value>)</c>
        /// <para>Example: <c>Wait("500")</c></para>
        /// </summary>
        public void Wait(string time)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(time), time);
            // The time is in milliseconds; the calling thread is blocked for that long, and text
            // that is not a number throws.
            Thread.Sleep(int.Parse(time));
        }

        /// <summary>
        /// <c>FileExists(<value>[<c><path></c>]<path type="System.String"/>path</value>)</c>
        /// </summary>
        public string FileExists(string path)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(path), path);
            // Answers as text, not a bool, and a directory also counts as existing.
            return (File.Exists(path) || Directory.Exists(path)) ? "TRUE" : "FALSE";
        }

        /// <summary>
        /// Fetches a macro's code by its id, fills in the script values for one local file, and
        /// runs the named function of it as VBScript.
        /// </summary>
        public void RunLocalMacro(string function, string id, string filename, string path, string attr, string checkinpath = null)
        {
            // Logged before validation, so rejected calls are logged as well.
            if ("detailed".Equals(logLevel)) logger.log($"RunLocalMacro: function = {function}, id = {id}, filename = {filename}, path = {path}, attr = {attr}, checkinpath = {checkinpath}");
            AgentUtils.ValidateMandatoryParameter(nameof(function), function);
            AgentUtils.ValidateMandatoryParameter(nameof(id), id);
            AgentUtils.ValidateMandatoryParameter(nameof(filename), filename);
            AgentUtils.ValidateMandatoryParameter(nameof(path), path);
            var odata = "GetMacroCode(MacroId=" + id + ")";
            // The base address is everything in the context URL before "/main/"; a URL without
            // "/main/" makes IndexOf return -1 and Substring throw.
            var pos = context.url.IndexOf("/main/");
            var baseurl = context.url.Substring(0, pos);
            var custurl = baseurl + "/main/ifsapplications/projection/v1/DocumentHome.svc";

            var httpClient = new WELTADOROdataProvider(AgentUtils.GetProjectionUrlFromODataOrContext(odata,custurl), logger);
            // The second argument is false here, unlike the download and upload commands, which
            // pass true.
            httpClient.initializeConnection(context, false);
            var result = httpClient.GetAsync(AgentUtils.GetODataWithoutProjection(odata)).Result;
            if("detailed".Equals(logLevel)) logger.log("Response:" + result.ToString());
            var res = result.Content.ReadAsStringAsync().Result;

            // The response JSON's value member holds the macro source text.
            dynamic obj = JsonConvert.DeserializeObject(res);
            ScriptMgr scriptMgr = new ScriptMgr();

            scriptMgr.AddCode((string)obj.value);

            if (!IsNullOrEmpty(attr))
            {
                // Optional attributes are added to the script manager's own values, apart from the
                // client values set below.
                scriptMgr.ScriptValues.AddAttrs(attr);
            }


            Weltador.Application.Docman.MacroManagement.ScriptValues values = new Weltador.Application.Docman.MacroManagement.ScriptValues();
            values.Add("LOCAL_FILE_1", filename);
            // Folder values are given a trailing backslash, so a script can append a file name
            // straight to them.
            values.Add("CHECK_OUT_PATH", EnsureBackSlashAtEnd(path));
            values.Add("LOCAL_FILE_COUNT", "1");
            values.Add("EXTERNAL_VIEWER", "");
            values.Add("REDLINE_VIEWER", "");

            if (!IsNullOrEmpty(checkinpath))
            {
                values.Add("CHECK_IN_PATH", EnsureBackSlashAtEnd(checkinpath));
            }
            // The values are set before the run so the script can read them.
            scriptMgr.ClientScriptValues = values;
            
            app.MainForm.Activate();
            app.MainForm.Focus();
            app.MainForm.TopMost = true;
            scriptMgr.RunScript(function, "VBScript");
        }

        /// <summary>
        /// Asks the document service where the given revision is checked out locally and deletes
        /// that file.
        /// </summary>
        public void RemoveCheckedOutFile(string docclass, string docno, string docsheet, string docrev)
        {
            AgentUtils.ValidateMandatoryParameter(nameof(docclass), docclass);
            AgentUtils.ValidateMandatoryParameter(nameof(docno), docno);
            AgentUtils.ValidateMandatoryParameter(nameof(docsheet), docsheet);
            AgentUtils.ValidateMandatoryParameter(nameof(docrev), docrev);
            // Each key is placed in an OData string literal, where a single quote is written as
            // two, e.g. O'Neil becomes 'O''Neil'.
            var odata = "GetCheckedOutFilename(DocClass='"+docclass.Replace("'", "''")+"',DocNo='"+docno.Replace("'", "''")+"',DocSheet='"+docsheet.Replace("'", "''")+"',DocRev='"+docrev.Replace("'", "''")+"')";
            var pos = context.url.IndexOf("/main/");
            var baseurl = context.url.Substring(0, pos);
            var custurl = baseurl + "/main/ifsapplications/projection/v1/DocumentHome.svc";

            var httpClient = new WELTADOROdataProvider(AgentUtils.GetProjectionUrlFromODataOrContext(odata, custurl), logger);
            httpClient.initializeConnection(context, false);
            
            var result = httpClient.GetAsync(AgentUtils.GetODataWithoutProjection(odata)).Result;
            var res = result.Content.ReadAsStringAsync().Result;

            dynamic obj = JsonConvert.DeserializeObject(res);

            // A null value, an empty path or a missing file leaves nothing to do.
            if (obj.value != null)
            {
                string path = obj.value;
                if (!IsNullOrEmpty(path) && File.Exists(path)) {
                    // A file that another program still holds open is kept, and the caller gets an
                    // exception naming it.
                    if (!IsFileWriteLocked(new FileInfo(path)))
                    {
                        File.Delete(path);
                    }
                    else
                    {
                        throw new Exception("Local file is still open in another application: " + path);
                    }
                }
            }
        }

        /// <summary>
        /// https://stackoverflow.com/questions/876473/is-there-a-way-to-check-if-a-file-is-in-use/13677650#13677650
        /// </summary>
        protected virtual bool IsFileWriteLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // A read-only file is not opened at all and is therefore reported as not locked.
                if (!file.IsReadOnly)
                {
                    // FileShare.None fails with an IOException while any other handle is open on
                    // the file.
                    stream = file.Open(FileMode.Open, FileAccess.Write, FileShare.None);
                }
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                // Closing straight away releases the test handle, so the caller can then use the
                // file.
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Adds a trailing backslash only when one is missing, e.g. "C:\\work" becomes "C:\\work\\"
        /// and "C:\\work\\" stays as it is.
        /// </summary>
        private string EnsureBackSlashAtEnd(string path)
        {
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            return path;
        }
        #endregion
    }
}
