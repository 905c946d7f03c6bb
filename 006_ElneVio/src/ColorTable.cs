/*
 * Maps a palette index from 0 to 55 to an opaque XColor taken from a fixed table of 32-bit ARGB
 * values.
 */
using PdfEdit.Drawing;

internal sealed class ColorTable {
    /// <summary>
    /// Every entry has alpha 0xFF, and some colours appear at more than one index, such as
    /// 0xFFCCFFFF at 3 and 17.
    /// </summary>
    private static readonly uint[] colors = new uint[56] {
        0xFF9999FF, 0xFF993366, 0xFFFFFFCC, 0xFFCCFFFF, 0xFF660066, 0xFFFF8080, 0xFF0066CC, 0xFFCCCCFF,
        0xFF000080, 0xFFFF00FF, 0xFFFFFF00, 0xFF00FFFF, 0xFF800080, 0xFF800000, 0xFF008080, 0xFF0000FF,
        0xFF00CCFF, 0xFFCCFFFF, 0xFFCCFFCC, 0xFFFFFF99, 0xFF99CCFF, 0xFFFF99CC, 0xFFCC99FF, 0xFFFFCC99,
        0xFF3366FF, 0xFF33CCCC, 0xFF99CC00, 0xFFFFCC00, 0xFFFF9900, 0xFFFF6600, 0xFF666699, 0xFF969696,
        0xFF003366, 0xFF339966, 0xFF003300, 0xFF333300, 0xFF993300, 0xFF993366, 0xFF333399, 0xFF333333,
        0xFF000000, 0xFFFFFFFF, 0xFFFF0000, 0xFF00FF00, 0xFF0000FF, 0xFFFFFF00, 0xFFFF00FF, 0xFF00FFFF,
        0xFF800000, 0xFF008000, 0xFF000080, 0xFF808000, 0xFF800080, 0xFF008080, 0xFFC0C0C0, 0xFF808080
    };
    /// <summary>
    /// An index outside 0 to 55 throws IndexOutOfRangeException; the int cast keeps the ARGB bits
    /// unchanged.
    /// </summary>
    public static XColor GetColor(int b) { return XColor.FromArgb((int)colors[b]); }
}
