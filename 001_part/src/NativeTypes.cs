/*
 * The native blocks the screen host hands to the items, read through pointers: the view, the
 * template item (a dialog box item begins with the same fields), the Win32 rectangle and the
 * native string, which points at a NUL-terminated UTF-16 string.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
struct NWFView
{
}

[StructLayout(LayoutKind.Sequential)]
struct ScreenTemplateItem
{
    // 0x20: Return submits even when multi-line; 0x20000: tab stop; 0x400000: auto-ellipsis label.
    public int itemType;
}

[StructLayout(LayoutKind.Sequential)]
struct DialogBoxItem
{
    public int itemType;
    public int scrnType;
}

[StructLayout(LayoutKind.Sequential)]
struct tagRECT
{
    public int left, top, right, bottom;
}

static class std
{
    [StructLayout(LayoutKind.Sequential)]
    public struct wstring
    {
    }
}

static class StringConverter
{
    public static unsafe string convert(std.wstring* s)
    {
        return s == null ? "" : new string((char*)s);
    }
}
