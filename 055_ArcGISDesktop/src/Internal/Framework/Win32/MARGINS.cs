using System.Windows;

using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework.Win32
{
	/// <summary>
	/// Struct describing the margins to use when
	/// extending DWM Aerogalss
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MARGINS 
	{
		/// <summary>
		/// Sequential layout must match the native DWM MARGINS field order.
		/// </summary>
		public int leftWidth ;
		public int rightWidth ;
		public int topHeight ;
		public int bottomHeight ;
	};
}
