/*
 * The native module's global functions that the items call: operator new/delete for the spelling
 * checker block and its in-place construction, the DPI scaling of measurements, and kPress, which
 * presses Enter (submit) on the host screen of a view. The screen host is not part of this
 * library: it registers its submit action per view through registerScreen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

static class NativeModule
{
    static readonly Dictionary<IntPtr, Action> screens = new Dictionary<IntPtr, Action>();

    static float dpiX;

    public static unsafe void registerScreen(NWFView* view, Action submit)
    {
        if (submit == null)
            screens.Remove((IntPtr)view);
        else
            screens[(IntPtr)view] = submit;
    }

    public static unsafe void kPress(NWFView* view)
    {
        Action submit;
        if (screens.TryGetValue((IntPtr)view, out submit))
            submit();
    }

    public static unsafe void* @new(uint size)
    {
        IntPtr p = Marshal.AllocHGlobal((int)size);
        byte* b = (byte*)p;
        for (uint i = 0; i < size; i++)
            b[i] = 0;
        return (void*)p;
    }

    public static unsafe void delete(SpellingChecker* p, uint size)
    {
        if (p == null)
            return;
        if (p->handle != IntPtr.Zero)
        {
            GCHandle handle = GCHandle.FromIntPtr(p->handle);
            ((SpellCheckSession)handle.Target).release();
            handle.Free();
            p->handle = IntPtr.Zero;
        }
        Marshal.FreeHGlobal((IntPtr)p);
    }

    public static unsafe SpellingChecker* constructSpellingChecker(SpellingChecker* p)
    {
        p->handle = GCHandle.ToIntPtr(GCHandle.Alloc(new SpellCheckSession()));
        return p;
    }

    public static int ConvertMeasurementForHighDpi(int px)
    {
        if (dpiX == 0)
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                dpiX = g.DpiX;
        return (int)Math.Round(px * dpiX / 96f);
    }
}
