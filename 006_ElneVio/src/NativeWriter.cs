/*
 * Sequential-layout holder of a version number and a callback marshalled as a native function
 * pointer.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)] internal sealed class NativeWriter {
    private int version = 1;
    [MarshalAs(UnmanagedType.FunctionPtr)] public WriteCallback WriteBlock;
}
