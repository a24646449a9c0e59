/*
 * Share kinds as flags; Special sets only the sign bit, which is int.MinValue.
 */
namespace ArcGIS.Desktop.Core
{
	using System;

    [Flags]
    internal enum ShareType
    {
        Disk = 0,
        Printer = 1,
        Device = 2,
        IPC = 3,
        Special = unchecked((int)0x80000000)
    }
}
