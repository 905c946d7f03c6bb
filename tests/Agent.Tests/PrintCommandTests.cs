using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// The print commands to the CUPS queue "PDF" (cups-pdf writes each job as a PDF into $CUPS_PDF_OUT).
    /// </summary>
    public class PrintCommandTests : IClassFixture<LocalCommandTests.Agent>
    {
        private readonly AgentProcess agent;
        public PrintCommandTests(LocalCommandTests.Agent fixture) { agent = fixture.A; }

        private static void ServerFile(string odata, byte[] bytes)
        {
            string file = Path.Combine(AgentProcess.OdataRoot, "files", "main/files/Files.svc", odata);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, bytes);
        }

        /// <summary>A PDF of the given number of 200 x 300 pt pages, each with a black square and the text "Agent page".</summary>
        private static byte[] Pdf(int pages)
        {
            const string content = "0 g 10 10 50 50 re f BT /F1 12 Tf 20 250 Td (Agent page) Tj ET";
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, pages).Select(i => (4 + 2 * i) + " 0 R")) + "] /Count " + pages + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            for (int i = 0; i < pages; i++)
            {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 300] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }
            return TestPdfs.Build(objects);
        }

        /// <summary>Runs the command and gives the page counts of the PDFs cups-pdf wrote for it.</summary>
        private static List<int> Printed(Action command, int jobs = 1)
        {
            return CupsOutput.Jobs(command, jobs).Select(CupsOutput.Pages).OrderBy(n => n).ToList();
        }

        [Fact]
        public void DownloadAndPrintSendsAPdfThroughPdfPrintToTheDefaultPrinter()
        {
            ServerFile("Print(1)/FileData", Pdf(3));
            string output = CupsOutput.After(() => agent.Ok("DownloadAndPrint", new { odata = "Print(1)/FileData", filename = "print1.pdf" }));
            Assert.Equal(3, CupsOutput.Pages(output));
            Assert.True(CupsOutput.HasLicenceNotice(output, 1));    // drawn by the agent's unlicensed PdfPrint
        }

        [Fact]
        public void DownloadAndPrintToPrintsTheCopiesOnTheNamedPrinter()
        {
            ServerFile("Print(2)/FileData", Pdf(2));
            Assert.Equal(new[] { 4 }, Printed(() => agent.Ok("DownloadAndPrintTo", new { odata = "Print(2)/FileData", filename = "print2.pdf", printer = "PDF", copies = "2" })));
            Assert.Contains("PRINTER_DOESNT_EXIST", agent.Fails("DownloadAndPrintTo", new { odata = "Print(2)/FileData", filename = "print2.pdf", printer = "NoSuchPrinter", copies = "1" }));
        }

        [Fact]
        public void DownloadAndPrintToWithoutAPrinterOpensThePrintDialog()
        {
            ServerFile("Print(5)/FileData", Pdf(1));
            LocalCommandTests.AssertOpensAWindow("DownloadAndPrintTo", new { odata = "Print(5)/FileData", filename = "print5.pdf" });
        }

        [Fact]
        public void TextFilesAndTheSystemDefaultFlagGoThroughLp()
        {
            ServerFile("Print(3)/FileData", Encoding.ASCII.GetBytes("a text file\n"));
            ServerFile("Print(4)/FileData", Pdf(2));
            Assert.Equal(new[] { 1 }, Printed(() => agent.Ok("DownloadAndPrint", new { odata = "Print(3)/FileData", filename = "print3.txt" })));
            string output = CupsOutput.After(() => agent.Ok("DownloadAndPrint", new { odata = "Print(4)/FileData", filename = "print4.pdf", printpdfusingwindowsdefault = "True" }));
            Assert.Equal(2, CupsOutput.Pages(output));
            Assert.Contains("Agent page", CupsOutput.Text(output, 1));    // the PDF itself, not PdfPrint's rendering
            Assert.False(CupsOutput.HasLicenceNotice(output, 1));
            // lp once per copy
            Assert.Equal(new[] { 1, 1 }, Printed(() => agent.Ok("DownloadAndPrintTo", new { odata = "Print(3)/FileData", filename = "print3.txt", printer = "PDF", copies = "2" }), 2));
        }
    }
}
