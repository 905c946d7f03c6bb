using System;
using System.Drawing.Printing;
using ElneVio;

namespace LansaBex
{
    /// <summary>
    /// Prints a PDF file through ElneVio's PdfPrint. The agent holds no licence key, so it prints
    /// unlicensed (PdfPrint's notice on every page).
    /// </summary>
    internal class PrintHandler
    {
        internal void print(string filename, string printer, short copies, string password, AgentLogger logger)
        {
            PdfPrint pdfPrint = new PdfPrint("", "");
            // PdfPrint checks that the printer exists before it sets it on the settings
            pdfPrint.PrinterName = printer;
            PrinterSettings settings = new PrinterSettings();
            settings.Copies = copies;
            PdfPrint.Status status = pdfPrint.Print(filename, settings, password, null);
            logger.log("Print " + filename + " to " + settings.PrinterName + " (" + copies + "): " + status);
            if (status != PdfPrint.Status.OK)
            {
                throw new Exception("Printing failed: " + status + " (" + filename + ")");
            }
        }
    }
}
