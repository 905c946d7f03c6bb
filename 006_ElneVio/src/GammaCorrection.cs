/*
 * Converts between 8-bit sRGB component values and linear light using the sRGB transfer curve: a
 * straight segment near black and a 2.4 power above it. Results and inputs outside 0 to 1 are
 * clamped to the ends.
 */
using System;

internal static class GammaCorrection
{
    public static float ToLinear(byte value)
    {
        float normalized = value / 255f;
        if (normalized <= 0.0)
        {
            return 0f;
        }
        if (normalized <= 0.04045)
        {
            // For example, byte 10 gives 0.0392, which is at most 0.04045, so the result is about
            // 0.00304.
            return normalized / 12.92f;
        }
        if (normalized < 1f)
        {
            return (float)Math.Pow((normalized + 0.055) / 1.055, 2.4);
        }
        return 1f;
    }

    public static byte ToSrgbByte(float linear)
    {
        if (linear <= 0.0)
        {
            return 0;
        }
        if (linear <= 0.0031308)
        {
            // Adding 0.5 before the truncating cast rounds to the nearest byte.
            return (byte)(255f * linear * 12.92f + 0.5f);
        }
        if (linear < 1.0)
        {
            // 0.41666 is 1/2.4, the inverse of the exponent used in ToLinear.
            return (byte)(255f * (1.055f * (float)Math.Pow(linear, 0.4166666666666667) - 0.055f) + 0.5f);
        }
        return 255;
    }
}
