/*
 * The PDFs that cups-pdf writes into $CUPS_PDF_OUT for the jobs an action starts, read with the engine.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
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

    public static string Text(string file, int page)
    {
        using (PdfPrintDocument doc = Open(file)) return doc.GetText(page);
    }

    /// <summary>The pixels of the page, rendered at 36 dpi on A4, whose colour matches.</summary>
    public static int CountPixels(string file, int page, Func<Color, bool> matches)
    {
        using (PdfPrintDocument doc = Open(file))
        using (Bitmap bmp = (Bitmap)doc.RenderPageAsImage(page, 298, 421, 36, 36, RenderFlags.Annotations))
        {
            int count = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                {
                    if (matches(bmp.GetPixel(x, y))) count++;
                }
            return count;
        }
    }

    /// <summary>Whether the page carries the licence notice (translucent red text) that unlicensed printing draws.</summary>
    public static bool HasLicenceNotice(string file, int page)
    {
        return CountPixels(file, page, c => c.R > 200 && c.G < 225 && c.B < 225 && c.R - c.G > 25) > 5;
    }
}
