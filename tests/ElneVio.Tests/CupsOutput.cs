/*
 * The PDFs that cups-pdf writes into $CUPS_PDF_OUT for the jobs an action starts, read with the engine.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ElneVio;

internal static class CupsOutput
{
    public static string Folder { get { return Environment.GetEnvironmentVariable("CUPS_PDF_OUT"); } }

    public static string After(Action print)
    {
        return Jobs(print, 1)[0];
    }

    /// <summary>Runs the action and waits until the queue is idle again and its jobs' files are written.</summary>
    public static List<string> Jobs(Action print, int count)
    {
        WaitForIdleQueue();
        HashSet<string> before = new HashSet<string>(Directory.GetFiles(Folder, "*.pdf"));
        print();
        Stopwatch watch = Stopwatch.StartNew();
        while (watch.Elapsed < TimeSpan.FromSeconds(30))
        {
            List<string> created = Directory.GetFiles(Folder, "*.pdf").Where(f => !before.Contains(f)).ToList();
            if (created.Count >= count && WaitForIdleQueue() && created.All(f => !IsGrowing(f)))
            {
                return created;
            }
            Thread.Sleep(200);
        }
        throw new TimeoutException("no cups-pdf output");
    }

    private static bool WaitForIdleQueue()
    {
        for (int i = 0; i < 150; i++)
        {
            Process lpstat = Process.Start(new ProcessStartInfo("lpstat", "-o") { UseShellExecute = false, RedirectStandardOutput = true });
            string jobs = lpstat.StandardOutput.ReadToEnd();
            lpstat.WaitForExit();
            if (jobs.Trim().Length == 0) return true;
            Thread.Sleep(200);
        }
        return false;
    }

    private static bool IsGrowing(string file)
    {
        long size = new FileInfo(file).Length;
        Thread.Sleep(300);
        return size == 0 || size != new FileInfo(file).Length;
    }

    public static PdfPrintDocument Open(string file)
    {
        return PdfPrintDocument.OpenDocument(File.ReadAllBytes(file), null, false, false, false, false);
    }

    public static int Pages(string file)
    {
        using (PdfPrintDocument doc = Open(file)) return doc.Pages.Count;
    }
}
