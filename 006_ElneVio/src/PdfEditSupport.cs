/*
 * Small pieces the built leftovers of the managed PDF library name (pdfedit.md): the password
 * encoding of CipherUtil, the assertion of BufferedStreamReader, the token kinds of PdfToken and
 * FontMetrics' descriptor type.
 */
using System.Diagnostics;
using System.Text;

internal static class EncodingProvider
{
    /// <summary>
    /// Latin-1: one byte per character.
    /// </summary>
    internal static Encoding GetLatin1()
    {
        return Encoding.GetEncoding(28591);
    }
}

internal static class Assertions
{
    internal static void Assert(bool condition)
    {
        Debug.Assert(condition);
    }
}

internal sealed partial class FontMetrics
{
    internal sealed class FontDescriptor
    {
    }
}

namespace PdfEdit.Pdf.IO
{
    public enum Symbol
    {
        Comment, Null, Integer, UInteger, Real, Boolean, String, HexString, UnicodeString, UnicodeHexString,
        Name, Keyword, BeginStream, EndStream, BeginArray, EndArray, BeginDictionary, EndDictionary,
        Obj, EndObj, R, XRef, Trailer, StartXRef, Eof,
    }
}
