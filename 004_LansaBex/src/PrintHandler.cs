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
            PrinterSettings settings = new PrinterSettings();
            if (!string.IsNullOrEmpty(printer))
            {
                bool installed = false;
                foreach (string name in PrinterSettings.InstalledPrinters)
                {
                    installed |= name == printer;
                }
                if (!installed)
                {
                    // an unknown name is never assigned: under Mono the setter throws NullReferenceException
                    logger.log("Print " + filename + " to " + printer + ": " + PdfPrint.Status.PRINTER_DOESNT_EXIST);
                    throw new Exception("Printing failed: " + PdfPrint.Status.PRINTER_DOESNT_EXIST + " (" + printer + ")");
                }
                settings.PrinterName = printer;
            }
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
