using System.Windows;

using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework.Win32
{
	/// <summary>
	/// Describes the maximize or minimize size (and tracking size)
	/// of the desktop window
	/// </summary>  	
	[StructLayout(LayoutKind.Sequential)]
	public struct MINMAXINFO 
	{
		/// <summary>
		/// Layout mirrors Win32 MINMAXINFO; ptReserved must stay first even though it is unused.
		/// </summary>
		public POINT ptReserved ;
		public POINT ptMaxSize ;
		public POINT ptMaxPosition ;
		public POINT ptMinTrackSize ;
		public POINT ptMaxTrackSize ;
	};
}
