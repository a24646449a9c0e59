/*
 * Declares the progress callback passed to pyramid, statistics and export calls. Start takes a
 * range and Step a position, both 64-bit longs on both sides. IsCanceled returns an int, not a
 * bool, and the rest carry status and messages.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace ArcGIS.Desktop.Internal.DesktopService
{
[ComImport]
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
[Guid("69FA8FBB-B210-4659-B32A-4874823AA388")]
[InterfaceType((short)ComInterfaceType.InterfaceIsIUnknown)]
internal interface _IRasterStatusCallback
{
	void Start(long min, long max);

	void Step(long pos);

	int IsCanceled();

	void ReportStatus(long status, string message);

	void Message(string message);
}
}
