/*
 * Internal share kinds; Special sets only the top bit, so it combines with the others.
 */
namespace ArcGIS.Desktop.Internal.Framework.Controls
{
	using System;

	[Flags]
	internal enum ShareType
	{
		Disk = 0,
		Printer = 1,
		Device = 2,
		IPC = 3,
		Special = -2147483648
	}
}
