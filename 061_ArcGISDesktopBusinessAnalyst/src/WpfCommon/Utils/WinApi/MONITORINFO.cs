using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Framework.Win32;

namespace ArcGIS.Desktop.BusinessAnalyst.WpfCommon.Utils.WinApi
{
	//BEGIN WinApi structures declarations
	/// <summary>
	/// https://msdn.microsoft.com/en-us/library/windows/desktop/dd162897.aspx
	/// contains information about a display monitor.
	/// The GetMonitorInfo function stores information into a MONITORINFO structure or a MONITORINFOEX structure.
	/// The MONITORINFO structure is a subset of the MONITORINFOEX structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	class MONITORINFO
	{
		/// <summary>The size, in bytes, of the structure.</summary>
		public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));

		/// <summary>
		/// A RECT structure that specifies the display monitor rectangle, expressed in virtual-screen coordinates.
		/// Note that if the monitor is not the primary display monitor, some of the rectangle's coordinates may be negative values.
		/// </summary>
		public RECT rcMonitor;

		/// <summary>
		/// A RECT structure that specifies the work area rectangle of the display monitor, expressed in virtual-screen coordinates.
		/// Note that if the monitor is not the primary display monitor, some of the rectangle's coordinates may be negative values.
		/// </summary>
		public RECT rcWork;

		/// <summary>The attributes of the display monitor.</summary>
		public int dwFlags;

		/// <summary>
		/// https://msdn.microsoft.com/en-us/library/windows/desktop/dd145064.aspx
		/// Determines the function's return value if the monitor does not intersect the window..
		/// </summary>
		public enum MonitorOptions : uint
		{
			/// <summary>Returns NULL.</summary>
			MONITOR_DEFAULTTONULL = 0x00000000,

			/// <summary>Returns a handle to the primary display monitor.</summary>
			MONITOR_DEFAULTTOPRIMARY = 0x00000001,

			/// <summary>Returns a handle to the display monitor that is nearest to the point.</summary>
			MONITOR_DEFAULTTONEAREST = 0x00000002
		}
	}

	//END WinApi structures declarations
}
