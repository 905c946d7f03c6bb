/*
 * The library's short example: a form hosting the PDF viewer control, opening the PDF file given
 * on the command line once the form is shown.
 *   mono PdfViewerExample.exe file.pdf
 */
using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Application.EnableVisualStyles();
        var form = new Form { Text = "PDF viewer", Width = 1100, Height = 800 };
        var viewer = new PdfViewerNet.PdfViewer { Dock = DockStyle.Fill, ShowToolTips = true };
        form.Controls.Add(viewer);
        viewer.LinkClicked += (s, e) => Console.WriteLine(e.LinkType + " " + e.LinkValue);
        form.Shown += (s, e) => { if (args.Length > 0) viewer.OpenDocument(args[0]); };
        Application.Run(form);   // closing the form disposes the viewer, which closes the document
    }
}
