using System;
using System.Collections.Generic;
using Weltador.Fnd.Mail;
using System.IO;
using System.Security.Principal;
using System.Text;

namespace LansaBex
{
    public class AgentLogger
    {
        private static readonly object threadlock = new object();
        private string logFile;
        private List<string> buffer = new List<string>();

        public AgentLogger()
        {
            string logPath;

            // Determine logging path based on install type

            if (RegistryHelper.IsPerMachineInstall)
            {
                logPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "WELTADOR", "LansaBex", "AurenaAgentLogs");
            }
            else
            {
                logPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "WELTADOR", "LansaBex", "AurenaAgentLogs");
            }

            // Ensure directory exists
            Directory.CreateDirectory(logPath);

            // Add user identity to filename for traceability
            string userIdentity;
            try { userIdentity = WindowsIdentity.GetCurrent().User.Value; }
            catch (NotImplementedException) { userIdentity = "uid-" + WindowsIdentity.GetCurrent().Token; } // Mono
            logFile = Path.Combine(logPath, Environment.UserName + "_" + userIdentity + ".log");
        }

        // Variation of log method
        public void log(string msg)
        {
            // do not log anything if no file or alternative no write permissions
            if (logFile == null) return;
            lock (threadlock)
            { 
                var sr = File.AppendText(logFile);
                try
                {
                    string msg2 = $"{DateTime.Now:G}" + ": " + msg;

                    // write the message to the file
                    sr.WriteLine(msg2);
                    // Also add to the buffer
                    buffer.Add(msg2);
                    if (buffer.Count > 10)
                    {
                        while (buffer.Count > 100) buffer.RemoveAt(0);
                    }
                }
                finally
                {
                    sr.Close();
                    //if its bigger than 5MB we archive it
                    FileInfo fif = new FileInfo(logFile);
                    if (fif.Length > 5242880)
                    {
                        newLogFile();
                    }
                }
            }
        }

        // Pass on an array of strings to be logged as one message
        public void log(string[] msgs)
        {
            // do not log anything if no file or alternative no write permissions
            if (logFile == null) return;
            StringBuilder final = new StringBuilder();
            foreach (string msg in msgs)
            {
                final.Append(msg.Trim());
                if (!msg.EndsWith("\n")) final.Append("\n");
            }
            log(final.ToString().Trim());
        }

        public void log(Exception ex)
        {
            // do not log anything if no file or alternative no write permissions
            if (logFile == null) return;
            List<string> msgs = new List<string>();
            log(FindMessages(msgs, ex));
        }

        public string FindMessages(List<string> msgs, Exception ex)
        {
            if ((ex.Message != null) && (ex.Message != ""))
            {
                msgs.Add(ex.Message);
            }
            if (ex.InnerException != null)
            {
                FindMessages(msgs, ex.InnerException);
            }

            StringBuilder final = new StringBuilder();
            foreach (string msg in msgs)
            {
                final.Append(msg.Trim());
                if (!msg.EndsWith("\n")) final.Append("\n");
            }
            return final.ToString().Trim();
        }

        // get the internal buffer and empty it.
        public string[] getLastEntries()
        {
            string[] msgs = buffer.ToArray();
            buffer.Clear();
            return msgs;
        }

        public string[] getFullLog()
        {
            return File.ReadAllLines(logFile);
        }

        public string LogFile()
        {
            return logFile;
        }

        public void newLogFile()
        {
            int ccount = 1;
            string nf;
            while (true)
            {
                nf = logFile + "_" + ccount.ToString();
                if (!File.Exists(nf)) break;
                ccount += 1;
            }
            System.IO.File.Move(logFile, nf);
            log("New log file created.");
        }
    }
}
