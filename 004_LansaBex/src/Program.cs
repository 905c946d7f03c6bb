using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace LansaBex
{
    static class Program
    {
        /// <summary>
        /// Runs the tray app on the main thread; a worker thread reads one JSON request per line from
        /// standard input and writes each response as one JSON line. End of input ends the program.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // allowed_hosts.txt and settings.txt are read beside the exe
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var logger = new AgentLogger();
            var app = new AurenaAgentTrayApp();
            var processor = new CommandProcessor(logger, app);
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    object response;
                    try { response = processor.ExecuteJsonCommand(line); }
                    catch (Exception e) { response = new AgentResponse { value = e.GetType().Name + ": " + e.Message }; }
                    Console.Out.WriteLine(JsonConvert.SerializeObject(response));
                    Console.Out.Flush();
                }
                app.MainForm.BeginInvoke((Action)app.ExitThread);
            }) { IsBackground = true };
            app.MainForm.HandleCreated += (s, e) => { if ((reader.ThreadState & ThreadState.Unstarted) != 0) reader.Start(); };
            Application.Run(app);
        }
    }
}
