/*
 * Small PDF files written in code for the engine tests: a two-page document with text, an image,
 * links, a web link, bookmarks and metadata; a one-page form; and an RC4-encrypted document
 * (standard security handler, revision 2) with a user and an owner password.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

internal static class TestPdfs
{
    private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

    public const string UserPassword = "user";
    public const string OwnerPassword = "owner";

    private static string Stream(string dictionary, string data)
    {
        return "<< " + dictionary + " /Length " + data.Length + " >>\nstream\n" + data + "\nendstream";
    }

    /// <summary>
    /// Objects numbered from 1 in order; object 1 is the catalog.
    /// </summary>
    internal static byte[] Build(IList<string> objects, string trailerExtra = "")
    {
        StringBuilder pdf = new StringBuilder("%PDF-1.7\n%\u00e2\u00e3\u00cf\u00d3\n");
        List<int> offsets = new List<int>();
        for (int i = 0; i < objects.Count; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
        }
        int xref = pdf.Length;
        pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
        foreach (int offset in offsets)
        {
            pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
        }
        pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R ").Append(trailerExtra)
           .Append(" >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
        return Latin1.GetBytes(pdf.ToString());
    }

    /// <summary>
    /// Page 1 (200 x 300 pt): "Hello World hello" at 24 pt, "www.example.com" at 10 pt, a 2 x 2
    /// image (top row red, green) at 100,100 size 50, a link to page 2 and a link to a web
    /// address. Page 2 (400 x 200 pt): "Second page". Bookmarks: Chapter 1 (page 1) with child
    /// Section 1.1 (page 2), Chapter 2 (page 2).
    /// </summary>
    public static byte[] Sample()
    {
        string content1 = "BT /F1 24 Tf 20 250 Td (Hello World hello) Tj ET\nBT /F1 10 Tf 20 220 Td (www.example.com) Tj ET\nq 50 0 0 50 100 100 cm /Im1 Do Q";
        string content2 = "BT /F1 12 Tf 10 100 Td (Second page) Tj ET";
        return Build(new[]
        {
            "<< /Type /Catalog /Pages 2 0 R /Outlines 10 0 R >>",
            "<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 300] /Resources << /Font << /F1 5 0 R >> /XObject << /Im1 6 0 R >> >> /Contents 7 0 R /Annots [9 0 R 14 0 R] >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 400 200] /Resources << /Font << /F1 5 0 R >> >> /Contents 8 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            Stream("/Type /XObject /Subtype /Image /Width 2 /Height 2 /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /ASCIIHexDecode", "FF000000FF000000FFFFFFFF>"),
            Stream("", content1),
            Stream("", content2),
            "<< /Type /Annot /Subtype /Link /Rect [20 20 80 60] /Border [0 0 0] /Dest [4 0 R /Fit] >>",
            "<< /Type /Outlines /First 11 0 R /Last 13 0 R /Count 3 >>",
            "<< /Title (Chapter 1) /Parent 10 0 R /Next 13 0 R /First 12 0 R /Last 12 0 R /Count 1 /Dest [3 0 R /Fit] >>",
            "<< /Title (Section 1.1) /Parent 11 0 R /Dest [4 0 R /Fit] >>",
            "<< /Title (Chapter 2) /Parent 10 0 R /Prev 11 0 R /Dest [4 0 R /Fit] >>",
            "<< /Type /Annot /Subtype /Link /Rect [120 20 180 60] /Border [0 0 0] /A << /S /URI /URI (http://example.org/) >> >>",
            "<< /Title (Test title) /Author (Tester) >>",
        }, "/Info 15 0 R");
    }

    /// <summary>
    /// One page (200 x 200 pt) with a text field whose appearance is a black box at 50,50-150,100.
    /// </summary>
    public static byte[] Form()
    {
        return Build(new[]
        {
            "<< /Type /Catalog /Pages 2 0 R /AcroForm << /Fields [4 0 R] >> >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Annots [4 0 R] >>",
            "<< /Type /Annot /Subtype /Widget /FT /Tx /T (field) /V (value) /F 4 /Rect [50 50 150 100] /P 3 0 R /AP << /N 5 0 R >> >>",
            Stream("/Type /XObject /Subtype /Form /BBox [0 0 100 50]", "0 g 0 0 100 50 re f"),
        });
    }

    private static readonly byte[] Padding =
    {
        0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41, 0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08,
        0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80, 0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A,
    };

    private static byte[] Pad(string password)
    {
        byte[] result = new byte[32];
        byte[] bytes = Latin1.GetBytes(password);
        int n = Math.Min(bytes.Length, 32);
        Array.Copy(bytes, result, n);
        Array.Copy(Padding, 0, result, n, 32 - n);
        return result;
    }

    private static byte[] Rc4(byte[] key, byte[] data)
    {
        byte[] s = new byte[256];
        for (int i = 0; i < 256; i++) s[i] = (byte)i;
        for (int i = 0, j = 0; i < 256; i++)
        {
            j = (j + s[i] + key[i % key.Length]) & 255;
            byte t = s[i]; s[i] = s[j]; s[j] = t;
        }
        byte[] result = new byte[data.Length];
        for (int k = 0, i = 0, j = 0; k < data.Length; k++)
        {
            i = (i + 1) & 255;
            j = (j + s[i]) & 255;
            byte t = s[i]; s[i] = s[j]; s[j] = t;
            result[k] = (byte)(data[k] ^ s[(s[i] + s[j]) & 255]);
        }
        return result;
    }

    private static byte[] Md5(params byte[][] parts)
    {
        using (MemoryStream all = new MemoryStream())
        {
            foreach (byte[] part in parts) all.Write(part, 0, part.Length);
            using (MD5 md5 = MD5.Create()) return md5.ComputeHash(all.ToArray());
        }
    }

    private static byte[] First(byte[] bytes, int n)
    {
        byte[] result = new byte[n];
        Array.Copy(bytes, result, n);
        return result;
    }

    /// <summary>
    /// One page (200 x 200 pt) with "Secret" in an encrypted content stream. Permissions (P = -60):
    /// print allowed; modify, copy and annotate not.
    /// </summary>
    public static byte[] Encrypted()
    {
        const int permissions = -60;
        byte[] id = Encoding.ASCII.GetBytes("0123456789abcdef");
        byte[] owner = Rc4(First(Md5(Pad(OwnerPassword)), 5), Pad(UserPassword));
        byte[] key = First(Md5(Pad(UserPassword), owner, BitConverter.GetBytes(permissions), id), 5);
        byte[] user = Rc4(key, Padding);

        string content = "BT /F1 24 Tf 20 100 Td (Secret) Tj ET";
        byte[] objectKey = First(Md5(key, new byte[] { 4, 0, 0, 0, 0 }), 10);
        string encrypted = Latin1.GetString(Rc4(objectKey, Latin1.GetBytes(content)));

        return Build(new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
            Stream("", encrypted),
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            "<< /Filter /Standard /V 1 /R 2 /O <" + Hex(owner) + "> /U <" + Hex(user) + "> /P " + permissions + " >>",
        }, "/Encrypt 6 0 R /ID [<" + Hex(id) + "> <" + Hex(id) + ">]");
    }

    private static string Hex(byte[] bytes)
    {
        return BitConverter.ToString(bytes).Replace("-", "");
    }
}
