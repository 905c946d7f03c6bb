/*
 * Each member occupies its own bit, so a set of options travels as one integer built with bitwise
 * OR and read back by masking.
 */
using System;

namespace ElneVio
{
    /// <summary>
    /// Flags makes ToString print combined values by name, so Annotations | Grayscale shows as
    /// "Annotations, Grayscale".
    /// </summary>
    [Flags]
    public enum RenderFlags
    {
        /// <summary>
        /// None has no bits, so HasFlag(None) is true for every value; test it with equality.
        /// </summary>
        None = 0,

        /// <summary>
        /// Set if annotations are to be rendered.
        /// </summary>
        Annotations = 0x01,

        /// <summary>
        /// Set if using text rendering optimized for LCD display.
        /// </summary>
        LcdText = 0x02,

        /// <summary>
        /// Don't use the native text output available on some platforms
        /// </summary>
        NoNativeText = 0x04,

        /// <summary>
        /// Grayscale output
        /// </summary>
        Grayscale = 0x08,

        /// <summary>
        /// Limit image cache size
        /// </summary>
        LimitImageCacheSize = 0x200,

        /// <summary>
        /// Always use halftone for image stretching.
        /// </summary>
        ForceHalftone = 0x400,

        /// <summary>
        /// Render for printing
        /// </summary>
        ForPrinting = 0x800,

        /// <summary>
        /// Set if render for transparent background
        /// </summary>
        Transparent = 0x1000,

        /// <summary>
        /// Annotations, as the print path names them.
        /// </summary>
        RenderAnnotations = Annotations,

        /// <summary>
        /// Annotations, as the viewer names them; forms are drawn whenever the document has a form.
        /// </summary>
        FormsNotHidden = Annotations,

        /// <summary>
        /// Transparent, as the renderer names it.
        /// </summary>
        RenderPDFPageTransparent = Transparent,
    }
}
